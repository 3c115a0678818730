/*
 * Handles clicks and hovers on the upgrade screen. The public id decides what this object does:
 * buy one level in one of seven categories, switch between the upgrade and store panels, or leave
 * the screen. A purchase checks the level price against ScriptInit.money and deducts it, raises
 * the shared static level (capped at 10), resizes that category's bar, refreshes the dollar text
 * and asks ScriptUpgradescreen to rebuild the cost list. Buy buttons are found by the path
 * "/buttonholder/buybutton N", where N is the category index 0 to 6. Input is ignored while
 * initscript.promptup is set.
 */
using UnityEngine;

public class ScriptUpgradeClickable : MonoBehaviour {

	/// <summary>
	/// Found in Start; left null if /Main or its ScriptInit is missing, because that lookup throws
	/// and the catch swallows it.
	/// </summary>
	ScriptInit initscript;
	GameObject fg;
	GameObject costtext;
	GameObject upgradetext;
	GameObject barholder;
	GameObject buttonholder;
	GameObject miniprompt;
	GameObject dollartext;
	GameObject dollarpretext;
	int buttonid = -1;
	/// <summary>
	/// Frames left before the pressed buy-button sprite is swapped back; OnMouseDown sets it to 5
	/// and Update counts it down.
	/// </summary>
	int buytimer = 0;
	/// <summary>
	/// True while the pointer is over this object. Update uses it to choose the over or up sprite,
	/// and OnMouseEnter uses it to play the hover sound once per entry.
	/// </summary>
	bool isover = false;
	
	ScriptUpgradescreen upgradescript;
	
	/// <summary>
	/// Set per object and read by every handler: a category name, or upgradebutton, storebutton or
	/// playbutton.
	/// </summary>
	public string id;
	
	// Use this for initialization
	void Start () {
		try{
		initscript = GameObject.Find("/Main").GetComponent<ScriptInit>();
		}catch{
			initscript = null;
		}
		dollartext = GameObject.Find("/dollartext");
		dollarpretext = GameObject.Find("/dollarpretext");
		fg = GameObject.Find("/foreground");
		costtext = GameObject.Find("/costtext");
		upgradetext = GameObject.Find("/upgradetext");
		barholder = GameObject.Find("/barholder");
		buttonholder = GameObject.Find("/buttonholder");
		upgradescript = GameObject.Find("/ScriptHolder").GetComponent<ScriptUpgradescreen>();
		
		// transform.Find also finds the child when it is inactive, which GameObject.Find would
		// not.
		miniprompt = GameObject.Find("/tk2dCamera/promptholder").transform.Find("promptmini").gameObject;
		miniprompt.SetActive(false);
	}
	void Update () {
		if(buytimer > 0){
			buytimer--;
			// When the count reaches zero, the category's button returns to the over sprite if the
			// pointer is still on it, otherwise to the up sprite, using the same indices as
			// OnMouseDown.
			if(buytimer == 0){
				int butnum = -1;
				switch(id){
					case "speed":{ butnum = 0; break;} 
					case "stamina":{ butnum = 1; break;} 
					case "power":{ butnum = 2; break;} 
					case "buoyancy":{ butnum = 3; break;} 
					case "luck":{ butnum = 4; break;} 
					case "spability":{ butnum = 5; break;} 
					case "spmeter":{ butnum = 6; break;} 
				}
				if(butnum > -1){
					if(isover){
						GameObject.Find("/buttonholder/buybutton "+butnum).GetComponent<tk2dSprite>().SetSprite("upgradebuy_over");
					}else{
						GameObject.Find("/buttonholder/buybutton "+butnum).GetComponent<tk2dSprite>().SetSprite("upgradebuy_up");
					}
				}
			}
		}
		
	}
	
	/// <summary>
	/// Price of reaching level ups is 500 per level, doubled above 4000. For example, level 8 costs
	/// 4000, level 9 costs 4500*2 = 9000 and level 10 costs 10000. ScriptUpgradescreen.dollarstring
	/// uses the same rule, so the two must change together.
	/// </summary>
	int reqdollar(int ups){
		ups*=500;
		if(ups>4000){ups*=2;}
		return(ups);
	}
	/// <summary>
	/// Each purchase case compares money to the next level's price and increments the static count.
	/// If the count passes 10 it is undone and the failure sound plays; otherwise the price of the
	/// new level, which is the one just checked, is deducted.
	/// </summary>
	void OnMouseDown() {
		if(initscript.promptup){
			return;
		}
		
		tk2dTiledSprite bar;
		int newlevel=-1;
		int butnum=-1;
		switch(id){
			case "speed":{
				if(ScriptInit.money>=reqdollar(ScriptInit.speedups+1)){
					ScriptInit.speedups++;
					// At level 10 the check above tests against the level-11 price of 11000, so
					// with less money the failure comes from the else branch instead.
					if(ScriptInit.speedups>10){
						ScriptInit.speedups=10;
						initscript.playsound("blipfailure",false);
						return;
					}
					ScriptInit.money-=reqdollar(ScriptInit.speedups);
					newlevel = ScriptInit.speedups;butnum = 0;
				}else{
					initscript.playsound("blipfailure",false);
					return;
				}
			break;}
			
			case "stamina":{
				if(ScriptInit.money>=reqdollar(ScriptInit.staminaups+1)){
					ScriptInit.staminaups++;
					if(ScriptInit.staminaups>10){
						ScriptInit.staminaups=10;
						initscript.playsound("blipfailure",false);
						return;
					}
					ScriptInit.money-=reqdollar(ScriptInit.staminaups);
					newlevel = ScriptInit.staminaups;butnum = 1;
				}else{
					initscript.playsound("blipfailure",false);
					return;
				}
			break;}
			
			case "power":{
				if(ScriptInit.money>=reqdollar(ScriptInit.powerups+1)){
					ScriptInit.powerups++;
					if(ScriptInit.powerups>10){
						ScriptInit.powerups=10;
						initscript.playsound("blipfailure",false);
						return;
					}
					ScriptInit.money-=reqdollar(ScriptInit.powerups);
					newlevel = ScriptInit.powerups;butnum = 2;
				}else{
					initscript.playsound("blipfailure",false);
					return;
				}
			break;}
			
			case "buoyancy":{
				if(ScriptInit.money>=reqdollar(ScriptInit.buoyancyups+1)){
					ScriptInit.buoyancyups++;
					if(ScriptInit.buoyancyups>10){
						ScriptInit.buoyancyups=10;
						initscript.playsound("blipfailure",false);
						return;
					}
					ScriptInit.money-=reqdollar(ScriptInit.buoyancyups);
					newlevel = ScriptInit.buoyancyups; butnum = 3;
				}else{
					initscript.playsound("blipfailure",false);
					return;
				}
			break;}
			
			case "luck":{
				if(ScriptInit.money>=reqdollar(ScriptInit.luckups+1)){
					ScriptInit.luckups++;
					if(ScriptInit.luckups>10){
						ScriptInit.luckups=10;
						initscript.playsound("blipfailure",false);
						return;
					}
					ScriptInit.money-=reqdollar(ScriptInit.luckups);
					newlevel = ScriptInit.luckups; butnum = 4;
				}else{
					initscript.playsound("blipfailure",false);
					return;
				}
			break;}
			
			case "spability":{
				if(ScriptInit.money>=reqdollar(ScriptInit.spabilityups+1)){
					ScriptInit.spabilityups++;
					if(ScriptInit.spabilityups>10){
						ScriptInit.spabilityups=10;
						initscript.playsound("blipfailure",false);
						return;
					}
					ScriptInit.money-=reqdollar(ScriptInit.spabilityups);
					newlevel = ScriptInit.spabilityups; butnum = 5;
				}else{
					initscript.playsound("blipfailure",false);
					return;
				}
			break;}
			
			case "spmeter":{
				if(ScriptInit.money>=reqdollar(ScriptInit.spmeterups+1)){
					ScriptInit.spmeterups++;
					if(ScriptInit.spmeterups>10){
						ScriptInit.spmeterups=10;
						initscript.playsound("blipfailure",false);
						return;
					}
					ScriptInit.money-=reqdollar(ScriptInit.spmeterups);
					newlevel = ScriptInit.spmeterups; butnum = 6;
				}else{
					initscript.playsound("blipfailure",false);
					return;
				}
			break;}
			
			
			// Shows the upgrade panel and hides the ball store; storebutton below does the
			// reverse.
			case "upgradebutton":{
				fg.GetComponent<tk2dSprite>().SetSprite("upgradescreenbg");
				costtext.SetActive(true);
				upgradetext.SetActive(true);
				barholder.SetActive(true);
				buttonholder.SetActive(true);
				dollartext.SetActive(true);
				dollarpretext.SetActive(true);
				upgradescript.ballholder.SetActive(false);
				initscript.playsound("menuswitch",false);
			return;}
			
			case "storebutton":{
				fg.GetComponent<tk2dSprite>().SetSprite("store_bg");
				costtext.SetActive(false);
				upgradetext.SetActive(false);
				barholder.SetActive(false);
				buttonholder.SetActive(false);
				dollartext.SetActive(false);
				dollarpretext.SetActive(false);
				upgradescript.ballholder.SetActive(true);
				initscript.playsound("menuswitch",false);
			return;}
			
			case "playbutton":{
				initscript.savedata();
				
				// Stage 0 resets and restarts from sceneinit. A positive stage goes to stage
				// select, or to the victory scene after the final boss, clearing that flag first.
				// A negative stage is set to 1 and leads to the demo-over scene.
				if(ScriptInit.stage == 0){
					Debug.Log("stagezero");
					initscript.reset();
					Application.LoadLevel("sceneinit");
				}else if(ScriptInit.stage > 0){
					if(initscript.killedfinalboss){
						initscript.killedfinalboss = false;
						Application.LoadLevel("scenevictory");
					}else{
						Application.LoadLevel("scenestageselect");
					}
				}else{
					ScriptInit.stage = 1;
					initscript.musicset("godball-random11-story");
					Application.LoadLevel("scenedemoover");
				}
				initscript.playsound("smallselect",false);
			
			return;}
			
			
			
		}
		// Reached only after a successful upgrade or when id matches no case, since every other
		// branch returns.
		initscript.playsound("purchase",false);
		if(newlevel>=0){
			bar = GameObject.Find("/barholder/"+"bar"+id).GetComponent<tk2dTiledSprite>();
			// Bar width grows 59 units per level on the same scale ScriptUpgradescreen.Start uses,
			// e.g. level 4 gives 236 by 28.
			bar.dimensions = new Vector2(newlevel*59,28);
		}
		if(butnum>=0){
			GameObject.Find("/dollartext").GetComponent<TextMesh>().text = "$"+ScriptInit.money;
			upgradescript.updatecosts();
			// updatecosts has already run, so a purchase that just reached level 10 has switched
			// this button to the max sprite, and the pressed sprite and timer are skipped.
			if(GameObject.Find("/buttonholder/buybutton "+butnum).GetComponent<tk2dSprite>().GetCurrentSpriteDef().name != "upgradescreen_maxbutton"){
				GameObject.Find("/buttonholder/buybutton "+butnum).GetComponent<tk2dSprite>().SetSprite("upgradebuy_down");
				buytimer = 5;
			}
		}
	}
	/// <summary>
	/// Category ids show their help text in the shared mini prompt, placed 165 units above this
	/// object's local y; playbutton only gets its hover sprite.
	/// </summary>
	void OnMouseEnter(){
		if(initscript.promptup){
			return;
		}
		int butnum = -1;
		string st = string.Empty;
		switch(id){
			case "speed":{ st = "Is your ball moving too slow? Just upgrade this \ncategory to speed things up!"; butnum = 0; break;} 
			case "stamina":{ st = "Is your ball not lasting long enough after you fire it \noff? Upgrade this category to make it last longer!"; butnum = 1; break;} 
			case "power":{ st = "Is your ball not doing enough damage? Upgrade your \npower to destroy objects in your path more easily!"; butnum = 2; break;} 
			case "buoyancy":{ st = "Does your ball get slowed down after spending too \nmuch time in large bodies of water? Upgrade your \nBouyancy to resolve that issue!"; butnum = 3; break;} 
			case "luck":{ st = "Are you not finding enough power-ups when you \ndestroy objects? Upgrade your luck to improve your \nchances!"; butnum = 4; break;} 
			case "spability":{ st = "Want to have your special moves last longer and do \nmore damage? Upgrade your special ability and watch \nthe chaos ensue!"; butnum = 5; break;} 
			case "spmeter":{ st = "Does it take too long to build up enough energy to \nexecute a special move? Upgrade your special meter so \nit refills faster!"; butnum = 6; break;} 
			case "playbutton":{ GameObject.Find("/playbutton").GetComponent<tk2dSprite>().SetSprite("playbuttonover"); break;} 
			
		}
		if(butnum > -1){
			miniprompt.SetActive(true);
			miniprompt.transform.localPosition = new Vector3(miniprompt.transform.localPosition.x, gameObject.transform.localPosition.y+165, miniprompt.transform.localPosition.z);
			GameObject.Find("/tk2dCamera/promptholder/promptmini/txt").GetComponent<TextMesh>().text = st;
		
			if(GameObject.Find("/buttonholder/buybutton "+butnum).GetComponent<tk2dSprite>().GetCurrentSpriteDef().name != "upgradescreen_maxbutton"){
				GameObject.Find("/buttonholder/buybutton "+butnum).GetComponent<tk2dSprite>().SetSprite("upgradebuy_over");
			}
		}
		if(!isover){initscript.playsound("menuover",false);}
		isover = true;
	}
	/// <summary>
	/// Hides the prompt for any id and restores up sprites, leaving buttons that show the max
	/// sprite unchanged.
	/// </summary>
	void OnMouseExit(){
		if(initscript.promptup){
			return;
		}
		int butnum = -1;
		miniprompt.SetActive(false);
		switch(id){
			case "speed":{ butnum = 0; break;} 
			case "stamina":{ butnum = 1; break;} 
			case "power":{ butnum = 2; break;} 
			case "buoyancy":{ butnum = 3; break;} 
			case "luck":{ butnum = 4; break;} 
			case "spability":{ butnum = 5; break;} 
			case "spmeter":{ butnum = 6; break;} 
			case "playbutton":{ GameObject.Find("/playbutton").GetComponent<tk2dSprite>().SetSprite("playbuttonup"); break;} 
			
		}
		if(butnum > -1){
			if(GameObject.Find("/buttonholder/buybutton "+butnum).GetComponent<tk2dSprite>().GetCurrentSpriteDef().name != "upgradescreen_maxbutton"){
				GameObject.Find("/buttonholder/buybutton "+butnum).GetComponent<tk2dSprite>().SetSprite("upgradebuy_up");
			}
		}
		// Cleared only after the promptup check, so leaving while a prompt is up keeps isover
		// true.
		isover = false;
	}
}
