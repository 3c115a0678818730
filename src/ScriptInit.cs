/*
 * Keeps one object alive across scenes that holds the player's save state, key bindings and audio,
 * and that runs the title, data-slot, options and file-pick screens. Save data lives in
 * PlayerPrefs under keys that start with "s" plus the slot number in currentdata. populatestats
 * and populatescoredata read a slot into the static fields and the scoredata list, savedata writes
 * them back, and cleardata deletes the slot held in delnum. Update moves the sprite cursor,
 * toggles mute, takes key rebinds and loads any level named in loadlevel one frame after it is
 * set. FixedUpdate counts down the cooldowns that playsound checks and scrolls the credits.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System;
using System.Text;

public partial class ScriptInit : MonoBehaviour
{
		//game save data
		public static bool lvl2unlocked = false;
		/// <summary>
		/// These defaults match the values that cleardata and populatestats write back, so a fresh
		/// run, a cleared slot and an empty slot all start with 500 money and no upgrades.
		/// </summary>
		public static int speedups = 0, staminaups = 0, powerups = 0, buoyancyups = 0, luckups = 0, spabilityups = 0, spmeterups = 0, stage = 1, money = 500;
		public static string ball = "cheetah";
		private bool oneframe = false, loadonce = false;
		public static int xres, yres;
		public bool halfsies = false;
		/// <summary>
		/// Static, so it outlives each instance of this object. Start fills it with 50 entries on
		/// the first run, and the stage code and save keys index it from 0 to 49.
		/// </summary>
		public static List<stagedata> scoredata = new List<stagedata>();
		/// <summary>
		/// loadlevel is read every Update, and once it is non-empty the named scene loads on the
		/// following frame. chosen drives OnGUI and the cursor: "g" while picking a file, "chosen"
		/// after a pick, and "e" for a filename text box. redmode names the binding that waits for
		/// a key press.
		/// </summary>
		public string loadlevel = string.Empty, chosen = string.Empty, filename = string.Empty, filenameout = string.Empty, stagename = string.Empty, redmode = string.Empty;
		public static int stagegroup = 0, specialmeter = 0;
		/// <summary>
		/// Starts as the full path of the working directory. The file-pick success path replaces it
		/// with the chosen file's folder.
		/// </summary>
		public static string lastdir = Path.GetFullPath(".");
		public static bool returntoeditor = false;
		public static string returnfile = string.Empty;
		public static float mvol = 1f, svol = 1f;
		public static string currentmfx = "godball-random10";
		public static bool popuptips = true;
		AudioSource audios, audiosfx;
		private int soundcooldown = 0;
		/// <summary>
		/// Update counts this down once per frame, and key capture waits until it reaches 0.
		/// </summary>
		public int redmodecooldown = 0;
		public bool promptup = false, energytip = false, shotpowertip = false, flippertip = false, turntip = false, objectivetip = false, changeballtip = false,
		killedfinalboss = false;
		/// <summary>
		/// These are the values restoredefault puts back for each binding name. They match the
		/// starting values of the static button fields.
		/// </summary>
		private KeyCode defaultfire = KeyCode.Space, defaultspecial = KeyCode.Mouse0, defaultflipper = KeyCode.X, defaultchange = KeyCode.C,
		defaultup = KeyCode.W, defaultdown = KeyCode.S, defaultleft = KeyCode.A, defaultright = KeyCode.D, defaultend = KeyCode.Slash, defaultpause = KeyCode.P, defaultmute = KeyCode.M;

		public static KeyCode buttonfire = KeyCode.Space, buttonspecial = KeyCode.Mouse0, buttonflipper = KeyCode.X, buttonchange = KeyCode.C,
		buttonup = KeyCode.W, buttondown = KeyCode.S, buttonleft = KeyCode.A, buttonright = KeyCode.D, buttonend = KeyCode.Slash, buttonpause = KeyCode.P, buttonmute = KeyCode.M;

		public static bool playtrash = false, mute = false, upgradeprompt = true;

		/// <summary>
		/// currentdata is the slot number built into every per-slot save key. delnum is a separate
		/// slot number that only trasher and cleardata use.
		/// </summary>
		public static int currentdata = 0;
		public int delnum = 0;
		public static int totaltime = 0, totalkills = 0;
		public static bool firstrun = true, rhinounlocked = false, dinounlocked = false, sharkunlocked = false;
		GameObject title, loader, trashprompt;
		public int ballcost = 20000;
		/// <summary>
		/// Direction of the cursor's brightness pulse in the playfield scene: -1 darkens it and 1
		/// brightens it.
		/// </summary>
		private int cursoranidir = -1;
		public bool animatecredit = false;
		/// <summary>
		/// Only calls made with cd2 set this, and it blocks further cd2 calls until FixedUpdate
		/// counts it back to 0.
		/// </summary>
		private int ignorecooldown = 0;
		
		void Start ()
		{
				ballcost = 20000;
                fb = new FileBrowser(lastdir);
                fb.searchPattern = "*.txt";
				cursor = GameObject.Find ("/cursor");
				// Keeps this object and the cursor through scene loads. reset destroys both so
				// that a fresh instance can take over.
				DontDestroyOnLoad (this);
				DontDestroyOnLoad (cursor);
				Cursor.visible = false;
				title = GameObject.Find ("/titleholder");
				title.SetActive (false);
				loader = GameObject.Find ("/dataselect");
				trashprompt = GameObject.Find ("/dataselect/promptholder");
				trashprompt.SetActive (false);
				audios = transform.GetComponent<AudioSource> ();
				audiosfx = transform.GetChild (0).GetComponent<AudioSource> ();
				
				// firstrun is static, so only the first instance reads the screen size, builds the
				// 50 stage entries and reads the volumes. Later instances skip to the title
				// screen.
				int i = 0;
				if (firstrun) {
						xres = Screen.width;
						yres = Screen.height;
						Debug.Log (xres + "x" + yres);
						for (i = 0; i < 50; i++) {
								scoredata.Add (new stagedata ());
						}
						scoredata [0].locked = false; //stage 2 tied to stage 1
			
						// The volumes are read only when mvol has been saved. Otherwise both stay
						// at their starting value of 1.
						if (PlayerPrefs.HasKey ("mvol")) {
								mvol = PlayerPrefs.GetFloat ("mvol");
								svol = PlayerPrefs.GetFloat ("svol");
						}
				
						firstrun = false;	
			
						// The frame rate is capped at 30 only when vSync is off. With vSync on,
						// the display's refresh sets the rate.
						if (QualitySettings.vSyncCount == 0) {
								Application.targetFrameRate = 30;
						}
				} else {
						swaptotitle ();
				}
				// playtrash is static, so a request set before the scene reloads plays the delete
				// sound once in the new instance and is then cleared.
				if (playtrash) {
						playsound ("slotdelete");
						playtrash = false;
				}
		}
		
		/// <summary>
		/// Shows or hides the delete prompt. When shown, its text names the slot held in delnum,
		/// which cleardata will later use.
		/// </summary>
		public void trasher (bool activ)
		{
				trashprompt.SetActive (activ);
				if (activ)
						GameObject.Find ("/dataselect/promptholder/txt").GetComponent<TextMesh> ().text = "clear save data in slot " + (delnum) + "?";
		}
		
		public void cleardata ()
		{
				// Deletes the slot marker and every per-slot stat key, then resets the static
				// fields to the same defaults that populatestats uses.
				PlayerPrefs.DeleteKey ("dataslot" + delnum);
				PlayerPrefs.DeleteKey ("s" + (delnum) + "speedups");
				PlayerPrefs.DeleteKey ("s" + (delnum) + "staminaups");
				PlayerPrefs.DeleteKey ("s" + (delnum) + "powerups");
				PlayerPrefs.DeleteKey ("s" + (delnum) + "buoyancyups");
                PlayerPrefs.DeleteKey("s" + (delnum) + "luckups");
                PlayerPrefs.DeleteKey("s" + (delnum) + "spabilityups");
                PlayerPrefs.DeleteKey("s" + (delnum) + "spmeterups");
				PlayerPrefs.DeleteKey ("s" + (delnum) + "money");
				PlayerPrefs.DeleteKey ("s" + (delnum) + "upgradeprompt");
				PlayerPrefs.DeleteKey ("s" + (delnum) + "popuptips");
				PlayerPrefs.DeleteKey ("s" + (delnum) + "totalkills");
				PlayerPrefs.DeleteKey ("s" + (delnum) + "totaltime");
				PlayerPrefs.DeleteKey ("s" + (delnum) + "unlocked");
				PlayerPrefs.DeleteKey ("s" + (delnum) + "specialmeter");
				speedups = 0;
				staminaups = 0;
				powerups = 0;
				buoyancyups = 0;
				luckups = 0;
				spabilityups = 0;
				spmeterups = 0;
				money = 500;
				upgradeprompt = true;
				popuptips = true;
				totalkills = 0;
				totaltime = 0;
				rhinounlocked = false;
				dinounlocked = false;
				sharkunlocked = false;
				
				int i=0;
				for(i=0;i<scoredata.Count;i++)
				{
						// A stage's keys are deleted only when its locked key exists. savedata
						// writes that key for each stage it saves, so this matches the stages that
						// were written.
						if (PlayerPrefs.HasKey("s"+delnum+"stage"+i+"locked") ){
							PlayerPrefs.DeleteKey("s"+delnum+"stage"+i+"score");
							PlayerPrefs.DeleteKey("s"+delnum+"stage"+i+"destruction");
							PlayerPrefs.DeleteKey("s"+delnum+"stage"+i+"time");
							PlayerPrefs.DeleteKey("s"+delnum+"stage"+i+"medal");
							PlayerPrefs.DeleteKey("s"+delnum+"stage"+i+"medalnum");
							PlayerPrefs.DeleteKey("s"+delnum+"stage"+i+"shots");
							PlayerPrefs.DeleteKey("s"+delnum+"stage"+i+"completed");
							PlayerPrefs.DeleteKey("s"+delnum+"stage"+i+"locked");
							PlayerPrefs.DeleteKey("s"+delnum+"stage"+i+"tickcount");
				}
				}
				// Emptying the list and setting firstrun means that the next Start rebuilds the 50
				// default entries. Until then, code that indexes scoredata finds it empty.
				scoredata.Clear ();
				firstrun = true;
		}
		
		public void populatestats ()
		{
				
				// Everything is reset to defaults first, so a slot with no dataslot marker loads
				// as a new game.
				speedups = 0;
				staminaups = 0;
				powerups = 0;
				buoyancyups = 0;
				luckups = 0;
				spabilityups = 0;
				spmeterups = 0;
				money = 500;
				totalkills = 0;
				totaltime = 0;
				specialmeter = 0;
				upgradeprompt = true;
				popuptips = true;
				if (PlayerPrefs.HasKey ("dataslot" + (currentdata))) {
						speedups = PlayerPrefs.GetInt ("s" + (currentdata) + "speedups");
						staminaups = PlayerPrefs.GetInt ("s" + (currentdata) + "staminaups");
						powerups = PlayerPrefs.GetInt ("s" + (currentdata) + "powerups");
						buoyancyups = PlayerPrefs.GetInt ("s" + (currentdata) + "buoyancyups");
						luckups = PlayerPrefs.GetInt("s" + (currentdata) + "luckups");
                        spabilityups = PlayerPrefs.GetInt("s" + (currentdata) + "spabilityups");
                        spmeterups = PlayerPrefs.GetInt("s" + (currentdata) + "spmeterups");
						money = PlayerPrefs.GetInt ("s" + (currentdata) + "money");
						totalkills = PlayerPrefs.GetInt ("s" + (currentdata) + "totalkills");
						totaltime = PlayerPrefs.GetInt ("s" + (currentdata) + "totaltime");
						// The special meter has its own key check, so a slot saved without it
						// keeps 0.
						if (PlayerPrefs.HasKey ("s" + (currentdata) + "specialmeter") )
								specialmeter = PlayerPrefs.GetInt ("s" + (currentdata) + "specialmeter");
						// The upgrade prompt is stored inverted: 1 means the prompt is off.
						// savedata writes it the same way, so the two methods agree.
						if (PlayerPrefs.GetInt ("s" + (currentdata) + "upgradeprompt") == 1)
								upgradeprompt = false;
						if (PlayerPrefs.GetInt ("s" + (currentdata) + "popuptips") == 0)
								popuptips = false;
				}
				// Bindings and volumes are global, not per slot. They load only when firebutton
				// exists, and the other ten button names and both volumes are assumed to be
				// present too.
				if (PlayerPrefs.HasKey ("firebutton") ) {
						buttonfire = strtokey(PlayerPrefs.GetString ("firebutton"));
						buttonspecial = strtokey(PlayerPrefs.GetString ("specialbutton"));
						buttonflipper = strtokey(PlayerPrefs.GetString ("flipperbutton"));
						buttonchange = strtokey(PlayerPrefs.GetString ("changebutton"));
						buttonup = strtokey(PlayerPrefs.GetString ("upbutton"));
						buttondown = strtokey(PlayerPrefs.GetString ("downbutton"));
						buttonleft = strtokey(PlayerPrefs.GetString ("leftbutton"));
						buttonright = strtokey(PlayerPrefs.GetString ("rightbutton"));
						buttonend = strtokey(PlayerPrefs.GetString ("endbutton"));
						buttonpause = strtokey(PlayerPrefs.GetString ("pausebutton"));
						buttonmute = strtokey(PlayerPrefs.GetString ("mutebutton"));
						mvol = PlayerPrefs.GetFloat ("mvol");
						svol = PlayerPrefs.GetFloat ("svol");
				}
				
				Debug.Log ("dataslot" + (currentdata) + " playerdata loaded");

		}
		
		/// <summary>
		/// Writes the slot marker, the stats, the global bindings and volumes, and each unlocked
		/// stage. PlayerPrefs.Save then commits them. For example, slot 2, stage 17's score goes
		/// under "s2stage17score".
		/// </summary>
		public void savedata ()
		{			
				PlayerPrefs.SetInt ("dataslot" + currentdata, 1);
				PlayerPrefs.SetInt ("s" + (currentdata) + "speedups", speedups);
				PlayerPrefs.SetInt ("s" + (currentdata) + "staminaups", staminaups);
				PlayerPrefs.SetInt ("s" + (currentdata) + "powerups", powerups);
				PlayerPrefs.SetInt ("s" + (currentdata) + "buoyancyups", buoyancyups);
				PlayerPrefs.SetInt ("s" + (currentdata) + "luckups", luckups);
				PlayerPrefs.SetInt ("s" + (currentdata) + "spabilityups", spabilityups);
				PlayerPrefs.SetInt ("s" + (currentdata) + "spmeterups", spmeterups);
				PlayerPrefs.SetInt ("s" + (currentdata) + "money", money);
				PlayerPrefs.SetInt ("s" + (currentdata) + "specialmeter", specialmeter);
				PlayerPrefs.SetInt ("s" + (currentdata) + "totalkills", totalkills);
				PlayerPrefs.SetInt ("s" + (currentdata) + "totaltime", totaltime);
				if (!upgradeprompt)
						PlayerPrefs.SetInt ("s" + (currentdata) + "upgradeprompt", 1);
				else
						PlayerPrefs.SetInt ("s" + (currentdata) + "upgradeprompt", 0);
				if (!popuptips)
						PlayerPrefs.SetInt ("s" + (currentdata) + "popuptips", 0);
				else
						PlayerPrefs.SetInt ("s" + (currentdata) + "popuptips", 1);
				// Adding string.Empty turns the KeyCode into its enum name, for example "Space".
				// strtokey parses that name back when the data is loaded.
				PlayerPrefs.SetString ("firebutton", buttonfire+string.Empty);
				PlayerPrefs.SetString ("specialbutton", buttonspecial+string.Empty);
				PlayerPrefs.SetString ("flipperbutton", buttonflipper+string.Empty);
				PlayerPrefs.SetString ("changebutton", buttonchange+string.Empty);
				PlayerPrefs.SetString ("upbutton", buttonup+string.Empty);
				PlayerPrefs.SetString ("downbutton", buttondown+string.Empty);
				PlayerPrefs.SetString ("leftbutton", buttonleft+string.Empty);
				PlayerPrefs.SetString ("rightbutton", buttonright+string.Empty);
				PlayerPrefs.SetString ("endbutton", buttonend+string.Empty);
				PlayerPrefs.SetString ("pausebutton", buttonpause+string.Empty);
				PlayerPrefs.SetString ("mutebutton", buttonmute+string.Empty);
				PlayerPrefs.SetFloat ("mvol", mvol);
				PlayerPrefs.SetFloat ("svol", svol);
				int i=0,j=0;
				for(j=0;j<scoredata.Count;j++)
				{
						// Locked stages are skipped, so they leave no keys. On load they keep
						// their stagedata defaults.
						if (!scoredata[j].locked)
						{
								PlayerPrefs.SetInt("s"+(currentdata)+"stage"+j+"score",scoredata[j].score);
								PlayerPrefs.SetInt("s"+(currentdata)+"stage"+j+"destruction",scoredata[j].destruction);
								PlayerPrefs.SetString("s"+(currentdata)+"stage"+j+"time",scoredata[j].time);
								PlayerPrefs.SetString("s"+(currentdata)+"stage"+j+"medal",scoredata[j].medal);
								PlayerPrefs.SetInt("s"+(currentdata)+"stage"+j+"medalnum",scoredata[j].medalnum);
								PlayerPrefs.SetInt("s"+(currentdata)+"stage"+j+"shots",scoredata[j].shots);
								if (scoredata[j].completed) //either completion or precompleter
										PlayerPrefs.SetInt("s"+(currentdata)+"stage"+j+"completed",1);
								else
										PlayerPrefs.SetInt("s"+(currentdata)+"stage"+j+"completed",0);
								// A stored value of 1 under this key is what populatescoredata
								// checks to load the stage and mark it unlocked.
								PlayerPrefs.SetInt("s"+(currentdata)+"stage"+j+"locked",1); //save any changes
								PlayerPrefs.SetInt("s"+(currentdata)+"stage"+j+"tickcount",scoredata[j].tickcount);
								// Counts the stages that were saved. For example, if only stages
								// 0, 1 and 2 are unlocked, "s{slot}unlocked" is set to 3.
								i++; //unlocked stages
						}
				}
				PlayerPrefs.SetInt("s"+(currentdata)+"unlocked",i);
				PlayerPrefs.Save ();
				Debug.Log ("data saved, "+i+"/"+scoredata.Count);
		}

		/// <summary>
		/// Turns a saved enum name back into a KeyCode. A name that is not a KeyCode member makes
		/// Enum.Parse throw.
		/// </summary>
		private KeyCode strtokey (string instr)
		{
				return (KeyCode)Enum.Parse (typeof(KeyCode), instr);
		}

		/// <summary>
		/// Hides the data-select screen, shows the title and restarts the title track through
		/// musicset.
		/// </summary>
		public void swaptotitle ()
		{
				loader.SetActive (false);
				title.SetActive (true);
				musicset ("godball-random10");
		}
		
		public void swaptoloader ()
		{
				loader.SetActive (true);
				title.SetActive (false);
		}
		
		/// <summary>
		/// Reads every stage whose locked key holds 1 into the matching scoredata entry, and sets
		/// the unlock flags from the medals. It needs scoredata to already hold its entries,
		/// because only indices below Count are read.
		/// </summary>
		public void populatescoredata ()
		{
				//read local storage
				int i;
				// The four unlock flags are cleared first, so a slot without the medals does not
				// inherit them from a slot loaded earlier.
				rhinounlocked = false;
				dinounlocked = false;
				sharkunlocked = false;
				lvl2unlocked = false;
				for(i=0;i<scoredata.Count;i++)
				{
						if (PlayerPrefs.HasKey("s"+(currentdata)+"stage"+i+"locked")  && PlayerPrefs.GetInt("s"+(currentdata)+"stage"+i+"locked") == 1)
						{
								scoredata[i].score = PlayerPrefs.GetInt("s"+(currentdata)+"stage"+i+"score");
								scoredata[i].destruction = PlayerPrefs.GetInt("s"+(currentdata)+"stage"+i+"destruction");
								scoredata[i].time = PlayerPrefs.GetString("s"+(currentdata)+"stage"+i+"time");
								scoredata[i].medal = PlayerPrefs.GetString("s"+(currentdata)+"stage"+i+"medal");
								scoredata[i].medalnum = PlayerPrefs.GetInt("s"+(currentdata)+"stage"+i+"medalnum");
								scoredata[i].shots = PlayerPrefs.GetInt("s"+(currentdata)+"stage"+i+"shots");
								if (PlayerPrefs.GetInt("s"+(currentdata)+"stage"+i+"completed") == 1) //either completion or precompletion
										scoredata[i].completed = true;
								else
										scoredata[i].completed = false;
								// A medal above 0 on stage index 0, 17, 29 or 48 sets
								// lvl2unlocked, rhinounlocked, dinounlocked or sharkunlocked in
								// that order.
								if (scoredata[i].medalnum > 0)
								{
										if (i == 0)
												lvl2unlocked = true;
										if (i == 17)
												rhinounlocked = true;
										if (i == 29)
												dinounlocked = true;
										if (i == 48)
												sharkunlocked = true;
								}
								scoredata[i].locked = false;
								scoredata[i].tickcount = PlayerPrefs.GetInt("s"+(currentdata)+"stage"+i+"tickcount");
						}
				}
		
				Debug.Log ("dataslot" + (currentdata) + " stagedata loaded");
				Debug.Log("lvl2unlock " + lvl2unlocked);
		}
		
		public void reset ()
		{
				// Clears the per-run fields before the object is destroyed. Static save data, such
				// as scoredata and the bindings, is left in place.
				returnfile = string.Empty;
				returntoeditor = false;
				oneframe = false;
				loadonce = false;
				chosen = string.Empty;
				filename = string.Empty;
				filenameout = string.Empty;
				loadlevel = string.Empty;
				// The cursor was kept across scenes with DontDestroyOnLoad, so it must be
				// destroyed explicitly along with this object, which scene 0 brings anew.
				Destroy (cursor);
				Destroy (gameObject);
		}


		/// <summary>
		/// Plays one effect clip on the child AudioSource. An ordinary call is dropped while
		/// soundcooldown runs. A cd2 call ignores that cooldown but respects ignorecooldown.
		/// hyperignore, which is forced on for names containing "roar" past their first character,
		/// skips both checks. Mute still blocks every call.
		/// </summary>
		public void playsound (string plays, bool cd2 = false, bool hyperignore = false)
		{
				if (plays.IndexOf ("roar") > 0)
						hyperignore = true;
				if (soundcooldown > 0 && cd2 == false && !hyperignore) //only 1 sound at a time, no cooldown overwrite
						return;
				if (cd2 && ignorecooldown > 0 && !hyperignore)
						return; //only cooldown if hit destroy terrain, not persist
				if (mute) //no sound during mute
						return;
				// For the names listed below, a random numbered variant is chosen. Range with int
				// arguments excludes its upper bound, so the +1 makes max reachable. For example,
				// "blip" becomes "blip1" to "blip9", and "sfx_short-scream" becomes
				// "sfx_short-scream12" to "sfx_short-scream20".
				int max = 0;
				int min = 1;
				switch (plays) {
				case "blip":
						max = 9;
						break;
				case "bumper":
						max = 4;
						break;
				case "destroy":
						max = 19;
						break;
				case "hit":
						max = 9;
						break;
				case "powerup":
						max = 19;
						break;
				case "sfx_person-splatter":
						max = 4;
						break;
				case "sfx_short-scream":
						min = 12;
						max = 20;
						break;
				case "sfx_building-collapse":
						min = 7;
						max = 15;
						break;

				}
				//slight variance
				if (max > 0)
						plays = plays + UnityEngine.Random.Range (min, max + 1) + string.Empty;
				audiosfx.volume = svol;
				if (plays == "sfx_building-collapse" && int.Parse (plays.Replace ("sfx_building-collapse", string.Empty)) <= 6) {
						audiosfx.volume = audiosfx.volume - 0.2f;
						if (svol > 0 && audiosfx.volume <= 0)
								audiosfx.volume = 0.05f;
				}
				// Loads the clip by name from Resources, then sets the ordinary cooldown to 10
				// fixed steps. FixedUpdate counts it down.
				audiosfx.PlayOneShot ((AudioClip)Resources.Load (plays));
				soundcooldown = 10;
				if (cd2 && !hyperignore)
						ignorecooldown = 10;
		}

		public void stopmusic ()
		{
				audios.Stop ();
		}

		/// <summary>
		/// An empty name replays the last track. When muted, the track name is only recorded, so a
		/// later unmute that calls musicset with an empty name starts it.
		/// </summary>
		public void musicset (string plays)//called to start a new track
		{
				audios.Stop ();
				if (plays == string.Empty)
						plays = currentmfx;
				currentmfx = plays;
				if (mute)
						return; //no start during mute, but set stage
				audios.clip = (AudioClip)Resources.Load (plays);
				audios.volume = mvol;
				audios.Play ();
		}
		
		void Update ()
		{
				// Places the sprite cursor at the mouse's world position, at a fixed depth.
				Vector3 cursorpos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
				cursorpos.z = -9.65f;
				cursor.transform.position = cursorpos;
				Color temp = cursor.GetComponent<tk2dSprite> ().color;
				if (Application.loadedLevelName == "sceneplayfield") {
						// In the playfield, the cursor's red, green and blue all move by 0.2 each
						// frame. The direction flips when red drops to 0.2 or below, or rises to 1
						// or above, which gives a steady pulse.
						temp.r += cursoranidir * 0.2f;
						temp.g += cursoranidir * 0.2f;
						temp.b += cursoranidir * 0.2f;
						cursor.GetComponent<tk2dSprite> ().color = temp;
						if (cursoranidir < 0 && temp.r <= 0.2f)
								cursoranidir = 1;
						else if (cursoranidir > 0 && temp.r >= 1f)
								cursoranidir = -1;
				} else if (Application.loadedLevelName == "sceneleveledit") {
						// The level editor hides the sprite cursor and shows the system pointer
						// instead.
						cursor.GetComponent<MeshRenderer> ().enabled = false;
						Cursor.visible = true;
				} else if (chosen != "g") {
						cursor.GetComponent<MeshRenderer> ().enabled = true;
						cursor.GetComponent<tk2dSprite> ().color = Color.white;
				}
				// KeyCode.Plus serves as "nothing pressed" in this method. Any other result from
				// detectPressedKeyOrButton counts as a key press.
				KeyCode detecty = KeyCode.Plus;
				// The level loads on the Update after the one where loadlevel was first seen
				// non-empty. loadonce stops it from loading again, and it also makes OnGUI stop
				// drawing.
				if (oneframe && loadonce == false && loadlevel != string.Empty) {
						filename = string.Empty;
						Application.LoadLevel (loadlevel);
						loadonce = true;
				}
				if (loadlevel != string.Empty) {
						oneframe = true;
				}

				// The mute key is ignored while a rebind is waiting, so the mute key itself can be
				// chosen as a new binding.
				if (redmode == string.Empty && Input.GetKeyDown (buttonmute)) {
						if (mute == false) {
								mute = true;
								audios.Stop ();
						} else {
								mute = false;
								musicset (string.Empty);
						}
						
				}

				// While a binding name sits in redmode, the next key press is captured. Escape
				// cancels without changing anything, and any other key is assigned. Either way,
				// the option labels are redrawn.
				if (redmode != string.Empty && redmodecooldown <= 0) {
						detecty = detectPressedKeyOrButton ();
						if (detecty != KeyCode.Plus) {
								if (detecty == KeyCode.Escape) {
										redmode = string.Empty;
								} else {
										assignkey (redmode, detecty);
										redmode = string.Empty;
								}
								if (redmode == string.Empty) {
										updateoptiontxts();
								}
						}
				}
		
				if (redmodecooldown > 0)
						redmodecooldown--;
		}

		/// <summary>
		/// Resets all eleven option labels to white and writes each binding's display name. It is
		/// called after a rebind ends.
		/// </summary>
		public void updateoptiontxts ()
		{
				GameObject.Find ("/options/textholder/txtfire").GetComponent<TextMesh> ().color = Color.white;
				GameObject.Find ("/options/textholder/txtspecial").GetComponent<TextMesh> ().color = Color.white;
				GameObject.Find ("/options/textholder/txtflipper").GetComponent<TextMesh> ().color = Color.white;
				GameObject.Find ("/options/textholder/txtchange").GetComponent<TextMesh> ().color = Color.white;
				GameObject.Find ("/options/textholder/txtscrollup").GetComponent<TextMesh> ().color = Color.white;
				GameObject.Find ("/options/textholder/txtscrollleft").GetComponent<TextMesh> ().color = Color.white;
				GameObject.Find ("/options/textholder/txtscrolldown").GetComponent<TextMesh> ().color = Color.white;
				GameObject.Find ("/options/textholder/txtscrollright").GetComponent<TextMesh> ().color = Color.white;
				GameObject.Find ("/options/textholder/txtendturn").GetComponent<TextMesh> ().color = Color.white;
				GameObject.Find ("/options/textholder/txtpause").GetComponent<TextMesh> ().color = Color.white;
				GameObject.Find ("/options/textholder/txtmute").GetComponent<TextMesh> ().color = Color.white;
				GameObject.Find ("/options/textholder/txtfire").GetComponent<TextMesh> ().text = keystringadjust (buttonfire + string.Empty);
				GameObject.Find ("/options/textholder/txtspecial").GetComponent<TextMesh> ().text = keystringadjust (buttonspecial + string.Empty);
				GameObject.Find ("/options/textholder/txtflipper").GetComponent<TextMesh> ().text = keystringadjust (buttonflipper + string.Empty);
				GameObject.Find ("/options/textholder/txtchange").GetComponent<TextMesh> ().text = keystringadjust (buttonchange + string.Empty);
				GameObject.Find ("/options/textholder/txtscrollup").GetComponent<TextMesh> ().text = keystringadjust (buttonup + string.Empty);
				GameObject.Find ("/options/textholder/txtscrollleft").GetComponent<TextMesh> ().text = keystringadjust (buttonleft + string.Empty);
				GameObject.Find ("/options/textholder/txtscrolldown").GetComponent<TextMesh> ().text = keystringadjust (buttondown + string.Empty);
				GameObject.Find ("/options/textholder/txtscrollright").GetComponent<TextMesh> ().text = keystringadjust (buttonright + string.Empty);
				GameObject.Find ("/options/textholder/txtendturn").GetComponent<TextMesh> ().text = keystringadjust (buttonend + string.Empty);
				GameObject.Find ("/options/textholder/txtpause").GetComponent<TextMesh> ().text = keystringadjust (buttonpause + string.Empty);
				GameObject.Find ("/options/textholder/txtmute").GetComponent<TextMesh> ().text = keystringadjust (buttonmute + string.Empty);
		}

		/// <summary>
		/// Converts a KeyCode name into a short label. "backslash" has to be replaced before
		/// "slash", otherwise "Backslash" would come out as "back/". For example, "UpArrow" becomes
		/// "up", "Mouse0" becomes "lclick" and "LeftControl" becomes "lctrl".
		/// </summary>
		public string keystringadjust (string instr)
		{
				instr = instr.ToLower ();
				instr = instr.Replace ("arrow", string.Empty);
				instr = instr.Replace ("backslash", "\\");
				instr = instr.Replace ("slash", "/");
				instr = instr.Replace ("mouse0", "lclick");
				instr = instr.Replace ("mouse1", "rclick");
				instr = instr.Replace ("leftcontrol", "lctrl");
				instr = instr.Replace ("rightcontrol", "rctrl");
				return instr;
		}

		/// <summary>
		/// Matches the binding names that redmode holds. A name that is not listed changes nothing.
		/// </summary>
		void assignkey (string type, KeyCode kcode)
		{
				switch (type) {
				case "fire":
						buttonfire = kcode;
						break;
				case "special":
						buttonspecial = kcode;
						break;
				case "flipper":
						buttonflipper = kcode;
						break;
				case "change":
						buttonchange = kcode;
						break;
				case "up":
						buttonup = kcode;
						break;
				case "left":
						buttonleft = kcode;
						break;
				case "down":
						buttondown = kcode;
						break;
				case "right":
						buttonright = kcode;
						break;
				case "end":
						buttonend = kcode;
						break;
				case "pause":
						buttonpause = kcode;
						break;
				case "mute":
						buttonmute = kcode;
						break;
				}
		}
		
		void restoredefault (string key)
		{
				switch (key) {
				case "fire":
						buttonfire = defaultfire;
						break;
				case "special":
						buttonspecial = defaultspecial;
						break;
				case "flipper":
						buttonflipper = defaultflipper;
						break;
				case "change":
						buttonchange = defaultchange;
						break;
				case "up":
						buttonup = defaultup;
						break;
				case "left":
						buttonleft = defaultleft;
						break;
				case "down":
						buttondown = defaultdown;
						break;
				case "right":
						buttonright = defaultright;
						break;
				case "end":
						buttonend = defaultend;
						break;
				case "pause":
						buttonpause = defaultpause;
						break;
				case "mute":
						buttonmute = defaultmute;
						break;
				}
		}


		

		/// <summary>
		/// Starts file picking: it swaps to the system pointer and moves the camera down to (0,
		/// -720) with a gray background. OnGUI draws the picker while chosen is "g".
		/// </summary>
		public void gmode ()
		{
				cursor.GetComponent<MeshRenderer> ().enabled = false;
				Cursor.visible = true;
				chosen = "g";
				GameObject.Find ("/tk2dCamera").transform.position = new Vector3 (0, -720, -10);
				GameObject.Find ("/tk2dCamera").GetComponent<tk2dCamera> ().ScreenCamera.backgroundColor = Color.gray;
		}
		
		void FixedUpdate ()
		{
				// Both cooldowns fall by one per fixed step, so the value of 10 set in playsound
				// lasts ten physics steps.
				if (soundcooldown > 0)
						soundcooldown--;
				if (ignorecooldown > 0)
						ignorecooldown--;
				
				//credit automation
				if (animatecredit) {
						GameObject go = GameObject.Find ("/options/credit");
						Rect temp = go.GetComponent<tk2dClippedSprite> ().ClipRect;
						// From y -433 up to -105, the credit rises 1 unit per fixed step and the
						// clip's y falls from 1 toward about 0.016. Past -105, the clip's y goes
						// negative, and once it reaches -1, at roughly y 228, the credit jumps
						// back to -433. A y below -433 matches neither branch and stays put.
						if (go.transform.localPosition.y >= -433 && go.transform.localPosition.y < -105) {
								go.transform.localPosition = new Vector3 (go.transform.localPosition.x, go.transform.localPosition.y + 1f, go.transform.localPosition.z);
								temp.y = 1 - 0.003f * (433 + go.transform.localPosition.y);
								go.GetComponent<tk2dClippedSprite> ().ClipRect = temp;
						} else if (go.transform.localPosition.y >= -105) {
								go.transform.localPosition = new Vector3 (go.transform.localPosition.x, go.transform.localPosition.y + 1f, go.transform.localPosition.z);
								temp.y = -0.003f * (105 + go.transform.localPosition.y);
								go.GetComponent<tk2dClippedSprite> ().ClipRect = temp;
								if (temp.y <= -1) {
										go.transform.localPosition = new Vector3 (go.transform.localPosition.x, -433f, go.transform.localPosition.z);
								}
						}

				}

				
		}

		/// <summary>
		/// Stops the music and queues the editor scene through loadlevel, so Update loads it one
		/// frame later.
		/// </summary>
		public void editormode ()
		{
				stopmusic ();
				
				loadlevel = "sceneleveledit";		
				GameObject.Find ("uinew").GetComponent<MeshRenderer> ().enabled = true;
		}

		/// <summary>
		/// Starts the story track and loads the story scene right away, with stage reset to 1.
		/// </summary>
		public void gamemode ()
		{
				musicset ("godball-random11-story"); //story mode song
				stage = 1;
				Application.LoadLevel ("scenestory");
		}
		
		public void stageselectmode ()
		{
				Application.LoadLevel ("scenestageselect");
		}
		
		/// <summary>
		/// Draws the file-pick and filename UI. It does nothing once a file has been picked or a
		/// level load has started.
		/// </summary>
		void OnGUI ()
		{
				if (chosen == string.Empty || chosen == "chosen" || loadonce == true)
						return;
				GUIStyle gs = GUI.skin.GetStyle ("textarea");
				gs.fontSize = 20;
				if (chosen == "g") {
						if (fb.draw()) {
				// A null outputFile is the cancel path. It restores the sprite cursor, the camera
				// position and the black background, and makes a new picker at the working
				// directory, so the next pick starts there rather than at lastdir.
				if (fb.outputFile == null) {

										Debug.Log ("Cancel hit");
										chosen = string.Empty;
										cursor.GetComponent<MeshRenderer> ().enabled = true;
										Cursor.visible = false;
										fb = new FileBrowser (Path.GetFullPath ("."));
										fb.searchPattern = "*.txt";
										GameObject.Find ("/tk2dCamera").transform.position = new Vector3 (0, 0, -10);
										GameObject.Find ("/tk2dCamera").GetComponent<tk2dCamera> ().ScreenCamera.backgroundColor = Color.black;
								} else {
										Debug.Log ("Ouput File = \"" + fb.outputFile.FullName + "\"");
										// On a pick, the full path, its folder and the name
										// without ".txt" are stored, with "mylevel.txt" giving
										// "mylevel". stage becomes 0 and the playfield is queued,
										// while chosen set to "chosen" keeps OnGUI from drawing
										// the picker again.
										filenameout = fb.outputFile.FullName;
										lastdir = fb.outputFile.Directory.FullName;
										chosen = "chosen";
										stagename = fb.outputFile.Name.Replace (".txt", string.Empty);
										loadlevel = "sceneplayfield";
										stage = 0;
										cursor.GetComponent<MeshRenderer> ().enabled = true;
										Cursor.visible = false;
								}
						}
				} else if (chosen == "e") {
						// The text box starts with "load*.txt" when empty, and it writes the
						// edited text back into filename every GUI pass.
						if (filename == string.Empty)
								filename = "load*.txt";
						filename = GUI.TextArea (new Rect (300, 100, 624, 100), filename);
				}
		}
        /// <summary>
        /// One stage's record in scoredata. Its defaults are what a locked, unplayed stage holds:
        /// time "99:99", medal "none", 9 shots, locked, and tickcount -1. savedata writes only
        /// entries whose locked flag has been cleared.
        /// </summary>
        public class stagedata
        {
            public int score;
            public int destruction;
            public string time = "99:99", medal = "none";
            public int medalnum = 0, shots = 9;
            public bool completed, locked = true;
            public int tickcount = -1;
            public stagedata()
            {
            }
        }
        //file browser
        private FileBrowser fb;
        private static Dictionary<string, int> ax;
        private static Dictionary<string, int> ay;
        private static Dictionary<string, int> az;
        GameObject cursor;

}
