/*
 * Plays sound effects and music loaded by name from Resources through the object's `AudioSource`,
 * which is fetched in `Start`.
 */
using UnityEngine;

public class ScriptSound : MonoBehaviour
{
    private AudioSource audios; 


	// Use this for initialization
	void Start ()
    {
        audios = GetComponent<AudioSource>();
	}

    public void playsound(string plays) 
    {
        int addnum = 0; 
        switch (plays) 
        {
            case "blip":
                addnum = 9; 
                break; 
            case "bumper":
                addnum = 4; 
                break; 
            case "destroy":
                addnum = 19; 
                break; 
            case "hit":
                addnum = 9; 
                break; 
            case "powerup":
                addnum = 19; 
                break; 
        }

        if (addnum > 0) 
        {
            // Names with numbered variants get a random suffix from 1 to `addnum`; for example,
            // "bumper" loads one of bumper1 to bumper4. Other names are loaded as given.
            plays = plays + Random.Range(1, addnum + 1) + ""; 
        }

        audios.PlayOneShot((AudioClip)Resources.Load(plays)); 
    }

    public void musicset(string plays) 
    {
        audios.Stop(); 
        audios.clip = (AudioClip)Resources.Load(plays); 
        audios.Play(); 
    }
	
    void Update()
    {
    }

}
