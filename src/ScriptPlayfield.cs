/*
 * Holds the playfield's state as one part of a MonoBehaviour split across files:
 * inspector-assigned stage text assets, the active ball's stats and the per-ball base stats,
 * upgrade counters, object and effect pools, HUD and summary object references, and the pools of
 * tip and taunt strings. Several fields copy static ScriptInit values in their initializers, so
 * they capture those values when the component instance is created. The methods here set
 * clickdelay to 15 whenever the application regains focus, and append the fixed tip, taunt and
 * boss-tip strings to their lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;




public partial class ScriptPlayfield : MonoBehaviour
{
	//level files attach

	public TextAsset demostage1;
	/// <summary>
	/// Each stage asset has its own serialized slot rather than an array entry, so every one of
	/// demostage1 through demostage49 must be assigned separately in the inspector, and a new stage
	/// needs a new field.
	/// </summary>
	public TextAsset demostage2;
	public TextAsset demostage3;
	public TextAsset demostage4;
	public TextAsset demostage5;
	public TextAsset demostage6;
	public TextAsset demostage7;
	public TextAsset demostage8;
	public TextAsset demostage9;
	public TextAsset demostage10;
	public TextAsset demostage11;
	public TextAsset demostage12;
	public TextAsset demostage13;
	public TextAsset demostage14;
	public TextAsset demostage15;
	public TextAsset demostage16;
	public TextAsset demostage17;
	public TextAsset demostage18;
	public TextAsset demostage19;
	public TextAsset demostage20;
	public TextAsset demostage21;
	public TextAsset demostage22;
	public TextAsset demostage23;
	public TextAsset demostage24;
	public TextAsset demostage25;
	public TextAsset demostage26;
	public TextAsset demostage27;
	public TextAsset demostage28;
	public TextAsset demostage29;
	public TextAsset demostage30;
	public TextAsset demostage31;
	public TextAsset demostage32;
	public TextAsset demostage33;
	public TextAsset demostage34;
	public TextAsset demostage35;
	public TextAsset demostage36;
	public TextAsset demostage37;
	public TextAsset demostage38;
	public TextAsset demostage39;
	public TextAsset demostage40;
	public TextAsset demostage41;
	public TextAsset demostage42;
	public TextAsset demostage43;
	public TextAsset demostage44;
	public TextAsset demostage45;
	public TextAsset demostage46;
	public TextAsset demostage47;
	public TextAsset demostage48;
	public TextAsset demostage49;











	//end level files attach
	private int currentfx;
	private int currentdollar;

	private int numborderlow;
	private int numborderhigh;
	private int numcakes;

	/// <summary>
	/// All four bounds start at -1 instead of the int default of 0. Because they are public, an
	/// inspector value replaces this initializer.
	/// </summary>
	public int eastmost = -1;
	public int southmost = -1;
	public int northmost = -1;
	public int westmost = -1;

	/// <summary>
	/// A field initializer runs once when the component is created, so this holds ScriptInit.money
	/// as it was at that moment and does not follow later changes to it.
	/// </summary>
	public int displaydollars = ScriptInit.money;

	public GameObject sc3fab;

	private Text uitext;
	public int score;
	private float destruction;
	public int dollars;
	public int shots;
	public int power;
	public int luck;
	/// <summary>
	/// Stamina is the only float among these stats; score, dollars, shots, power, luck and life are
	/// whole numbers.
	/// </summary>
	public float stamina;
	public int life;

	/// <summary>
	/// Per-session upgrade counts for the ball stats; luck and special upgrades are kept further
	/// down.
	/// </summary>
	private int speedupgrades;
	private int staminaupgrades;
	private int buoyancyupgrades;
	private int powerupgrades;

	/// <summary>
	/// These are public and serialized by Unity, so values set on the component in the inspector
	/// replace these defaults.
	/// </summary>
	public int maxspeed = 1200;
	public float gravitydrag = 0.025f;
	public float rebounddrag = 7.5f;
	public float plowdrag = 0.75f;
	public float waterdrag = 2;
	public float energy = 300;
	/// <summary>
	/// maxenergy is private and so always starts at 300. Energy is public, so an inspector value
	/// can make it differ from maxenergy at start.
	/// </summary>
	private float maxenergy = 300;


	/// <summary>
	/// Base top speed per ball. Cheetah is fastest at 600 and rhino slowest at 380. These are
	/// private, so they cannot be tuned in the inspector and balance changes are made here.
	/// </summary>
	private int cheetahspeed = 600;
	private int rhinospeed = 380;
	private int dinospeed = 400;
	private int sharkspeed = 450;



	/// <summary>
	/// Base stamina per ball: rhino is highest at 8 and shark lowest at 3.
	/// </summary>
	private int cheetahstamina = 4;
	private int rhinostamina = 8;
	private int dinostamina = 6;
	private int sharkstamina = 3;

	/// <summary>
	/// Base buoyancy per ball, running from 1 for rhino up to 10 for shark.
	/// </summary>
	private int cheetahbuoyancy = 5;
	private int rhinobuoyancy = 1;
	private int dinobuoyancy = 3;
	private int sharkbuoyancy = 10;

	/// <summary>
	/// Base power per ball: dino is highest at 9 and cheetah lowest at 4.
	/// </summary>
	private int cheetahpower = 4;
	private int rhinopower = 6;
	private int dinopower = 9;
	private int sharkpower = 5;

	/// <summary>
	/// Like displaydollars, this copies ScriptInit.money once, when the component is created.
	/// </summary>
	public int startingdollars = ScriptInit.money;
	/// <summary>
	/// Animation frame counters for the placed objects. They start at 1, like bgframe and
	/// tileframe.
	/// </summary>
	private int dollarframe = 1;
	private int casinoframe = 1;
	private int fountainframe = 1;
	private int stripclubframe = 1;
	private int oilwellframe = 1;
	private int lighthouseframe = 1;

	/// <summary>
	/// One list of spawned instances per object kind, following the 500-series stamp ids in the
	/// list further down. Only nukes is public.
	/// </summary>
	private List<GameObject> dollarbags = new List<GameObject>();
	private List<GameObject> fountains = new List<GameObject>();
	private List<GameObject> casinos = new List<GameObject>();
	private List<GameObject> stripclubs = new List<GameObject>();
	private List<GameObject> oilwells = new List<GameObject>();
	private List<GameObject> lighthouses = new List<GameObject>();
	public List<GameObject> nukes = new List<GameObject>();

	/// <summary>
	/// Captures ScriptInit.specialmeter when the component is created, so the meter carries over
	/// the value held in ScriptInit at that moment.
	/// </summary>
	public int specialmeter = ScriptInit.specialmeter;
	private bool smeterinc = true;
	private int droptargetsdropped;
	private int l2subframe;

	private GameObject specialtxt;
	private int dollarimmunity;

	private GameObject ball;
	//shadow
	private GameObject shadowball;



	/// <summary>
	/// fxpool is private, while objpool, which has the same element type, is public.
	/// </summary>
	private List<fxclass> fxpool = new List<fxclass>();


	public List<fxclass> objpool = new List<fxclass>();
	private List<GameObject> txtpool = new List<GameObject>();




	private ScriptMain mains;

	public tk2dSpriteCollectionData spriteCollection1;
	public tk2dSpriteCollectionData spriteCollection2;
	public tk2dSpriteCollectionData spriteCollection3;
	public tk2dSpriteCollectionData spriteCollectionHud;

	public PhysicsMaterial2D wallbounce;


	/// <summary>
	/// An array field with no initializer stays null until it is assigned, so reading it before
	/// then throws.
	/// </summary>
	private tk2dStaticSpriteBatcher[] batchers;
	public tk2dStaticSpriteBatcher stampbatcher;

	private tk2dStaticSpriteBatcher borderzlow;
	private tk2dStaticSpriteBatcher borderzhigh;

	private tk2dStaticSpriteBatcher cakebatch;
	/// <summary>
	/// Public so the camera can be assigned in the inspector.
	/// </summary>
	public tk2dCamera cam;


	/// <summary>
	/// Stored as a string, not a number.
	/// </summary>
	public string bgcolor = "4";


	private ScriptInit initscript;

	//stamps
	/*	
 	stamp id list
 	
        200s destructible
        tower 201
        300s borders
        one way 301
        400s blockers
        stone wall 401
        500s object
        dollarbag 501
        casino 502
        fountain 503
        stripclub 504
        lighthouse 505
        oilwell 506
        nuke 507
        600s forcefields
        forceright 601
        forceleft 602
        700s portals*/


	public int totalobjects;
	/// <summary>
	/// Object tallies, public so other components can read them.
	/// </summary>
	public int totaltotalobjects;
	public int destroyedobjects;

	/// <summary>
	/// Collects loadedstamp entries; it starts empty.
	/// </summary>
	private List<loadedstamp> loadedstamps = new List<loadedstamp>();


	//camsprite
	private GameObject camsprite;

	//particles
	public ParticleSystem ballparticles;

	/// <summary>
	/// Loading progress fields; fullyloaded is the only one that is public.
	/// </summary>
	private int partialload;
	public bool fullyloaded;
	private float percentloaded;
	private int tstringlength;

	/// <summary>
	/// The edge collider's point list is kept separately in edgepoints, which starts empty.
	/// </summary>
	private EdgeCollider2D edge;
	private List<Vector2> edgepoints = new List<Vector2>();
	public Vector2 centerfield;

	//ball overlay
	private GameObject balloverlay;
	private int overlayframe;
	private int overlaysubframe;
	/// <summary>
	/// Initial value for overlaysub; overlayframe and overlaysubframe start at 0.
	/// </summary>
	private int overlaysub = 45;

	//animated bgs (hud uses batchers)
	private int bgsubframe;
	private int bgframe = 1;



	/// <summary>
	/// Starts as String.Empty rather than null, so string operations on it don't need a null check.
	/// </summary>
	private string uistring = String.Empty;

	private int triggerdollar;

	private List<ScriptCollider> flipperpool = new List<ScriptCollider>();
	private List<ScriptCollider> droptargets = new List<ScriptCollider>();

	private string currenttile = "?";
	/// <summary>
	/// Starts empty.
	/// </summary>
	private List<bordertile> bordertiles = new List<bordertile>();

	private tk2dTiledSprite bg0;
	private tk2dTiledSprite bg1;
	private tk2dTiledSprite bg2;
	private tk2dTiledSprite bg3;
	private tk2dTiledSprite bg4;
	private tk2dTiledSprite bg5;
	private tk2dTiledSprite bg6;
	private tk2dTiledSprite bg7;


	/// <summary>
	/// Fixed length of 25 flags, all false at first. Indexes 0 to 24 are valid, and any other index
	/// throws IndexOutOfRangeException.
	/// </summary>
	private bool[] batcherupdates = new bool[25];
	private int bgid = 2;
	private int bgoffsety;
	/// <summary>
	/// Initial background offsets: x starts at -260 and y at 0.
	/// </summary>
	private int bgoffsetx = -260;

	//overlays
	private string currentbg = "tile_darkclouds";
	/// <summary>
	/// Initial background name and pool and particle limits.
	/// </summary>
	private bool watermode;
	private int maxpool = 10;
	private List<particleclass> particlepool = new List<particleclass>();

	private int currentparticle;
	private int maxparticle = 19;

	//cam zoom
	private float zoomlevel = 1;
	private bool firstactivation;

	/// <summary>
	/// Default file name string.
	/// </summary>
	private string filename = "bordertest3.txt";

	/// <summary>
	/// Spelled out as UnityEngine.Vector2, which is the same type as the unqualified Vector2 used
	/// elsewhere, since UnityEngine is imported.
	/// </summary>
	private UnityEngine.Vector2 ballstart = new UnityEngine.Vector2(0, 0);
	private List<UnityEngine.Vector2> startpositions = new List<UnityEngine.Vector2>();
	/// <summary>
	/// -1 is not a valid index into startpositions, so it has to be advanced or set before it is
	/// used to index the list.
	/// </summary>
	private int currentposition = -1;
	private int tileframe = 1;

	private List<tk2dClippedSprite> starttiles = new List<tk2dClippedSprite>();

	private GameObject handy;
	private bool flickmode;
	private bool noturns;
	private int flickframe;

	private int shrubcount;
	private int arrowframe;
	private bool arrowmode;
	private GameObject arrowline;
	private GameObject arrowlineend;

	private int currentpowerup;
	private List<powerupclass> poweruppool = new List<powerupclass>();
	public int powerupspeed;
	/// <summary>
	/// Multiplier starts at 3, while powerupmultiplier starts at 0.
	/// </summary>
	public int multiplier = 3;
	public int powerupstats;
	public int powerupinstantkill;
	public int powerupshadow;
	public int powerupmultiplier;

	private List<Vector3> last10positions = new List<Vector3>();
	private List<Vector2> last10velocities = new List<Vector2>();
	private GameObject pmeterneedle;
	private GameObject pmeterflash;
	/// <summary>
	/// Power meter direction starts at 1, and shot power starts at 35.
	/// </summary>
	private int powermeterdir = 1;
	private int shotpower = 35;

	private GameObject hudholder;
	private GameObject scoretxt;
	private GameObject destructiontxt;
	private GameObject dollartxt;
	private GameObject shottxt;
	private GameObject energybar;
	private GameObject specialbar;
	private GameObject piggy;
	private GameObject speciallightning;
	private GameObject specialready;
	private int pmeterframe;
	/// <summary>
	/// Public turn and boss counters, both starting at 0.
	/// </summary>
	public int remainingshots;
	public int bossstate;

	private GameObject powermeter;
	private GameObject powermetercircleflash;
	private GameObject powermeterball;
	private GameObject powertxt;
	private List<GameObject> powerupnotes = new List<GameObject>();

	private GameObject ballselect1;
	private GameObject ballselect2;
	private GameObject ballselect3;

	private GameObject loadingscreen;
	private GameObject loadingtxt;
	private GameObject loadingshark;

	//cheetah
	private GameObject cheetahspecial;
	private GameObject cheetahspecialsprite;

	//rhino
	private Vector2 rhinospecialvel = new Vector2(0, 0);
	private float rhinospecialenergy;
	private GameObject rhinospecial;
	private GameObject rhinospecialsprite;
	public int specialtimer;

	//super shark
	private List<GameObject> sharkspecials = new List<GameObject>();
	/// <summary>
	/// Spawn counter and timer kept alongside the sharkspecials list.
	/// </summary>
	private int sharkspecialspawns;
	private int sharkspecialspawntimer;

	//t-rex
	private List<GameObject> dinospecials = new List<GameObject>();
	private int dinospecialspawns;

	public Vector2 lastimpact = new Vector2(0, 0);

	private float addedenergy;
	private GameObject smeter;
	private GameObject smeterbar;
	private GameObject smeterhighight;
	private GameObject smeterturn;
	private GameObject smeterspecial;

	private GameObject perfectshot;
	private int perfectshottmr;
	private bool perfectshotactive;
	public int aimtimer;
	private float preaimmax;
	private Vector2 preaimvel = new Vector2(0, 0);

	private List<GameObject> cheetahslashes = new List<GameObject>();

	private int slit;
	private int natures;
	private int buildings;

	private List<GameObject> peoplepool = new List<GameObject>();
	private int starttick;
	private int smooshed;
	private TextMesh smooshtxt;

	private int loadingframe;
	private int loadingsubframe;
	private int powermeterflashframe;


	/// <summary>
	/// Filled by seedtextpool with 15 random tips, 11 taunts and 3 boss tips.
	/// </summary>
	private List<string> randomtippool = new List<string>();
	private List<string> bosstippool = new List<string>();
	private List<string> unlocktippool = new List<string>();
	private List<string> tauntpool = new List<string>();

	private int luckupgrades;
	private int spabilityupgrades;
	private int spmeterupgrades;

	//summary
	private GameObject summaryholder;
	private GameObject summarymedal;
	private GameObject summarytxt;
	public bool summarymode;
	private List<GameObject> targetpool = new List<GameObject>();
	private List<string> targetnames = new List<string>();
	/// <summary>
	/// Starts at 50, and targetreq starts as an empty string.
	/// </summary>
	private int mindestruction = 50;
	private string targetreq = string.Empty;

	//prompt
	private int currentpowerupnote;
	private GameObject promptnormal;
	private GameObject promptunlock;
	public bool promptmode;

	private GameObject energywarning;
	private int energytimer;
	/// <summary>
	/// Buoyancy fields; buoyancytax is public.
	/// </summary>
	private float buoyancymaxreduction;
	public float buoyancytax;
	private float buoyancyratio;
	public bool paused;

	/// <summary>
	/// Stage-name and perfect-shot text each keep one main TextMesh plus four shadow copies.
	/// </summary>
	private int tmrstagename;
	private bool removetxt;
	private bool txtover;
	private TextMesh stagenamemain;
	private TextMesh stagenameshadow0;
	private TextMesh stagenameshadow1;
	private TextMesh stagenameshadow2;
	private TextMesh stagenameshadow3;
	private TextMesh perfectshotmain;
	private TextMesh perfectshotshadow0;
	private TextMesh perfectshotshadow1;
	private TextMesh perfectshotshadow2;
	private TextMesh perfectshotshadow3;

	public bool shadowactive;
	private int promptcooldown;
	private int powerupcooldown;
	private bool inroundone;
	private bool droptargetreq;
	private bool alldroptargetsdown;
	private GameObject victoryconditionholder;
	private GameObject victoryconditionpercentholder;
	private GameObject buyball;
	public bool unbeatenboss;
	public int clickdelay;
	private GameObject cursor;

	/// <summary>
	/// Starts as an empty string, not null.
	/// </summary>
	public string levelname = string.Empty;
	public float startingratio;

	public bool aztectemple;

	/// <summary>
	/// Starts at the origin until it is assigned.
	/// </summary>
	private Vector3 lastgoodtile = new Vector3(0, 0, 0);
	private int cursoranidir = -1;

	/// <summary>
	/// Unity calls this with true when the application gains focus and false when it loses it. Only
	/// gaining focus changes state here, and losing focus leaves clickdelay as it is.
	/// </summary>
	void OnApplicationFocus(bool focusStatus)
	{
		if (focusStatus)
		{
			// Sets the counter to 15 on every regain of focus, replacing whatever value it held.
			clickdelay = 15;
		}
	}

	/// <summary>
	/// Only appends and never clears, so calling this a second time adds a duplicate of every entry
	/// to each list.
	/// </summary>
	void seedtextpool()
	{
		// The line breaks are written into the strings by starting each continuation segment with
		// \n, so the text wraps where these breaks are placed.
		randomtippool.Add(
			"TIP: Flippers can help keep your ball in play when you're " +
			"\nrunning out of energy. If you see a flipper on the " +
			"\nscreen, hit the \"X\" key to trigger it when your " +
			"\nball is near it!");

		randomtippool.Add(
			"TIP: Your objective is to destroy as much as you " +
			"\npossibly can with your alloted turns. If you " +
			"\nsuccessfully destroy a level, the next one will be " +
			"\nunlocked! If you don't, I MOCK YOUR TOTAL LACK OF " +
			"\nSKILLS!");

		randomtippool.Add(
			"TIP: When your ball is in motion, you can hold down the " +
			"\nfire button to slow-down time and change directions " +
			"\nby aiming with your mouse! Funny enough, I feel like " +
			"\ntime slows down whenever I have to watch you try " +
			"\nto play this game.");

		randomtippool.Add(
			"TIP: Each Godball has a devastating unique special " +
			"\nability, experiment with them by hitting the special " +
			"\nattack button when your special meter is full!");

		randomtippool.Add(
			"TIP: You can upgrade your ball stats between rounds " +
			"\nto improve its performance! Remember: an upgraded " +
			"\nball is a happy ball, not a crappy ball!");

		randomtippool.Add(
			"TIP: The more buildings you destroy, the more cash " +
			"\nyou'll earn to upgrade your Godballs! What a great " +
			"\nway to channel all that pent-up rage you've kept " +
			"\ninside all these years!");

		randomtippool.Add(
			"TIP: Some buildings will drop a power-up when " +
			"\ndestroyed. To improve chances of this happening, " +
			"\nupgrade your Luck between rounds! In fact, " +
			"\nconsider yourself LUCKY I'm even telling you this!");

		randomtippool.Add(
			"TIP: Hit the \"C\" key to change balls you've " +
			"\nunlocked before you take a shot. Variety is the spice " +
			"\nof life!");

		randomtippool.Add(
			"TIP: If a ball isn't moving fast enough, save your money " +
			"\nand upgrade its Speed between rounds! Might as well " +
			"\nput your money towards something useful for a " +
			"\nchange, instead of blowing it all on booze and " +
			"\nlottery tickets!");

		randomtippool.Add(
			"TIP: Try to time your shot so that you land it directly " +
			"\nin the center of the power meter, and your turn will " +
			"\nlast even longer! Then again, you appear to have the " +
			"\nmotor reflexes of a sloth, so you can probably " +
			"\njust ignore this.");

		randomtippool.Add(
			"TIP: It can take a while to build up enough energy to " +
			"\nexecute a special move, so use them at opportune " +
			"\ntimes when they'll do the most damage! Or don't, " +
			"\nand just waste it completely. See if I care!");

		randomtippool.Add(
			"TIP: You can always replay a stage to try beating your " +
			"\npersonal record and achieving a better medal! Yes, " +
			"\nyou can try beating your high score of ZERO. " +
			"\nDare to dream!");

		// From here on, the tips put \n at the end of each segment rather than the start. The
		// resulting lines break the same way, and the text is lowercase as written.
		randomtippool.Add(
			"tip: one hit kill powerups will give you the ability to\n" +
			"instantly destroy  any object regardless of its size\n" +
			"for the next 20 impacts.  if a shadow is active it will\n" +
			"also gain this power.");

		randomtippool.Add(
			"tip: the cheetah's slash attack can be combined with\n" +
			"the direction change (fire button) to allow for\n" +
			"devastating precision strikes that can cut through\n" +
			"even the strongest of defensive structures."
		);

		randomtippool.Add(
			"tip: sometimes destruction is not enough. all\n" +
			"victory conditions must be met to proceed, ignore\n" +
			"them at your peril!");

		// Eleven taunts, stored in this order. Two of them contain an embedded \n to split them
		// over two lines.
		tauntpool.Add("OOOOH! THAT'S GOTTA STING!");
		tauntpool.Add("GRAVY!");
		tauntpool.Add("HOLY CRAPBALLS!");
		tauntpool.Add("MEGA DESTRUCTION!");
		tauntpool.Add("PATHETIC! A GNAT LEAVES MORE WRECKAGE IN ITS " +
					  "WAKE!");
		tauntpool.Add("I'D BUY THAT FOR A DOLLAR! THEN I'D RETURN IT, " +
					  "BECAUSE IT \nWAS IMMENSELY DISAPPOINTING.");
		tauntpool.Add("WHY ARE YOU BEING SO GENTLE? DESTROY!!!");
		tauntpool.Add("PEOPLE SURE DO LOOK LIKE ANTS FROM UP HERE. ANTS " +
					  "SURE \nDO LOOK LIKE ANTS TOO!");
		tauntpool.Add("YEESH! MAYBE A QUIET GAME OF BRIDGE IS MORE YOUR " +
					  "\nSPEED.");
		tauntpool.Add("ROLLIN', ROLLIN', ROLLIN'... KEEP THEM GODBALLS " +
					  "ROLLIN'!");
		tauntpool.Add("CAN YOU BELIEVE PEOPLE ACTUALLY PRAY TO ME, DESPITE " +
					  "ALL \nTHIS DESTRUCTION I CAUSE? LOL!");

		// Three boss tips are appended in this fixed order, so index 0 is the ziggurat tip, index
		// 1 the lightning tip and index 2 the spectre-sword tip.
		bosstippool.Add(
			"TIP: This stage boss derives its energy from " +
			"\nthe ziggurat in the center of the screen. Until you " +
			"\ndestroy that structure, you won't be able to harm " +
			"\nthe boss. You must kill the boss to pass this stage!"
		);

		bosstippool.Add(
			"TIP: Catch this boss quickly when he pops up on the " +
			"\nscreen and watch out for his deadly lightning strikes!"
		);

		bosstippool.Add(
			"TIP: You'll need to hit this boss fast, or it'll form a " +
			"\nprotective barrier of spectre swords to attack you " +
			"\nwith!");
	}
}
