/*
 * Sets up the ball, the HUD and the stage rules for the playfield, all through fields shared by
 * the partial class. changeball moves the selected ball through the cycle cheetah, rhino, dino,
 * shark, skipping balls that are not unlocked, and derives energy, speed, drag, buoyancy and power
 * for the ball and its shadow copy. finalloading runs once loading ends: it prepares the tip
 * prompt, applies the stage's victory rules, writes the condition text to the HUD and the pause
 * screen, and fills targetpool. checktargets later scans targetpool. removeprompt closes prompts
 * and then opens the power meter, shows the pending shot tip, or shows the round summary.
 */
using UnityEngine;

public partial class ScriptPlayfield : MonoBehaviour {

public void changeball (string newball = ""){
// With no argument the current type is reapplied, so the stats and sprites are rebuilt without
// changing ball.
if ( newball == string.Empty ){newball = ball.GetComponent<ScriptBall>().type;}
//init greyed out balls
string greyr = "gamehud_selector_greyrhino";
// Each grey selector name becomes the locked icon when its ball is not purchased, and the final
// sprite switch uses these variables.
string greyd = "gamehud_selector_greydino";
string greys = "gamehud_selector_greyshark";
bool backward = false;
//tell if rhino is not purchased
if (!ScriptInit.rhinounlocked){greyr = "gamehud_selector_lockedball";}
//tell if dino is not purchased
if (!ScriptInit.dinounlocked){greyd = "gamehud_selector_lockedball";}
//tell if shark is not purchased	
if (!ScriptInit.sharkunlocked){greys = "gamehud_selector_lockedball";}

//going forward in the cycle
if ( newball == "right" ){
// The ball cannot be switched while it is activated, so a direction request returns before
// anything changes.
if (ball.GetComponent<ScriptBall>().activated == true)
{return;}
// The switch is keyed on the ball's current type, and each case picks the next type in the forward
// order cheetah, rhino, dino, shark, then back to cheetah.
switch(ball.GetComponent<ScriptBall>().type){
case "cheetah":	
	ballselect1.GetComponent<tk2dSprite>().SetSprite("gamehud_selector_greycheetah");
	ballselect2.GetComponent<tk2dSprite>().SetSprite("gamehud_selector_rhino");
	ballselect3.GetComponent<tk2dSprite>().SetSprite("gamehud_selector_greydino");
	newball = "rhinoball";
	break;
case "rhinoball":	
	ballselect1.GetComponent<tk2dSprite>().SetSprite("gamehud_selector_greyrhino");
	ballselect2.GetComponent<tk2dSprite>().SetSprite("gamehud_selector_dino");
	ballselect3.GetComponent<tk2dSprite>().SetSprite("gamehud_selector_greyshark");
	newball = "dinoball4-";
	break;
case "dinoball4-":	
	ballselect1.GetComponent<tk2dSprite>().SetSprite("gamehud_selector_greydino");
	ballselect2.GetComponent<tk2dSprite>().SetSprite("gamehud_selector_shark");
	ballselect3.GetComponent<tk2dSprite>().SetSprite("gamehud_selector_greycheetah");
	newball = "sharkball";
	break;
case "sharkball":	
	ballselect1.GetComponent<tk2dSprite>().SetSprite("gamehud_selector_greyshark");
	ballselect2.GetComponent<tk2dSprite>().SetSprite("gamehud_selector_cheetah");
	ballselect3.GetComponent<tk2dSprite>().SetSprite("gamehud_selector_greyrhino");
	newball = "cheetah";
	break;

}
}else if( newball == "left" ){
if (ball.GetComponent<ScriptBall>().activated == true)
{return;}
// "left" sets backward, which switches the locked-ball skipping below to step backwards through the
// cycle.
backward = true;
// Going left walks the same cycle in reverse, so cheetah goes to shark and rhino goes to cheetah.
switch(ball.GetComponent<ScriptBall>().type){
case "cheetah":
	ballselect1.GetComponent<tk2dSprite>().SetSprite("gamehud_selector_greydino");
	ballselect2.GetComponent<tk2dSprite>().SetSprite("gamehud_selector_shark");
	ballselect3.GetComponent<tk2dSprite>().SetSprite("gamehud_selector_greycheetah");
	newball = "sharkball";
	break;
case "sharkball":	
	ballselect1.GetComponent<tk2dSprite>().SetSprite("gamehud_selector_greyrhino");
	ballselect2.GetComponent<tk2dSprite>().SetSprite("gamehud_selector_dino");
	ballselect3.GetComponent<tk2dSprite>().SetSprite("gamehud_selector_greyshark");
	newball = "dinoball4-";
	break;
case "dinoball4-":	
	ballselect1.GetComponent<tk2dSprite>().SetSprite("gamehud_selector_greycheetah");
	ballselect2.GetComponent<tk2dSprite>().SetSprite("gamehud_selector_rhino");
	ballselect3.GetComponent<tk2dSprite>().SetSprite("gamehud_selector_greydino");
	newball = "rhinoball";
	break;
case "rhinoball":
	ballselect1.GetComponent<tk2dSprite>().SetSprite("gamehud_selector_greyshark");
	ballselect2.GetComponent<tk2dSprite>().SetSprite("gamehud_selector_cheetah");
	ballselect3.GetComponent<tk2dSprite>().SetSprite("gamehud_selector_greyrhino");	
	newball = "cheetah";
	break;

}
}
//skip locked balls based on direction
if (backward == false){
	// Going right, any locked choice falls straight back to cheetah instead of trying the ball
	// after it. For example, from cheetah with rhino locked, the result is cheetah again even if
	// dino is unlocked.
	if ( newball == "rhinoball" && !ScriptInit.rhinounlocked ){newball = "cheetah";}
	if ( newball == "dinoball4-" && !ScriptInit.dinounlocked ){newball = "cheetah";}
	if ( newball == "sharkball" && !ScriptInit.sharkunlocked ){newball = "cheetah";}
}else{
	// Going left, the checks run in order and chain. For example, from cheetah with shark and dino
	// both locked, shark becomes dino, dino becomes rhino, and rhino stays if it is unlocked.
	if ( newball == "sharkball" && !ScriptInit.sharkunlocked ){newball = "dinoball4-";}
	if ( newball == "dinoball4-" && !ScriptInit.dinounlocked ){newball = "rhinoball";}
	if ( newball == "rhinoball" && !ScriptInit.rhinounlocked ){newball = "cheetah";}
}
// The three selector sprites are set once more from the final choice, so these values are what
// ends up on screen. The neighbours use greyr, greyd and greys, so a locked ball shows the locked
// icon.
switch(newball){
	case "cheetah":
		ballselect1.GetComponent<tk2dSprite>().SetSprite(greys);
		ballselect2.GetComponent<tk2dSprite>().SetSprite("gamehud_selector_cheetah");
		ballselect3.GetComponent<tk2dSprite>().SetSprite(greyr);
		break;
	case "rhinoball":
		ballselect1.GetComponent<tk2dSprite>().SetSprite("gamehud_selector_greycheetah");
		ballselect2.GetComponent<tk2dSprite>().SetSprite("gamehud_selector_rhino");
		ballselect3.GetComponent<tk2dSprite>().SetSprite(greyd);
		break;
	case "dinoball4-":
		ballselect1.GetComponent<tk2dSprite>().SetSprite(greyr);
		ballselect2.GetComponent<tk2dSprite>().SetSprite("gamehud_selector_dino");
		ballselect3.GetComponent<tk2dSprite>().SetSprite(greys);
		break;
	case "sharkball":
		ballselect1.GetComponent<tk2dSprite>().SetSprite(greyd);
		ballselect2.GetComponent<tk2dSprite>().SetSprite("gamehud_selector_shark");
		ballselect3.GetComponent<tk2dSprite>().SetSprite("gamehud_selector_greycheetah");
		break;
}
// Per-ball base stats come from the matching fields. Only power adds powerupgrades here, and all
// four stats add powerupstats afterwards.
string newtype = "";
int statspd = 0;
int statsta = 0;
int statbuoy = 0;
int statpow = 0;
switch(newball){
		case "rhinoball":
		newtype ="rhinoball";
		// overlaysub is 50 for the dino and 45 for the other three balls.
		overlaysub = 45;
		statspd = rhinospeed;
		statsta = rhinostamina;
		statbuoy = rhinobuoyancy;
		statpow = rhinopower+powerupgrades;
		break;
		case "dinoball4-":
		newtype ="dinoball4-";
		overlaysub = 50;
		statspd = dinospeed;
		statsta = dinostamina;
		statbuoy = dinobuoyancy;
		statpow = dinopower+powerupgrades;
		break;
		case "sharkball":
		newtype ="sharkball";
		overlaysub = 45;
		statspd = sharkspeed;
		statsta = sharkstamina;
		statbuoy = sharkbuoyancy;
		statpow = sharkpower+powerupgrades;
		break;
		case "cheetah":
		newtype ="cheetah";
		overlaysub = 45;
		statspd = cheetahspeed;
		statsta = cheetahstamina;
		statbuoy = cheetahbuoyancy;
		statpow = cheetahpower+powerupgrades;
		break;
}
statsta += powerupstats;
statspd += powerupstats;
statbuoy += powerupstats;
statpow += powerupstats;
// Example: statsta 5 and staminaupgrades 2 give 5*50+20 = 270, which the floor raises to 500, so
// energy is never below 500.
maxenergy =statsta*50+(staminaupgrades*10);
if (maxenergy < 500){maxenergy = 500;}
maxspeed = statspd+(speedupgrades*50);
// Each drag falls linearly with stamina. Example: staminaupgrades 2 and statsta 5 give gravitydrag
// 0.125-0.002-0.010 = 0.113 and rebounddrag 5.1-0.12-0.6 = 4.38.
gravitydrag = 0.125f-(staminaupgrades*0.001f)-(statsta*0.002f);
rebounddrag = 5.1f-(staminaupgrades*0.06f)-(statsta*0.12f);
plowdrag = 0.51f-(staminaupgrades*0.006f)-(statsta*0.012f);
// waterdrag falls by 0.01 per buoyancy point and per buoyancy upgrade. The result is raised to
// 0.001 below, so it stays positive.
waterdrag = 0.2f-(buoyancyupgrades*0.01f)-(statbuoy*.01f);
// Example: buoyancyupgrades 1 and statbuoy 4 give a ratio of 0.8-0.04-0.16 = 0.6. With maxspeed
// 300, buoyancymaxreduction becomes 300*0.4 = 120. A ratio at or below zero is set to 0.001, which
// puts the reduction near maxspeed.
float ratio = 0.8f-(buoyancyupgrades*0.04f)-(statbuoy*.04f);
if (ratio <= 0){ ratio = 0.001f;}
buoyancymaxreduction = maxspeed*(1-ratio);
buoyancyratio = ratio;
// buoyancytax is reset to zero on every ball change.
buoyancytax = 0;
if (waterdrag <= 0){waterdrag= 0.001f;}
// The ball and shadowball get the same type, sprite and attack power, and the sprite name is the
// type followed by "1", for example "rhinoball1".
ball.GetComponent<ScriptBall>().type = newtype;
ball.GetComponent<tk2dSprite>().SetSprite(newtype+"1");
power = statpow;
stamina = statsta+staminaupgrades;
ball.GetComponent<ScriptBall>().attackpower = statpow;
shadowball.GetComponent<ScriptBall>().attackpower = statpow;
shadowball.GetComponent<ScriptBall>().type = newtype;
shadowball.GetComponent<tk2dSprite>().SetSprite(newtype+"1");
// ScriptInit.ball keeps the choice after locked-ball skipping, not the "right" or "left" request.
ScriptInit.ball = newball;
}
/// <summary>
/// Returns a velocity along the line between the two points, with the longer axis set to primespeed
/// and the shorter one scaled by the ratio. The signs turn negative when point1 has the smaller
/// coordinate, so the vector points from point2 toward point1. Example: point1 (0,0), point2
/// (30,10) and primespeed 6 give a ratio of 3 and a velocity of (-6,-2).
/// </summary>
public Vector2 ratiotopoint(Vector2 point1, Vector2 point2, float primespeed){
	float newratio;
	int horiz = 1;
	int vert = 1;
	Vector2 newvel = Vector2.zero;
	if ( point1.x < point2.x ){ horiz = -1;}
	if ( point1.y < point2.y ){ vert = -1;}
	if (Mathf.Abs(point2.x-point1.x) >=  Mathf.Abs(point2.y-point1.y) ){
		newratio = Mathf.Abs(point2.x-point1.x) / Mathf.Abs(point2.y-point1.y);
		newvel =  new Vector2(primespeed*horiz, (primespeed/newratio)*vert );
	}else{
		newratio = Mathf.Abs(point2.y-point1.y) / Mathf.Abs(point2.x-point1.x);
		newvel = new Vector2( (primespeed/newratio)*horiz, primespeed*vert );
	}
return newvel;
}
/// <summary>
/// Launches the shark special at index sharkspecialspawns, then decrements that index, so repeated
/// calls use the array from the top index down. The index must be within sharkspecials when the
/// method is called.
/// </summary>
void spawnsharkspecial(){
sharkspecials[sharkspecialspawns].SetActive(true);
Vector2 newangle = ball.GetComponent<Rigidbody2D>().velocity;
int firstrandom = UnityEngine.Random.Range(45, 90);
float newratio;
float newpower = 600;
if ( Mathf.Abs(newangle.x) >  Mathf.Abs(newangle.y) ){
	newratio = Mathf.Abs(newangle.y)/Mathf.Abs(newangle.x);
}else{
	newratio = Mathf.Abs(newangle.x)/Mathf.Abs(newangle.y);
}
int xhorizontal = 1;
int yvertical = 1;
if (newangle.x < 0)
{xhorizontal = -1;}
if (newangle.y < 0)
{yvertical = -1;}
// Even spawn indices keep the ball's direction and odd indices mirror it horizontally. In both
// cases the dominant axis is scaled to 600 and the other axis keeps its proportion.
if ( sharkspecialspawns % 2 == 0){
if ( Mathf.Abs(newangle.x) >  Mathf.Abs(newangle.y) ){
	newratio = Mathf.Abs(newangle.y)/Mathf.Abs(newangle.x);
	newangle.x = newpower*xhorizontal;
	newangle.y = newpower*newratio*yvertical;
}else{
	newratio = Mathf.Abs(newangle.x)/Mathf.Abs(newangle.y);
	newangle.y = newpower*yvertical;
	newangle.x = newpower*newratio*xhorizontal;
}
}else{
if ( Mathf.Abs(newangle.x) >  Mathf.Abs(newangle.y) ){
	newratio = Mathf.Abs(newangle.y)/Mathf.Abs(newangle.x);
	newangle.x = newpower*xhorizontal*-1;
	newangle.y = newpower*newratio*yvertical;
	
}else{
	newratio = Mathf.Abs(newangle.x)/Mathf.Abs(newangle.y);
	newangle.y = newpower*yvertical;
	newangle.x = newpower*newratio*xhorizontal*-1;
}
}

// For indices 0 through 7 the switch replaces the computed vector with one of eight fixed
// directions, stepping clockwise from straight up. Other indices keep the vector computed above.
switch (sharkspecialspawns){
	case 0:
		newangle.x = 0;
		newangle.y = 600;
		break;
	case 1:
		newangle.x = 600;
		newangle.y = 600;
		break;
	case 2:
		newangle.x = 600;
		newangle.y = 0;
		break;
	case 3:
		newangle.x = 600;
		newangle.y = -600;
		break;
	case 4:
		newangle.x = 0;
		newangle.y = -600;
		break;
	case 5:
		newangle.x = -600;
		newangle.y = -600;
		break;
	case 6:
		newangle.x = -600;
		newangle.y = 0;
		break;
	case 7:
		newangle.x = -600;
		newangle.y = 600;
		break;
}
// The special appears 15 units above the ball.
Vector3 newpos = ball.transform.position;
newpos.y +=15;
// Each special-ability upgrade adds 1.5 to the collider radius and 10 to tmr. Example: 2 upgrades
// give a radius of 15.5 and a tmr of 320.
sharkspecials[sharkspecialspawns].GetComponent<CircleCollider2D>().radius = 12.5f+(1.5f*spabilityupgrades);
sharkspecials[sharkspecialspawns].transform.position = newpos;
sharkspecials[sharkspecialspawns].GetComponent<ScriptSpecial>().vel = newangle;
// The special hits with the ball's current attackpower, which changeball set.
sharkspecials[sharkspecialspawns].GetComponent<ScriptSpecial>().power = ball.GetComponent<ScriptBall>().attackpower;
sharkspecials[sharkspecialspawns].GetComponent<ScriptSpecial>().bounce = 2;
sharkspecials[sharkspecialspawns].GetComponent<ScriptSpecial>().tmr = 300+spabilityupgrades*10;
sharkspecialspawns--;
}

public void powermeteractive(bool activehand = true){
arrowmode = true;
handy.GetComponent<MeshRenderer>().enabled = true;
powermeter.SetActive(true);
int x = 0;
// The fire key's name is looked up by path and written into five text objects, firetxt (0) through
// (4), that make up the "press" message.
string fireswitch = initscript.keystringadjust(ScriptInit.buttonfire+"");
if(fireswitch == "space"){fireswitch = "spacebar";}//updated name for spacebar
for(x = 0;x < 5; x+=1){ 
GameObject.Find("/hudholder/powermeter/layer4/spacebarmsg/firetxt ("+x+")").GetComponent<TextMesh>().text = fireswitch;
}//set up different controls
}
/// <summary>
/// Refreshes the same five labels, but only while the power meter is visible.
/// </summary>
public void powermeterupdate(){
if (powermeter.activeSelf == false){ return;}
int x = 0;
string fireswitch = initscript.keystringadjust(ScriptInit.buttonfire+"");
if(fireswitch == "space"){fireswitch = "spacebar";}//updated name for spacebar
for(x = 0;x < 5; x+=1){ 
GameObject.Find("/hudholder/powermeter/layer4/spacebarmsg/firetxt ("+x+")").GetComponent<TextMesh>().text = fireswitch;
}//set up different controls
}
/// <summary>
/// The special-key label is written into specialtxt (0) through (4), and only index 0 gets the
/// yellow color tag.
/// </summary>
public void specialtxtupdate(){
if (specialready.activeSelf == false){ return;}
int x = 0;
string fireswitch = initscript.keystringadjust(ScriptInit.buttonspecial+"");
if(fireswitch == "space"){fireswitch = "spacebar";}//updated name for spacebar
if(fireswitch == "lclick"){fireswitch = "left click";}//updated name for left click
// After the two ifs above, "space" and "lclick" are already renamed, so only "rclick" is changed
// by this switch.
switch(fireswitch){
	case "space": fireswitch = "spacebar";break;
	case "lclick": fireswitch = "left click";break;
	case "rclick": fireswitch = "right click";break;
}
for(x = 0;x < 5; x+=1){
string readytxt ="";
	if (x == 0){
		readytxt = "ready! <color=yellow>("+fireswitch+")</color>";
	}else{
		readytxt = "ready! ("+fireswitch+")";
	}
	GameObject.Find("/hudholder/topbar/specialready/specialtxt ("+x+")").GetComponent<TextMesh>().text = readytxt;
}//set up different controls
}
/// <summary>
/// Nothing happens while promptcooldown is above zero. That lets a prompt opened here stay up for
/// its cooldown.
/// </summary>
public void removeprompt(){
if (promptcooldown > 0){return;}
promptnormal.SetActive(false);
promptunlock.SetActive(false);
promptmode = false;
// With shots left and no pending shot tip, play continues to the power meter.
if ( remainingshots > 0 && initscript.shotpowertip == false ){
	powermeteractive(true);
}else if( initscript.shotpowertip == true ){
	if ( ScriptInit.popuptips == true ){
	promptmode = true;
	promptnormal.SetActive(true);
	initscript.shotpowertip = false;
	promptcooldown = 15;
	}else{
	powermeteractive(true);
	}
}else{//end round
	// With no shots left and no pending tip, the summary screen is shown.
	summaryholder.SetActive(true);
}
}

void finalloading ( ){
	loadingscreen.SetActive(false);
	// TickCount is in milliseconds and is stored as the start time of play.
	starttick = System.Environment.TickCount;

	if (ScriptInit.popuptips == true){
	arrowline.GetComponent<MeshRenderer>().enabled = false;
	arrowlineend.GetComponent<MeshRenderer>().enabled = false;
	handy.GetComponent<MeshRenderer>().enabled = false;
	promptmode = true;
	promptnormal.SetActive(true);
	// The tip pool is trimmed before a random tip is picked. After RemoveAt(0), items shift down
	// by one, so RemoveAt(6) removes the item that was at index 7. That matches the RemoveAt(7) in
	// the branch where nothing was removed first.
	if (flipperpool.Count == 0 ){
	randomtippool.RemoveAt(0);
	if(ScriptInit.rhinounlocked == false ){
	randomtippool.RemoveAt(6);
	}//rhino randompool
	}else{
	if(ScriptInit.rhinounlocked == false ){
	randomtippool.RemoveAt(7);
	}//rhino randompool
	}
	promptnormal.GetComponent<ScriptPrompt>().settxt(randomtippool[UnityEngine.Random.Range(0, randomtippool.Count)]);
	// The later settxt calls overwrite earlier ones. A boss stage replaces the random tip, and
	// each set teaching flag replaces what came before, so changeballtip wins when several flags
	// are set. Each flag is cleared, so its tip is forced only once.
	if ( ScriptInit.stage == 18){
		promptnormal.GetComponent<ScriptPrompt>().settxt(bosstippool[0]);
	}else if ( ScriptInit.stage == 30 ){
		promptnormal.GetComponent<ScriptPrompt>().settxt(bosstippool[1]);
	}else if ( ScriptInit.stage == 49 ){
		promptnormal.GetComponent<ScriptPrompt>().settxt(bosstippool[2]);
	}
	if (initscript.energytip == true ){
		promptnormal.GetComponent<ScriptPrompt>().settxt(randomtippool[2]);
		initscript.energytip = false;
	}//tweak teaching prompt
	if (initscript.flippertip == true ){
		promptnormal.GetComponent<ScriptPrompt>().settxt(randomtippool[0]);
		initscript.flippertip = false;
	}//tweak teaching prompt
	if (initscript.turntip == true ){
		promptnormal.GetComponent<ScriptPrompt>().settxt(randomtippool[1]);
		initscript.turntip = false;
	}//tweak teaching prompt
	if (initscript.objectivetip == true ){
		promptnormal.GetComponent<ScriptPrompt>().settxt(randomtippool[12]);
		initscript.objectivetip = false;
	}//tweak teaching prompt
	if (initscript.changeballtip == true ){
		promptnormal.GetComponent<ScriptPrompt>().settxt(randomtippool[6]);
		initscript.changeballtip = false;
	}//tweak teaching prompt
	promptnormal.GetComponent<ScriptPrompt>().sethead(0);
	// promptnormal ends inactive with its text already set, so it is ready when shown later.
	promptnormal.SetActive(false);
	}
	// A pending shot tip also opens the unlock prompt for the cheetah ball.
	if (initscript.shotpowertip == true){
		promptnormal.GetComponent<ScriptPrompt>().settxt(randomtippool[0]);
		promptunlock.SetActive(true);
		promptunlock.GetComponent<ScriptPrompt>().setupunlock("ball","cheetah");
		promptmode = true;
	}
	// Stages not listed keep 50% minimum destruction, no drop-target requirement and whatever
	// remainingshots already holds.
	mindestruction = 50;
	string tmptargetname = "";
	//determine victory condition, targetname and remainingshots
	switch ( ScriptInit.stage ){
		case 1:
		case 27:
			remainingshots = 1;
		break;
		case 3:
		case 13:
		case 39:
		droptargetreq = true;
		break;
		case 5:
		targetnames.Add("london_eye");
		tmptargetname = "destroy ferris wheel";
		break;
		case 7:
		mindestruction = 75;
		break;
		case 8:
		targetnames.Add("bluesilo");
		mindestruction = 75;
		tmptargetname = "destroy all blue silos";
		break;
		case 9:
		mindestruction = 70;
		droptargetreq = true;
		break;
		case 16:
		targetnames.Add("lighthouse");
		tmptargetname = "destroy lighthouse";
		break;
		case 17:
		remainingshots = 4;
		break;
		case 19:
		remainingshots = 1;
		droptargetreq = true;
		break;
		case 20:
		remainingshots = 1;
		targetnames.Add("Eiffeltower");
		tmptargetname = "destroy eiffel tower";
		break;
		case 22:
		targetnames.Add("grandearche");
		tmptargetname = "destroy the grande arche";
		remainingshots = 2;
		break;
		case 29:
		mindestruction = 80;
		break;
		case 23:
		mindestruction = 75;
		remainingshots = 2;
		droptargetreq = true;
		break;
		case 24:
		mindestruction = 80;
		targetnames.Add("4x4_Paris_louvrepyramid");
		tmptargetname = "destroy the louvre pyramid";
		remainingshots = 2;
		break;
		case 25:
		mindestruction = 90;
		break;
		case 26:
		mindestruction = 99;
		droptargetreq = true;
		remainingshots = 1;
		break;
		case 28:
		mindestruction = 80;
		break;
		case 21:
		mindestruction = 70;
		remainingshots = 1;
		break;
		case 31:
		mindestruction = 95;
		break;
		case 32:
		mindestruction = 85;
		break;
		case 34:
		mindestruction = 85;
		remainingshots = 2;
		break;
		case 33:
		mindestruction = 90;
		droptargetreq = true;
		break;
		case 35:
		mindestruction = 75;
		droptargetreq = true;
		remainingshots = 2;
		break;
		case 36:
		targetnames.Add("pyramid");
		tmptargetname = "destroy all pyramids";
		remainingshots = 2;
		break;
		case 38:
		mindestruction = 70;
		break;
		case 40:
		targetnames.Add("operahouse");
		tmptargetname = "destroy operahouse on first turn";
		inroundone = true;
		break;
		case 41:
		mindestruction = 90;
		remainingshots = 1;
		break;
		case 42:
		case 46:
		mindestruction = 95;
		break;
		case 44:
		mindestruction = 75;
		break;
		case 45:
		mindestruction = 70;
		break;
		case 47:
		targetnames.Add("18x40");
		tmptargetname = "destroy capitol building";
		mindestruction = 70;
		droptargetreq = true;
		remainingshots = 2;
		break;
		case 48:
		targetnames.Add("4x7_washington");
		tmptargetname = "destroy whitehouse";
		droptargetreq = true;
		break;
		// Boss stages need no destruction percentage. unbeatenboss is set when the stage's score
		// entry, at index stage-1, has a medalnum below 1.
		case 18:
		case 30:
		case 49:
		mindestruction = 0;
		bossstate = 1;
		//add unbeaten check
		if (ScriptInit.scoredata[(ScriptInit.stage-1)].medalnum < 1){
		unbeatenboss = true;
		}
	break;
	}	

	// The leading spaces line the percent up with the "minimum destruction:" label in conditiontxt.
	string conditionnum = "         "+mindestruction+"%\n"+remainingshots;
	string conditiontxt = "- victory conditions -\nminimum destruction:\nshots available:";
	// targetreq is the short form of the target text. For example, "destroy operahouse on first
	// turn" becomes "operahouse first turn" and "destroy lighthouse" becomes "lighthouse".
	targetreq = tmptargetname.Replace(" on first turn"," first turn");
	targetreq = targetreq.Replace("destroy ","");
	if ( tmptargetname != "" ){
		conditiontxt+="\n"+tmptargetname;
	}
	if (droptargetreq == true){
		conditiontxt+="\nhit all drop targets";
	}

	// Boss stages drop the destruction line, and conditionnum starts with a blank line so that
	// only the shot count shows. Stage 18 also lists the ziggurat.
	if ( bossstate > 0){
	//change victory conditions to boss
	conditionnum = "\n"+remainingshots;
	conditiontxt = "- victory conditions -\ndefeat the boss!\nshots available:";
	if ( ScriptInit.stage == 18 ){
		conditiontxt+="\ndestroy the ziggurat";
	}//reise boss desc
  }//end conditions check for boss

	// The same text goes to the main label and to its four shadow copies, and then to the pause
	// screen's options page.
	GameObject.Find("/hudholder/victoryconditionholder/maintxt").GetComponent<TextMesh>().text = conditiontxt;
	GameObject.Find("/hudholder/victoryconditionholder/shadowtxt (0)").GetComponent<TextMesh>().text = conditiontxt;
	GameObject.Find("/hudholder/victoryconditionholder/shadowtxt (1)").GetComponent<TextMesh>().text = conditiontxt;
	GameObject.Find("/hudholder/victoryconditionholder/shadowtxt (2)").GetComponent<TextMesh>().text = conditiontxt;
	GameObject.Find("/hudholder/victoryconditionholder/shadowtxt (3)").GetComponent<TextMesh>().text = conditiontxt;
	GameObject.Find("/hudholder/victoryconditionpercentholder/maintxt").GetComponent<TextMesh>().text = conditionnum;
	GameObject.Find("/hudholder/victoryconditionpercentholder/shadowtxt (0)").GetComponent<TextMesh>().text = conditionnum;
	GameObject.Find("/hudholder/victoryconditionpercentholder/shadowtxt (1)").GetComponent<TextMesh>().text = conditionnum;
	GameObject.Find("/hudholder/victoryconditionpercentholder/shadowtxt (2)").GetComponent<TextMesh>().text = conditionnum;
	GameObject.Find("/hudholder/victoryconditionpercentholder/shadowtxt (3)").GetComponent<TextMesh>().text = conditionnum;
	GameObject.Find("/Pause").GetComponent<ScriptPause>().updateoptionscreen(conditiontxt,conditionnum);

	//add targets to pool
	int x = 0;
	// Only targetnames[0] is matched. Any object whose current sprite name contains it is added to
	// targetpool, except names containing "operahousebase".
	if ( targetnames.Count > 0 ){
	for(x=0;x<objpool.Count;x+=1){
		if( objpool[x].obj.GetComponent<tk2dClippedSprite>().GetCurrentSpriteDef().name.IndexOf(targetnames[0]) >= 0){
		if( objpool[x].obj.GetComponent<tk2dClippedSprite>().GetCurrentSpriteDef().name.IndexOf("operahousebase") < 0){
		targetpool.Add(objpool[x].obj);
		}
		}
	}
	}
	// The custom cursor mesh replaces the system cursor.
	cursor.GetComponent<MeshRenderer>().enabled = true;
	Cursor.visible = false;
	Debug.Log("target pool "+targetpool.Count);
}

/// <summary>
/// clear stays true unless some pooled object still has a current sprite name containing
/// targetnames[0]. An empty pool skips the loop and never reads targetnames. Once clear, targetreq
/// is emptied.
/// </summary>
private void checktargets(){
int x = 0;
bool clear = true;
for(x = 0;x < targetpool.Count; x+=1){
 if ( targetpool[x].GetComponent<tk2dClippedSprite>().GetCurrentSpriteDef().name.IndexOf(targetnames[0]) >= 0){
 clear = false;
 Debug.Log("target "+targetpool[x].GetComponent<tk2dClippedSprite>().GetCurrentSpriteDef().name);
 }//when target name matches the one missing
}//end for loop
Debug.Log("targetcheck clear="+clear);
if (clear == true){ 
targetreq = "";
}//remove target requirment/message here
}

}
