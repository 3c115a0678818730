/*
 * Shows the same category help text as ScriptUpgradeClickable while the pointer rests on a
 * category bar, without touching buy buttons or playing sounds. The category comes from the
 * object's name with "bar" removed, e.g. "barspeed" gives "speed", which matches the bar names
 * ScriptUpgradescreen sizes.
 */
using UnityEngine;

public class ScriptUpgradeMouseOver : MonoBehaviour {

	ScriptInit initscript;
	GameObject miniprompt;
	bool isover;
	
	// Use this for initialization
	void Start () {
		try{
		initscript = GameObject.Find("/Main").GetComponent<ScriptInit>();
		}catch{
			initscript = null;
		}
		
		// Reached through the parent transform so it is found even when inactive.
		miniprompt = GameObject.Find("/tk2dCamera/promptholder").transform.Find("promptmini").gameObject;
		miniprompt.SetActive(false);
	}
	void Update () {
	}
	
	void OnMouseEnter(){
		if(initscript.promptup){
			return;
		}
		int butnum = -1;
		string st = string.Empty;
		// A name that matches no category leaves butnum at -1, so no prompt appears.
		switch(gameObject.name.Replace("bar",string.Empty)){
			case "speed":{ st = "Is your ball moving too slow? Just upgrade this \ncategory to speed things up!"; butnum = 0; break;} 
			case "stamina":{ st = "Is your ball not lasting long enough after you fire it \noff? Upgrade this category to make it last longer!"; butnum = 1; break;} 
			case "power":{ st = "Is your ball not doing enough damage? Upgrade your \npower to destroy objects in your path more easily!"; butnum = 2; break;} 
			case "buoyancy":{ st = "Does your ball get slowed down after spending too \nmuch time in large bodies of water? Upgrade your \nBouyancy to resolve that issue!"; butnum = 3; break;} 
			case "luck":{ st = "Are you not finding enough power-ups when you \ndestroy objects? Upgrade your luck to improve your \nchances!"; butnum = 4; break;} 
			case "spability":{ st = "Want to have your special moves last longer and do \nmore damage? Upgrade your special ability and watch \nthe chaos ensue!"; butnum = 5; break;} 
			case "spmeter":{ st = "Does it take too long to build up enough energy to \nexecute a special move? Upgrade your special meter so \nit refills faster!"; butnum = 6; break;} 
		}
		if(butnum > -1){
			miniprompt.SetActive(true);
			// The prompt sits 165 units above the bar's local y.
			miniprompt.transform.localPosition = new Vector3(miniprompt.transform.localPosition.x, gameObject.transform.localPosition.y+165, miniprompt.transform.localPosition.z);
			GameObject.Find("/tk2dCamera/promptholder/promptmini/txt").GetComponent<TextMesh>().text = st;
		}
		isover = true;
	}
	void OnMouseExit(){
		if(initscript.promptup){
			return;
		}
		miniprompt.SetActive(false);
		isover = false;
	}
}
