/*
 * Keeps its GameObject alive across scene loads and immediately loads the "sceneleveledit" scene.
 */
using UnityEngine;


public class ScriptMain : MonoBehaviour {

	public bool tbool=true;
    public string leveleditpendingload = string.Empty;
  

    	void Start(){
		DontDestroyOnLoad (transform.gameObject);
        

        Application.LoadLevel("sceneleveledit");
	}


	void FixedUpdate() {
		
	}

	void Update() {
		
	}


}
