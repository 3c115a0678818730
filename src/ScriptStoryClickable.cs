/*
 * Handles mouse input on the story screen's skip and next buttons, chosen by the id set on each
 * instance. Hovering swaps the button to its over sprite and plays a sound once per entry, and
 * leaving restores the up sprite. A press either leaves the story with the same stage choice as
 * ScriptStory past panel 5, or asks ScriptStory to advance; both then play a select sound.
 */
using UnityEngine;

public class ScriptStoryClickable : MonoBehaviour {
	
	public string id;
	
	private ScriptInit initscript; //access to functions
	private int storypanel = 1;
	
	private ScriptStory storyscript; //access to functions
	
	private int storyframe;
	private int storysubframe;
	
	/// <summary>
	/// Set on entry and cleared on exit, so the hover sound plays only on entering.
	/// </summary>
	private bool isover;
	
	// Use this for initialization
	void Start () {
		try {
			initscript = GameObject.Find("/Main").GetComponent<ScriptInit>();
		} catch {
			initscript = null;
		}
		
		storyscript = GameObject.Find("/tk2dCamera").GetComponent<ScriptStory>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnMouseDown(){
		switch(id){
			
			case "storyskip":{
				
				storypanel = 1;
				
				if(ScriptInit.lvl2unlocked==true){
					Application.LoadLevel("scenestageselect");
				}else{
					initscript.shotpowertip = true;
					Debug.Log("shotpowertip");
					initscript.stagename = "starter-town";
					ScriptInit.stage = 1;
					Application.LoadLevel("sceneplayfield");
				}
				break;
			}
			case "storynext":{
				
				// 0 asks ScriptStory for the panel after its current one.
				storyscript.newpanel(0);
				break;
			}
		}
		
		initscript.playsound("smallselect", false, false);
	}
	
	void OnMouseOver(){
		
		switch(id){
			
			case "storyskip":{
				gameObject.GetComponent<tk2dSprite>().SetSprite("skip_over");
				break;
			}
				
			case "storynext":{
				gameObject.GetComponent<tk2dSprite>().SetSprite("next_over");
				break;
			}
		}
		
		if(isover==false){
			initscript.playsound("menuover", false, false);
		}
		isover = true;
		
	}
	
	void OnMouseExit(){
		
		switch(id){
			
			case "storyskip":{
				gameObject.GetComponent<tk2dSprite>().SetSprite("skip_up");
				break;
			}
				
			case "storynext":{
				gameObject.GetComponent<tk2dSprite>().SetSprite("next_up");
				break;
			}
		}
		isover = false;
		
	}
	
}
