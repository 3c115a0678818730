/*
 * Runs one of three boss encounters on the playfield: a sea serpent, a skeleton and a thunder
 * pelican. Update chooses the boss once per level from the level name or stage number. FixedUpdate
 * then drives that boss every physics step as a string-keyed state machine that cycles through
 * appearing, attacking and leaving, pacing animation with shared counters. Start must run first,
 * because it finds every boss part, shot, splash and effect object by hierarchy path and then
 * hides them. setuphud must also have run before a boss level is detected, because Update switches
 * on the HP meter it finds. The fight reports to ScriptPlayfield through bossstate, which is 1
 * while it runs and 2 once the boss is dead, and the win pays a bonus.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScriptBoss : MonoBehaviour { 
	
	
	// game objects
	GameObject serpentboss;
	GameObject serpentbossbody;
	GameObject serpentbosseyes;
	GameObject serpentbosslefteye;
	GameObject serpentbossrighteye;
	/// <summary>
	/// When playscript.aztectemple is set, FixedUpdate hides the shield once and stops moving it
	/// with the body.
	/// </summary>
	public GameObject serpentbossshield;

	GameObject shadowboss;
	GameObject shadowbossbody;
	GameObject shadowbossball;
	GameObject shadowbossportal;
	GameObject shadowbossbodyoverlay;
	GameObject shadowbossswordholder;

	GameObject thunderboss;
	GameObject thunderbossbody;
	GameObject thunderbossball;
	GameObject thunderbosscharge;
	GameObject thunderbosscloud;
	GameObject thunderbosseyes;

	GameObject bossmeter;
	GameObject bossmeterbar;


	// declaring components
	bool active;
	bool neveractive;
	ScriptPlayfield playscript;
	ScriptBall ballscript;
	ScriptInit initscript;

	/// <summary>
	/// Pools filled in Start with fixed counts (3 shots, 15 splashes, 10 black fires, 9 swords, 3
	/// bolts); the indexes computed in FixedUpdate assume exactly these sizes.
	/// </summary>
	List<GameObject> serpentshots = new List<GameObject>();
	List<GameObject> serpentsplashes = new List<GameObject>();

	List<GameObject> shadowblackfire = new List<GameObject>();
	List<GameObject> shadowswords = new List<GameObject>();

	List<GameObject> lightningbolts = new List<GameObject>();

	// boss settings and state
	string type = string.Empty;
	/// <summary>
	/// Current phase name; each boss has its own set of names, and every sequence starts from
	/// "idle", which picks a spawn point and respawns the boss.
	/// </summary>
	public string state = "idle";
	/// <summary>
	/// Four candidate spawn points, appended once by Update; "idle" picks one at random each time
	/// the boss reappears.
	/// </summary>
	List<Vector2> spawncoords = new List<Vector2>();

	/// <summary>
	/// Kept as a float so hp / maxhp in the bar update is float division rather than integer
	/// division.
	/// </summary>
	float maxhp = 5.0f;
	public int hp = 5;
	public Vector2 bosspos = Vector2.zero;


	// counters
	int tmrmain;
	int tmr2;
	public int frame;
	int subframe;
	int tmr3;
	int tmrdeath;
	/// <summary>
	/// Alpha of the skeleton overlay sprite; it fades down in "materialize" and back up in
	/// "dematerialize".
	/// </summary>
	float overlayalpha;
	/// <summary>
	/// Exit flags: when set, the thunder or skeleton attack ends early and leaves; each is cleared
	/// when its boss finishes leaving.
	/// </summary>
	public bool unshadow;
	public bool unthunder;

	/// <summary>
	/// Makes the aztectemple shield removal happen only once.
	/// </summary>
	bool removedshield;



	/// <summary>
	/// Countdown in physics steps; when it reaches zero the thunder or skeleton collider is
	/// switched off. Setting it to 2 keeps the collider alive for two more steps.
	/// </summary>
	public int decollide;




	/// <summary>
	/// GameObject.Find only returns active objects, so every part is found first and deactivated
	/// afterwards. Each parent is hidden last so that its children can still be found.
	/// </summary>
	void Start () {
		
		int i = 0;
		initscript = GameObject.Find("/Main").GetComponent<ScriptInit>();

		// sea serpent boss
		// track down source objects
		serpentboss = GameObject.Find("/bossserpent");
		serpentbossbody = GameObject.Find("/bossserpent/body");
		serpentbossshield = GameObject.Find("/bossserpent/shield");
		serpentbosseyes = GameObject.Find("/bossserpent/eyes");
		serpentbosslefteye = GameObject.Find("/bossserpent/eyes/left");
		serpentbossrighteye = GameObject.Find("/bossserpent/eyes/right");

		// Pool objects are named "name (n)" with n from 0, so the loop bound must match how many
		// exist in the scene.
		for (i = 0; i < 3; i++) {
			serpentshots.Add(GameObject.Find("/bossserpentshot (" + i + ")"));
			serpentshots[i].SetActive(false);
		}
		for (i = 0; i < 15; i++) {
			serpentsplashes.Add(GameObject.Find("/bossserpent/splashy (" + i + ")"));
			serpentsplashes[i].SetActive(false);
		}
		// Eyes are hidden here and shown only in step 0 of the serpent's "fire" sequence.
		serpentbosseyes.SetActive(false);

		serpentboss.SetActive(false);


		// skeleton boss
		shadowboss = GameObject.Find("/bossshadow");
		// Colliders start disabled; the boss becomes hittable only once its appear animation
		// reaches the body.
		shadowboss.GetComponent<CircleCollider2D>().enabled = false;
		shadowbossbody = GameObject.Find("/bossshadow/body");
		shadowbossbodyoverlay = GameObject.Find("/bossshadow/bodyoverlay");
		shadowbossportal = GameObject.Find("/bossshadow/portal");
		shadowbossball = GameObject.Find("/bossshadow/ball");

		for (i = 0; i < 10; i++) {
			shadowblackfire.Add(GameObject.Find("/bossshadow/blackfire (" + i + ")"));
			shadowblackfire[i].SetActive(false);
		}

		shadowbossswordholder = GameObject.Find("/bossshadow/swordholder");
		for (i = 0; i < 9; i++) {
			shadowswords.Add(GameObject.Find("/bossshadow/swordholder/sword (" + i + ")"));
			// setsubobject is called on each sword's ScriptFluff before the holder is hidden; the
			// skeleton attack later uses that component's subobject and subobject2.
			shadowswords[i].GetComponent<ScriptFluff>().setsubobject();
		}
		shadowbossswordholder.SetActive(false);

		shadowboss.SetActive(false);


		// thunder pelican boss
		thunderboss = GameObject.Find("/bossthunder");
		thunderboss.GetComponent<CircleCollider2D>().enabled = false;
		thunderbossbody = GameObject.Find("/bossthunder/body");
		thunderbossball = GameObject.Find("/bossthunder/ball");
		thunderbosscharge = GameObject.Find("/bossthunder/charge");
		thunderbosscloud = GameObject.Find("/bossthunder/cloud");
		thunderbosseyes = GameObject.Find("/bossthunder/eyes");

		for (i = 0; i < 3; i++) {
			// This path has no leading slash, so it matches an object with this name anywhere in
			// the hierarchy rather than only at the root.
			lightningbolts.Add(GameObject.Find("lightning (" + i + ")"));
			lightningbolts[i].SetActive(false);
		}

		thunderboss.SetActive(false);

		playscript = GameObject.Find("/ScriptHolder").GetComponent<ScriptPlayfield>();
		ballscript = GameObject.Find("/ball").GetComponent<ScriptBall>();
	}

	/// <summary>
	/// Must be called before a boss level is detected, since Update activates bossmeter and
	/// FixedUpdate clips bossmeterbar.
	/// </summary>
	public void setuphud(){
		bossmeter = GameObject.Find("/hudholder/bossmeter");
		bossmeterbar = GameObject.Find("/hudholder/bossmeter/bar");
		bossmeter.SetActive(false);
	}

	public void setbar(){
	}


	/// <summary>
	/// Selects the boss once the playfield has finished loading; after a match, active stops
	/// further checks, so the spawn list is filled only once.
	/// </summary>
	void Update () {
		
		// find out which type of boss this is and prepare them
		if (playscript.fullyloaded && !active && !neveractive) {
			// sea serpent boss
			if (playscript.levelname.IndexOf("sea-serpent-boss") >= 0 || ScriptInit.stage == 18) {

				type = "serpent";

				spawncoords.Add(new Vector2(3007, 1865));
				spawncoords.Add(new Vector2(3818, 1865));
				spawncoords.Add(new Vector2(3381, 2068));
				spawncoords.Add(new Vector2(3381, 1517));

				bossmeter.SetActive(true);

				active = true;
				Debug.Log("serpentbosstime");

				hp = 5;
				maxhp = 5.0f;
				// bossstate 1 enables the HP bar animation in FixedUpdate.
				playscript.bossstate = 1;

			}
			// skeleton boss
			else if (playscript.levelname.IndexOf("skeleton-boss") >= 0 || ScriptInit.stage == 49) {

				type = "shadow";

				spawncoords.Add(new Vector2(2956, 1852));
				spawncoords.Add(new Vector2(3804, 1852));
				spawncoords.Add(new Vector2(3380, 1752));
				spawncoords.Add(new Vector2(3380, 2088));

				bossmeter.SetActive(true);

				active = true;
				Debug.Log("shadowbosstime");

				hp = 12;
				maxhp = 12.0f;
				playscript.bossstate = 1;
			}

			// thunder pelican boss
			else if (playscript.levelname.IndexOf("lightning-boss") >= 0 || ScriptInit.stage == 30) {

				type = "thunder";

				spawncoords.Add(new Vector2(2956, 1852));
				spawncoords.Add(new Vector2(3804, 1852));
				spawncoords.Add(new Vector2(3380, 1552));
				spawncoords.Add(new Vector2(3380, 2088));

				bossmeter.SetActive(true);

				active = true;
				Debug.Log("thunderbosstime");

				hp = 10;
				maxhp = 10.0f;
				playscript.bossstate = 1;
			}

			else if (playscript.levelname != string.Empty) {
				neveractive = true;
				Debug.Log("nobosstoday");
			}

		}


	}

	void FixedUpdate(){
		
		int i = 0;
		int j = 0;


		// Counts down once per physics step; the skeleton and thunder states set it to 2 when they
		// leave, so their colliders switch off two steps later. The serpent uses a box collider
		// and is not handled here.
		if (decollide > 0) {
			decollide -= 1;
			if (decollide <= 0) {
				if (type == "thunder") {
					thunderboss.transform.GetComponent<CircleCollider2D>().enabled = false;
				} else if (type == "shadow") {
					shadowboss.transform.GetComponent<CircleCollider2D>().enabled = false;
				}
			}
		}

		// bar
		if (playscript.bossstate > 0){
			if (bossmeterbar.GetComponent<tk2dClippedSprite>().ClipRect.x > hp / maxhp - 1)
			{
				bossmeterbar.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(bossmeterbar.GetComponent<tk2dClippedSprite>().ClipRect.x - .002f, 0, 1, 1);
			}
		}


		// Only the boss chosen in Update is advanced; every branch runs once per physics step.
		switch (type){
		// THUNDER PELICAN BOSS
		case "thunder":

			// emergency exit
			if (state != "idle" && state.IndexOf ("appear") < 0 && !ballscript.activated){
				unthunder = true;
			}

			// While HP is zero and the boss is not yet dead, a random explosion within ±100 units
			// of the boss plays every second step.
			if (hp <= 0 && state != "dead"){
				tmrdeath += 1;
				if (tmrdeath > 1){
					tmrdeath = 0;
					initscript.playsound("destroy");
					playscript.fxtov3(new Vector3( (thunderboss.transform.position.x) + UnityEngine.Random.Range(-100, 100), (thunderboss.transform.position.y) + UnityEngine.Random.Range(-100, 100), (thunderboss.transform.position.z - .01f)), "colorexplosion", 0);
				}
			}

			switch(state) {
			// INIT
			case "idle":
				// Respawn: picks a random spawn point, shows only the root with the cloud still
				// hidden, and starts the cloud animation at frame 13.
				i = UnityEngine.Random.Range(0, spawncoords.Count);

				thunderboss.SetActive(true);
				thunderbossbody.SetActive(false);
				thunderbosscharge.SetActive(false);
				thunderbosseyes.SetActive(false);
				thunderbossball.SetActive(false);

				tmrmain = 0;
				frame = 13;

				// z comes from y so that lower bosses sit at more negative z. For y 1865: 1865 -
				// 44 = 1821, integer /4 = 455, 3 - 0.455 = 2.545, giving z -2.545; y 1517 gives
				// -2.632.
				thunderboss.transform.position = new Vector3(spawncoords[i].x, spawncoords[i].y, (3.0f - (Mathf.Floor((Mathf.RoundToInt(spawncoords[i].y - 44.0f) / 4)) * .001f)) * -1);
				bosspos = new Vector2(thunderboss.transform.position.x, thunderboss.transform.position.y);

				state = "cloudappear";

				initscript.playsound("lightning-boss-appears", false, true);

				Debug.Log("risemode");
				break;

			// CLOUD APPEAR
			case "cloudappear":

				// Every 4 steps the cloud sprite counts down from cloudappear13 to cloudappear1;
				// the body then appears starting at frame 1.
				tmrmain += 1;
				if (tmrmain > 3){

					tmrmain = 0;

					if (frame == 13){
						thunderbosscloud.SetActive(true);
					}

					thunderbosscloud.GetComponent<tk2dSprite>().SetSprite("cloudappear" + frame);

					frame -= 1;
					if (frame <= 0){
						frame = 1;
						state = "bodyappear";
					}
				}
				break;

			// BODY APPEAR
			case "bodyappear":

				// Plays chacappear1..13 every 4 steps and turns the collider on at the first
				// frame. Frame 14 is a pause, and the decision is made once frame passes 14.
				tmrmain += 1;
				if (tmrmain > 3){

					tmrmain = 0;

					if (frame == 1){
						thunderbossbody.SetActive(true);
						thunderboss.GetComponent<CircleCollider2D>().enabled = true;
					}
					if (frame <= 13){
						thunderbossbody.GetComponent<tk2dSprite>().SetSprite("chacappear" + frame);
					}

					frame += 1;
					if (frame > 14){

						// The attack starts only if the ball is active; otherwise the boss fades
						// straight out with the same teardown as the end of an attack.
						if (ballscript.activated){
							// Starting at -15 gives 16 sprite-less ticks, 32 physics steps, before
							// the charge effect appears at frame 1.
							frame = -15;
							state = "charge";
							thunderbossbody.GetComponent<tk2dSprite>().SetSprite("chac");
						}
						else {
							decollide = 2;
							thunderbosscharge.SetActive(false);
							thunderbosseyes.SetActive(false);
							thunderbossball.SetActive(false);
							tmrmain = 0;
							frame = 13;
							state = "bodyfade";
							initscript.playsound("lightning-boss-vanishes", false, true);
						}
					}
				}
				break;

			// CHARGE
			case "charge":

				// Advances every 2 steps through chaccharge1..11; unthunder cuts the charge short
				// and jumps straight to the attack.
				tmrmain += 1;
				if (tmrmain > 1){

					tmrmain = 0;

					if (frame == 1){
						thunderbosscharge.SetActive(true);
						thunderbossbody.GetComponent<tk2dSprite>().SetSprite("chacangry");
					}
					if (frame >= 1){
						thunderbosscharge.GetComponent<tk2dSprite>().SetSprite("chaccharge" + frame);
					}
					frame += 1;

					if (frame > 11 || unthunder){
						state = "attack";
						frame = 1;
						tmr2 = 0;
						thunderbossball.SetActive(true);
						tmr3 = 1;
						thunderbosseyes.SetActive(true);
						// Eyes start transparent so the blink in "attack" fades them in first;
						// tmr3 = 1 selects fade-in.
						thunderbosseyes.GetComponent<tk2dSprite>().color = new Color(255, 255, 255, 0);
					}
				}
				break;

			// ATTACK
			case "attack":

				tmrmain += 1;

				// blinking eyes
				if (tmr3 < 0){
					thunderbosseyes.GetComponent<tk2dSprite>().color = new Color(255, 255, 255, thunderbosseyes.GetComponent<tk2dSprite>().color.a - .1f);
					if (thunderbosseyes.GetComponent<tk2dSprite>().color.a <= 0){
						tmr3 = 1;
					}
				}
				else {
					thunderbosseyes.GetComponent<tk2dSprite>().color = new Color(255, 255, 255, thunderbosseyes.GetComponent<tk2dSprite>().color.a + .1f);
					if (thunderbosseyes.GetComponent<tk2dSprite>().color.a >= 1){
						tmr3 = -1;
					}
				}

				if (tmrmain > 1){

					tmrmain = 0;

					// Every 2 steps the ball cycles charball1..4, and the charge effect is shown
					// on odd frames and hidden on even ones.
					thunderbossball.GetComponent<tk2dSprite>().SetSprite("charball" + frame);

					frame += 1;
					if (frame % 2 == 0){
						thunderbosscharge.SetActive(false);
					}
					else {
						thunderbosscharge.SetActive(true);
					}
					if (frame > 4){
						frame = 1;
					}

					tmr2 += 1;

					// Three bolts strike the ball's position at attack ticks 20, 30 and 40, which
					// is every 20 physics steps because ticks advance every 2 steps.
					if (tmr2 == 20 || tmr2 == 30 || tmr2 == 40){
						initscript.playsound("lightning-boss-bolt-attack", false, true);
						decollide = 2;
						// Maps tick 20, 30, 40 to bolt slot 0, 1, 2; the division is integer
						// division.
						j = Mathf.RoundToInt((tmr2 - 20) / 10);
						// The integer Random.Range upper bound is exclusive, so the sprite variant
						// is 1, 2 or 3; variant 1 gets a shorter offset below.
						i = UnityEngine.Random.Range(1, 4);
						lightningbolts[j].SetActive(true);
						lightningbolts[j].transform.GetComponent<tk2dClippedSprite>().SetSprite("lightning" + i);
						lightningbolts[j].transform.position = ballscript.transform.position;

						if (i == 1){
							lightningbolts[j].transform.Translate(0, -60, 0);
							playscript.fxtov3(new Vector3(lightningbolts[j].transform.position.x, lightningbolts[j].transform.position.y + 45, ballscript.transform.position.z), "zap2", -1 * .001f);
						}
						else {
							lightningbolts[j].transform.Translate(0, -80, 0);
							playscript.fxtov3(new Vector3(lightningbolts[j].transform.position.x, lightningbolts[j].transform.position.y + 25, ballscript.transform.position.z), "zap2", -1 * .001f);
						}

						// Each bolt cuts the playfield's maxspeed and startingratio by 10%, with
						// maxspeed rounded: 100 becomes 90, then 81, then 73. After three bolts
						// startingratio is 0.729 of its value.
						playscript.maxspeed = Mathf.RoundToInt(playscript.maxspeed * .9f);
						playscript.startingratio *= .9f;

						lightningbolts[j].GetComponent<ScriptFluff>().activate();
					}

					// After tick 40, or on an emergency exit, the boss hides its charge, eyes and
					// ball and starts the reverse fade at frame 13.
					if (tmr2 > 40 || unthunder){
						decollide = 2;
						thunderbosscharge.SetActive(false);
						thunderbosseyes.SetActive(false);
						thunderbossball.SetActive(false);
						tmrmain = 0;
						frame = 13;
						state = "bodyfade";
						initscript.playsound("lightning-boss-vanishes", false, true);
					}
				}
				break;

			// PREFALL
			case "prefall":

				// Same leave sequence as the end of an attack, entered without any attack.
				decollide = 2;
				thunderbosscharge.SetActive(false);
				thunderbosseyes.SetActive(false);
				thunderbossball.SetActive(false);
				tmrmain = 0;
				frame = 13;
				state = "bodyfade";
				initscript.playsound("lightning-boss-vanishes", false, true);

				break;

			// BODYFADE
			case "bodyfade":

				// Plays the appear sprites backwards (chacappear13..1) every 4 steps and renews
				// decollide on the first frame.
				tmrmain += 1;
				if (tmrmain > 3){

					tmrmain = 0;

					if (frame == 13){
						thunderbossbody.SetActive(true);
						decollide = 2;
					}
					thunderbossbody.GetComponent<tk2dSprite>().SetSprite("chacappear" + frame);

					frame -= 1;
					if (frame <= 0){
						frame = 1;
						state = "cloudfade";
					}
				}
				break;

			// CLOUD FADE
			case "cloudfade":

				// Plays the cloud forwards from 1 to 13, hiding the body on the first frame. At
				// the end the boss returns to "idle" to respawn, unless HP is gone.
				tmrmain += 1;
				if (tmrmain > 3){

					tmrmain = 0;

					if (frame == 1){
						thunderbossbody.SetActive(false);
					}
					thunderbosscloud.GetComponent<tk2dSprite>().SetSprite("cloudappear" + frame);

					frame += 1;
					if (frame > 13){
						frame = 0;
						state = "idle";
						unthunder = false;
						thunderbosscloud.SetActive(false);

						// Defeat is resolved only here, after a full fade-out: shots and energy
						// are zeroed and bossstate 2 is set. The payout is 3333 if
						// playscript.unbeatenboss is set, and 100 otherwise.
						if (hp <= 0){
							state = "dead";
							playscript.remainingshots = 0;
							playscript.energy = 0;
							playscript.bossstate = 2;
							if (playscript.unbeatenboss){
								playscript.adddollars(3333, Vector2.zero);
							}
							else {
								playscript.adddollars(100, Vector2.zero);
							}
						}
					}
				}
				break;
				}
			break;


		// SKELETON BOSS
		case "shadow":

			// emergency exit
			if (state != "idle" && state != "portalappear" && state != "rise" && state != "materialize" && !ballscript.activated){
				unshadow = true;
			}

			// In every state where the fires are visible, each black fire advances one sprite per
			// step.
			switch(state) {

			// blackfire sprite stuff
			case "rise":
			case "materialize":
			case "attack":
			case "dematerialize":
			case "vanish":
			case "prefall":
			case "fall":
			case "dead":
				for (i = 0; i < shadowblackfire.Count; i++){
					// Reads the digit at index 9 of the current sprite name, just after
					// "blackfire", and advances it, wrapping 7 back to 1. This needs the sprite
					// names to have a single digit there.
					j = int.Parse(shadowblackfire[i].transform.GetComponent<tk2dClippedSprite>().CurrentSprite.name.Substring(9, 1));
					j += 1;
					if (j > 7){
						j = 1;
					}
					shadowblackfire[i].transform.GetComponent<tk2dClippedSprite>().SetSprite("blackfire" + j);
				}
				break;
			}
			// Explosions every second step while HP is zero, paused while the playfield is in
			// prompt or summary mode.
			if (hp <= 0 && !playscript.promptmode && !playscript.summarymode){
				tmrdeath += 1;
				if (tmrdeath > 1){
					tmrdeath = 0;
					initscript.playsound("destroy", true);
					playscript.fxtov3(new Vector3( (shadowboss.transform.position.x) + UnityEngine.Random.Range(-100, 100), (shadowboss.transform.position.y) + UnityEngine.Random.Range(-100, 100), (shadowboss.transform.position.z - .01f)), "colorexplosion", 0);
				}
			}
			switch(state) {
			// INIT
			case "idle":
				// Respawn: picks a spawn point, hides every part, and starts the portal animation
				// at frame 32.
				i = UnityEngine.Random.Range(0, spawncoords.Count);

				shadowboss.SetActive(true);
				shadowbossbody.SetActive(false);
				shadowbossbodyoverlay.SetActive(false);
				shadowbossball.SetActive(false);
				shadowbossportal.SetActive(false);

				tmrmain = 0;
				frame = 32;

				shadowboss.transform.position = new Vector3(spawncoords[i].x, spawncoords[i].y, (3.0f - (Mathf.Floor((Mathf.RoundToInt(spawncoords[i].y - 44.0f) / 4)) * .001f)) * -1);
				bosspos = new Vector2(shadowboss.transform.position.x, shadowboss.transform.position.y);

				state = "portalappear";

				initscript.playsound("skeleton-boss-appears", false, true);

				Debug.Log("risemode");
				break;

			// PORTAL APPEAR
			case "portalappear":

				// tmrmain is 1 after the increment, so the portal advances every step. Frames
				// 32..8 show portalappear25..1, and frames 7..1 show fullportal7..1.
				tmrmain += 1;
				if (tmrmain > 0){

					tmrmain = 0;

					if (frame == 32){
						shadowbossportal.SetActive(true);
					}
					if (frame > 7){
						shadowbossportal.GetComponent<tk2dSprite>().SetSprite("portalappear" + (frame - 7));
					}
					else {
						shadowbossportal.GetComponent<tk2dSprite>().SetSprite("fullportal" + (frame));
					}

					frame -= 1;
					if (frame < 1){
						// When the portal finishes, the overlay is shown fully opaque, 158 units
						// down and clipped at 0.9, along with the black fires and the collider.
						shadowbossbodyoverlay.SetActive(true);
						for (i = 0; i < shadowblackfire.Count; i++){
							shadowblackfire[i].SetActive(true);
						}
						shadowbossbodyoverlay.transform.GetComponent<tk2dClippedSprite>().color = new Color(255, 255, 255, 1);
						shadowbossbodyoverlay.transform.localPosition = new Vector3(0, -158, shadowbossbodyoverlay.transform.localPosition.z);
						shadowbossbodyoverlay.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, .9f, 1, 1);

						shadowboss.GetComponent<CircleCollider2D>().enabled = true;

						state = "rise";
					}
				}
				break;

			// RISE
			case "rise":

				// Raises the overlay 4 units per step, about 40 steps from -158, while opening the
				// clip by 0.02 per step until it reaches 0.
				if (shadowbossbodyoverlay.transform.localPosition.y < 0){
					shadowbossbodyoverlay.transform.localPosition = new Vector3(0, shadowbossbodyoverlay.transform.localPosition.y + 4, shadowbossbodyoverlay.transform.localPosition.z);
					if (shadowbossbodyoverlay.GetComponent<tk2dClippedSprite>().ClipRect.y > 0){
						shadowbossbodyoverlay.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, shadowbossbodyoverlay.GetComponent<tk2dClippedSprite>().ClipRect.y - .02f, 1, 1);
					}
				}
				else {
					// Swaps in the solid body behind the overlay; "materialize" then fades the
					// overlay out from alpha 1.
					state = "materialize";
					shadowbossbody.SetActive(true);
					shadowbossbody.transform.localPosition = new Vector3(0, 0, -.002f);
					shadowbossbody.GetComponent<tk2dClippedSprite>().SetSprite("yum cimil");
					overlayalpha = 1.0f;
					Debug.Log("materialize state");
				}
				break;

			// PREFALL
			case "prefall":

				// Returns to the overlay-only look so that "fall" can sink it back into the
				// portal.
				shadowbossbodyoverlay.SetActive(true);
				shadowbossbody.SetActive(false);
				shadowbossball.SetActive(false);
				shadowbossbodyoverlay.transform.GetComponent<tk2dClippedSprite>().color = new Color(255, 255, 255, 255);
				state = "fall";

				break;

			// FALL
			case "fall":

				// Sinks 1 unit per step back to -158, about 158 steps, while closing the clip by
				// 0.005 per step, and then resolves defeat.
				if (shadowbossbodyoverlay.transform.localPosition.y > -158){
					shadowbossbodyoverlay.transform.localPosition = new Vector3(0, shadowbossbodyoverlay.transform.localPosition.y - 1, shadowbossbodyoverlay.transform.localPosition.z);
					if (shadowbossbodyoverlay.GetComponent<tk2dClippedSprite>().ClipRect.y < 1){
						shadowbossbodyoverlay.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, shadowbossbodyoverlay.GetComponent<tk2dClippedSprite>().ClipRect.y + .005f, 1, 1);
					}
				}
				else {
					state = "dead";
					playscript.remainingshots = 0;
					playscript.energy = 0;
					playscript.bossstate = 2;
					if (playscript.unbeatenboss){
						playscript.adddollars(3333, Vector2.zero);
					}
					else {
						playscript.adddollars(100, Vector2.zero);
					}
				}
				break;

			// MATERIALIZE
			case "materialize":

				// Fades the overlay by 0.03 per step, about 33 steps from 1. unshadow skips the
				// rest of the fade.
				overlayalpha -= .03f;

				if (overlayalpha <= .01f || unshadow){
					// With the ball active the attack starts with all swords hidden and tmr3 at 0;
					// without it the boss goes straight to dematerialising.
					if (ballscript.activated){
						overlayalpha = 0;
						frame = 1;
						subframe = 1;
						tmr2 = 0;
						state = "attack";
						tmr3 = 0;
						shadowbossball.SetActive(true);
						shadowbossswordholder.SetActive(true);
						for (i = 0; i < shadowswords.Count; i++){
							shadowswords[i].SetActive(false);
						}
					}
					else {
						shadowbossball.SetActive(false);
						state = "dematerialize";
						overlayalpha = 0;
						decollide = 2;
					}
				}

				shadowbossbodyoverlay.transform.GetComponent<tk2dClippedSprite>().color = new Color(255, 255, 255, overlayalpha);
				break;

			// ATTACK
			case "attack":

				// tmrmain flips the body between two sprites every 4 steps; tmr2 counts the whole
				// attack.
				tmrmain += 1;
				tmr2 += 1;

				if (tmrmain > 3){

					tmrmain = 0;

					frame += 1;
					if (frame > 2){
						frame = 1;
					}

					shadowbossbody.GetComponent<tk2dClippedSprite>().SetSprite("yumcimil" + frame);
				}
				subframe += 1;
				if (subframe > 8){
					subframe = 1;
				}
				// subframe 1..8 makes the ball sprite run 1,2,3,4,5 and then back down 4,3,2, a
				// ping-pong loop.
				switch (subframe){
				case 1: case 2: case 3: case 4: case 5:
					shadowbossball.GetComponent<tk2dSprite>().SetSprite("yeblackball" + subframe);
					break;
				case 6:
					shadowbossball.GetComponent<tk2dSprite>().SetSprite("yeblackball4");
					break;
				case 7:
					shadowbossball.GetComponent<tk2dSprite>().SetSprite("yeblackball3");
					break;
				case 8:
					shadowbossball.GetComponent<tk2dSprite>().SetSprite("yeblackball2");
					break;
				}
				// A sword falls at tmr2 1, 15, 30 … 120, which is 9 drops for the 9 swords; tmr3 <
				// 9 stops any further drops.
				if (tmr2 == 1 || tmr2 % 15 == 0){
					if (tmr3 < 9 && !unshadow){
						initscript.playsound("skeleton-boss-swords-fall-to-the-ground", false, true);
						shadowswords[tmr3].SetActive(true);
						shadowswords[tmr3].GetComponent<ScriptFluff>().subobject.SetActive(true);
						shadowswords[tmr3].GetComponent<ScriptFluff>().subobject.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 0, 1, 1);
						shadowswords[tmr3].GetComponent<ScriptFluff>().subobject2.SetActive(false);
						shadowswords[tmr3].GetComponent<ScriptFluff>().subobject.transform.localPosition = new Vector3(0, 720, 0);
						shadowswords[tmr3].GetComponent<ScriptFluff>().mode = "descend";
						shadowswords[tmr3].GetComponent<ScriptFluff>().active = true;

						tmr3 += 1;
					}
				}
				// The attack lasts 240 steps unless unshadow ends it sooner.
				if (tmr2 >= 240 || unshadow){
					shadowbossball.SetActive(false);
					state = "dematerialize";
					overlayalpha = 0;
				}
				break;

			//	DEMATERIALIZE
			case "dematerialize":

				// Fades the overlay back in by 0.01 per step, about 99 steps. At the end the
				// swords are set to fire, unless it is an emergency exit, and the vanish animation
				// starts.
				overlayalpha += .01f;

				if (overlayalpha >= .99f){
					overlayalpha = 1;
					frame = 1;
					tmrmain = 0;

					decollide = 2;

					for(i = 0; i < shadowswords.Count; i++){
						if (!unshadow){
							shadowswords[i].GetComponent<ScriptFluff>().mode = "fire";
						}
					}

					if (!unshadow){
						initscript.playsound("skeleton-boss-swords-shoot-out-attack", false, true);
					}

					state = "vanish";
					shadowbossbody.GetComponent<tk2dClippedSprite>().SetSprite("vanish1");
					shadowbossbody.transform.localPosition = new Vector3(-2, 34, -.002f);
					shadowbossbodyoverlay.transform.GetComponent<tk2dClippedSprite>().color = new Color(255, 255, 255, 1);
					shadowbossbodyoverlay.SetActive(false);
					initscript.playsound("skeleton-boss-vanishes", false, true);

				}
				else {
					shadowbossbodyoverlay.transform.GetComponent<tk2dClippedSprite>().color = new Color(255, 255, 255, overlayalpha);
				}
				break;

			// VANISH
			case "vanish":

				// Shows vanish2..16 every 4 steps (vanish1 was set on entry), then hides the body
				// and the fires.
				tmrmain += 1;
				if (tmrmain > 3){
					tmrmain = 0;
					frame += 1;
					if (frame <= 16){
						shadowbossbody.GetComponent<tk2dClippedSprite>().SetSprite("vanish" + frame);
					}
					else {
						frame = 0;
						tmrmain = 0;
						shadowbossbody.SetActive(false);
						for (i = 0; i < shadowblackfire.Count; i++){
							shadowblackfire[i].SetActive(false);
						}
						state = "despawn";
					}
				}
				break;

			// DESPAWN
			case "despawn":

				// Plays the portal backwards every 2 steps: fullportal1..7, then
				// portalappear1..25, then hides the boss at frame 33.
				tmrmain += 1;
				if (tmrmain > 1){
					tmrmain = 0;
					frame += 1;

					if (frame < 8){
						shadowbossportal.GetComponent<tk2dSprite>().SetSprite("fullportal" + frame);
					}
					else if (frame < 33){
						shadowbossportal.GetComponent<tk2dSprite>().SetSprite("portalappear" + (frame - 7));
					}
					else {
						frame = 0;
						decollide = 2;
						shadowboss.SetActive(false);
						unshadow = false;
						// The skeleton respawns through "idle" until HP is gone, and is defeated
						// only after a full despawn.
						if (hp > 0){
							state = "idle";
						}
						else {
							state = "dead";
							playscript.remainingshots = 0;
							playscript.energy = 0;
							playscript.bossstate = 2;
							if (playscript.unbeatenboss){
								playscript.adddollars(3333, Vector2.zero);
							}
							else {
								playscript.adddollars(100, Vector2.zero);
							}
						}
					}
				}
				break;

			}

			break;

		// SEA SERPENT BOSS
		case "serpent":

			// Hides the shield once; while aztectemple is set, the rise and fall steps skip moving
			// it.
			if (playscript.aztectemple && removedshield == false){
				serpentbossshield.SetActive(false);
				removedshield = true;
			}

			switch (state){

			// INIT
			case "idle":
				// The index is drawn directly from 0..3, which assumes the four spawn points added
				// in Update.
				i = UnityEngine.Random.Range(0, 4);

				serpentboss.SetActive(true);
				// Starts the body and shield 136 units down and fully clipped (clip y 1), hidden
				// below the water line.
				serpentbossbody.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 1, 1, 1);
				serpentbossbody.transform.localPosition = new Vector3(0, -136, 0);
				if (!playscript.aztectemple){
					serpentbossshield.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 1, 1, 1);
					serpentbossshield.transform.localPosition = new Vector3(0, -136, -.02f);
				}

				serpentboss.transform.position = new Vector3(spawncoords[i].x, spawncoords[i].y, (3.0f - (Mathf.Floor((Mathf.RoundToInt(spawncoords[i].y - 44.0f) / 4)) * .001f)) * -1);
				bosspos = new Vector2(serpentboss.transform.position.x, serpentboss.transform.position.y);
				state = "rise";
				serpentboss.transform.GetComponent<BoxCollider2D>().enabled = true;
				Debug.Log("risemode");

				initscript.playsound("sea-serpent-boss-appears", false, true);
				break;

			// RISE
			case "rise":
				// Rises 1 unit per step from -136 to -20, 116 steps, while lowering the clip by
				// 0.007353 (about 1/136) per step. That ends near 0.147 clipped, which is then
				// snapped to 0.
				if (serpentbossbody.transform.localPosition.y < -20){
					serpentbossbody.transform.localPosition = new Vector3(0, serpentbossbody.transform.localPosition.y + 1, 0);
					serpentbossbody.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, serpentbossbody.GetComponent<tk2dClippedSprite>().ClipRect.y - .007353f, 1, 1);

					if (!playscript.aztectemple){
						serpentbossshield.transform.localPosition = new Vector3(0, serpentbossshield.transform.localPosition.y + 1, -.02f);
						serpentbossshield.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, serpentbossshield.GetComponent<tk2dClippedSprite>().ClipRect.y - .007353f, 1, 1);
					}
					if (serpentbossbody.transform.localPosition.y >= -20){
						serpentbossbody.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 0, 1, 1);
						state = "fire";
						frame = 0;
						// -1 because the increment below runs in this same step, so "fire" begins
						// its count at 0.
						tmrmain = -1;
						Debug.Log("firemode");
					}

					// Every second step a random splash from the 15 is shown and restarted.
					tmrmain += 1;
					if (tmrmain > 1){
						i = UnityEngine.Random.Range(0, 15);
						serpentsplashes[i].SetActive(true);
						serpentsplashes[i].GetComponent<ScriptFluff>().activate();
						tmrmain = 0;
					}
				}

				break;

			// FALL
			case "fall":
				// Sinks 1 unit per step to -136. The clip starts at 0.14, set when leaving "fire",
				// and grows by 0.007353 per step, then is snapped to fully clipped and the
				// collider switched off.
				if (serpentbossbody.transform.localPosition.y > -136){
					serpentbossbody.transform.localPosition = new Vector3(0, serpentbossbody.transform.localPosition.y - 1, 0);
					serpentbossbody.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, serpentbossbody.GetComponent<tk2dClippedSprite>().ClipRect.y + .007353f, 1, 1);

					if (!playscript.aztectemple){
						serpentbossshield.transform.localPosition = new Vector3(0, serpentbossshield.transform.localPosition.y - 1, -.02f);
						serpentbossshield.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, serpentbossshield.GetComponent<tk2dClippedSprite>().ClipRect.y + .007353f, 1, 1);
					}
					if (serpentbossbody.transform.localPosition.y <= -136){

						if (!playscript.aztectemple){
							serpentbossshield.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 1, 1, 1);
						}
						serpentbossbody.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 1, 1, 1);
						serpentboss.transform.GetComponent<BoxCollider2D>().enabled = false;
						state = "submerged";
					}

					tmrmain += 1;
					if (tmrmain > 1){
						i = UnityEngine.Random.Range(0, 15);
						serpentsplashes[i].SetActive(true);
						serpentsplashes[i].GetComponent<ScriptFluff>().activate();
						tmrmain = 0;
					}
				}

				break;

			// SUBMERGED
			case "submerged":
				// Waits 180 physics steps under water, then respawns at a random point through
				// "idle".
				tmrmain += 1;

				if (tmrmain > 180){
					state = "idle";
					tmrmain = 0;
				}

				break;

			// FIRE
			case "fire":

				tmr2 += 1;
				if (tmr2 > 3){
					i = UnityEngine.Random.Range(0, 15);
					serpentsplashes[i].SetActive(true);
					serpentsplashes[i].GetComponent<ScriptFluff>().activate();
					tmr2 = 0;
				}

				// If the ball is inactive, the serpent sinks at once, whatever step of the
				// sequence it is in.
				if (!ballscript.activated){
					serpentbosseyes.SetActive(false);
					serpentbossbody.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, .14f, 1, 1);
					state = "fall";
					tmrmain = 0;
					initscript.playsound("sea-serpent-boss-vanishes", false, true);

				}
				else {

					tmrmain += 1;
					// Fire sequence: step 0 waits 60 steps and opens the eyes. Then come three
					// shots, each a 4-step cycle 1-2-3-4, 5-6-7-8 or 9-10-11-12, with waits of 10
					// and 5 steps. Step 13 waits 60 steps and then sinks.
					switch(frame){
					case 0:
						if (tmrmain > 60){

							serpentbosseyes.SetActive(true);
							serpentbosslefteye.GetComponent<ScriptFluff>().activate();
							serpentbossrighteye.GetComponent<ScriptFluff>().activate();

							tmrmain = 0;
							frame += 1;
						}
						break;

					case 1:
					case 5:
					case 9:
						if (tmrmain > 10){

							serpentbosseyes.transform.localPosition = new Vector3(0, -20, -.001f);

							serpentbossbody.GetComponent<tk2dClippedSprite>().SetSprite("disasters_mayangodshoot1_8x8");

							tmrmain = 0;
							frame += 1;
						}
						break;

					case 2:
					case 6:
					case 10:
						if (tmrmain > 5){

							initscript.playsound("sea-serpent-boss-firing-attack", false, true);
							serpentbosseyes.transform.localPosition = new Vector3(0, -22, -.001f);
							// Steps 2, 6 and 10 map to shots 0, 1 and 2 by integer (frame - 2) /
							// 4, so each shot in the pool fires once per sequence.
							serpentshots[Mathf.RoundToInt((frame - 2) / 4)].SetActive(true);
							serpentshots[Mathf.RoundToInt((frame - 2) / 4)].GetComponent<ScriptFluff>().activate();
							serpentshots[Mathf.RoundToInt((frame - 2) / 4)].transform.position = new Vector3(serpentboss.transform.position.x + 48, serpentboss.transform.position.y + 26, serpentboss.transform.position.z - .001f);

							Vector2 shotpos = new Vector2(serpentshots[Mathf.RoundToInt((frame - 2) / 4)].transform.position.x, serpentshots[Mathf.RoundToInt((frame - 2) / 4)].transform.position.y);
							Vector2 ballpos = new Vector2(ballscript.transform.position.x, ballscript.transform.position.y);
							// The shot starts at a fixed offset from the boss and is aimed at the
							// ball's current position using playscript.ratiotopoint with 300.
							serpentshots[Mathf.RoundToInt((frame - 2) / 4)].GetComponent<Rigidbody2D>().velocity = playscript.ratiotopoint(ballpos, shotpos, 300);

							serpentbossbody.GetComponent<tk2dClippedSprite>().SetSprite("disasters_mayangodshoot2_8x8");

							tmrmain = 0;
							frame += 1;
						}
						break;

					case 3:
					case 7:
					case 11:
						if (tmrmain > 5){

							serpentbosseyes.transform.localPosition = new Vector3(0, -20, -.001f);
							serpentbossbody.GetComponent<tk2dClippedSprite>().SetSprite("disasters_mayangodshoot1_8x8");

							tmrmain = 0;
							frame += 1;
						}
						break;

					case 4:
					case 8:
					case 12:
						if (tmrmain > 5){
							serpentbossbody.GetComponent<tk2dClippedSprite>().SetSprite("disasters_mayangod_8x8");

							tmrmain = 0;
							frame += 1;
						}
						break;
						
					case 13:
						if (tmrmain > 60){
							serpentbosseyes.SetActive(false);
							serpentbossbody.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, .14f, 1, 1);
							state = "fall";

							tmrmain = 0;
							initscript.playsound("sea-serpent-boss-vanishes", false, true);
						}
						break;

					}

				}
				break;

			// DYING
			case "dying":

				// Sinks the serpent exactly like "fall", but with explosions and splashes. Defeat
				// is resolved when the body reaches -136.
				if (serpentbossbody.transform.localPosition.y > -136){

					// Energy is held at 20 or more while the serpent is dying, and then set to 0
					// at defeat.
					if (playscript.energy < 20){
						playscript.energy = 20;
					}

					serpentbossbody.transform.localPosition = new Vector3(0, serpentbossbody.transform.localPosition.y - 1, 0);
					serpentbossbody.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, serpentbossbody.GetComponent<tk2dClippedSprite>().ClipRect.y + .007353f, 1, 1);
					if (serpentbossbody.transform.localPosition.y <= -136){
						serpentbossbody.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 1, 1, 1);
						serpentboss.transform.GetComponent<BoxCollider2D>().enabled = false;
						state = "dead";

						playscript.remainingshots = 0;
						playscript.energy = 0;
						playscript.bossstate = 2;
						if (playscript.unbeatenboss){
							playscript.adddollars(3333, Vector2.zero);
						}
						else {
							playscript.adddollars(100, Vector2.zero);
						}
					}

					tmrmain += 1;
					if (tmrmain > 1){
						i = UnityEngine.Random.Range(0, 15);
						serpentsplashes[i].SetActive(true);
						serpentsplashes[i].GetComponent<ScriptFluff>().activate();
						tmrmain = 0;
						i = UnityEngine.Random.Range(0, 15);
						initscript.playsound("destroy");
						playscript.fxtov3(serpentsplashes[i].transform.position, "colorexplosion", 0);
					}


				}

				break;

			}

			// flashing serpent boss when aztectempleed
			if (playscript.aztectemple){
				// Alternates the body tint between red and white every physics step while
				// aztectemple is set.
				if (serpentbossbody.GetComponent<tk2dClippedSprite>().color == Color.red){
					serpentbossbody.GetComponent<tk2dClippedSprite>().color = Color.white;
				}
				else {
					serpentbossbody.GetComponent<tk2dClippedSprite>().color = Color.red;
				}
			}


			// to die, or not to die
			if (hp <= 0 && state != "dying" && state != "dead"){
				serpentbosseyes.SetActive(false);
				serpentbossbody.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, .14f, 1, 1);
				serpentbossbody.transform.localPosition = new Vector3(0, -20, 0);
				serpentboss.transform.GetComponent<BoxCollider2D>().enabled = false;
				state = "dying";
				frame = 0;
				tmrmain = 0;
			}

			break;
		}

	}
}
