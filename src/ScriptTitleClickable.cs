/*
 * Drives the clickable menu elements across the title, options, story, stage-select, summary,
 * upgrade and playfield scenes, with the string id choosing each object's behaviour. Start finds
 * the shared ScriptInit, ScriptPlayfield and ScriptTitleAni holders, any of which may be null in a
 * scene that lacks them, and sets the starting visuals for a few ids. OnMouseOver and OnMouseExit
 * swap between hover and resting sprites or text colours and play a hover sound once per entry.
 * OnMouseDown performs the action, mostly by writing ScriptInit statics and loading scenes. While
 * initscript.promptup is set, only ids containing "prompt" respond, and FixedUpdate plays the
 * timed fourth story panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScriptTitleClickable : MonoBehaviour {
	/// <summary>
	/// Selects the behaviour in every handler. Most cases need an exact match, but ids starting
	/// with "loadtrash", "selectstage" or "ssstage" are matched by prefix after the switch.
	/// </summary>
	public string id;
	ScriptInit initscript;
	ScriptPlayfield playscript;
	ScriptTitleAni titlescript;
	/// <summary>
	/// Story slide state, from 1 to 6. Panel 4 is advanced by FixedUpdate rather than by clicks,
	/// and panel 5 is set only when that animation finishes.
	/// </summary>
	int storypanel=1;
	/// <summary>
	/// Sub-image counter for panel 4. It rises by one every 61 fixed steps, counted by
	/// storysubframe.
	/// </summary>
	int storyframe=0;
	int storysubframe=0;
	/// <summary>
	/// Set on the first OnMouseOver call of a hover and cleared in OnMouseExit, so the "menuover"
	/// sound plays once per entry rather than every frame.
	/// </summary>
	bool isover=false;
	static Dictionary<string,int> cw;
	static Dictionary<string,int> cx;
	static Dictionary<string,int> cy;

	void Start () {
		// If the named object is absent, GameObject.Find returns null and the GetComponent call
		// throws; the catch then leaves the reference null so scenes without that holder still
		// start.
		try{
			initscript=GameObject.Find("/Main").GetComponent<ScriptInit>();
		}catch{
			initscript=null;
		}
		try{
			playscript=GameObject.Find("/ScriptHolder").GetComponent<ScriptPlayfield>();
		}catch{
			playscript=null;
		}
		try{
			titlescript=GameObject.Find("/titleholder").GetComponent<ScriptTitleAni>();
		}catch{
			titlescript=null;
		}
		// When the upgrade prompt flag is on, promptup is raised. That blocks every clickable
		// whose id lacks "prompt" until the prompt's close button clears it.
		if(id=="upgradeprompt"){
			if(!ScriptInit.upgradeprompt){
				GameObject.Find("/tk2dCamera/promptholder/promptnormal").SetActive(false);
			}else{
				initscript.promptup=true;
			}
		}
		// Brings the options screen in line with saved settings: the tips toggle shows off if tips
		// are disabled, and the volumes are shown as whole percentages, for example mvol 0.7 shows
		// "70".
		if(id=="optionpopuptips"){
			if(!ScriptInit.popuptips){
				gameObject.GetComponent<tk2dSprite>().SetSprite("options_off_up");
			}
			initscript.updateoptiontxts();
			GameObject.Find("/options/textholder/txtmfxvol").GetComponent<TextMesh>().text=Mathf.RoundToInt(ScriptInit.mvol*100)+"";
			GameObject.Find("/options/textholder/txtsfxvol").GetComponent<TextMesh>().text=Mathf.RoundToInt(ScriptInit.svol*100)+"";
		}
	}

	/// <summary>
	/// Runs only during panel 4. Example: after 61 steps storyframe is 1 and nothing changes; at 2
	/// and 3 the sprite moves to 4b and 4c; at 4 the hidden next button reappears and storypanel
	/// becomes 5, so clicks work again.
	/// </summary>
	void FixedUpdate () {
		if(storypanel==4){
			storysubframe++;
			if(storysubframe>60){
				storysubframe=0;
				storyframe++;
				if(storyframe==2){
					GameObject.Find("storysprite").GetComponent<tk2dSprite>().SetSprite("intro-story4b");
				}else if(storyframe==3){
					GameObject.Find("storysprite").GetComponent<tk2dSprite>().SetSprite("intro-story4c");
				}else if(storyframe==4){
					gameObject.GetComponent<MeshRenderer>().enabled=true;
					storypanel=5;
				}
			}
		}
	}
	/// <summary>
	/// Hover handler, called every frame while the cursor is over the collider. Ids that contain
	/// "prompt" still react while a prompt is up; everything else is ignored.
	/// </summary>
	void OnMouseOver(){
		if(initscript.promptup && id.IndexOf("prompt")<0){
			return;
		}
		switch(id){
			case "optionfirebutton":
				// Key-binding labels highlight only when no binding is being captured. While
				// initscript.redmode is set, the selected label stays red.
				if(initscript.redmode==string.Empty){
					gameObject.GetComponent<TextMesh>().color=Color.yellow;
				}
				break;
			case "optionspecialbutton":
				if(initscript.redmode==string.Empty){
					gameObject.GetComponent<TextMesh>().color=Color.yellow;
				}
				break;
			case "optionflipperbutton":
				if(initscript.redmode==string.Empty){
					gameObject.GetComponent<TextMesh>().color=Color.yellow;
				}
				break;
			case "optionchangebutton":
				if(initscript.redmode==string.Empty){
					gameObject.GetComponent<TextMesh>().color=Color.yellow;
				}
				break;
			case "optionupbutton":
				if(initscript.redmode==string.Empty){
					gameObject.GetComponent<TextMesh>().color=Color.yellow;
				}
				break;
			case "optionleftbutton":
				if(initscript.redmode==string.Empty){
					gameObject.GetComponent<TextMesh>().color=Color.yellow;
				}
				break;
			case "optiondownbutton":
				if(initscript.redmode==string.Empty){
					gameObject.GetComponent<TextMesh>().color=Color.yellow;
				}
				break;
			case "optionrightbutton":
				if(initscript.redmode==string.Empty){
					gameObject.GetComponent<TextMesh>().color=Color.yellow;
				}
				break;
			case "optionendbutton":
				if(initscript.redmode==string.Empty){
					gameObject.GetComponent<TextMesh>().color=Color.yellow;
				}
				break;
			case "optionpausebutton":
				if(initscript.redmode==string.Empty){
					gameObject.GetComponent<TextMesh>().color=Color.yellow;
				}
				break;
			case "optionmutebutton":
				if(initscript.redmode==string.Empty){
					gameObject.GetComponent<TextMesh>().color=Color.yellow;
				}
				break;
			case "titlenewgame":
				gameObject.GetComponent<tk2dSprite>().SetSprite("tscreen_playover");
				break;
			case "titlestageselect":
				gameObject.GetComponent<tk2dSprite>().SetSprite("tscreen_stageselectover");
				break;
			case "titleleveleditor":
				gameObject.GetComponent<tk2dSprite>().SetSprite("tscreen_editorover");
				break;
			case "titleoptions":
				gameObject.GetComponent<tk2dSprite>().SetSprite("tscreen_optionsover");
				break;
			case "titleexitgame":
				gameObject.GetComponent<tk2dSprite>().SetSprite("tscreen_exitover");
				break;
			case "summaryreplay":
				gameObject.GetComponent<tk2dSprite>().SetSprite("replay_over");
				break;
			case "summarycontinue":
				gameObject.GetComponent<tk2dSprite>().SetSprite("continue_over");
				break;
			case "prompt":
				gameObject.GetComponent<tk2dSprite>().SetSprite("prompts_closeover");
				break;
			case "upgradeprompt":
				gameObject.GetComponent<tk2dSprite>().SetSprite("prompts_closeover");
				break;
			case "optionpopuptips":
				if(ScriptInit.popuptips){
					gameObject.GetComponent<tk2dSprite>().SetSprite("options_on_over");
				}else{
					gameObject.GetComponent<tk2dSprite>().SetSprite("options_off_over");
				}
				break;
			case "optionsfxup":
				gameObject.GetComponent<tk2dSprite>().SetSprite("options_arrow_over");
				break;
			case "optionsfxdown":
				gameObject.GetComponent<tk2dSprite>().SetSprite("options_arrow_over");
				break;
			case "optionmusicup":
				gameObject.GetComponent<tk2dSprite>().SetSprite("options_arrow_over");
				break;
			case "optionmusicdown":
				gameObject.GetComponent<tk2dSprite>().SetSprite("options_arrow_over");
				break;
			case "optionclosebutton":
				gameObject.GetComponent<tk2dSprite>().SetSprite("options_mainmenu_over");
				break;
			case "exittotitle":
				gameObject.GetComponent<tk2dSprite>().SetSprite("options_mainmenu_over");
				break;
			case "optioncredits":
				gameObject.GetComponent<tk2dSprite>().SetSprite("options_credits_over");
				break;
			case "optioncreditsplay":
				gameObject.GetComponent<tk2dSprite>().SetSprite("options_credits_over");
				break;
			case "cleardatayes":
				gameObject.GetComponent<tk2dSprite>().SetSprite("prompt_yes_over");
				break;
			case "cleardatano":
				gameObject.GetComponent<tk2dSprite>().SetSprite("prompt_no_over");
				break;
			case "ssreturntotitle":
				gameObject.GetComponent<tk2dSprite>().SetSprite("options_mainmenu_over");
				break;
			case "victoryback":
				gameObject.GetComponent<tk2dSprite>().SetSprite("options_mainmenu_over");
				break;
			case "ssloadfromtxt":
				gameObject.GetComponent<tk2dSprite>().SetSprite("stageselect_loadmap_over");
				break;
			// No hover change while the playfield is in prompt mode. The early return also skips
			// the hover sound and the isover update.
			case "buyball":
				if(playscript.promptmode)
					return;
				gameObject.GetComponent<tk2dSprite>().SetSprite("upgradebuy_over");
				break;
			case "playmodeunpause":
				transform.GetComponent<TextMesh>().color=Color.red;
				break;
			case "returntoeditor":
				transform.GetComponent<TextMesh>().color=Color.red;
				break;
			case "optiondataselect":
				transform.GetComponent<TextMesh>().color=Color.red;
				break;
		}
		// IndexOf()==0 tests for a prefix, so every "loadtrash1/2/3" object shares this hover
		// sprite.
		if(id.IndexOf("loadtrash")==0){
			transform.GetComponent<tk2dSprite>().SetSprite("load_delete_over");
		}
		// The stage block's id indexes ScriptInit.scoredata. A completed stage shows a replay
		// button, and any other stage shows play.
		if(id.IndexOf("selectstage")==0){
			if(ScriptInit.scoredata[transform.GetComponentInParent<ScriptStageSelecter>().id].completed){
				transform.GetComponent<tk2dSprite>().SetSprite("stageselect_replay_over");
			}else{
				transform.GetComponent<tk2dSprite>().SetSprite("stageselect_play_over");
			}
		}
		if(!isover){
			initscript.playsound("menuover");
		}
		isover=true;
	}
	/// <summary>
	/// Click handler. It exits early while a prompt blocks this id, and also while a key-binding
	/// capture is pending, so no other option can be clicked until the capture ends.
	/// </summary>
	void OnMouseDown(){
		if(initscript.promptup && id.IndexOf("prompt")<0){
			return;
		}
		if(initscript.redmode!=string.Empty){
			return;
		}
		// Set by cases that play their own sound, so the default "smallselect" at the end does not
		// also play.
		bool dontplaysound=false;
		string reding=string.Empty;
		switch(id){
			case "optionfirebutton":
				if(initscript.redmode==string.Empty){
					// Takes the action name from the id by removing "option" and "button":
					// "optionfirebutton" becomes "fire". That name is stored in initscript.redmode
					// with a cooldown of 3, and the label turns red to show it is waiting.
					reding=id.Replace("option",string.Empty);
					reding=reding.Replace("button",string.Empty);
					initscript.redmodecooldown=3;
					initscript.redmode=reding;
					gameObject.GetComponent<TextMesh>().color=Color.red;
					Debug.Log("redmode="+reding);
				}
				break;
			case "optionspecialbutton":
				if(initscript.redmode==string.Empty){
					reding=id.Replace("option",string.Empty);
					reding=reding.Replace("button",string.Empty);
					initscript.redmodecooldown=3;
					initscript.redmode=reding;
					gameObject.GetComponent<TextMesh>().color=Color.red;
					Debug.Log("redmode="+reding);
				}
				break;
			case "optionflipperbutton":
				if(initscript.redmode==string.Empty){
					reding=id.Replace("option",string.Empty);
					reding=reding.Replace("button",string.Empty);
					initscript.redmodecooldown=3;
					initscript.redmode=reding;
					gameObject.GetComponent<TextMesh>().color=Color.red;
					Debug.Log("redmode="+reding);
				}
				break;
			case "optionchangebutton":
				if(initscript.redmode==string.Empty){
					reding=id.Replace("option",string.Empty);
					reding=reding.Replace("button",string.Empty);
					initscript.redmodecooldown=3;
					initscript.redmode=reding;
					gameObject.GetComponent<TextMesh>().color=Color.red;
					Debug.Log("redmode="+reding);
				}
				break;
			case "optionupbutton":
				if(initscript.redmode==string.Empty){
					reding=id.Replace("option",string.Empty);
					reding=reding.Replace("button",string.Empty);
					initscript.redmodecooldown=3;
					initscript.redmode=reding;
					gameObject.GetComponent<TextMesh>().color=Color.red;
					Debug.Log("redmode="+reding);
				}
				break;
			case "optionleftbutton":
				if(initscript.redmode==string.Empty){
					reding=id.Replace("option",string.Empty);
					reding=reding.Replace("button",string.Empty);
					initscript.redmodecooldown=3;
					initscript.redmode=reding;
					gameObject.GetComponent<TextMesh>().color=Color.red;
					Debug.Log("redmode="+reding);
				}
				break;
			case "optiondownbutton":
				if(initscript.redmode==string.Empty){
					reding=id.Replace("option",string.Empty);
					reding=reding.Replace("button",string.Empty);
					initscript.redmodecooldown=3;
					initscript.redmode=reding;
					gameObject.GetComponent<TextMesh>().color=Color.red;
					Debug.Log("redmode="+reding);
				}
				break;
			case "optionrightbutton":
				if(initscript.redmode==string.Empty){
					reding=id.Replace("option",string.Empty);
					reding=reding.Replace("button",string.Empty);
					initscript.redmodecooldown=3;
					initscript.redmode=reding;
					gameObject.GetComponent<TextMesh>().color=Color.red;
					Debug.Log("redmode="+reding);
				}
				break;
			case "optionendbutton":
				if(initscript.redmode==string.Empty){
					reding=id.Replace("option",string.Empty);
					reding=reding.Replace("button",string.Empty);
					initscript.redmodecooldown=3;
					initscript.redmode=reding;
					gameObject.GetComponent<TextMesh>().color=Color.red;
					Debug.Log("redmode="+reding);
				}
				break;
			case "optionpausebutton":
				if(initscript.redmode==string.Empty){
					reding=id.Replace("option",string.Empty);
					reding=reding.Replace("button",string.Empty);
					initscript.redmodecooldown=3;
					initscript.redmode=reding;
					gameObject.GetComponent<TextMesh>().color=Color.red;
					Debug.Log("redmode="+reding);
				}
				break;
			case "optionmutebutton":
				if(initscript.redmode==string.Empty){
					reding=id.Replace("option",string.Empty);
					reding=reding.Replace("button",string.Empty);
					initscript.redmodecooldown=3;
					initscript.redmode=reding;
					gameObject.GetComponent<TextMesh>().color=Color.red;
					Debug.Log("redmode="+reding);
				}
				break;
			case "optionsfxup":
				// Steps by 0.1 and clamps to 1 before display. Example: 0.95 becomes 1.05, clamps
				// to 1, and shows "100". Rounding to a whole percent hides float drift from
				// repeated steps.
				ScriptInit.svol+=.1f;
				if(ScriptInit.svol>1){
					ScriptInit.svol=1;
				}
				GameObject.Find("/options/textholder/txtsfxvol").GetComponent<TextMesh>().text=Mathf.RoundToInt(ScriptInit.svol*100)+"";
				break;
			case "optionsfxdown":
				ScriptInit.svol-=.1f;
				if(ScriptInit.svol<0){
					ScriptInit.svol=0;
				}
				GameObject.Find("/options/textholder/txtsfxvol").GetComponent<TextMesh>().text=Mathf.RoundToInt(ScriptInit.svol*100)+"";
				break;
			case "optionmusicup":
				ScriptInit.mvol+=.1f;
				if(ScriptInit.mvol>1){
					ScriptInit.mvol=1;
				}
				// Called only after the clamp, so musicset never sees an mvol outside 0 to 1.
				initscript.musicset(string.Empty);
				GameObject.Find("/options/textholder/txtmfxvol").GetComponent<TextMesh>().text=Mathf.RoundToInt(ScriptInit.mvol*100)+"";
				break;
			case "optionmusicdown":
				ScriptInit.mvol-=.1f;
				if(ScriptInit.mvol<0){
					ScriptInit.mvol=0;
				}
				initscript.musicset(string.Empty);
				GameObject.Find("/options/textholder/txtmfxvol").GetComponent<TextMesh>().text=Mathf.RoundToInt(ScriptInit.mvol*100)+"";
				break;
			// Works only on the title screen, where titlescript exists. It saves settings, stops
			// the credits scroll and puts the credit sprite back at y -433 with its starting clip
			// rect. It also resets the button to its up sprite before swapping options back to the
			// title menu.
			case "optionclosebutton":
				if(titlescript!=null){
					initscript.savedata();
					initscript.animatecredit=false;
					GameObject.Find("/options/credit").transform.localPosition=new Vector3(GameObject.Find("/options/credit").transform.localPosition.x,-433f,GameObject.Find("/options/credit").transform.localPosition.z);
					GameObject.Find("/options/credit").GetComponent<tk2dClippedSprite>().ClipRect=new Rect(0f,1f,1f,1f);
					gameObject.GetComponent<tk2dSprite>().SetSprite("options_mainmenu_up");
					titlescript.titlemenu.SetActive(true);
					titlescript.options.SetActive(false);
				}
				break;
			case "exittotitle":
				initscript.reset();
				Application.LoadLevel(0);
				break;
			case "optionpopuptips":
				// The sprite is set to the state the toggle is about to enter, in its hover form
				// because the cursor is still over it; the flag flips afterwards.
				if(ScriptInit.popuptips){
					gameObject.GetComponent<tk2dSprite>().SetSprite("options_off_over");
				}else{
					gameObject.GetComponent<tk2dSprite>().SetSprite("options_on_over");
				}
				ScriptInit.popuptips=ScriptInit.popuptips==true?false:true;
			break;
			case "titlenewgame":
				initscript.gamemode();
				initscript.playsound("startgame");
				dontplaysound=true;
			break;
			case "titlestageselect":
				initscript.stageselectmode();
				initscript.playsound("menuselect");
				dontplaysound=true;
			break;
			case "titleleveleditor":
				initscript.editormode();
				initscript.playsound("menuselect");
				dontplaysound=true;
			break;
			case "titleoptions":
				if(titlescript!=null){
					gameObject.GetComponent<tk2dSprite>().SetSprite("tscreen_optionsup");
					titlescript.options.SetActive(true);
					titlescript.titlemenu.SetActive(false);
					initscript.playsound("menuselect");
					dontplaysound=true;
				}
			break;
			case "titleexitgame":
				Application.Quit();
			break;
			case "titleupgrades":
				Application.LoadLevel("sceneupgrades");
			break;
			case "leftballselect":
				if(playscript!=null){
					playscript.changeball("left");
				}
			break;
			case "rightballselect":
				if(playscript!=null){
					playscript.changeball("right");
				}
			break;
			// A positive stage means campaign play: move to the next stage and visit upgrades.
			// Otherwise, a run started from the editor goes back to it with the pending file
			// handed to ScriptLevelEdit, and any other run goes to stage select.
			case "summarycontinue":
				if(ScriptInit.stage>0){
					ScriptInit.stage++;
					Application.LoadLevel("sceneupgrades");
				}else{
					if(ScriptInit.returntoeditor){
						ScriptLevelEdit.pendingload=ScriptInit.returnfile;
						ScriptInit.returnfile=string.Empty;
						ScriptInit.returntoeditor=false;
						initscript.stopmusic();
						Application.LoadLevel("sceneleveledit");
					}else{
						initscript.musicset("godball-random10");
						Application.LoadLevel("scenestageselect");
					}
				}
			break;
			case "summaryreplay":
				Application.LoadLevel("sceneplayfield");
			break;
			// playscript must be present here. The close sprite is reset before the playfield
			// removes the prompt.
			case "prompt":
				gameObject.GetComponent<tk2dSprite>().SetSprite("prompts_closeup");
				playscript.removeprompt();
				break;
			case "upgradeprompt":
				gameObject.GetComponent<tk2dSprite>().SetSprite("prompts_closeup");
				// Clears the saved flag and promptup together, which lets the other clickables
				// respond again before the prompt is hidden.
				ScriptInit.upgradeprompt=false;
				initscript.promptup=false;
				GameObject.Find("/tk2dCamera/promptholder/promptnormal").SetActive(false);
				break;
			// Each click moves one slide forward. Case 3 starts the panel 4 animation and hides
			// this button, so no click can reach a missing case 4. Case 6 ends the story the same
			// way storyskip does.
			case "storynext":
				switch(storypanel){
					case 1:
						GameObject.Find("storysprite").GetComponent<tk2dSprite>().SetSprite("intro-story2");
						storypanel++;
						break;
					case 2:
						GameObject.Find("storysprite").GetComponent<tk2dSprite>().SetSprite("intro-story3");
						storypanel++;
						break;
					case 3:
						GameObject.Find("storysprite").GetComponent<tk2dSprite>().SetSprite("intro-story4a");
						storypanel++;
						storyframe=0;
						storysubframe=0;
						gameObject.GetComponent<MeshRenderer>().enabled=false;
						break;
					case 5:
						storypanel++;
						GameObject.Find("storysprite").GetComponent<tk2dSprite>().SetSprite("intro-story5");
						break;
					case 6:
						storypanel=1;
						// Players who have unlocked level 2 go to stage select. Everyone else
						// starts stage 1, "starter-town", directly.
						if(ScriptInit.lvl2unlocked){
							Application.LoadLevel("scenestageselect");
						}else{
							initscript.stagename="starter-town";
							ScriptInit.stage=1;
							Application.LoadLevel("sceneplayfield");
						}
						break;
				}
				break;
			case "storyskip":
				// Resets the panel so the story starts from slide 1 the next time this object is
				// used.
				storypanel=1;
				if(ScriptInit.lvl2unlocked){
					Application.LoadLevel("scenestageselect");
				}else{
					initscript.stagename="starter-town";
					ScriptInit.stage=1;
					Application.LoadLevel("sceneplayfield");
				}
				break;
			case "demobacktomenu":
				initscript.reset();
				Application.LoadLevel("sceneinit");
				break;
			case "ssreturntotitle":
				initscript.reset();
				Application.LoadLevel("sceneinit");
				break;
			case "victoryback":
				initscript.reset();
				Application.LoadLevel("sceneinit");
				break;
			case "ssloadfromtxt":
				initscript.gmode();
				break;
			// A hidden arrow counts as disabled. Stepping left always shows the right arrow again,
			// and this arrow hides itself once stagegroup drops below 1.
			case "ssarrowleft":
				if(!this.gameObject.GetComponent<MeshRenderer>().enabled){
					return;
				}
				Debug.Log("groupleft");
				GameObject.Find("/stageblock (0)").GetComponent<ScriptStageSelecter>().groupleft();
				GameObject.Find("/arrowright").GetComponent<MeshRenderer>().enabled=true;
				if(ScriptInit.stagegroup<1){
					this.gameObject.GetComponent<MeshRenderer>().enabled=false;
				}
				break;
			case "ssarrowright":
				if(!this.gameObject.GetComponent<MeshRenderer>().enabled){
					return;
				}
				Debug.Log("groupright");
				GameObject.Find("/stageblock (0)").GetComponent<ScriptStageSelecter>().groupright();
				GameObject.Find("/arrowleft").GetComponent<MeshRenderer>().enabled=true;
				// The mirror of the left arrow: the right arrow hides once stagegroup passes 3.
				if(ScriptInit.stagegroup>3){
					this.gameObject.GetComponent<MeshRenderer>().enabled=false;
				}
				break;
			// A delete request goes ahead only for a slot that has saved data. An empty slot plays
			// a failure blip and returns, which skips the normal click sound.
			case "loadtrash1":
				if(PlayerPrefs.HasKey("dataslot1")){
					initscript.delnum=1;
					initscript.trasher(true);
				}else{
					initscript.playsound("blipfailure");
					return;
				}
				break;
			case "loadtrash2":
				if(PlayerPrefs.HasKey("dataslot2")){
					initscript.delnum=2;
					initscript.trasher(true);
				}else{
					initscript.playsound("blipfailure");
					return;
				}
				break;
			case "loadtrash3":
				if(PlayerPrefs.HasKey("dataslot3")){
					initscript.delnum=3;
					initscript.trasher(true);
				}else{
					initscript.playsound("blipfailure");
					return;
				}
				break;
			case "cleardatayes":
				// playtrash is set before the data is cleared. The method returns instead of
				// breaking, so no click sound is queued after scene 0 is requested.
				ScriptInit.playtrash=true;
				initscript.cleardata();
				initscript.trasher(false);
				initscript.reset();
				Application.LoadLevel(0);
				return;
			case "cleardatano":
				gameObject.GetComponent<tk2dSprite>().SetSprite("prompt_no_up");
				initscript.trasher(false);
				break;
			case "optioncredits":
				// The first click starts the credits scroll. A second click stops it and puts the
				// credit sprite back at y -433 with its starting clip rect.
				if(!initscript.animatecredit){
					initscript.animatecredit=true;
				}else{
					initscript.animatecredit=false;
					GameObject.Find("/options/credit").transform.localPosition=new Vector3(GameObject.Find("/options/credit").transform.localPosition.x,-433f,GameObject.Find("/options/credit").transform.localPosition.z);
					GameObject.Find("/options/credit").GetComponent<tk2dClippedSprite>().ClipRect=new Rect(0f,1f,1f,1f);
				}
				break;
			case "optioncreditsplay":
				// Same toggle as optioncredits, but it also hides the objective texts while
				// credits play and shows them again when credits stop.
				if(!initscript.animatecredit){
					GameObject.Find("/options/txtobjectives").GetComponent<MeshRenderer>().enabled=false;
					GameObject.Find("/options/txtobjectivesnum").GetComponent<MeshRenderer>().enabled=false;
					initscript.animatecredit=true;
				}else{
					GameObject.Find("/options/txtobjectives").GetComponent<MeshRenderer>().enabled=true;
					GameObject.Find("/options/txtobjectivesnum").GetComponent<MeshRenderer>().enabled=true;
					initscript.animatecredit=false;
					GameObject.Find("/options/credit").transform.localPosition=new Vector3(GameObject.Find("/options/credit").transform.localPosition.x,-433f,GameObject.Find("/options/credit").transform.localPosition.z);
					GameObject.Find("/options/credit").GetComponent<tk2dClippedSprite>().ClipRect=new Rect(0f,1f,1f,1f);
				}
				break;
			case "buyball":
				if(playscript.promptmode)
					return;
				// There is no affordability check here. The purchase relies on the button's parent
				// being hidden once money falls below ballcost. Example: money 250 and cost 100
				// leave 150, so the button stays; the next buy leaves 50, which is less than 100,
				// and the parent is hidden.
				ScriptInit.money-=initscript.ballcost;
				playscript.remainingshots++;
				if(ScriptInit.money<initscript.ballcost){
					gameObject.GetComponent<tk2dSprite>().SetSprite("upgradebuy_up");
					transform.parent.gameObject.SetActive(false);
				}
				initscript.playsound("purchase");
				// The cost is also taken from the playfield's current, displayed and starting
				// dollar counts, so all three stay consistent with ScriptInit.money.
				playscript.dollars-=initscript.ballcost;
				playscript.displaydollars-=initscript.ballcost;
				playscript.startingdollars-=initscript.ballcost;
				dontplaysound=true;
				break;
			case "playmodeunpause":
				transform.GetComponent<TextMesh>().color=Color.white;
				// Sets a 15-count click delay on the playfield before unpausing, so this click
				// does not carry into play.
				playscript.clickdelay=15;
				GameObject.Find("/Pause").GetComponent<ScriptPause>().unpause();
				break;
			case "returntoeditor":
				ScriptLevelEdit.pendingload=ScriptInit.returnfile;
				ScriptInit.returnfile=string.Empty;
				ScriptInit.returntoeditor=false;
				initscript.stopmusic();
				Application.LoadLevel("sceneleveledit");
				break;
			case "optiondataselect":
				// Clears the score data and sets firstrun before reloading scene 0, so the game
				// starts again as on a first run.
				initscript.reset();
				ScriptInit.scoredata.Clear();
				ScriptInit.firstrun=true;
				Application.LoadLevel(0);
				break;
		}
		// Takes only the one character after "ssstage" as the stage number: "ssstage3" gives stage
		// 3.
		if(id.IndexOf("ssstage")==0){
			ScriptInit.stage=int.Parse(id.Substring(7,1));
			Application.LoadLevel("sceneplayfield");
		}
		// Picking an uncompleted stage sets the tutorial-tip flag tied to its block id; id 1 also
		// sets the special meter to 1500. Completed stages get no tips.
		if(id.IndexOf("selectstage")==0){
			if(ScriptInit.scoredata[transform.GetComponentInParent<ScriptStageSelecter>().id].completed){
				transform.GetComponent<tk2dSprite>().SetSprite("stageselect_replay_down");
			}else{
				transform.GetComponent<tk2dSprite>().SetSprite("stageselect_play_down");
				if(transform.GetComponentInParent<ScriptStageSelecter>().id==1){
					initscript.energytip=true;
					ScriptInit.specialmeter=1500;
				}else if(transform.GetComponentInParent<ScriptStageSelecter>().id==0){
					initscript.shotpowertip=true;
				}else if(transform.GetComponentInParent<ScriptStageSelecter>().id==2){
					initscript.objectivetip=true;
				}else if(transform.GetComponentInParent<ScriptStageSelecter>().id==3){
					initscript.turntip=true;
				}else if(transform.GetComponentInParent<ScriptStageSelecter>().id==6){
					initscript.flippertip=true;
				}else if(transform.GetComponentInParent<ScriptStageSelecter>().id==18){
					initscript.changeballtip=true;
					Debug.Log("changeballtip");
				}
			}
			// The stage name is read from the matching block's label. The stage number is id + 1,
			// so block 0 loads stage 1.
			initscript.stagename=GameObject.Find("/stageblock ("+transform.GetComponentInParent<ScriptStageSelecter>().id+")/toptext/stagename").GetComponent<TextMesh>().text;
			ScriptInit.stage=transform.GetComponentInParent<ScriptStageSelecter>().id+1;
			Application.LoadLevel("sceneplayfield");
		}
		if(!dontplaysound){
			initscript.playsound("smallselect");
		}
  }
	/// <summary>
	/// Reverses the OnMouseOver visuals for each id. Key-binding labels return to white only when
	/// no capture is pending, so a selected label stays red.
	/// </summary>
	void OnMouseExit(){
		if(initscript.promptup && id.IndexOf("prompt")<0){
			return;
		}
		switch(id){
			case "optionfirebutton":
				if(initscript.redmode==string.Empty){
					gameObject.GetComponent<TextMesh>().color=Color.white;
				}
				break;
			case "optionspecialbutton":
				if(initscript.redmode==string.Empty){
					gameObject.GetComponent<TextMesh>().color=Color.white;
				}
				break;
			case "optionflipperbutton":
				if(initscript.redmode==string.Empty){
					gameObject.GetComponent<TextMesh>().color=Color.white;
				}
				break;
			case "optionchangebutton":
				if(initscript.redmode==string.Empty){
					gameObject.GetComponent<TextMesh>().color=Color.white;
				}
				break;
			case "optionupbutton":
				if(initscript.redmode==string.Empty){
					gameObject.GetComponent<TextMesh>().color=Color.white;
				}
				break;
			case "optionleftbutton":
				if(initscript.redmode==string.Empty){
					gameObject.GetComponent<TextMesh>().color=Color.white;
				}
				break;
			case "optiondownbutton":
				if(initscript.redmode==string.Empty){
					gameObject.GetComponent<TextMesh>().color=Color.white;
				}
				break;
			case "optionrightbutton":
				if(initscript.redmode==string.Empty){
					gameObject.GetComponent<TextMesh>().color=Color.white;
				}
				break;
			case "optionendbutton":
				if(initscript.redmode==string.Empty){
					gameObject.GetComponent<TextMesh>().color=Color.white;
				}
				break;
			case "optionpausebutton":
				if(initscript.redmode==string.Empty){
					gameObject.GetComponent<TextMesh>().color=Color.white;
				}
				break;
			case "optionmutebutton":
				if(initscript.redmode==string.Empty){
					gameObject.GetComponent<TextMesh>().color=Color.white;
				}
				break;
			case "optionsfxup":
				gameObject.GetComponent<tk2dSprite>().SetSprite("options_arrow_up");
				break;
			case "optionsfxdown":
				gameObject.GetComponent<tk2dSprite>().SetSprite("options_arrow_up");
				break;
			case "optionmusicup":
				gameObject.GetComponent<tk2dSprite>().SetSprite("options_arrow_up");
				break;
			case "optionmusicdown":
				gameObject.GetComponent<tk2dSprite>().SetSprite("options_arrow_up");
				break;
			case "optionclosebutton":
				gameObject.GetComponent<tk2dSprite>().SetSprite("options_mainmenu_up");
				break;
			case "exittotitle":
				gameObject.GetComponent<tk2dSprite>().SetSprite("options_mainmenu_up");
				break;
			case "optionpopuptips":
				if(ScriptInit.popuptips){
					gameObject.GetComponent<tk2dSprite>().SetSprite("options_on_up");
				}else{
					gameObject.GetComponent<tk2dSprite>().SetSprite("options_off_up");
				}
				break;
			case "titlenewgame":
				gameObject.GetComponent<tk2dSprite>().SetSprite("tscreen_playup");
				break;
			case "titlestageselect":
				gameObject.GetComponent<tk2dSprite>().SetSprite("tscreen_stageselectup");
				break;
			case "titleleveleditor":
				gameObject.GetComponent<tk2dSprite>().SetSprite("tscreen_editoup");
				break;
			case "titleoptions":
				gameObject.GetComponent<tk2dSprite>().SetSprite("tscreen_optionsup");
				break;
			case "titleexitgame":
				gameObject.GetComponent<tk2dSprite>().SetSprite("tscreen_exitup");
				break;
			case "summaryreplay":
				gameObject.GetComponent<tk2dSprite>().SetSprite("replay_up");
				break;
			case "summarycontinue":
				gameObject.GetComponent<tk2dSprite>().SetSprite("continue_up");
				break;
			case "prompt":
				gameObject.GetComponent<tk2dSprite>().SetSprite("prompts_closeup");
				break;
			case "upgradeprompt":
				gameObject.GetComponent<tk2dSprite>().SetSprite("prompts_closeup");
				break;
			case "cleardatayes":
				gameObject.GetComponent<tk2dSprite>().SetSprite("prompt_yes_up");
				break;
			case "cleardatano":
				gameObject.GetComponent<tk2dSprite>().SetSprite("prompt_no_up");
				break;
			case "optioncredits":
				gameObject.GetComponent<tk2dSprite>().SetSprite("options_credits_up");
				break;
			case "optioncreditsplay":
				gameObject.GetComponent<tk2dSprite>().SetSprite("options_credits_up");
				break;
			case "ssreturntotitle":
				gameObject.GetComponent<tk2dSprite>().SetSprite("options_mainmenu_up");
				break;
			case "victoryback":
				gameObject.GetComponent<tk2dSprite>().SetSprite("options_mainmenu_up");
				break;
			case "ssloadfromtxt":
				gameObject.GetComponent<tk2dSprite>().SetSprite("stageselect_loadmap_up");
				break;
			case "buyball":
				if(playscript.promptmode)
					return;
				gameObject.GetComponent<tk2dSprite>().SetSprite("upgradebuy_up");
				break;
			case "playmodeunpause":
				transform.GetComponent<TextMesh>().color=Color.white;
				break;
			case "returntoeditor":
				transform.GetComponent<TextMesh>().color=Color.white;
				break;
			case "optiondataselect":
				transform.GetComponent<TextMesh>().color=Color.white;
				break;
		}
		if(id.IndexOf("loadtrash")==0){
			transform.GetComponent<tk2dSprite>().SetSprite("load_delete_up");
		}
		if(id.IndexOf("selectstage")==0){
			if(ScriptInit.scoredata[transform.GetComponentInParent<ScriptStageSelecter>().id].completed){
				transform.GetComponent<tk2dSprite>().SetSprite("stageselect_replay_up");
			}else{
				transform.GetComponent<tk2dSprite>().SetSprite("stageselect_play_up");
			}
		}
		// Clearing this lets the next hover play the "menuover" sound again.
		isover=false;
	}
}
