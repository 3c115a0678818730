using UnityEngine;

/// <summary>
/// Slides the credits down 2 units per frame until y reaches 86, with x and z fixed.
/// </summary>
public class ScriptVictory : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GameObject.Find("/Main").GetComponent<ScriptInit>().musicset("godball-random11-story");
	}
	
	// Update is called once per frame
	void Update () {
		// The speed depends on frame rate; the last step may leave y at up to 2 below 86.
		if(transform.position.y > 86){
			transform.position = new Vector3(384, transform.position.y-2, -.002f);
		}
	}
}
