/*
 * Runs an isometric level editor scene. A 5 by 5 grid of batched tile quads forms the ground
 * edited on layer 1. Placed objects are clones of one stamp GameObject that follows the snapped
 * cursor, and they are parented under level1 to level3. Start finds the scene objects and either
 * loads the file named in the static pendingload or builds an empty tilemap. Update scrolls the
 * camera, snaps the stamp and sorts it with getposz, and LateUpdate turns mouse input into
 * placements, diagonal tile selections, painting and erasing before rebuilding dirty quads. Edits
 * are recorded through undolevel into a fixed list that undorestore replays, and savelevel writes
 * the same brace-delimited text that loadlevel parses.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine.UI;

public class ScriptLevelEdit : MonoBehaviour
{
	/// <summary>
	/// Collection given to every batched tile. buildtilemap overwrites it with the stamp's current
	/// collection, and blankpos looks up its blank sprite names here.
	/// </summary>
	public tk2dSpriteCollectionData spriteCollection;	
	/// <summary>
	/// Twenty-five static batchers, one per 1280 by 720 quad, laid five across and five down. The
	/// index is row*5 + column, so quad 7 sits at (2560, 720). Each holds 14400 tiles, addressed
	/// through findtileat.
	/// </summary>
	tk2dStaticSpriteBatcher[] batchers;
	/// <summary>
	/// Dirty flag per quad. LateUpdate rebuilds only the flagged batchers, and only on every other
	/// frame.
	/// </summary>
	bool[]  quadupdates= new bool[25];
	List<int> updatelist = new List<int>();
	/// <summary>
	/// Cursor position snapped to the tile lattice each Update. Tile centres have x mod 16 == 8
	/// with y mod 8 == 0, or x mod 16 == 0 with y mod 8 == 4.
	/// </summary>
	Vector2 approx = new Vector2(-1,-1);
	/// <summary>
	/// Sprite id that counts as empty ground. New tiles start with it, erasing writes it, and
	/// savelevel skips tiles that hold it. setbg and loadlevel keep it in step with bgcolor.
	/// </summary>
	int bgid=2;
	/// <summary>
	/// Last stamp position while shift or ctrl steps diagonally. An x of -100 means no lock is set
	/// yet, and pressing either key resets it to that.
	/// </summary>
	Vector2 lockedpos = new Vector2(-100,-100);
	public string bgcolor = "4";
	public string guiactive = string.Empty;
	/// <summary>
	/// Text typed into the save-as box. A newline in it means the user pressed Enter.
	/// </summary>
	string saveload = string.Empty;
	/// <summary>
	/// inputmodule steps this only through 0.5, 1, 2 and 4, and the exact equality tests throughout
	/// the class expect those values.
	/// </summary>
	public float zoom = 1;
	Vector2 coords = new Vector2(0,0);
	/// <summary>
	/// Filled to maxundos entries in Start. undoloc is the index of the next slot to write.
	/// </summary>
	List<ScriptUndoClass> undolist = new List<ScriptUndoClass>();
	int maxundos = 100;
	public int layergroup = 1;
    int lastupdate;
	int savedelay;
    public string filename = string.Empty;
    public List<GameObject> overlaps = new List<GameObject>();
    /// <summary>
    /// Upper bound on how many parallel lines a layer-1 drag may add. 999 leaves it open, while 1,
    /// set by stampset for some sprites, keeps the selection to a single line.
    /// </summary>
    int linemode = 999;
	public int stampspritecollection = 1;
    /// <summary>
    /// Collider id of the current stamp. Its footprint part, such as 2x4, drives getposz, the
    /// shadow sprite and the blanking of covered tiles on mouse release.
    /// </summary>
    public string currentcid = "1x1";
    TextMesh txtfps;
	TextMesh txtcoords;
	public tk2dCamera cam;
	public bool stampon;
	public GameObject stamp;
    GameObject shadow;
    GameObject trumark;
    BoxCollider2D primebox;
    public bool holdingb0;
	/// <summary>
	/// Row and column of approx when the selection was last rebuilt. LateUpdate rebuilds the
	/// selection only when this value changes.
	/// </summary>
	Vector2 lastpos=new Vector2(-1,-1);
	/// <summary>
	/// World position where a layer-1 drag began. (-1,-1) means no drag is in progress.
	/// </summary>
	Vector2 selectedpos=new Vector2(-1,-1);
	/// <summary>
	/// World positions of the current selection. findtileat turns each one into a quad and sprite
	/// index.
	/// </summary>
	List<Vector2> selectedtiles=new List<Vector2>();
	/// <summary>
	/// Tile snapshots taken before each change. undolevel copies them into one "tiles" undo entry,
	/// and callers then replace the list.
	/// </summary>
	List<tileinfo> undotiles = new List<tileinfo>();
	bool holdingb1;
    Vector3 holdingpos;
    Vector3 newpos;
    float tmr;
    int frames = 0;
    public float yoffset;
    public float xoffset;
    bool holdinglshift;
    bool holdinglctrl;
    public static bool loaded;
	string currentstampname = string.Empty;
    bool holdingup, holdingdown, holdingright, holdingleft;
	/// <summary>
	/// Extra diagonal shift that the W, S, A and Q keys add to approx during a layer-1 drag.
	/// lastcorrect holds the value used by the last rebuild so that a change can be detected.
	/// </summary>
	Vector2 approxcorrect = Vector2.zero;
	Vector2 lastcorrect = Vector2.zero;
	Transform levelholder,uiholder;
	float mapoffsety;
	public int numoverlap;
	public bool overwrite;
	public bool ignore;
	public bool infomode = true;
	List<GameObject> infotxts = new List<GameObject>();
	int undoloc;
    public int layer;
    public bool mirrorlock;
	public GameObject laststampclicked;
	Transform minimapgreen;
	/// <summary>
	/// Frames left before the next diagonal step while shift or ctrl is held.
	/// </summary>
	int shiftcooldown;
	/// <summary>
	/// Frames during which snapping and new clicks are held off after a zoom or stamp change.
	/// zoomlevel and stampset set it to 4, and LateUpdate counts it down.
	/// </summary>
	int zoomtimer;
	/// <summary>
	/// Extent of the anchor grid that selectedtilefilter walks: the length of the selection's first
	/// edge, or maxline when that is larger.
	/// </summary>
	int rangeadd;
	Transform highlight;
    /// <summary>
    /// Set by undorestore before it calls setbg, so the restore does not push a new undo entry.
    /// setbg clears it again.
    /// </summary>
    bool bgundoexempt;
    GameObject savedto;
    public bool minimapmode;
    public int tooltiptimer;
    public Text tooltip;
    RectTransform tooltiptransform;
    GameObject l2subgroups;
	public bool tileflip;
	public bool erasermode;	
    /// <summary>
    /// Flips every LateUpdate. Dirty quads are rebuilt only when it is true.
    /// </summary>
    bool updateframe;
	/// <summary>
	/// Diagonal row and column bounds of the selection, filled by maxadjust. checkforflips only
	/// works on tiles that lie on these bounds.
	/// </summary>
	int maxrow,maxcolumn,minrow,mincolumn;
    /// <summary>
    /// When stampset sets one of these, a drag selects a straight vertical line stepping 8 in y, or
    /// a horizontal line stepping 16 in x, instead of a diagonal block.
    /// </summary>
    bool vmod, hmod;
    /// <summary>
    /// Static, so it survives a scene reload. "new" starts an empty map, and any other non-empty
    /// value is a file path that Start loads.
    /// </summary>
    public static string pendingload = string.Empty;	
	public static string smallname = string.Empty;
	bool transparent;
	public static string outstandingerror = string.Empty;
    /// <summary>
    /// fluffable stamps keep placing copies while the button is held, one every few frames. Other
    /// stamps place one copy per click.
    /// </summary>
    bool firstrun,fullyloaded,fluffable;
    /// <summary>
    /// Frames to wait before the next continuous placement. It only counts down on frames when the
    /// stamp has moved since the last placement.
    /// </summary>
    int skipframe;
    bool zbottom;
    /// <summary>
    /// Number of numbered variants of the current stamp sprite. lastrandomnum stops the same
    /// variant being picked twice in a row.
    /// </summary>
    int randomnum,lastrandomnum;
    /// <summary>
    /// Width and direction code of the last drag shape. selectedtilefilter reads both.
    /// </summary>
    int maxline, multidir;
	ScriptInit initscript;
    public GameObject disclaimer,disclaimerold;
    /// <summary>
    /// Tile sprite ids that layer-1 stamping and blanking leave in place unless overwrite is on.
    /// When the stamp's own id is in this list, blankpos writes "blankroad" instead of "blank".
    /// </summary>
    int[] l1exempt = new int[]{218,219,5,6,4,11,8,10,163,164,7,9,155,154,162,
    115,116,117,118,
    257,258,259,260,261};
    int currentinfopage;
    GameObject txtpageleft, txtpageright;
    FileBrowser fb;
    public bool fbactive;
    public bool hasborder;
    public tk2dSpriteCollectionData scollection1, scollection2, scollection3;

	// Use this for initialization
	void Start ()
	{

        // Builds the file browser and the undo slots, finds each UI and level object by path, and
        // moves the camera to its start position. It then either loads pendingload or builds an
        // empty map. fullyloaded is set last, so Update's first-run step (switching to layer 2)
        // waits until all of this is done.
        int loop = 0;
        tileflip = false;
        fb = new FileBrowser( ScriptInit.lastdir);	    
	    fb.searchPattern = "*.txt";
	    fb.setGUIRect( new Rect(10,100,700,450) );
	    

		// Every undo slot exists up front. undolevel overwrites their fields in place instead of
		// adding entries.
		for (loop=0;loop <maxundos;loop++) {
			ScriptUndoClass uclass = new ScriptUndoClass();
			undolist.Add(uclass);
		}
		
		// Nine info pages are found. Only the first starts visible, and infopage switches between
		// them.
		for (loop = 0;loop < 9; loop ++) {
			infotxts.Add(GameObject.Find ("/uiholder/uidisclaimer/txt ("+loop+")") );
			if (loop > 0) { 
				infotxts[loop].SetActive(false);
			}
		}

        disclaimer = GameObject.Find("/uiholder/tooltipholder/discpanel");
        disclaimerold = GameObject.Find("/uiholder/uidisclaimer/txtbuttonok");
        GameObject.Find("/uiholder/tooltipholder/discpanel/discscroll").GetComponent<Scrollbar>().value = 1;
        txtpageleft = GameObject.Find("/uiholder/uidisclaimer/txtbuttonleft");
        txtpageright = GameObject.Find("/uiholder/uidisclaimer/txtbuttonright");
        txtpageleft.SetActive(false);

        // The editor forces 1280 by 720. Escape in inputmodule restores ScriptInit's resolution
        // before leaving the scene.
        UnityEngine.Screen.SetResolution(1280, 720, Screen.fullScreen);
        txtfps = GameObject.Find("/uiholder/txtfeeps").GetComponent<TextMesh>();
		txtcoords = GameObject.Find("/uiholder/txtcoords").GetComponent<TextMesh>();
        tmr = Time.time;
        GameObject.Find("/uiholder/uiarrowselect").GetComponent<TextMesh>().color = Color.red;
		GameObject.Find("/uiholder/uix1").GetComponent<TextMesh>().color = Color.red;

		GameObject.Find("/uiholder/uilayer0holder").transform.position = new Vector3(500,-10,-9);
        GameObject.Find("/uiholder/uilayer1holder").transform.position = new Vector3(500,-10,-9);
		GameObject.Find("/uiholder/uilayer2holder").transform.position = new Vector3(250,-10,-9);
        GameObject.Find("/uiholder/uilayer3holder").transform.position = new Vector3(500,-10,-9);
        GameObject.Find("/uiholder/uilayer1holder/group1").transform.position = new Vector3(-2679.999f,-1477.999f,0);
        cam = GameObject.Find("tk2dCamera").GetComponent<tk2dCamera>();
        stamp = GameObject.Find("/leveleditl1placer");
        shadow = GameObject.Find("/shadow");
        trumark = GameObject.Find("/trumark");
        highlight = GameObject.Find("/uiholder/highlight").transform;
        l2subgroups = GameObject.Find("/uiholder/l2subgroups");
        savedto = GameObject.Find("/uiholder/uisavedto");
        tooltip = GameObject.Find("/uiholder/tooltipholder/tooltip").GetComponent<Text>();
        tooltiptransform = GameObject.Find("/uiholder/tooltipholder/tooltip").GetComponent<RectTransform>();
        
		savedto.GetComponent<TextMesh>().text = "loading " + pendingload;	
		initscript = GameObject.Find("/Main").GetComponent<ScriptInit>();
		minimapgreen = GameObject.Find("/uiholder/minimapgreen").transform;
		primebox = GameObject.Find("/leveleditl1placer/boxcollider").GetComponent<BoxCollider2D>();
		
		// levelholder is the camera's own transform, so moving it scrolls the view. uiholder is
		// made to follow it every Update.
		levelholder = GameObject.Find ("/tk2dCamera").transform;
		levelholder.position = new Vector3(2679.999f,1487.999f,-10);
		uiholder = GameObject.Find("/uiholder").transform;
		savedto.SetActive(false);
		
		// "new" clears pendingload, so the next test fails and the else branch builds an empty map
		// with the disclaimer hidden.
		if (pendingload == "new") {
			disclaimer.SetActive(false);
			disclaimerold.SetActive(false);
			infomode = false;
            pendingload = string.Empty;
		}

		// A path here was set by OnGUI or the file browser before the scene reload. An error kept
		// across the reload is shown first. Then the file is loaded and every placed object has
		// its collider turned off until a layer is activated.
		if (pendingload != string.Empty) {
			disclaimer.SetActive(false);
			disclaimerold.SetActive(false);
			if (outstandingerror != string.Empty) {
				showerror(outstandingerror);
				outstandingerror = string.Empty;
			}			
			infomode = false;
			
			loadlevel(pendingload);
			pendingload = string.Empty;
            deactivatealllayers();
		} else {
			// buildtilemap takes its sprite collection from stamp, so stamp must be found before
			// this call.
			buildtilemap();
		}
		
        Debug.Log("activated");
        stamp.GetComponent<tk2dSprite>().color = Color.yellow;
		fullyloaded = true;
    }
	
	

	/// <summary>
	/// Draws the save-as text box and the file browser with the immediate-mode GUI. A chosen load
	/// file is only written to pendingload, and the scene reload happens later. Save-as calls
	/// savelevel directly.
	/// </summary>
	void OnGUI() {
	
		GUIStyle textareastyle = GUI.skin.GetStyle("textarea");
        textareastyle.fontSize = 20;
	
		if (guiactive == "save as") {
			if (saveload == string.Empty) {
				saveload = "save*.txt";
			}
			// TextArea returns the edited text each call. Enter inserts a newline, which the block
			// below detects.
			saveload = GUI.TextArea(new Rect(100,100,100+700+24,30), saveload);
		}
		
		// The newline is stripped before guiactive is checked. A name still at its placeholder
		// text ("load*.txt" or "save*.txt") just closes the box without acting.
		if (saveload.Contains("\n")) {
			
			saveload = saveload.Replace("\n",string.Empty);
            smallname = string.Empty;
			
			if (guiactive == "load") {
				if (saveload != "load*.txt") {
					savedto.GetComponent<TextMesh>().text = "loading " + saveload + "...";	
					savedto.SetActive(true);
					pendingload = saveload;	
					// Restarting the scene makes Start pick up the static pendingload.
					Application.LoadLevel("sceneleveledit");
				}
				guiactive = string.Empty;
			}
			
			if (guiactive == "save as") {

				if (saveload != "save*.txt") {
					savelevel(saveload);
				}
				guiactive = string.Empty;
			}
		}

        if (fbactive) {
            if (fb.draw()) { //true is returned when a file has been selected
	            if (fb.outputFile == null) {
	                //the user clicked cancel
	                Debug.Log("Cancel hit");
	                // The browser is rebuilt so that the next time it opens it starts fresh in the
	                // remembered directory.
	                fb = new FileBrowser( ScriptInit.lastdir );	    
				    fb.searchPattern="*.txt";
				    fb.setGUIRect( new Rect(10,100,700,450) );
				    fbactive = false;
	            }
	            else {
                    cam.GetComponent<Camera>().backgroundColor = Color.black;
                    Debug.Log("Ouput File = \"" + fb.outputFile.FullName + "\"" );
	                //the user has selected a file or a directory
	                saveload = fb.outputFile.FullName;
	                ScriptInit.lastdir = fb.outputFile.Directory.FullName;
	                Debug.Log ("name=" + fb.outputFile.Name + " fullname=" + fb.outputFile.FullName + " directory.name=" + fb.outputFile.Directory.Name);
	                Debug.Log ("directory.fullname=" + fb.outputFile.Directory.FullName + " directoryname=" + fb.outputFile.DirectoryName);
                    fbactive = false;
	                savedto.GetComponent<TextMesh>().text = "loading " + fb.outputFile.Name + "...";	
				    savedto.SetActive(true);
				    smallname = fb.outputFile.Name;
				    pendingload = saveload;	
	            }
	        }
        }
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Counts frames over each window of just over one second and shows the total. The frame
		// that closes a window is not counted.
		if (UnityEngine.Time.time - tmr > 1) {
			txtfps.text = frames + " fps";
			tmr = UnityEngine.Time.time;
			frames = 0;
		} else {
			frames++;
		}
		inputmodule();
		
		// Arrow keys scroll 8 units per frame vertically and 16 horizontally, in the same 2 to 1
		// ratio as the tile lattice.
		if (holdingdown) { levelholder.position = new Vector3(levelholder.position.x, levelholder.position.y-8f,  levelholder.position.z); }
		if (holdingup) { levelholder.position = new Vector3(levelholder.position.x, levelholder.position.y+8f,  levelholder.position.z); }
		if (holdingleft) { levelholder.position = new Vector3(levelholder.position.x-16f, levelholder.position.y,  levelholder.position.z); }
		if (holdingright) { levelholder.position = new Vector3(levelholder.position.x+16f, levelholder.position.y,  levelholder.position.z); }
		if (levelholder.position.x < .001f) { levelholder.position = new Vector3(.001f, levelholder.position.y,  levelholder.position.z); }
		if (levelholder.position.y < -.001) { levelholder.position = new Vector3(levelholder.position.x, -.001f,  levelholder.position.z); }
		
		float zoomx = zoom;
		float zoomy = zoom;
		// The upper camera bounds scale with these fitted factors instead of the raw zoom. At zoom
		// 1 the limits are x 5360 and y 2976.
		if (zoom == .5f) { zoomx = .804f; zoomy = .788f; } else if (zoom == 2) { zoomx = 1.098f; zoomy = 1.106f; } else if (zoom == 4) { zoomx = 1.147f; zoomy = 1.158f; }
		
		//constrain levelholder
		if (levelholder.position.x > 5360*zoomx) { levelholder.position = new Vector3(5360*zoomx+.001f, levelholder.position.y,  levelholder.position.z); }
		if (levelholder.position.y > 2976*zoomy-.001f) { levelholder.position = new Vector3(levelholder.position.x , 2976*zoomy-.001f,  levelholder.position.z); }
		if (coords.x < 0) { coords.x = 0; }
		if (coords.y < 0) { coords.y = 0; }
        // coords is the camera position divided by the same factors. For example, camera x 1098 at
        // zoom 2 gives coords.x 1000.
        coords.x = Mathf.Round(levelholder.position.x / zoomx);
        coords.y = Mathf.Round(levelholder.position.y / zoomy);

		// The minimap marker maps coords at 0.025 and 0.024 units per map unit from (640,630).
		// coords (2000,1000) puts it at (690,654).
		minimapgreen.localPosition = new Vector3(640+((coords.x)*.025f),630+((coords.y)*.024f),-8.6f);
		
		
		if (minimapmode && holdingb0) {
			// This is the inverse of the marker mapping. A mouse x of 700 moves the camera to
			// (700-656.5)/0.025 - 0.001 = 1739.999.
			cam.transform.position = new Vector3(((Input.mousePosition.x-640-16.5f)/.025f)-.001f, ((Input.mousePosition.y-630-9)/.024f)-.001f, -10);

		}
		
		uiholder.transform.position = new Vector3(levelholder.position.x, levelholder.position.y);
		txtcoords.text = coords.x+","+coords.y;
		// Positions the stamp and its shadow under the cursor each frame and gives the stamp its
		// depth. LateUpdate reads the result through newpos.
		if (stampon && stamp != null) {

			Vector3 thepos = cam.GetComponent<Camera>().ScreenToWorldPoint( Input.mousePosition );
			float newx = thepos.x;
			float newy = thepos.y;
			float tempzoom = zoom;
			
			// A cursor right of 1046 or above 629 screen units (scaled by zoom) counts as over the
			// palette. There the system cursor shows and the stamp and shadow hide.
			if ( (newx  > cam.transform.position.x + 1046 / zoom) || (newy > (629/zoom) + cam.transform.position.y) )  {
				Cursor.visible = true;
				stamp.GetComponent<MeshRenderer>().enabled = false;
                shadow.GetComponent<MeshRenderer>().enabled = false;
            } else if (zoomtimer <= 0) {
				// The snap maths below runs at zoom 1, and zoom is restored from tempzoom
				// afterwards. Every zoom factor in this block is therefore 1.
				zoom = 1;
				Cursor.visible = false;
				if (!holdingb0) { 
					stamp.GetComponent<MeshRenderer>().enabled = true;
                    shadow.GetComponent<MeshRenderer>().enabled = true;
                }
				// With shift or ctrl and a lock set, the stamp moves only in whole diagonal steps.
				// Once the cursor is 8 units right of lockedpos, shift steps (+8,+4) and ctrl
				// steps (+8,-4); to the left the steps are reversed. Between steps the stamp holds
				// for two frames through shiftcooldown. Inside the 8-unit band it stays on
				// lockedpos.
				if (holdinglshift && lockedpos.x > -100 || holdinglctrl && lockedpos.x > -100) {
					if (newx - lockedpos.x >= 8f*zoom) {
						if (shiftcooldown <= 0) {
							if (holdinglshift) {
								newx = lockedpos.x + (8f)*zoom;
								newy = lockedpos.y + (4f)*zoom;
								shiftcooldown = 2;
							} else if (holdinglctrl) {
								newx = lockedpos.x + (8f)*zoom;
								newy = lockedpos.y - (4f)*zoom;								
								shiftcooldown = 2;
							}
						} else {
								newx = lockedpos.x;
								newy = lockedpos.y;
								shiftcooldown--;
						}
					} else if (lockedpos.x - newx >= 8f*zoom) {
						if (shiftcooldown <= 0) {
							if (holdinglshift) {
								newx = lockedpos.x - (8f)*zoom;
								newy = lockedpos.y - (4f)*zoom;
								shiftcooldown = 2;
							} else if (holdinglctrl) {
								newx = lockedpos.x - (8f)*zoom;
								newy = lockedpos.y + (4f)*zoom;								
								shiftcooldown = 2;
							}
						} else {
								newx = lockedpos.x;
								newy = lockedpos.y;
								shiftcooldown--;
						}						
					} else {
						newx = lockedpos.x;
						newy = lockedpos.y;
						shiftcooldown = 0;
					}
				} else {	
					// Free snap: the left half of a 16-wide cell snaps to its corner, and the
					// right half snaps to its middle raised by 4. A cursor at (37,21) gives
					// (32,16), and one at (45,21) gives (40,20). The offsets are added after.
					if (newx % (16f*zoom) < 8f*zoom) {		
						newx = Mathf.Floor(newx/(16f*zoom)) * (16f*zoom) + (xoffset*zoom);
						newy = Mathf.Floor(newy/(8f*zoom)) * (8f*zoom) + (yoffset*zoom);								
					} else {
						newx = Mathf.Floor(newx/(8f*zoom)) * (8f*zoom) + (xoffset*zoom);
						newy = Mathf.Floor(newy/(8f*zoom)) * (8f*zoom) + (4f*zoom) + (yoffset*zoom);								
					}
				}
				// The snapped point becomes the new lock, so the next diagonal step starts from
				// it.
				if (holdinglctrl || holdinglshift ) {
					lockedpos = new Vector2(newx, newy);
				}
				

					
				// Collections above 2 share depth band 2. The z value is -(band+1) plus 0.001 per
				// 4 units of y, so a stamp lower on screen gets a more negative z.
				int stampcolletion = stampspritecollection;
				if (stampspritecollection > 2) { stampcolletion = 2; }
				float newz =  stampcolletion + 1;
				newz -= Mathf.Floor(newy/(4f*zoom))*.001f; 
				newz *= -1;
				stamp.transform.position = new Vector3(newx,newy,newz); 
				
				zoom = tempzoom;

                // Snaps the mouse position to the lattice: x is rounded to 8 and y floored to 4.
                // If the point is off the lattice, it is moved 4 in y or 8 in x toward the cursor.
                // Example: cursor (35,18) gives (32,16), which is off the lattice; diffx is -0.375
                // and diffy -1.5, so the y move wins and the result is (32,12).
                if (layer >= 0) {
				    Vector2 tmploc = new Vector2(Mathf.RoundToInt(Input.mousePosition.x / zoom + cam.transform.position.x), Mathf.RoundToInt(Input.mousePosition.y / zoom + cam.transform.position.y));
				    approx = new Vector2(Mathf.RoundToInt(tmploc.x / 8f) * 8, Mathf.FloorToInt(tmploc.y / 4f) * 4);
				    if ( (approx.x % 16f == 0 && approx.y % 8f == 0) || (approx.x % 16f != 0 && approx.y % 8f != 0) ) {
					    float diffx = approx.x / 8f - tmploc.x / 8f;
					    float diffy = approx.y / 4f - (tmploc.y + 4) / 4f;
					    if (Mathf.Abs(diffx / 2) < Mathf.Abs(diffy)) {
						    if (diffy > 0) {
							    approx.y += 4;
						    } else {
							    approx.y -= 4;
						    }
					    } else {
	                        if (diffx > 0) {
		                        approx.x -= 8;
	                        } else {
		                        approx.x += 8;
	                        }
					    }
				    }

				    // Tiles on layer 1 sit on the bare lattice. The offsets only shift objects on
				    // other layers.
				    if (layer != 1) {
					    approx.x += xoffset;
					    approx.y += yoffset;			
				    }

				    // This replaces the snapped position computed above whenever layer is not
				    // negative.
				    stamp.transform.position = approx;
                }
				
				// The eraser is sorted in band 3.
				int baselvl = stampcolletion;
				if (erasermode) {
					baselvl = 3;
				}
				// getposz sorts the stamp by its footprint. The shadow keeps a fixed z of -1.01.
				newz = getposz(approx.x,approx.y,baselvl,currentcid,stamp.transform.localScale.x);
					
                newpos = new Vector3(stamp.transform.position.x, stamp.transform.position.y, newz);
                shadow.transform.position = new Vector3(newpos.x,newpos.y,-1.01f);                
                stamp.transform.position = newpos;
            }
		} else {
			
			if (Cursor.visible != true) {
				Cursor.visible = true;
			}
		}

		// Counts down the frames that showerror or savelevel set, then hides the message.
		if (savedelay > 0) {
			savedelay--;
			if (savedelay <= 0) {
				savedelay = 0;
				savedto.SetActive(false);				
			}
		}
		
		// The tooltip anchor depends on zoom, because tooltiptransform is scaled by the zoom in
		// zoomlevel.
		if (tooltiptimer > 0) {
			
			float xoff = 45;
			float yoff = 249;
			if (zoom == .5f) {
				xoff = -294;
				yoff = -53;
			} else if (zoom == 2) {
				xoff = 744;
				yoff = 860;
			} else if (zoom == 4) {
				xoff = 2128;
				yoff = 2080;
			}
			
			tooltiptimer--;
            tooltiptransform.localPosition = new Vector3((xoff)-cam.transform.position.x*zoom,(yoff)-cam.transform.position.y*zoom,-8.5f);
		}
		if (tooltiptimer <= 0 && tooltip.text != string.Empty) {
			tooltip.text = string.Empty;
		}
		
		// Runs once, on the first frame after Start has finished. It marks layer 2 red, brings its
		// palette next to the camera, and activates that layer.
		if (fullyloaded && !firstrun) {
			cam.GetComponent<Camera>().backgroundColor = Color.red;
			GameObject.Find("/uiholder/uilayer2").GetComponent<TextMesh>().color = Color.red;
			GameObject.Find("/uiholder/uilayer2holder").transform.position = new Vector3(cam.transform.position.x+250, cam.transform.position.y-10, -9);
			layer = 2;
			resetgroups();
			activatelayer(2);
			firstrun = true;
		}
        // pendingload set by the file browser in OnGUI triggers the reload here. After the reload,
        // Start performs the load.
        if (fullyloaded && pendingload != string.Empty) {
            Application.LoadLevel("sceneleveledit");
        }
        if (disclaimer.activeSelf) {
            disclaimer.GetComponent<RectTransform>().localPosition = new Vector3(-Mathf.RoundToInt(cam.transform.position.x)-115, -Mathf.RoundToInt(cam.transform.position.y)-10, 0);
        }
	}

	
	/// <summary>
	/// Gives an object its z from its footprint and position. The footprint in the collider id
	/// (e.g. "2x4") gives half-extents l=(L-1)/2 and w=(W-1)/2, which are swapped when the object
	/// is mirrored. The position is moved along both isometric axes to a reference point, and then
	/// z = -(baselvl+1) + x/8*0.00001 + y/4*0.001. Some footprints get an extra x shift, and three
	/// large ones return a fixed -1.1. trumark is moved to the reference point. The footprint must
	/// parse as integers around the x, or int.Parse throws.
	/// </summary>
	float getposz(float tposx, float tposy, int baselvl, string cid, float scalex) {
		
		float newz = 0;
		Vector2 posr = new Vector2(tposx,tposy);
        float l,w;
        l = 0;
        w = 0;
        string tl = string.Empty;
        string tw = string.Empty;

		string spriteid = cid.Replace("fatbuilding", string.Empty);
		spriteid = spriteid.Replace("building", string.Empty);
        // A variant suffix such as the "_2" of "4x4_2" is cut off, so "4x4_2" reads as 4x4.
        spriteid = spriteid.Split('_')[0];
        // The length part is one or two digits before the x: "12x16" gives 12 and 16, and "2x4"
        // gives 2 and 4.
        if (spriteid.IndexOf("x") == 2) {
            tl = spriteid.Substring(0,2);
            tw = spriteid.Substring(3,spriteid.Length-3);
        } else {
            tl = spriteid.Substring(0,1);
            tw = spriteid.Substring(2,spriteid.Length-2);
        }

        // Example: 2x4 at (100,40) gives l 0.5 and w 1.5. x becomes 100-4+12 = 108 and y becomes
        // 40+2+6 = 48.
        l = (int.Parse(tl) - 1) / 2f;
		w = (int.Parse(tw) - 1) / 2f;

        float origl = l;
		
		
		// A mirrored object swaps its two axes, so l and w trade places.
		if (scalex < 0) {
			l = w;
			w = origl;
		}
		
        posr.x = posr.x - (l*8);
		posr.y = posr.y + (l*4);
		posr.x = posr.x + (w*8);
		posr.y = posr.y + (w*4);
		
		
		// These shifts are multiplied by scalex, so a mirrored object is shifted the other way.
		switch (spriteid) {
        case "12x16":
        case "8x12":
        case "4x8":
        case "2x6":
        case "4x11":
			posr.x -= 16 * scalex;
			break;
        case "2x4":
        case "4x5":
			posr.x -= 8 * scalex;
			break;
		case "16x8":
		case "12x4":
			posr.x += 32 * scalex;
			break;
		case "4x1":
		case "12x8":
            posr.x += 16*scalex;
			break;
		case "2x8":
            posr.x -= 24*scalex;
			break;
		case "4x16":
			posr.x -= 48 * scalex;
			break;
		case "2x12":
			posr.x -= 40 * scalex;
			break;
		case "6x1":
			posr.x += 32*scalex;
			posr.y -= 4;
			break;
		case "26x29":
		case "32x32":
        case "31x49":
			return -1.1f;
		}
        
        // IndexOf > 0 matches only when some text comes before the name.
        if (currentstampname.IndexOf("operahousebase") > 0) {
            return -1.1f;
        }
				
		// Example: baselvl 2 at (64,40) gives 3 - 0.00008 - 0.01 = 2.98992, which is returned as
		// -2.98992.
		newz = baselvl+1;
		newz = newz - (posr.x / 8 * .00001f) - (posr.y / 4 * .001f);
		newz *= -1;
		
		trumark.transform.position = new Vector3(posr.x,posr.y,-4);
		
		return newz;
	}


    /// <summary>
    /// Clears one tile that a multi-tile stamp covers beyond its anchor. pos is the (quad, sprite
    /// index) pair from findtileat, and an x of -1 means off-map. The old tile is pushed to
    /// undotiles first, so the release's single undo entry can restore it.
    /// </summary>
    void blankpos(Vector2 pos) {
        int loop = 0;
        if (pos.x <= -1) { return; }
        int currentspriteid = batchers[Mathf.RoundToInt(pos.x)].batchedSprites[Mathf.RoundToInt(pos.y)].spriteId;
        int newspriteid = stamp.GetComponent<tk2dSprite>().spriteId;
        string currentspritename = batchers[Mathf.RoundToInt(pos.x)].batchedSprites[Mathf.RoundToInt(pos.y)].name;
        
        string stampname = "blank";

        bool isexempt = false;
        

        // Overwrite mode treats the current tile as empty, so the exemption test below never
        // matches.
        if (overwrite) { 
            currentspritename = string.Empty; 
            currentspriteid = -1;
        }
        
        // A current tile in l1exempt is kept unless the stamp itself is 218 or 219.
        for (int i=0;i<l1exempt.Length;i++) {
            int tmp = l1exempt[i];
            if (currentspriteid == tmp && newspriteid != 218 && newspriteid != 219) { isexempt = true; }
            if (newspriteid == tmp) { 
                stampname = "blankroad";
            }	
		}
        


        if (isexempt) { return; }
        addtoundotiles (pos);
        // Only the sprite id changes here. The caller flags the quad for rebuild only for the
        // anchor tile.
        batchers[Mathf.RoundToInt(pos.x)].batchedSprites[Mathf.RoundToInt(pos.y)].spriteId = spriteCollection.GetSpriteIdByName(stampname);            
        for (loop = 0; loop < selectedtiles.Count; loop++) {
            if (pos == selectedtiles[loop]) {
                selectedtiles[loop] = new Vector2(-1,-1);
                break;
            }				
        }
    }

	/// <summary>
	/// Thins a layer-1 selection down to anchor tiles for multi-tile stamps. It walks a grid of
	/// points from pnone, stepping l tiles along palpha and w tiles along pbeta, up to rangeadd. It
	/// keeps those points that were selected and map to a real tile. Every old selected tile loses
	/// its red tint, and the filtered list replaces the selection unless it came out empty.
	/// </summary>
	void selectedtilefilter (string type) {
		List<Vector2> newslist = new List<Vector2>();
		List<Vector2> fslist = new List<Vector2>();
		int w = 2;
		int l = 2;		
		Vector2 t;
		Vector2 palpha = Vector2.zero;
		Vector2 pnone = Vector2.zero;
		Vector2 pbeta = Vector2.zero;
		Vector2 ptmp = Vector2.zero;
        
        // A drag only one line wide (maxline < 2) has its direction code remapped, so the anchors
        // follow that line.
        if (multidir == 3 && maxline < 2) { multidir = 4; }
        if (multidir == -3 && maxline < 2) { multidir = -4; }
        if (Mathf.Abs(multidir) == 2 && maxline < 2) { multidir = 1; }
		// w is the spacing along pbeta and l the spacing along palpha. For the 1x2, 2x1, 1x4 and
		// 4x1 footprints, direction codes 3, -4 and -2 swap them.
		switch (type) {
		case "2x2":
			w = 2;
			l = 2;
			break;
		case "4x4":
			w = 4;
			l = 4;
			break;
		case "1x2":
			w = 2;
			l = 1;
            if (multidir == 3 || multidir == -4 || multidir == -2)
            {
                w = 1;
                l = 2;
            }
            break;
		case "2x1":
			w = 1;
			l = 2; 
			if (multidir == 3 || multidir == -4 || multidir == -2) {
				w = 2;
				l = 1; 
			}
			break;
		case "1x4":
			w = 4;
            l = 1;
			if (multidir == 3 || multidir == -4 || multidir == -2) {
				w = 1;
				l = 4; 
			}
			break;
		case "4x1":
			w = 1;
			l = 4; 
			if (multidir == 3 || multidir == -4 || multidir == -2) {
				w = 4;
				l = 1; 
			}
			break;
		case "3x3":
			w = 3;
			l = 3; 
			break;
		}
		Debug.Log("type: " + type + " multidir: " + multidir);
		// pnone is the grid origin, and palpha and pbeta are one-tile steps along the two axes the
		// drag used.
		switch (multidir) {
            case -1:
            case 1:            
                pnone = selectedpos;
                palpha = new Vector2(-8,4);
                pbeta = new Vector2(8,4);
                break;
            case 2:
                pnone = new Vector2(selectedpos.x + 8, selectedpos.y - 4);
                palpha = new Vector2(8,-4);
                pbeta = new Vector2(8,4);
                break;
            case -2:
                pnone = new Vector2(selectedpos.x - 8, selectedpos.y - 4);
                palpha = new Vector2(-8,-4);
                pbeta = new Vector2(-8,4);
                break;
            case 3:
                pnone = new Vector2(selectedpos.x, selectedpos.y - 8);
                palpha = new Vector2(-8,-4);
                pbeta = new Vector2(8,-4);
                break;
            case -3:
                pnone = new Vector2(selectedpos.x, selectedpos.y - 8);
                palpha = new Vector2(8,-4);
                pbeta = new Vector2(-8,-4);
                break;
            case 4:
                pnone = selectedpos;
                palpha = new Vector2(8,-4);
                pbeta = new Vector2(8,4);
                break;
            case -4:
                pnone = selectedpos;
                palpha = new Vector2(-8,-4);
                pbeta = new Vector2(-8,4);
                break;
        }
		// Example: a 2x2 footprint with multidir 1, rangeadd 4 and selectedpos (24,8) gives n = 0
		// and 2 and p = 2. The anchors are (24,8), (40,16), (8,16) and (24,24).
		for(int n=0;n<rangeadd;n+=l) {

			ptmp = new Vector2(pnone.x+n*palpha.x,pnone.y+n*palpha.y);

			newslist.Add(ptmp);
			for(int p=w;p<rangeadd;p+=w) {
				newslist.Add(new Vector2(ptmp.x+p*pbeta.x, ptmp.y+p*pbeta.y));
				
			}
		}


		// Keeps only grid points that were in the drag and lie on the map.
		for(int n=0;n<newslist.Count;n++) {
			foreach(Vector2 s in selectedtiles) {
				
				t = findtileat(s);
				if (s == newslist[n] && t.x > -1) { 
					fslist.Add(newslist[n]);
					break;
				}
			}
		}

		foreach(Vector2 s in selectedtiles) {
			
				t = findtileat(s);
			if (t.x > -1) { 
				batchers[Mathf.RoundToInt(t.x)].batchedSprites[Mathf.RoundToInt(t.y)].color = Color.white;
				quadupdates[Mathf.RoundToInt(t.x)] = true;
			}
		}
		
		// An empty result leaves the selection as it was.
		if (fslist.Count > 0) {
			selectedtiles =  fslist;
		}
	}

	/// <summary>
	/// Linear search that returns true on the first exact match.
	/// </summary>
	bool checkinselected(Vector2 pos) {
        bool temp = false;
        foreach (Vector2 loop in selectedtiles) {
            if (loop == pos) { 
                temp = true;
                break;
            }
        }
        return temp;
    }

    /// <summary>
    /// findat is a (quad, sprite index) pair, not a world position. The snapshot keeps the sprite
    /// id and the mirror sign, rounded to an int.
    /// </summary>
    void addtoundotiles(Vector2 findat) {
        tileinfo ti = new tileinfo();
        ti.spriteid = batchers[Mathf.RoundToInt(findat.x)].batchedSprites[Mathf.RoundToInt(findat.y)].spriteId;
        ti.scalex = Mathf.RoundToInt(batchers[Mathf.RoundToInt(findat.x)].batchedSprites[Mathf.RoundToInt(findat.y)].baseScale.x);
	    ti.loc = findat;
        undotiles.Add(ti);
    }
    
    /// <summary>
    /// A single tile's state before a change, as stored in undotiles and then in a "tiles" undo
    /// entry.
    /// </summary>
    public class tileinfo {
        public int scalex;
        public Vector2 loc;
        public int spriteid;
    }
	/// <summary>
	/// Runs after Update has set approx and newpos. In order, it places objects, starts drags,
	/// paints in ignore mode, commits a selection on release, erases, cancels on right click,
	/// rebuilds the drag selection, and finally rebuilds dirty quads on alternate frames.
	/// </summary>
	void LateUpdate() {
        if (zoomtimer > 0) { zoomtimer--; }
        if (skipframe > 0 && newpos != holdingpos) { skipframe--; }
		
		Vector2 tempapprox = new Vector2(-1,-1);
        int loop = 0;
		Vector2 tempbase = new Vector2(-1,-1);
		int stampcolletion = stampspritecollection;
		if (stampspritecollection > 2) {
			stampcolletion = 2;
		}
        
		// Object placement is skipped on layer 1, which uses the tile code below. Cursor.visible
		// is false only while the stamp is over the map.
		if (holdingb0 && newpos != holdingpos && !Cursor.visible && layer != 1 && !erasermode) {

			// An overlap without overwrite or ignore cancels the placement. Setting newpos to
			// holdingpos stops it from retrying until Update moves the stamp again.
			if (numoverlap > 0 && !overwrite  && !ignore) {
               
					Debug.Log("overlap cancel");
					newpos = holdingpos;
                    if (fluffable) { skipframe = 7; }
				
			} else if (skipframe < 1 && !erasermode) {
					ScriptLevelEditItem sledit;
					
					stamp.GetComponent<ScriptLevelEditItem>().id = "l"+stampcolletion +"new";
					// Each overlapped object is recorded as an "add" entry, so undo recreates it,
					// and then it is destroyed.
					if (overwrite) {
						stamp.GetComponent<ScriptLevelEditItem>().countdown = 10;
						for (loop = overlaps.Count-1; loop >= 0; loop--) {
							sledit = overlaps[loop].GetComponent<ScriptLevelEditItem>();						
							undolevel(false,string.Empty,"add",stampspritecollection,overlaps[loop].transform.position,overlaps[loop].GetComponent<tk2dSprite>().GetCurrentSpriteDef().name,sledit.colliderid,overlaps[loop].transform.localScale.x);						
							Destroy(overlaps[loop]);
							overlaps.RemoveAt(loop);
						}
						
					} else if (ignore) {
						stamp.GetComponent<ScriptLevelEditItem>().countdown = 0;
						stamp.GetComponent<ScriptLevelEditItem>().id = "l"+stampcolletion +"old";
					} else {
						stamp.GetComponent<ScriptLevelEditItem>().countdown = 0;
						stamp.GetComponent<ScriptLevelEditItem>().id = "l"+stampcolletion +"old";
					}
					
					// The copy takes the stamp's sprite and its temporary "new" or "old" id. Its
					// Rigidbody2D is removed.
					GameObject newitem = Instantiate(stamp);					
					Destroy(newitem.GetComponent<Rigidbody2D>());
					sledit = newitem.GetComponent<ScriptLevelEditItem>();
					// Picks a variant from 0 to randomnum and never repeats the last one, wrapping
					// past the top. With randomnum 3 and last 2, a roll of 2 becomes 3. With last
					// 3, a roll of 3 becomes 4 and wraps to 0. Variant 0 keeps the base sprite.
					if (randomnum > 0) {
                        int tempran = UnityEngine.Random.Range(0,randomnum+1);
                        if (tempran == lastrandomnum) {
                            tempran ++;
                            if (tempran > randomnum) { tempran = 0; }
                        }
                        lastrandomnum = tempran;
						if (tempran > 0) {
							newitem.GetComponent<tk2dSprite>().SetSprite(currentstampname+"-"+tempran);                             
						}
					}
					sledit.truemain = false;				
					// The stamp itself goes back to its "main" id. Only the copy keeps the
					// temporary id.
					stamp.GetComponent<ScriptLevelEditItem>().id = "l"+stampcolletion +"main";
					newitem.transform.parent =  GameObject.Find("/levelholder/level"+stampspritecollection).transform;
					sledit.layer = stampspritecollection;
					newitem.transform.position = newpos;
					newitem.GetComponent<tk2dSprite>().color = Color.white;               
					if (transparent) {
						newitem.GetComponent<tk2dSprite>().color = new Color(255,255,255,.25f);                               
					}
					holdingpos = newpos;
					// A "del" entry, so undo destroys the object found at this position.
					undolevel(false,string.Empty,"del",stampspritecollection,newitem.transform.position,sledit.id,sledit.colliderid,newitem.transform.localScale.x);
                    Debug.Log(newitem.transform.position.z);
					if (fluffable) { skipframe = 7; }
			}
			// Stamps that are not fluffable place one copy per click.
			if (!fluffable) {
				holdingb0=false;
			}
		}
				
		
		
		// Return works as the left mouse button. zoomtimer must have run out.
		if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Return)) {
			if (zoomtimer == 0) {
				holdingb0 = true;
				if (layer == 1 && stampon && !erasermode) {
					
					yoffset = 0;
					xoffset = 0;
					tempapprox = Input.mousePosition;
					
					Debug.Log(tempapprox);
					// A press inside the map area starts a drag, with approx as the fixed corner.
					if (tempapprox.x < 1046 && tempapprox.y < 629 && zoomtimer == 0 && !ignore) {
						approxcorrect = Vector2.zero;
						lastcorrect = Vector2.zero;
						selectedpos = approx;
						lastpos = rowandcolumn(approx);
						selectedtiles.Add(approx);

						Debug.Log("down " + tempapprox.y + " " + (cam.transform.position.y + (629/zoom)));
						stamp.GetComponent<MeshRenderer>().enabled = false;
                        shadow.GetComponent<MeshRenderer>().enabled = false;
						Cursor.visible = false;
					}
				}
				// The eraser starts a fresh undotiles, so a whole drag becomes one undo entry at
				// release.
				if (erasermode) {
					undotiles = new List<tileinfo>();
				}
			}
		}
		
		tempapprox = Input.mousePosition;
		// In ignore mode, layer 1 paints freehand: each frame, the tile under the cursor is set if
		// it differs. Every changed tile gets its own undo entry.
		if (holdingb0 && ignore && layer == 1 && tempapprox.x < 1046 && tempapprox.y < 629 && zoomtimer == 0 && !erasermode) {
			tempapprox = findtileat(approx);
			if (tempapprox.x > -1) {
				int currid = batchers[Mathf.RoundToInt(tempapprox.x)].batchedSprites[Mathf.RoundToInt(tempapprox.y)].spriteId;
				int newid = stamp.GetComponent<tk2dSprite>().spriteId;
				if (currid != newid) {
					undotiles = new List<tileinfo>();
					// The bounds are all set to this one tile, so checkforflips treats it as a
					// border on every side.
					maxrow = Mathf.RoundToInt(approx.x / 8) + Mathf.RoundToInt(approx.y / 4);
					maxcolumn = Mathf.RoundToInt(approx.x / 8) - Mathf.RoundToInt(approx.y / 4);
					minrow = Mathf.RoundToInt(approx.x / 8) + Mathf.RoundToInt(approx.y / 4);
					mincolumn = Mathf.RoundToInt(approx.x / 8) - Mathf.RoundToInt(approx.y / 4);			
					if (tileflip) { checkforflips(approx);	}
					
					tempapprox = findtileat(approx);	
                    addtoundotiles(tempapprox);
					batchers[Mathf.RoundToInt(tempapprox.x)].batchedSprites[Mathf.RoundToInt(tempapprox.y)].spriteId = newid;
					batchers[Mathf.RoundToInt(tempapprox.x)].batchedSprites[Mathf.RoundToInt(tempapprox.y)].baseScale = new Vector3(stamp.transform.localScale.x,1,1);
					quadupdates[Mathf.RoundToInt(tempapprox.x)] = true;
					selectedtiles.Clear();
					undolevel(false,"tiles","add",1,Vector2.zero,string.Empty,string.Empty,1);
					undotiles = new List<tileinfo>();
				}
			}
		}
		
		
		
		
		// Release commits a layer-1 drag. The selection is thinned to anchors, each anchor takes
		// the stamp sprite and mirror, the other covered tiles are blanked, and everything goes
		// into one undo entry.
		if (Input.GetMouseButtonUp(0) || Input.GetKeyUp(KeyCode.Return)) {
			
			holdingpos = new Vector3(-100,-100,0);
			minimapmode = false;
			if (layer == 1 && holdingb0 && !ignore && !erasermode) {

				undotiles = new List<tileinfo>();
				// "6x1" is handled as 1x4 for filtering and blanking.
				if (currentcid == "6x1") { currentcid = "1x4"; }
				
				if (currentcid == "2x2") { 
					selectedtilefilter("2x2");
				} else if (currentcid == "fatbuilding4x4") {
					selectedtilefilter("4x4");
				} else if (currentcid == "4x4_2") {
					selectedtilefilter("4x4");					
				} else if (currentcid == "1x2" || currentcid == "2x1") { 
					// A mirrored stamp turns 1x2 into 2x1, and 1x4 into 4x1.
					if (stamp.transform.localScale.x < 0) {
						currentcid = "2x1";
					} else {
						currentcid = "1x2";
					}
					selectedtilefilter(currentcid);
				} else if (currentcid == "1x4" || currentcid == "4x1") { 
					if (stamp.transform.localScale.x < 0) {
						currentcid = "4x1";
					} else {
						currentcid = "1x4";
					}
					selectedtilefilter(currentcid);
				} else if (currentcid == "building3x3") {
					selectedtilefilter("3x3");
				}
				selectedpos = new Vector2(-1,-1);
			
				int currentspriteid = -1;
				string sname = string.Empty;
				bool l1exemptbool = false;
				// Bounds for checkforflips. They must be set before the loop, while the full
				// selection is still known.
				maxadjust();
				foreach(Vector2 tmp in selectedtiles) {
					if (tileflip) { checkforflips(tmp);	}
					tempapprox = findtileat(tmp);
					if (tempapprox.x > -1) {
						addtoundotiles(tempapprox);
						currentspriteid = batchers[Mathf.RoundToInt(tempapprox.x)].batchedSprites[Mathf.RoundToInt(tempapprox.y)].spriteId;   
						sname = batchers[Mathf.RoundToInt(tempapprox.x)].batchedSprites[Mathf.RoundToInt(tempapprox.y)].GetSpriteDefinition().name;
						l1exemptbool = false;
						
						if (overwrite) { 
							currentspriteid = -1;
                            sname = string.Empty;
						}
						
						if (tempapprox.x > -1) {
                            // A tile in l1exempt keeps its sprite but still loses its tint.
                            foreach(int exempt in l1exempt) {
                                if (currentspriteid == exempt) { l1exemptbool = true; }
                            }
                            if (!l1exemptbool) {                        
                                batchers[Mathf.RoundToInt(tempapprox.x)].batchedSprites[Mathf.RoundToInt(tempapprox.y)].spriteId = stamp.GetComponent<tk2dSprite>().spriteId;
                                batchers[Mathf.RoundToInt(tempapprox.x)].batchedSprites[Mathf.RoundToInt(tempapprox.y)].baseScale = new Vector3(stamp.transform.localScale.x,1,1);
                            }
                            batchers[Mathf.RoundToInt(tempapprox.x)].batchedSprites[Mathf.RoundToInt(tempapprox.y)].color = Color.white;
						    quadupdates[Mathf.RoundToInt(tempapprox.x)] = true;
				        }
                        // Blanks the other cells the sprite covers, relative to anchor tmp.
                        // Example: 1x4 at (24,8) clears (32,12), (40,16) and (48,20).
                        switch (currentcid) {
                            case "1x2":
                                    tempapprox = findtileat(new Vector2((tmp.x+8), (tmp.y+4)));
                                    blankpos(tempapprox);                                    
                                break;
                            case "2x1":
                                    tempapprox = findtileat(new Vector2((tmp.x-8), (tmp.y+4)));
                                    blankpos(tempapprox);                                    
                                break;
                            case "1x4":
                                    tempapprox = findtileat(new Vector2((tmp.x+8), (tmp.y+4)));
                                    blankpos(tempapprox);                                    
                                    tempapprox = findtileat(new Vector2((tmp.x+16), (tmp.y+8)));
                                    blankpos(tempapprox);                                    
                                    tempapprox = findtileat(new Vector2((tmp.x+24), (tmp.y+12)));
                                    blankpos(tempapprox);                                    
                                break;
                            case "4x1":
                                    tempapprox = findtileat(new Vector2((tmp.x-8), (tmp.y+4)));
                                    blankpos(tempapprox);                                    
                                    tempapprox = findtileat(new Vector2((tmp.x-16), (tmp.y+8)));
                                    blankpos(tempapprox);                                    
                                    tempapprox = findtileat(new Vector2((tmp.x-24), (tmp.y+12)));
                                    blankpos(tempapprox);                                    
                                break;
                            case "2x2":
                                     tempapprox = findtileat(new Vector2((tmp.x-8), (tmp.y+4)));
                                     blankpos(tempapprox);                                     
                                    tempapprox = findtileat(new Vector2((tmp.x), (tmp.y+8)));
                                    blankpos(tempapprox);
                                    tempapprox = findtileat(new Vector2((tmp.x+8), (tmp.y+4)));
                                    blankpos(tempapprox);
                                break;
                            // 4x4 walks four rows starting at (+8k,+4k), each stepping (-8,+4),
                            // which covers 15 cells besides the anchor.
                            case "fatbuilding4x4":
                            case "4x4_2":
                                tempapprox = findtileat(new Vector2((tmp.x-8), (tmp.y+4)));
                                blankpos(tempapprox);                                 
                                tempapprox = findtileat(new Vector2((tmp.x-16), (tmp.y+8)));
                                blankpos(tempapprox);                                    
                                tempapprox = findtileat(new Vector2((tmp.x-24), (tmp.y+12)));
                                blankpos(tempapprox);                                    
                                
                                tempapprox = findtileat(new Vector2(((tmp.x+8)), (((tmp.y+4)))));
                                blankpos(tempapprox);                                    
                                tempapprox = findtileat(new Vector2(((tmp.x+8)-8), (((tmp.y+4))+4)));
                                blankpos(tempapprox);                                    
                                tempapprox = findtileat(new Vector2(((tmp.x+8)-16), (((tmp.y+4))+8)));
                                blankpos(tempapprox);                                    
                                tempapprox = findtileat(new Vector2(((tmp.x+8)-24), (((tmp.y+4))+12)));
                                blankpos(tempapprox);                                    
                                
                                tempapprox = findtileat(new Vector2(((tmp.x+16)), (((tmp.y+8)))));
                                blankpos(tempapprox);                                    
                                tempapprox = findtileat(new Vector2(((tmp.x+16)-8), (((tmp.y+8))+4)));
                                blankpos(tempapprox);                                    
                                tempapprox = findtileat(new Vector2(((tmp.x+16)-16), (((tmp.y+8))+8)));
                                blankpos(tempapprox);                                    
                                tempapprox = findtileat(new Vector2(((tmp.x+16)-24), (((tmp.y+8))+12)));
                                blankpos(tempapprox);                                    

                                tempapprox = findtileat(new Vector2(((tmp.x+24)), (((tmp.y+12)))));
                                blankpos(tempapprox);                                    
                                tempapprox = findtileat(new Vector2(((tmp.x+24)-8), (((tmp.y+12))+4)));
                                blankpos(tempapprox);                                    
                                tempapprox = findtileat(new Vector2(((tmp.x+24)-16), (((tmp.y+12))+8)));
                                blankpos(tempapprox);                                    
                                tempapprox = findtileat(new Vector2(((tmp.x+24)-24), (((tmp.y+12))+12)));
                                blankpos(tempapprox);                                    
                                break;
                            // 3x3 covers 8 cells besides the anchor in the same pattern, three
                            // rows of three.
                            case "building3x3":
                                tempapprox = findtileat(new Vector2((tmp.x-8), (tmp.y+4)));
                                blankpos(tempapprox);                                    
                                tempapprox = findtileat(new Vector2((tmp.x-16), (tmp.y+8)));
                                blankpos(tempapprox);    
                                tempapprox = findtileat(new Vector2(((tmp.x+8)), (((tmp.y+4)))));
                                blankpos(tempapprox);                                    
                                tempapprox = findtileat(new Vector2(((tmp.x+8)-8), (((tmp.y+4))+4)));
                                blankpos(tempapprox);                                    
                                tempapprox = findtileat(new Vector2(((tmp.x+8)-16), (((tmp.y+4))+8)));
                                blankpos(tempapprox);                                    
                                tempapprox = findtileat(new Vector2(((tmp.x+16)), (((tmp.y+8)))));
                                blankpos(tempapprox);                                    
                                tempapprox = findtileat(new Vector2(((tmp.x+16)-8), (((tmp.y+8))+4)));
                                blankpos(tempapprox);                                    
                                tempapprox = findtileat(new Vector2(((tmp.x+16)-16), (((tmp.y+8))+8)));
                                blankpos(tempapprox);                                    
                                break;
                        }
					}
				}
				selectedtiles.Clear();
				if (undotiles.Count > 0) {
					undolevel(false,"tiles","add",1,Vector2.zero,string.Empty,string.Empty,1);
				}
				undotiles = new List<tileinfo>();
				// The stamp shows again only if its palette item is still highlighted yellow.
				if (laststampclicked != null && laststampclicked.GetComponent<tk2dSprite>().color == Color.yellow) {
					stamp.GetComponent<MeshRenderer>().enabled = true;
                    shadow.GetComponent<MeshRenderer>().enabled = true;
					stamp.GetComponent<tk2dSprite>().color = Color.yellow;
				}
			}
			if (erasermode && layer == 1) {
				
				if (undotiles.Count > 0) {
					undolevel(false,"tiles","add",1,Vector2.zero,string.Empty,string.Empty,1);
				}
				undotiles = new List<tileinfo>();
			}
			holdingb0 = false;
		}
		
		// The eraser clears its footprint each frame while held: 1 cell for tile_1x1, 4 for
		// tile_2x2 and 16 for tile_4x4. erasetileat skips off-map cells and cells that are already
		// ground.
		if (erasermode && layer == 1 && holdingb0 && zoomtimer <= 0) {
			
			tempapprox = findtileat(approx);
			if (tempapprox.x > -1) {
				if (currentstampname == "tile_1x1") {
					erasetileat(approx);					
				} else if (currentstampname == "tile_2x2") {
					erasetileat(approx);
					erasetileat(new Vector2((approx.x+8), (approx.y+4)));		
					erasetileat(new Vector2((approx.x), (approx.y+8)));
					erasetileat(new Vector2((approx.x-8), (approx.y+4)));					
				} else if (currentstampname == "tile_4x4") {
					erasetileat(approx);					
					erasetileat(new Vector2((approx.x+8), (approx.y+4)));
					erasetileat(new Vector2((approx.x+16), (approx.y+8)));
					erasetileat(new Vector2((approx.x+24), (approx.y+12)));
						
					erasetileat(new Vector2((approx.x-8), (approx.y+4)));
					erasetileat(new Vector2(((approx.x-8)+8), ((approx.y+4)+4)));
					erasetileat(new Vector2(((approx.x-8)+16), ((approx.y+4)+8)));
					erasetileat(new Vector2(((approx.x-8)+24), ((approx.y+4)+12)));
						
					erasetileat(new Vector2((approx.x-16), (approx.y+8)));
					erasetileat(new Vector2(((approx.x-16)+8), ((approx.y+8)+4)));
					erasetileat(new Vector2(((approx.x-16)+16), ((approx.y+8)+8)));
					erasetileat(new Vector2(((approx.x-16)+24), ((approx.y+8)+12)));

					erasetileat(new Vector2((approx.x-24), (approx.y+12)));
					erasetileat(new Vector2(((approx.x-24)+8), ((approx.y+12)+4)));
					erasetileat(new Vector2(((approx.x-24)+16), ((approx.y+12)+8)));
					erasetileat(new Vector2(((approx.x-24)+24), ((approx.y+12)+12)));
					
				}
			}
		}

		// Right click cancels a layer-1 drag and clears its red tint.
		if (Input.GetMouseButtonDown(1)) {
			stamp.GetComponent<ScriptLevelEditItem>().killcounter = 1;
			holdingb1 = true;

		
			if (layer == 1) {
				holdingb0 = false;
				selectedpos = new Vector2(-1,-1);
				for(loop=0;loop<selectedtiles.Count;loop++) {
					tempapprox = findtileat(selectedtiles[loop]);
					if (tempapprox.x > -1) {
						batchers[Mathf.RoundToInt(tempapprox.x)].batchedSprites[Mathf.RoundToInt(tempapprox.y)].color = Color.white;
						quadupdates[Mathf.RoundToInt(tempapprox.x)] = true;
					}				
				}
				selectedtiles.Clear();
			} 
		}
		if (Input.GetMouseButtonUp(1)) { 
				holdingb1 = false;
		}

		if (holdingb1 && overwrite) {
			stamp.GetComponent<ScriptLevelEditItem>().killcounter = 10; 
		}
		
		
        // The overlap list is cleared after the placement check above has used it.
        numoverlap = 0;
		overlaps = new List<GameObject>();
        // Rebuilds the drag selection between selectedpos and approx. approxcorrect is added to
        // approx first, so the keyboard nudges take effect.
        if (selectedpos.x > -1) {
				approx.x += approxcorrect.x;
				approx.y += approxcorrect.y;
				// The rebuild runs only when the cursor's cell or the nudge changed.
				if (rowandcolumn(approx) != lastpos || lastcorrect != approxcorrect) {
		            if (!vmod && !hmod) {
						Vector2 posdif = rowandcolumn(approx) - rowandcolumn(selectedpos);
						Vector2 diffrc = new Vector2(rowandcolumn(selectedpos).x+posdif.x, rowandcolumn(selectedpos).y+posdif.y);
						int finalrowcolumndiff = Mathf.FloorToInt(posdif.x/2) + Mathf.FloorToInt(posdif.y/2);
						finalrowcolumndiff = Mathf.Abs(finalrowcolumndiff);
						
						Vector2 dif = new Vector2(Mathf.Abs(selectedpos.x - approx.x) / 16, Mathf.Abs(selectedpos.y - approx.y) / 8);
						int finaldif = Mathf.FloorToInt(dif.x)+Mathf.FloorToInt(dif.y);
						finalrowcolumndiff = finaldif;
						
						Vector2 basepoint = new Vector2(-1,-1);
						int basex = 0;
						int basey = 0;
						int o1 = 0;
						int o2 = 0;
						int approxrow = neorow(approx);
						int approxcolumn = neocolumn(approx);
						int selectedrow = neorow(selectedpos);
						int selectedcolumn = neocolumn(selectedpos);
						
						// Picks the quadrant and finds basepoint, where the line through
						// selectedpos along one axis meets the line through approx along the
						// other. Example: selectedpos (24,8) (row 5) and approx (8,16) (row 5) is
						// north, so o1 is 0 and basepoint is (8,16), with a step of (-8,4).
						if (approx.x < selectedpos.x && approx.y >= selectedpos.y) { // north
							o1 = (approxrow - selectedrow)/2;
							basepoint = new Vector2(approx.x-8*o1, approx.y-4*o1);
							basex = -8;
							basey = 4;
						} else if (approx.x >= selectedpos.x && approx.y >= selectedpos.y) { // east
							o2 = (approxcolumn - selectedcolumn)/2;
							o2 = o2 * -1;
							basepoint = new Vector2(approx.x+8*o2, approx.y-4*o2);
							Debug.Log ("NE "+selectedpos+">"+approx);
							Debug.Log (selectedcolumn+" "+approxcolumn+">"+basepoint);
							basex = 8;
							basey = 4;
						} else if (approx.x < selectedpos.x && approx.y <= selectedpos.y) { // west
							o2 = (approxcolumn - selectedcolumn)/2;
							o2 = o2 * -1;
							basepoint = new Vector2(approx.x+8*o2, approx.y-4*o2);
							basex = -8;
							basey = -4;
						} else if (approx.x >= selectedpos.x && approx.y <= selectedpos.y) { // south
							o1 = (approxrow - selectedrow)/2;
							basepoint = new Vector2(approx.x-8*o1, approx.y-4*o1);
							basex = 8;
							basey = -4;
						}
						for(loop=0;loop<selectedtiles.Count;loop++) {
							tempapprox = findtileat(selectedtiles[loop]); 
							if (tempapprox.x > -1) {
								batchers[Mathf.RoundToInt(tempapprox.x)].batchedSprites[Mathf.RoundToInt(tempapprox.y)].color = Color.white;	
								quadupdates[Mathf.RoundToInt(tempapprox.x)] = true;							
							}				
						}
						selectedtiles.Clear();
						selectedtiles.Add(selectedpos);
						int dirnum = 0;

						// Each pass adds one pair of matching points on the far and near edges,
						// and addrange fills the line between them. finaldif is the number of
						// lines across. dirnum records which of eight orientations was used, for
						// selectedtilefilter.
						if (basey > 0) {
							if (approx.y >= basepoint.y) {
								if (basepoint.x > selectedpos.x) {
									dirnum = 1;
									finaldif = Mathf.Abs(o2)+1;
								} else {
									dirnum = -1;
									finaldif = Mathf.Abs(o1)+1;
								}
								// linemode 1 stops the loop before its first pass, so only the
								// edge from selectedpos to basepoint stays.
								if (finaldif > linemode) { finaldif = linemode; }
								
								for(loop=1;loop<finaldif; loop++) {
									tempapprox = new Vector2(basepoint.x - basex*loop, basepoint.y + basey*loop);
									selectedtiles.Add(tempapprox);
									tempbase = new Vector2(selectedpos.x - basex*loop, selectedpos.y + basey*loop);
									selectedtiles.Add(tempbase);
									addrange(tempbase,tempapprox,basex,basey);
								}

							} else {
								finaldif = Mathf.RoundToInt(basepoint.y-approx.y) / 4;	
								if (basepoint.x > selectedpos.x) {
									dirnum = 2;
									finaldif = Mathf.Abs(o2)+1;
								} else {
									dirnum = -2;
									finaldif = Mathf.Abs(o1)+1;
								}
								if (finaldif > linemode) { finaldif = linemode; }
								for(loop=1;loop<finaldif; loop++) {
									tempapprox = new Vector2(basepoint.x + basex*loop, basepoint.y - basey*loop);
									selectedtiles.Add(tempapprox);
									tempbase = new Vector2(selectedpos.x + basex*loop, selectedpos.y - basey*loop);
									selectedtiles.Add(tempbase);
									addrange(tempbase,tempapprox,basex,basey);
								}
							}
						} else {
							if (approx.y <= basepoint.y) {
								finaldif = Mathf.RoundToInt(basepoint.y-approx.y) / 4;	
								if (basepoint.x > selectedpos.x) {
									dirnum = 3;
									finaldif = Mathf.Abs(o1)+1;
								} else {
									dirnum = -3;
									finaldif = Mathf.Abs(o2)+1;
								}
								if (finaldif > linemode) { finaldif = linemode; }
								for(loop=1;loop<finaldif; loop++) {
									tempapprox = new Vector2(basepoint.x - basex*loop, basepoint.y + basey*loop);
									selectedtiles.Add(tempapprox);
									tempbase = new Vector2(selectedpos.x - basex*loop, selectedpos.y + basey*loop);
									selectedtiles.Add(tempbase);
									addrange(tempbase,tempapprox,basex,basey);
								}
								if (basepoint.x > selectedpos.x) {
									dirnum = 3;
								} else {
									dirnum = -3;
								}
							} else {
								finaldif = Mathf.RoundToInt(approx.y - basepoint.y) / 4;	
								if (basepoint.x > selectedpos.x) {
									dirnum = 4;
									finaldif = Mathf.Abs(o1)+1;
								} else {
									dirnum = -4;
									finaldif = Mathf.Abs(o2)+1;
								}
								if (finaldif > linemode) { finaldif = linemode; }
								for(loop=1;loop<finaldif; loop++) {
									tempapprox = new Vector2(basepoint.x + basex*loop, basepoint.y - basey*loop);
									selectedtiles.Add(tempapprox);
									tempbase = new Vector2(selectedpos.x + basex*loop, selectedpos.y - basey*loop);
									selectedtiles.Add(tempbase);
									addrange(tempbase,tempapprox,basex,basey);
								}
								if (basepoint.x > selectedpos.x) {
									dirnum = 4;
								} else {
									dirnum = -4;
								}
							}
						}
						
						// rangeadd counts the tiles from selectedpos to basepoint, both included.
						// In the north example, the edge (24,8), (16,12), (8,16) gives 3, with
						// multidir -1 and maxline 1.
						rangeadd = 1;
						if (basepoint != selectedpos) {
							rangeadd = 2;
	
							selectedtiles.Add(basepoint);
							tempapprox = new Vector2(selectedpos.x + basex, selectedpos.y + basey);

							if (tempapprox != basepoint) {
								while (tempapprox != basepoint) {
									
									selectedtiles.Add(tempapprox);					
									tempapprox = new Vector2(tempapprox.x + basex, tempapprox.y + basey);
									rangeadd ++;

								}
	
							}
						}
						Debug.Log ("dir1: " + finaldif + " dir2: " + rangeadd + " dirnum: " + dirnum);
						multidir = dirnum;
						maxline = finaldif;
						if (finaldif > rangeadd) {
							rangeadd = finaldif;
						}
			            lastpos = rowandcolumn(approx);
						lastcorrect = approxcorrect;
						foreach(Vector2 tmp in selectedtiles) {
							tempapprox = findtileat(tmp);
							if (tempapprox.x > -1) {							
								batchers[Mathf.RoundToInt(tempapprox.x)].batchedSprites[Mathf.RoundToInt(tempapprox.y)].color = Color.red;
								quadupdates[Mathf.RoundToInt(tempapprox.x)] = true;
							}
						}
				 }
				}
	            // Straight-line modes: with vmod, selectedpos (24,8) dragged to (24,32) adds
	            // (24,16), (24,24) and (24,32). When neither mode is on, the block above has
	            // already updated lastpos, so this test fails.
	            if (rowandcolumn(approx) != lastpos || lastcorrect != approxcorrect) {
	                for(loop=0;loop<selectedtiles.Count;loop++) {
						tempapprox = findtileat(selectedtiles[loop]);
						if (tempapprox.x > -1) {
							batchers[Mathf.RoundToInt(tempapprox.x)].batchedSprites[Mathf.RoundToInt(tempapprox.y)].color = Color.white;
							quadupdates[Mathf.RoundToInt(tempapprox.x)] = true;
						}				
					}
					selectedtiles.Clear();
					selectedtiles.Add(selectedpos);
					if (vmod) {
						if (approx.y > selectedpos.y) {
							for (loop=Mathf.RoundToInt(selectedpos.y)+8;loop<=Mathf.RoundToInt(approx.y);loop+=8) {
								selectedtiles.Add(new Vector2(selectedpos.x,loop));
							}
						} else if (approx.y < selectedpos.y) {
							for (loop=Mathf.RoundToInt(selectedpos.y)-8;loop>=Mathf.RoundToInt(approx.y);loop-=8) {
								selectedtiles.Add(new Vector2(selectedpos.x,loop));
							}
						}
					} else if (hmod) {
						if (approx.x > selectedpos.x) {
							for (loop=Mathf.RoundToInt(selectedpos.x)+16;loop<=Mathf.RoundToInt(approx.x);loop+=16) {
								selectedtiles.Add(new Vector2(loop,selectedpos.y));
							}
						} else if (approx.x < selectedpos.x) {
							for (loop=Mathf.RoundToInt(selectedpos.x)-16;loop>=Mathf.RoundToInt(approx.x);loop-=16) {
								selectedtiles.Add(new Vector2(loop,selectedpos.y));
							}
						}
					}
					lastpos = rowandcolumn(approx);
					lastcorrect = approxcorrect;
					foreach(Vector2 tmp in selectedtiles) {
						tempapprox = findtileat(tmp);
						if (tempapprox.x > -1) {							
							batchers[Mathf.RoundToInt(tempapprox.x)].batchedSprites[Mathf.RoundToInt(tempapprox.y)].color = Color.red;
							quadupdates[Mathf.RoundToInt(tempapprox.x)] = true;
						}
					}
				}
		}
		
		// Dirty batchers are rebuilt only every other frame, so a tile change can take up to two
		// frames to show.
		if (updateframe) {
			for (loop=0;loop<25;loop++) {
				if (quadupdates[loop]) {
					batchers[loop].Build();
					quadupdates[loop] = false;
				}
			}
		}
		updateframe = !updateframe;
 	}


	/// <summary>
	/// Finds the diagonal row and column bounds over approx and every selected tile, using the same
	/// formulas as neorow and neocolumn.
	/// </summary>
	void maxadjust() {
		maxrow = Mathf.RoundToInt(approx.x / 8f) + Mathf.RoundToInt(approx.y / 4f);
		maxcolumn = Mathf.RoundToInt(approx.x / 8f) - Mathf.RoundToInt(approx.y / 4f);
		minrow = Mathf.RoundToInt(approx.x / 8f) + Mathf.RoundToInt(approx.y / 4f);
		mincolumn = Mathf.RoundToInt(approx.x / 8f) - Mathf.RoundToInt(approx.y / 4f);
		int row = 0;
		int column = 0;
		foreach(Vector2 tmp in selectedtiles) {
			
			row = Mathf.RoundToInt(tmp.x / 8f) + Mathf.RoundToInt(tmp.y / 4f);
			column = Mathf.RoundToInt(tmp.x / 8f) - Mathf.RoundToInt(tmp.y / 4f);
			if (row > maxrow) { maxrow = row; }
			if (column > maxcolumn) { maxcolumn = column; }
			if (row < minrow) { minrow = row; }
			if (column < mincolumn) { mincolumn = column; }
		}
	}

	/// <summary>
	/// Linear search that returns true on the first exact match.
	/// </summary>
	bool isinselectedtiles(Vector2 pos) {
		bool found =false;
		foreach(Vector2 tmp in selectedtiles) {
			if (pos == tmp) {
				found = true;
				break;
			}
		}
		return found;
	} 

	/// <summary>
	/// Diagonal row index: x/8 + y/4. (24,8) gives 5, and a step of (+8,+4) adds 2.
	/// </summary>
	int neorow(Vector2 pos) {
		return Mathf.RoundToInt(pos.x / 8) + Mathf.RoundToInt(pos.y / 4);
	}
	
	/// <summary>
	/// Diagonal column index: x/8 - y/4. (24,8) gives 1, and a step of (+8,-4) adds 2.
	/// </summary>
	int neocolumn(Vector2 pos) {
		return Mathf.RoundToInt(pos.x / 8) - Mathf.RoundToInt(pos.y / 4);
    }

	/// <summary>
	/// Sets the tile at world position pos to ground. Off-map positions and tiles that are already
	/// ground are skipped, so they add no undo snapshot.
	/// </summary>
	void erasetileat(Vector2 pos) {
        Vector2 target = findtileat(pos);
        if (target.x > -1 && batchers[Mathf.RoundToInt(target.x)].batchedSprites[Mathf.RoundToInt(target.y)].spriteId != bgid) {
			addtoundotiles(target);
			batchers[Mathf.RoundToInt(target.x)].batchedSprites[Mathf.RoundToInt(target.y)].spriteId = bgid;
			quadupdates[Mathf.RoundToInt(target.x)] = true;
		}
	}
	
	
	/// <summary>
	/// For the five 1x1 terrain stamps, it gives transition edges to neighbours outside the
	/// selection. It acts only on tiles on the selection bounds from maxadjust.
	/// </summary>
	void checkforflips(Vector2 pos) {
		Vector2 newpos1 = Vector2.zero;
		switch (currentstampname) {
		case "1x1_grass":
		case "1x1_water":
		case "1x1_darkwater":
		case "1x1_asphalt":
		case "1x1_sand":
			bool nwbool = false;
			bool nebool = false;
			bool swbool = false;
			bool sebool = false;			
			int tmprow = Mathf.RoundToInt(pos.x / 8) + Mathf.RoundToInt(pos.y / 4);
			int tmpcol = Mathf.RoundToInt(pos.x / 8) - Mathf.RoundToInt(pos.y / 4);
			
			if (tmprow != maxrow && tmprow != minrow && tmpcol != maxcolumn && tmpcol != mincolumn) {
				return;
			}
			
			// Each diagonal neighbour that is not selected gets an edge facing it.
			newpos1 = new Vector2((pos.x-8), (pos.y+4));
			if (!isinselectedtiles(newpos1)) { 
				stamptransition("nw",newpos1 ,currentstampname);
				nwbool = true;
			}
			
			newpos1 = new Vector2((pos.x+8), (pos.y+4));
			if (!isinselectedtiles(newpos1)) { 
				stamptransition("ne", newpos1 , currentstampname); 				
				nebool = true;	
			}
			
			newpos1 = new Vector2((pos.x-8), (pos.y-4));
			if (!isinselectedtiles(newpos1)) {  
				stamptransition("sw", newpos1 , currentstampname); 
				swbool = true;	
			}
			
			newpos1 = new Vector2((pos.x+8), (pos.y-4));
			if (!isinselectedtiles(newpos1)) {  
				stamptransition("se", newpos1 , currentstampname); 
				sebool = true;	
			}
			// When both sides next to a corner are open, the corner tile two steps away gets its
			// own edge as well.
			if (nebool && sebool) { newpos1 = new Vector2((pos.x+16), (pos.y  )); stamptransition("e", newpos1 , currentstampname); }
			if (swbool && sebool) { newpos1 = new Vector2((pos.x   ), (pos.y-8 )); stamptransition("s", newpos1 , currentstampname); }
			if (nwbool && swbool) { newpos1 = new Vector2((pos.x-16), (pos.y  )); stamptransition("w", newpos1 , currentstampname); }
			if (nebool && nwbool) { newpos1 = new Vector2((pos.x   ), (pos.y+8 )); stamptransition("n", newpos1 , currentstampname); }   			
			break;
		}	
	}

	/// <summary>
	/// Turns the tile at pos into an edge between its terrain and the stamp's terrain by building a
	/// sprite name. If the tile already carries an edge of the stamp's terrain, it becomes plain
	/// stamp terrain instead. The change is added to undotiles and the quad is flagged.
	/// </summary>
	void stamptransition(string relativepos, Vector2 pos, string sname) {
		Vector2 target = findtileat(pos);		
		if (target.x <= -1) { return; }
		string basesprite = batchers[Mathf.RoundToInt(target.x)].batchedSprites[Mathf.RoundToInt(target.y)].GetSpriteDefinition().name;
		sname = sname.Replace("1x1_",string.Empty);
		basesprite = basesprite.Replace("1x1_",string.Empty);
		int basemod = 0;
		string rodedge = string.Empty;
		bool propersprite = false;
		
		Debug.Log(sname + " + "+ basesprite);
		
		// "darkwateredge" is tested before "wateredge" because the second text occurs inside the
		// first. IndexOf > 0 requires a terrain name before the edge name.
		if (basesprite.IndexOf("darkwateredge") > 0) { 
			if (sname != "darkwater") { // replace
				// The last two characters of an existing edge name are its edge number.
				basemod = int.Parse(basesprite.Substring(basesprite.Length-2,2)); 
				rodedge = "darkwateredge";
			} else { // remove
				rodedge = "1x1_darkwater";
				basemod = -1;
			}
		} else if
		(basesprite.IndexOf("wateredge") > 0) { 
			if (sname != "water") {
				basemod = int.Parse(basesprite.Substring(basesprite.Length-2,2)); 
				rodedge = "wateredge";
			} else { 
				rodedge = "1x1_water";
				basemod = -1;
			}
		} else if (basesprite.IndexOf("grassedge") > 0) { 
			if (sname != "grass") {
				basemod = int.Parse(basesprite.Substring(basesprite.Length-2,2)); 
				rodedge = "grassedge";
			} else { 
				rodedge = "1x1_grass";
				basemod = -1;
			}
		} else if (basesprite.IndexOf("sandedge") > 0) { 
			if (sname != "sand") {
				basemod = int.Parse(basesprite.Substring(basesprite.Length-2,2)); 
				rodedge = "sandedge"; 
			} else { 
				rodedge = "1x1_sand";
				basemod = -1;
			}
		} else if (basesprite.IndexOf("asphaltedge") > 0) { 
			if (sname != "asphalt") {
				basemod = int.Parse(basesprite.Substring(basesprite.Length-2,2)); 
				rodedge = "asphaltedge"; 
			} else { 
				rodedge = "1x1_asphalt"; 
				basemod = -1;
			}
		}
		// A tile whose name starts with a terrain different from the stamp's takes that terrain's
		// edge family.
		if (basesprite.IndexOf("darkwater") == 0 ) {
			if (sname != "darkwater") {
				basesprite = "darkwateredge";
				propersprite = true;
			}
		} else if (basesprite.IndexOf("water") == 0 ) {
			if (sname != "water") {
				basesprite = "wateredge";
				propersprite = true;
			}
		} else if (basesprite.IndexOf("asphalt") == 0 ) {
			if (sname != "asphalt") {
				basesprite = "asphaltedge";
				propersprite = true;
			}
		} else if (basesprite.IndexOf("grass") == 0 ) {
			if (sname != "grass") {
				basesprite = "grassedge";
				propersprite = true;
			}
		} else if (basesprite.IndexOf("sand") == 0 ) {
			if (sname != "sand") {
				basesprite = "sandedge";
				propersprite = true;
			}
		} 
		Debug.Log ("1x1_" + sname + basesprite + " " + relativepos);
		int newsprite = -1;
		float flip = 1;
		// Example: a water stamp next to a grass tile on the "ne" side looks up
		// "1x1_watergrassedge04" and draws it mirrored.
		if (propersprite) {
			switch (relativepos) {
			// The sides ne/nw, se/sw and e/w share sprites; the east-side ones are mirrored
			// through baseScale.x -1.
			case "ne":
				newsprite = scollection1.GetSpriteIdByName("1x1_" + sname + basesprite + "04");
				if (basemod == 4) { newsprite = scollection1.GetSpriteIdByName("1x1_" + sname + rodedge + "04"); }
				flip = -1;
				break;

			case "nw":
				newsprite = scollection1.GetSpriteIdByName("1x1_" + sname + basesprite + "04");
				if (basemod == 4) { newsprite = scollection1.GetSpriteIdByName("1x1_" + sname + rodedge + "04"); }
				break;

			case "se":
				newsprite = scollection1.GetSpriteIdByName("1x1_" + sname + basesprite + "02");			
				if (basemod == 2) { newsprite = scollection1.GetSpriteIdByName("1x1_" + sname + rodedge + "02"); }
				flip = -1;
				break;

			case "sw":
				newsprite = scollection1.GetSpriteIdByName("1x1_" + sname + basesprite + "02");
				if (basemod == 2) { newsprite = scollection1.GetSpriteIdByName("1x1_" + sname + rodedge + "02"); }
				break;

			case "s":
				newsprite = scollection1.GetSpriteIdByName("1x1_" + sname + basesprite + "01");
				if (basemod == 1) { newsprite = scollection1.GetSpriteIdByName("1x1_" + sname + rodedge + "01"); }
				break;

			case "w":
				newsprite = scollection1.GetSpriteIdByName("1x1_" + sname + basesprite + "03");
				if (basemod == 3) { newsprite = scollection1.GetSpriteIdByName("1x1_" + sname + rodedge + "03"); }
				break;
			case "e":
				newsprite = scollection1.GetSpriteIdByName("1x1_" + sname + basesprite + "03");
				if (basemod == 3) { newsprite = scollection1.GetSpriteIdByName("1x1_" + sname + rodedge + "03"); }
				flip = -1;
				break;
			case "n":
				newsprite = scollection1.GetSpriteIdByName("1x1_" + sname + basesprite + "05");
				if (basemod == 5) { newsprite = scollection1.GetSpriteIdByName("1x1_" + sname + rodedge + "05"); }
			break;
			}			
			if (basemod == -1) { // just normal tile, for example darkwater instead of darkwateredge04
				    newsprite = scollection1.GetSpriteIdByName(rodedge); 
			}
            if (newsprite == 264 || newsprite == 266 || newsprite == 271 || newsprite == 272) { newsprite = 1; }
			if (newsprite > -1) {
				addtoundotiles(target);	
				batchers[Mathf.RoundToInt(target.x)].batchedSprites[Mathf.RoundToInt(target.y)].spriteId = newsprite;
				batchers[Mathf.RoundToInt(target.x)].batchedSprites[Mathf.RoundToInt(target.y)].baseScale = new Vector3(flip,1,1);
				quadupdates[Mathf.RoundToInt(target.x)] = true;
			}
			Debug.Log ("changed to id " + newsprite);
		}
		
	}

	/// <summary>
	/// Instantiates copies of /tilemap under /tileholder every 8 units over a 1048 by 632 area.
	/// Columns at each nonzero multiple of 16 are raised by 4.
	/// </summary>
	void buildmap() {
		int xloc = 0;
		int yloc = 0;
		int loop = 0;
		GameObject blank = GameObject.Find ("/tilemap");
        GameObject blankholder = GameObject.Find("/tileholder");
		Debug.Log("buildstarted");
		for (yloc=0; yloc < 632; yloc+=8) {
			for (loop = 0; loop < 1048; loop+=8) {
				GameObject grid = Instantiate(blank);
				Vector3 newposr;
				if (loop != 0 && loop%16 == 0) {
					newposr = new Vector3(loop, yloc+4, 0);
				} else {
					newposr = new Vector3(loop, yloc, 0);
				}
				grid.transform.position = newposr;
				grid.transform.parent = blankholder.transform;
			}
		}
		Debug.Log("buildcomplete");
	}

	void inputmodule() {
        // Plus and minus step the zoom through 0.5, 1, 2 and 4, stopping at either end.
        if (Input.GetKeyDown(KeyCode.Equals) || Input.GetKeyDown(KeyCode.Plus)) {  // plus
			if (zoom == .5f) {
				zoomlevel (1f);
			} else if (zoom == 1) {
				zoomlevel (2f);
			} else if (zoom == 2) {
				zoomlevel (4f);
			}
		}
        if (Input.GetKeyDown(KeyCode.Minus)) { // minus
			if (zoom == 1) {
				zoomlevel (.5f);
			} else if (zoom == 2) {
				zoomlevel (1f);				
			} else if (zoom == 4) {
				zoomlevel (2f);
			}
		}

		// Shift and ctrl exclude each other, and pressing either one clears the diagonal lock.
		if (Input.GetKeyDown(KeyCode.LeftShift)) {
			holdinglshift = true;
			holdinglctrl = false;
			lockedpos = new Vector2(-100,-100);
		}
		if (Input.GetKeyDown(KeyCode.LeftControl)) {
			holdinglshift = false;
			holdinglctrl = true;
			lockedpos = new Vector2(-100,-100);
			Debug.Log ("holding rshift");
		}
		if (Input.GetKeyUp(KeyCode.LeftShift)) {
			holdinglshift = false;
			holdinglctrl = false;
		}
		if (Input.GetKeyUp(KeyCode.LeftControl)) {
			holdinglshift = false;
			holdinglctrl = false;
			Debug.Log ("rshift release");
		}
		

		// Pressing an arrow cancels the opposite one. Update does the scrolling while the flag is
		// set.
		if (Input.GetKeyDown(KeyCode.LeftArrow)) { holdingleft = true; holdingright = false; }
		if (Input.GetKeyDown(KeyCode.RightArrow)) { holdingright = true; holdingleft = false; }
		if (Input.GetKeyDown(KeyCode.UpArrow)) { holdingup = true; holdingdown = false; }
		if (Input.GetKeyDown(KeyCode.DownArrow)) { holdingdown = true; holdingup = false; }
		// R mirrors the stamp, and the shadow copies its sign.
		if (Input.GetKeyDown(KeyCode.R)) {
			stamp.transform.localScale = new Vector3(stamp.transform.localScale.x * -1, 1, 1);
            shadow.transform.localScale = new Vector3(stamp.transform.localScale.x, 1, 1);
        }
		// These keys move the object offsets. On layer 1, during a drag, they also nudge the
		// selection corner by one diagonal tile. D changes only xoffset.
		if (Input.GetKeyDown(KeyCode.W)) { 
			yoffset ++;
			if (layer == 1 && holdingb0) {
				approxcorrect.x += 8;
				approxcorrect.y += 4;
			}
		}
		if (Input.GetKeyDown(KeyCode.S)) {
			yoffset --;
			if (layer == 1 && holdingb0) {
				approxcorrect.x += 8;
				approxcorrect.y -= 4;
			}
		} 
		if (Input.GetKeyDown(KeyCode.A)) { 
			xoffset --; 
			if (layer == 1 && holdingb0) {
				approxcorrect.x -= 8;
				approxcorrect.y -= 4;
			}
		}
		if (Input.GetKeyDown(KeyCode.D)) { 
			xoffset ++; 
		}
		if (Input.GetKeyDown(KeyCode.Q)) { 
			xoffset ++;
			if (layer == 1 && holdingb0) {
				approxcorrect.x -= 8;
				approxcorrect.y += 4;
			}
		}
		if (Input.GetKeyUp(KeyCode.LeftArrow)) { holdingleft = false; }
		if (Input.GetKeyUp(KeyCode.RightArrow)) { holdingright = false; }
		if (Input.GetKeyUp(KeyCode.UpArrow)) { holdingup = false; }
		if (Input.GetKeyUp(KeyCode.DownArrow)) { holdingdown = false; }
		
		// Escape closes an open GUI box. With none open, it resets ScriptInit and returns to scene
		// 0.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (guiactive == string.Empty) {
				GameObject.Find("/cursor").GetComponent<MeshRenderer>().enabled = true;
				Cursor.visible = false;
				initscript?.reset();
                UnityEngine.Screen.SetResolution(ScriptInit.xres,ScriptInit.yres,Screen.fullScreen);
                Application.LoadLevel(0);
			} else {
				guiactive = string.Empty;
			}
		}
		if (Input.GetKeyDown(KeyCode.Z)) {
			undorestore(-1);
		}
	}
	
	/// <summary>
	/// Places an object straight from saved or undo data, without checking for overlaps. The stamp
	/// is set to the sprite and collider, an unparented copy is placed at (posx,posy) with the
	/// depth from getposz, and the copy is parented under /levelholder/level&lt;scollection&gt;.
	/// </summary>
	public void manualstamp(int scollection, string id, float posx, float posy, string collid) {
		switch (scollection) {
		case 1: stamp.GetComponent<tk2dSprite>().SetSprite(scollection1,id); break;
		case 2: stamp.GetComponent<tk2dSprite>().SetSprite(scollection2,id); break;		
		case 3: stamp.GetComponent<tk2dSprite>().SetSprite(scollection3,id); break;
		}		
		int stampcolletion = scollection;		
		if (scollection > 2) {
			stampcolletion = 2;
		}
		float newz =  stampcolletion + 1;
		newz -= Mathf.Floor(posy/(4))*.001f;        
		newz *= -1;
		// collid ends in "01" or "-1", as written by savelevel and undolevel. "building2x401"
		// becomes collider "building2x4", unmirrored.
		string scaler = collid.Substring(collid.Length-2,2);
		collid = collid.Substring(0,collid.Length-2);
		stampcollider(collid);
		stamp.GetComponent<ScriptLevelEditItem>().id = "l"+stampcolletion +"new";		
		if (scaler == "01") {
			stamp.transform.localScale = new Vector3(1,1);
		} else {
			stamp.transform.localScale = new Vector3(-1,1);
		}
		
		newz = getposz(posx,posy,stampcolletion,collid,stamp.transform.localScale.x);

		GameObject newitem = Instantiate(stamp);
		Destroy(newitem.GetComponent<Rigidbody2D>());
		ScriptLevelEditItem sledit = newitem.GetComponent<ScriptLevelEditItem>();
		sledit.truemain = false;
        sledit.layer = scollection;
		// Collection 3 shares the layer-2 id and depth band.
		if (scollection < 3) {
			stamp.GetComponent<ScriptLevelEditItem>().id = "l"+stampcolletion +"main";
		} else {
			stamp.GetComponent<ScriptLevelEditItem>().id = "l2main";
		}
		if (transparent) {
			newitem.GetComponent<tk2dSprite>().color = new Color(255,255,255,.25f); 
		}
		newitem.transform.parent = GameObject.Find ("/levelholder/level" + scollection).transform;
		newitem.transform.position = new Vector3(posx,posy,newz);
		newitem.GetComponent<tk2dSprite>().color = Color.white;
	}

	/// <summary>
	/// Makes sname the active stamp from collection scollection. It sets the variant count,
	/// continuous placement, line and eraser modes, and the edit layer. zoomtimer is set to 4, so
	/// the click that picked the stamp does not also place it.
	/// </summary>
	public void stampset(string sname, int scollection, bool bottomz = false) {
        randomnum = 0;
        
        switch (sname) {
            case "4x4_skyscrapper1": randomnum = 2; break;
            case "4x4_skyscrapper2": randomnum = 2; break;
            case "4x4_skyscrapper03": randomnum = 3; break;
            case "4x4_skyscrapper04": randomnum = 3; break;
            case "4x4_skyscrapper05": randomnum = 5; break;
            case "4x4_skyscrapper06": randomnum = 3; break;
            case "4x4_skyscrapper07": randomnum = 4; break;
            case "4x4_underconstruction": randomnum = 4; break;
            case "4x5_skyscrapper01": randomnum = 3; break;
            case "4x8_skyscrapper01": randomnum = 3; break;
            case "4x8_skyscrapper02": randomnum = 4; break;
            case "4x8_skyscrapper03": randomnum = 3; break;
            case "4x8_skyscrapper04": randomnum = 3; break;
            case "4x8_skyscrapper05": randomnum = 4; break;
            case "4x8_skyscrapper06": randomnum = 4; break;
            case "8x8_skyscrapper1": randomnum = 4; break;
        }

        zbottom = bottomz;
        fluffable = false;
        // IndexOf > 0 matches only when some text comes before the word.
        if (sname.IndexOf("tree") > 0 || sname.IndexOf("shrub") > 0 ||  sname.IndexOf("forest") > 0 ||  sname.IndexOf("dune") > 0 || sname.IndexOf("hay") > 0 || sname.IndexOf("manure") > 0 || sname.IndexOf("2x2_mountain") > 0 ) {
            fluffable = true;
        }
	    zoomtimer = 4;
	    erasermode = false;
        vmod = false;
        hmod = false;
		switch (scollection) {
		case 1: 
				linemode = 999;
				switch (sname) {
					case "1x1_borderpink":
					case "1x1_borderpink2":
					case "terrain_highway_1x4":
					case "terrain_4to2one":
					case "terrain_4to2two":
						linemode = 1;
						break;
					case "tile_1x1":
					case "tile_2x2":
					case "tile_4x4":
						erasermode = true;
						break;
					// Names ending in h or v pick the straight-line drag mode and map back to the
					// base sprite.
					case "1x1_borderpinkh": hmod = true; sname = "1x1_borderpink"; break;
					case "1x1_borderpinkv": vmod = true; sname = "1x1_borderpink"; break;
					case "1x1_borderpink2h": hmod = true; sname = "1x1_borderpink2"; break;
					case "1x1_borderpink2v": vmod = true; sname = "1x1_borderpink2"; break;
				}
				stamp.GetComponent<tk2dSprite>().SetSprite(scollection1,sname);
			break;
		case 2: stamp.GetComponent<tk2dSprite>().SetSprite(scollection2,sname); break;		
		case 3: stamp.GetComponent<tk2dSprite>().SetSprite(scollection3,sname); break;		
    	}

		stampspritecollection = scollection;
		if (stampspritecollection > 2) {
			stamp.GetComponent<ScriptLevelEditItem>().id = "l2main";
		} else {
			stamp.GetComponent<ScriptLevelEditItem>().id = "l"+stampspritecollection +"main";
		}
		Cursor.visible = false;
		stampon = true;
		stamp.GetComponent<tk2dSprite>().SetSprite(sname);
        currentstampname = sname;
		if (!erasermode) { // find layer so there's no overlapping when erasing and switching layers
			layer = scollection;
		} else if (GameObject.Find("/uiholder/uilayer2").GetComponent<TextMesh>().color == Color.red) {
			layer = 2;
		} else if (GameObject.Find("/uiholder/uilayer1").GetComponent<TextMesh>().color == Color.red) {
			layer = 1;			
		} else if (GameObject.Find("/uiholder/uilayer0").GetComponent<TextMesh>().color == Color.red) {
			layer = 0;
		} 
		Debug.Log("stampset "+sname+","+scollection);
	}

	/// <summary>
	/// Toggles every layer-2 object between full and quarter opacity, and marks the toggle label
	/// red while they are faded.
	/// </summary>
	public void transparentl2flip() {
		transparent = !transparent;
		if (transparent) {			
			GameObject.Find("/uiholder/uihidel2").GetComponent<TextMesh>().color = Color.red;
			foreach(Transform child in GameObject.Find ("/levelholder/level2").transform) {
				child.GetComponent<tk2dSprite>().color = new Color(255,255,255,.25f); 
			}
		} else {
			GameObject.Find("/uiholder/uihidel2").GetComponent<TextMesh>().color = Color.white;
			foreach(Transform child in GameObject.Find ("/levelholder/level2").transform) {
				child.GetComponent<tk2dSprite>().color = new Color(255,255,255,1); 
			}			
		}
	} 

	/// <summary>
	/// Sets the current footprint. It copies the pooled collider's shape onto the stamp's collider
	/// and gives the shadow the matching tile outline. The scale is forced to 1 while the collider
	/// is placed and restored afterwards.
	/// </summary>
	public void stampcollider(string colliderid) {
		
		float oldscale = stamp.transform.localScale.x;
		stamp.transform.localScale = new Vector3(1,1,1);
        currentcid = colliderid;
		switch (colliderid) {
			case "building2x4":       
                    xoffset = 8;
            break;
		}
        stamp.GetComponent<ScriptLevelEditItem>().colliderid = colliderid;
        // /colliderpool must hold a colliderbox object for every collider id used.
        BoxCollider2D tmpbox = GameObject.Find("/colliderpool/colliderbox" + colliderid).GetComponent<BoxCollider2D>();
        primebox.transform.position = tmpbox.transform.position + stamp.transform.position;
        primebox.transform.rotation = tmpbox.transform.rotation;
        primebox.size = tmpbox.size;


        // "fatbuilding2x4" and "building2x4" both reduce to "2x4", so the shadow becomes
        // "tile_2x4". 6x1 uses the 1x4 outline. Any exception from SetSprite is caught and logged.
        if (colliderid.IndexOf("fatbuilding") > -1) { colliderid = colliderid.Replace("fatbuilding",string.Empty); }
		if (colliderid.IndexOf("building") > -1) { colliderid = colliderid.Replace("building",string.Empty); }
		if (colliderid == "6x1") { colliderid = "1x4"; }
		try {
			shadow.GetComponent<tk2dSprite>().SetSprite("tile_"+colliderid);
		} catch {
			Debug.Log("collid not assigned to shadow "+colliderid);
		}
		
		stamp.transform.localScale = new Vector3(oldscale,1,1);
	}
	
    /// <summary>
    /// Shows the message for 240 frames. Update counts savedelay down.
    /// </summary>
    public void showerror(string errtxt) {
		savedto.SetActive(true);
		savedto.GetComponent<TextMesh>().text = errtxt;
		savedelay = 240;
	}
	
	/// <summary>
	/// Reads a level text and rebuilds the map from it. If reading fails, it shows "fnf" and an
	/// empty map. Text before the first "{" is the background code. Each record after it is
	/// {layer,id,posx,posy,colid}. Layer "x" writes a tile directly, and any other layer is placed
	/// through manualstamp. Values must not contain ',' '{' or '}'. Every batcher is rebuilt at the
	/// end.
	/// </summary>
	public void loadlevel(string tpath) {

        string text;
        string phase = "firstrun";


        try {
			StreamReader sr = new StreamReader(tpath);
		    text = sr.ReadToEnd();
		    sr.Close();
		} catch {
			
			savedto.SetActive(true);
			savedto.GetComponent<TextMesh>().text = "fnf " + tpath;
			savedelay = 240;
			
			buildtilemap();
            return;
		}


	   	string tlayer = string.Empty;
		string tid = string.Empty;
		string tposx = string.Empty;
		string tposy = string.Empty;
		string tcolliderid = string.Empty;
        string character = string.Empty;

        foreach (char c in text) {
            character = c + string.Empty;
            if (character != "," && character != "{" && character != "}") {
                switch (phase) {
                // Each character of the background code is appended, and the map is rebuilt with
                // that code's ground id.
                case "firstrun":
                    tlayer += (c);
                    bgid = getbgidfromcode(tlayer);
                    bgcolor = tlayer;
                    buildtilemap();
                    Debug.Log("bg set with id: "+bgid+" code: "+tlayer);
                    break;			
                case "layer":
                    // The layer field keeps only its last character, so layer codes are one
                    // character long.
                    tlayer = character;
                    break;
                case "id":
                    tid += (c);
                    break;
                case "posx":
                    tposx += (c);
                    break;
                case "posy":
                    tposy += (c);
                    break;
                case "colid":
                    tcolliderid += (c);
                    break;
                }
            }
            switch (character) {
                case "{":
                    phase = "layer";
                    tlayer = string.Empty;
                break;
                case ",":
                    switch (phase) {
                    case "layer":
                        phase = "id";
                        tid = string.Empty;
                        break;
                    case "id":
                        phase = "posx";
                        tposx = string.Empty;
                        break;
                    case "posx":
                        phase = "posy";
                        tposy = string.Empty;
                        break;
                    case "posy":
                        phase = "colid";
                        tcolliderid = string.Empty;
                        break;
                    }
                break;
                case "}":
                        // Tile record: id is the quad, posx the sprite index, posy the sprite id
                        // and colid the mirror. "{x,3,161,57,-1}" sets sprite 161 of quad 3 to id
                        // 57, mirrored.
                        if (tlayer == "x") {
                            batchers[int.Parse(tid)].batchedSprites[int.Parse(tposx)].spriteId = int.Parse(tposy);
                            batchers[int.Parse(tid)].batchedSprites[int.Parse(tposx)].baseScale = new Vector3(int.Parse(tcolliderid),1,1);
                        } else {
                            manualstamp(int.Parse(tlayer),tid,float.Parse(tposx),float.Parse(tposy),tcolliderid);
                        }

                    // Any text between "}" and the next "{" is ignored.
                    phase = "idle";
                break;
            }
        }
        
		foreach(tk2dStaticSpriteBatcher sbatch in batchers) { 
			sbatch.Build();
		}
				
		stamp.GetComponent<ScriptLevelEditItem>().truemain = true;
        Cursor.visible = true;
		// No collection is active until a stamp is picked.
		stampspritecollection = -1;
		filename = tpath;
		stamp.transform.localScale = Vector3.one;
        Debug.Log("fully loaded");
    }
	
	void savelevelxml(string tpath) {
	}

    /// <summary>
    /// Switches the ground to another background code. Each tile holding the old ground id takes
    /// the new one, or, while pendingload is set, every tile does. It records the old code for undo
    /// unless undorestore asked to skip that.
    /// </summary>
    public void setbg(string bgcode) {
        if (bgcode == bgcolor) { 
            return;
        }

        int oldbgid = 0; 
        int newbgid = 0;

        switch (bgcolor) {
            case "1": oldbgid = 3; break;
            case "2": oldbgid = 1; break;
            case "3": oldbgid = 0; break;
            case "4": oldbgid = 2; break;
            case "5": oldbgid = 12; break;
            case "6": oldbgid = 309; break;
        }
        switch (bgcode) {
            case "1": newbgid = 3; break;
            case "2": newbgid = 1; break;
            case "3": newbgid = 0; break;
            case "4": newbgid = 2; break;
            case "5": newbgid = 12; break;
            case "6": newbgid = 309; break;
        }
        
        int p = 0;
        for (p=0;p<batchers.Length;p++) {
			foreach (tk2dBatchedSprite child in batchers[p].batchedSprites) {
                if (child.spriteId == oldbgid) {
                    child.spriteId = newbgid;
                }
                if (pendingload != string.Empty) {
                    child.spriteId = newbgid;
                }
            }
            batchers[p].Build();
        }
        
        if (!bgundoexempt) {
		    undolevel(true,bgcolor,string.Empty,0,new Vector2(0,0),string.Empty,string.Empty,0);        
        } else {
            bgundoexempt = false;
        }
        
        bgid = newbgid;
        bgcolor = bgcode;

    }

    /// <summary>
    /// Maps a background code to its ground sprite id. Unknown codes give 2, the same id as code
    /// "4".
    /// </summary>
    int getbgidfromcode(string bgcode) {
        int tmp = 2;
        switch (bgcode) {
            case "1": tmp = 3; break;
            case "2": tmp = 1; break;
            case "3": tmp = 0; break;
            case "4": tmp = 2; break;
            case "5": tmp = 12; break;
            case "6": tmp = 309; break;
        }
        return tmp;
    } 

	/// <summary>
	/// Writes the level in loadlevel's format. First the background code, then one "x" record for
	/// each tile that is not ground, then one record for each object under level1 to level3. The
	/// zoom is set to 1 while writing and restored afterwards. hasborder records whether any tile
	/// holds id 218 or 219.
	/// </summary>
	public void savelevel(string tpath) {
		hasborder = false;
		float oldzoom = zoom;
			int loop2 = 0;
			int c = 0;
			zoomlevel(1);
			string line = string.Empty;
			string scalex = string.Empty;
			
			// The file is deleted first and then written from scratch.
			File.Delete(tpath);
			StreamWriter writer = new StreamWriter(tpath);
			writer.Write(bgcolor);
			for (loop2=0;loop2<25;loop2++) {
				c=0;
				for (c=0;c<batchers[0].batchedSprites.Length;c++) {
					
					if (batchers[loop2].batchedSprites[c].spriteId != bgid) {
						if (batchers[loop2].batchedSprites[c].baseScale.x < 1) {
							scalex = "-1";
						} else {
							scalex = "1";
						}
                        // Example tile record: "{x,3,161,57,-1}" means quad 3, sprite 161, id 57,
                        // mirrored.
                        line = "{x,"+loop2+","+c+","+batchers[loop2].batchedSprites[c].spriteId+","+scalex+"}";
                        if (batchers[loop2].batchedSprites[c].spriteId == 218 || batchers[loop2].batchedSprites[c].spriteId == 219) { 
                            hasborder = true;
                        }
                        writer.Write(line);
					}
				}
			}
            
            foreach (Transform childr in GameObject.Find("/levelholder/level1").transform) {                
				scalex = "01";
				Vector3 tempscale = childr.transform.localScale;
				if (tempscale.x < 1) {
					scalex = "-1";
				}
                // The object's mirror flag is appended straight onto its collider id, e.g.
                // "building2x401". manualstamp reads it back from the last two characters.
                line = "{1,"+childr.GetComponent<tk2dSprite>().CurrentSprite.name+"," + childr.transform.position.x + "," +childr.transform.position.y + "," + childr.GetComponent<ScriptLevelEditItem>().colliderid + scalex +"}";    
                writer.Write(line);
            }
            foreach (Transform childr in GameObject.Find("/levelholder/level2").transform) {
				scalex = "01";
				Vector3 tempscale = childr.transform.localScale;
				if (tempscale.x < 1) {
					scalex = "-1";
				}
                line = "{2,"+childr.GetComponent<tk2dSprite>().CurrentSprite.name+"," + childr.transform.position.x + "," +childr.transform.position.y + "," + childr.GetComponent<ScriptLevelEditItem>().colliderid + scalex +"}";                             
                writer.Write(line);
            }
            foreach (Transform childr in GameObject.Find("/levelholder/level3").transform) {
				scalex = "01";
				Vector3 tempscale = childr.transform.localScale;
				if (tempscale.x < 1) {
					scalex = "-1";
				}
                line = "{3,"+childr.GetComponent<tk2dSprite>().CurrentSprite.name+"," + childr.transform.position.x + "," +childr.transform.position.y + "," + childr.GetComponent<ScriptLevelEditItem>().colliderid + scalex +"}";                             
                writer.Write(line);
            }
            holdingb0 = false;
            
            writer.Close();
            writer.Dispose();
            
			filename = tpath;
			zoomlevel(oldzoom);
			savedto.SetActive(true);
			if (smallname != string.Empty) {
				savedto.GetComponent<TextMesh>().text = "saved to " + smallname;
			} else {
				savedto.GetComponent<TextMesh>().text = "saved to " + tpath;
			}
			savedelay = 240;
			Debug.Log ("save complete-"+tpath);
	}

    /// <summary>
    /// Stores one undo entry at undoloc. A background change stores the old code, an object entry
    /// stores the action for undo to perform ("add" recreates the object, "del" destroys it), and a
    /// "tiles" entry copies undotiles. colid gets the rounded mirror sign appended ("01" or "-1"),
    /// in the form manualstamp expects.
    /// </summary>
    public void undolevel(bool bgchange, string bg, string adddel, int layer, Vector2 loc, string id, string colid, float scalex) {
        scalex = Mathf.Round(scalex);
        string shortscalex = "01";
        Debug.Log("undo "+adddel+" "+id);
        int t1 = 0;
        if (scalex < 0) {
            shortscalex = "-1";
        }
        if (bgchange) {
            undolist[undoloc].bgchange = true;
            undolist[undoloc].bg = bg;
        } else if (bg == "0" || bg == string.Empty) {
            undolist[undoloc].bgchange = false;
            undolist[undoloc].bg = bg;
            undolist[undoloc].adddel = adddel;
            undolist[undoloc].layer = layer;
            undolist[undoloc].loc = loc;
            undolist[undoloc].id = id; 
            undolist[undoloc].colid = colid+shortscalex;
        } else if (bg == "tiles") {
            undolist[undoloc].bgchange = false;
            undolist[undoloc].bg= bg;
            undolist[undoloc].adddel = adddel;
            undolist[undoloc].tilescalex = new List<int>();
            undolist[undoloc].tileloc = new List<Vector2>();
            undolist[undoloc].tileid = new List<int>();
            for (t1=0;t1<undotiles.Count;t1++) {
                undolist[undoloc].tilescalex.Add(undotiles[t1].scalex);
                undolist[undoloc].tileloc.Add(undotiles[t1].loc);
                undolist[undoloc].tileid.Add(undotiles[t1].spriteid);
            }
        }
		
		// When all 100 slots are used, every entry shifts down one and the oldest is dropped.
		// Writing slot 99 moves undoloc to 100, the shift copies slots 1 to 99 into 0 to 98, and
		// undoloc goes back to 99, so the next entry overwrites slot 99.
		undoloc++;		
		if (undoloc >= maxundos) {
			undoloc--;
            for (t1=0;t1<maxundos-1;t1++) {
                undolist[t1].bgchange = undolist[t1+1].bgchange;
                undolist[t1].bg = undolist[t1+1].bg;
                undolist[t1].adddel = undolist[t1+1].adddel;
                undolist[t1].layer = undolist[t1+1].layer;
                undolist[t1].loc = undolist[t1+1].loc;
                undolist[t1].id = undolist[t1+1].id;
                undolist[t1].colid = undolist[t1+1].colid;
                undolist[t1].tileid = undolist[t1+1].tileid;
                undolist[t1].tileloc = undolist[t1+1].tileloc;
                undolist[t1].tilescalex = undolist[t1+1].tilescalex;
			}
		} 
		Debug.Log ("added undoloc: " + undoloc);
		
	}

    /// <summary>
    /// Moves undoloc by dir and replays that entry. Z passes -1. After one record undoloc is 1, a Z
    /// replays slot 0, and a second Z clamps at 0 and returns without replaying.
    /// </summary>
    public void undorestore(int dir) {
        undoloc += dir;
        if (undoloc < 0) {
            undoloc = 0;
            return;
        } else if (undoloc > undolist.Count-1) {
                undoloc = undolist.Count -1 ;
                return;
        }
        int t1,quad,spriteindex,tilescalex,tileid;
        t1 = quad = spriteindex = tilescalex = tileid = 0;
        // bgundoexempt stops setbg from recording this restore as a new entry.
        if (undolist[undoloc].bgchange) {
            bgundoexempt = true;
            setbg(undolist[undoloc].bg);
        } else if (undolist[undoloc].bg == "0" || undolist[undoloc].bg == string.Empty) {
	            // Object entries are replayed either by re-placing with manualstamp or by
	            // destroying the first object on that layer at exactly the stored position.
	            if (undolist[undoloc].adddel == "add") {
					manualstamp(undolist[undoloc].layer,undolist[undoloc].id,undolist[undoloc].loc.x,undolist[undoloc].loc.y,undolist[undoloc].colid);
	            } else {
					foreach (Transform childr in GameObject.Find ("/levelholder/level"+undolist[undoloc].layer).transform) {
						if (childr.transform.position.x == undolist[undoloc].loc.x) { 
							if (childr.transform.position.y == undolist[undoloc].loc.y) {
								Destroy(childr.gameObject);
								break;
							}
						}
					}	
				}
        } else if (undolist[undoloc].bg == "tiles" && undolist[undoloc].adddel == "add") {
            for (t1=0;t1<undolist[undoloc].tilescalex.Count;t1++) {
                quad = Mathf.RoundToInt(undolist[undoloc].tileloc[t1].x);
                spriteindex = Mathf.RoundToInt(undolist[undoloc].tileloc[t1].y);
                tilescalex = undolist[undoloc].tilescalex[t1];
                tileid = undolist[undoloc].tileid[t1];
                batchers[quad].batchedSprites[spriteindex].baseScale = new Vector3(tilescalex,1,1);
                batchers[quad].batchedSprites[spriteindex].spriteId = tileid;
                quadupdates[quad] = true;
            }
        }
        Debug.Log ("restored undoloc: " + undoloc);
	}
		
	/// <summary>
	/// Changes the camera zoom. The previous zoom's camera offset is undone, the new one is
	/// applied, ZoomFactor is set, uiholder is scaled by the inverse, and snapping is paused for 4
	/// frames. Going from 1 to 2 moves the camera (+240,+170) and scales the UI by 0.5; going from
	/// 2 back to 1 subtracts the same amount. A zoom of 0 is treated as 0.5.
	/// </summary>
	public void zoomlevel(float newzoom) {
        if (newzoom == 0) { newzoom = .5f; }
        if (newzoom == zoom ) {
            return;
        }
        Debug.Log("zoomlvl "+newzoom);
		int xmove = 0;
		int ymove = 0;		
		if (zoom == .5f) {
			xmove = 480;
			ymove = 340;
		} else if (zoom == 2) {
			xmove = -240;
			ymove = -170;
		} else if (zoom == 4) {
			xmove = -400;
			ymove = -220;
		} 

		cam.ZoomFactor = 1;
		levelholder.position = new Vector3(levelholder.position.x + xmove, levelholder.position.y + ymove, levelholder.position.z);

		GameObject.Find("/uiholder/uix0").GetComponent<TextMesh>().color = Color.white;
		GameObject.Find("/uiholder/uix1").GetComponent<TextMesh>().color = Color.white;
		GameObject.Find("/uiholder/uix2").GetComponent<TextMesh>().color = Color.white;
		GameObject.Find("/uiholder/uix4").GetComponent<TextMesh>().color = Color.white;

		if (newzoom == .5f) {
			xmove = -480;
			ymove = -340;
			GameObject.Find("/uiholder/uix0").GetComponent<TextMesh>().color = Color.red;

		} else if (newzoom == 1) {
			xmove = 0;
			ymove = 0;
			GameObject.Find("/uiholder/uix1").GetComponent<TextMesh>().color = Color.red;
		} else if (newzoom == 2) {
			xmove = 240;
			ymove = 170;
			GameObject.Find("/uiholder/uix2").GetComponent<TextMesh>().color = Color.red;

		} else if (newzoom == 4) {
			xmove = 400;
			ymove = 220;
			GameObject.Find("/uiholder/uix4").GetComponent<TextMesh>().color = Color.red;

		}  
		
		
		// The UI scale is the inverse of the zoom: 0.5 gives 2, 2 gives 0.5 and 4 gives 0.25.
		float zoomfactor = 1;
		if (newzoom == 2) {
			zoomfactor = .5f;
		}
		if (newzoom == 4) {
			zoomfactor = .25f;
		}
		if (newzoom == .5f) {
			zoomfactor = 2;
		}	
		zoomtimer = 4;
		cam.ZoomFactor = newzoom;
		
		levelholder.position = new Vector3(levelholder.position.x + xmove, levelholder.position.y + ymove, levelholder.position.z);
		
		uiholder.transform.localScale = new Vector3(zoomfactor,zoomfactor,1);

		tooltiptransform.localScale = new Vector3(newzoom,newzoom,1);
        zoom = newzoom;
	} 
    /// <summary>
    /// Shows another palette group for the current layer, by offset or by number when absolute. The
    /// old group moves to the hidden slot at x+500/zoom and the new one to the visible slot at
    /// x+250/zoom. Nothing changes if the target group does not exist. Clickable items and the
    /// layer-2 category labels are refreshed after.
    /// </summary>
    public void swapgroup(int tdir, bool absolute = false) {
		if (GameObject.Find("/uiholder/uilayer2").GetComponent<TextMesh>().color == Color.red) {
			if (layer == 1) {
				stampon = false;
				stampcolorswap(null);
			}
			layer = 2;
		}
		// A relative move never goes below group 1.
		if (tdir < 0 && layergroup == 1) { return; }
		if (!absolute) {
			if (GameObject.Find("/uiholder/uilayer"+layer+"holder/group"+(layergroup+tdir)) == null) { return; }
		} else {
			if (GameObject.Find("/uiholder/uilayer"+layer+"holder/group"+tdir) == null) { return; }
		}
		Transform newgroup;
		if (!absolute) {
			newgroup = GameObject.Find("/uiholder/uilayer"+layer+"holder/group"+(layergroup+tdir)).transform;
		} else {
			newgroup = GameObject.Find("/uiholder/uilayer"+layer+"holder/group"+tdir).transform;
		}
		Transform oldgroup = GameObject.Find("/uiholder/uilayer"+layer+"holder/group"+layergroup).transform;
		
		if (newgroup != null) {
            oldgroup.position = new Vector3(levelholder.position.x + 500/zoom,levelholder.position.y,-9);
			newgroup.position = new Vector3(levelholder.position.x + 250/zoom,levelholder.position.y,-9);			
			if (!absolute) {
				layergroup += tdir;
			} else {
				layergroup = tdir;
			}
		}
        if (layer == 2) {
            resetl2cats();
        }
		if (laststampclicked != null) {
			highlight.position = new Vector3(laststampclicked.transform.position.x,laststampclicked.transform.position.y,-8.5f);
		}
		clickableactivation();
	}

    /// <summary>
    /// Marks the label of the shown layer-2 group red, mapping layergroup 1 to 21 onto the labels
    /// in the order listed, and turns every other label white.
    /// </summary>
    void resetl2cats() {        
        GameObject.Find("/uiholder/l2subgroups/uiroads").GetComponent<TextMesh>().color = Color.white;
        GameObject.Find("/uiholder/l2subgroups/uicommerce").GetComponent<TextMesh>().color = Color.white;
        GameObject.Find("/uiholder/l2subgroups/uiindustrial").GetComponent<TextMesh>().color = Color.white;
        GameObject.Find("/uiholder/l2subgroups/uitowers").GetComponent<TextMesh>().color = Color.white;
        GameObject.Find("/uiholder/l2subgroups/uiservices").GetComponent<TextMesh>().color = Color.white;
        GameObject.Find("/uiholder/l2subgroups/uiterrain").GetComponent<TextMesh>().color = Color.white;
        GameObject.Find("/uiholder/l2subgroups/uifarm").GetComponent<TextMesh>().color = Color.white;
        GameObject.Find("/uiholder/l2subgroups/uihouses").GetComponent<TextMesh>().color = Color.white;
        GameObject.Find("/uiholder/l2subgroups/uivehicles").GetComponent<TextMesh>().color = Color.white;
        GameObject.Find("/uiholder/l2subgroups/uiairport").GetComponent<TextMesh>().color = Color.white;
        GameObject.Find("/uiholder/l2subgroups/uimilitary").GetComponent<TextMesh>().color = Color.white;
        GameObject.Find("/uiholder/l2subgroups/uiport").GetComponent<TextMesh>().color = Color.white;
        GameObject.Find("/uiholder/l2subgroups/uinature").GetComponent<TextMesh>().color = Color.white;
        GameObject.Find("/uiholder/l2subgroups/uiegypt").GetComponent<TextMesh>().color = Color.white;
        GameObject.Find("/uiholder/l2subgroups/uilondon").GetComponent<TextMesh>().color = Color.white;
        GameObject.Find("/uiholder/l2subgroups/uinewyork").GetComponent<TextMesh>().color = Color.white;
        GameObject.Find("/uiholder/l2subgroups/uiparis").GetComponent<TextMesh>().color = Color.white;
        GameObject.Find("/uiholder/l2subgroups/uibumpers").GetComponent<TextMesh>().color = Color.white;
        GameObject.Find("/uiholder/l2subgroups/uirailroad").GetComponent<TextMesh>().color = Color.white;
        GameObject.Find("/uiholder/l2subgroups/uiwashington").GetComponent<TextMesh>().color = Color.white;
        GameObject.Find("/uiholder/l2subgroups/uisydney").GetComponent<TextMesh>().color = Color.white;
        switch (layergroup) {
            case 1:
                GameObject.Find("/uiholder/l2subgroups/uiroads").GetComponent<TextMesh>().color = Color.red;
            break;
            case 2:
                GameObject.Find("/uiholder/l2subgroups/uicommerce").GetComponent<TextMesh>().color = Color.red;
            break;
            case 3:
                GameObject.Find("/uiholder/l2subgroups/uiindustrial").GetComponent<TextMesh>().color = Color.red;
            break;
            case 4:
                GameObject.Find("/uiholder/l2subgroups/uitowers").GetComponent<TextMesh>().color = Color.red;
            break;
            case 5:
                GameObject.Find("/uiholder/l2subgroups/uiservices").GetComponent<TextMesh>().color = Color.red;
            break;
            case 6:
                GameObject.Find("/uiholder/l2subgroups/uiterrain").GetComponent<TextMesh>().color = Color.red;
            break;
            case 7:
                GameObject.Find("/uiholder/l2subgroups/uifarm").GetComponent<TextMesh>().color = Color.red;
            break;
            case 8:
                GameObject.Find("/uiholder/l2subgroups/uihouses").GetComponent<TextMesh>().color = Color.red;
            break;
            case 9:
                GameObject.Find("/uiholder/l2subgroups/uivehicles").GetComponent<TextMesh>().color = Color.red;
            break;
            case 10:
                GameObject.Find("/uiholder/l2subgroups/uiairport").GetComponent<TextMesh>().color = Color.red;
            break;
            case 11:
                GameObject.Find("/uiholder/l2subgroups/uimilitary").GetComponent<TextMesh>().color = Color.red;
            break;
            case 12:
                GameObject.Find("/uiholder/l2subgroups/uiport").GetComponent<TextMesh>().color = Color.red;
            break;
            case 13:
                GameObject.Find("/uiholder/l2subgroups/uinature").GetComponent<TextMesh>().color = Color.red;
            break;
            case 14:
                GameObject.Find("/uiholder/l2subgroups/uiegypt").GetComponent<TextMesh>().color = Color.red;
            break;
            case 15:
                GameObject.Find("/uiholder/l2subgroups/uilondon").GetComponent<TextMesh>().color = Color.red;
            break;
            case 16:
                GameObject.Find("/uiholder/l2subgroups/uinewyork").GetComponent<TextMesh>().color = Color.red;
            break;
            case 17:
                GameObject.Find("/uiholder/l2subgroups/uiparis").GetComponent<TextMesh>().color = Color.red;
            break;
            case 18:
                GameObject.Find("/uiholder/l2subgroups/uibumpers").GetComponent<TextMesh>().color = Color.red;
            break;
            case 19:
                GameObject.Find("/uiholder/l2subgroups/uirailroad").GetComponent<TextMesh>().color = Color.red;
            break;
            case 20:
                GameObject.Find("/uiholder/l2subgroups/uiwashington").GetComponent<TextMesh>().color = Color.red;
            break;
            case 21:
                GameObject.Find("/uiholder/l2subgroups/uisydney").GetComponent<TextMesh>().color = Color.red;
            break;
        }
    }

	/// <summary>
	/// Puts group 1 of the active layer in the visible slot and every other group of layers 0 to 3
	/// in the hidden slot. It also hides the layer-2 category labels, clears the highlight and
	/// refreshes the clickable items.
	/// </summary>
	public void resetgroups() {		
		GameObject group;
		int loop = 0;
		int loop2 = 0;
		for (loop2=0;loop2<=3;loop2++) {
			group = GameObject.Find("/uiholder/uilayer"+loop2+"holder/group1");
			if (loop2 != layer) {
				if (group != null) {
					group.transform.position = new Vector3(levelholder.position.x + 500/zoom,levelholder.position.y,-9);
				}
			} else {
				if (group != null) {
					group.transform.position = new Vector3(levelholder.position.x + 250/zoom,levelholder.position.y,-9);
				}
			}
			for (loop=2;loop<22;loop++) {              
				group = GameObject.Find("/uiholder/uilayer"+loop2+"holder/group"+loop);
				if (group != null) {                    
					group.transform.position = new Vector3(levelholder.position.x + 500/zoom,levelholder.position.y,-9);
				}
			}
		}
		l2subgroups.SetActive(false);
		stampcolorswap(null);
		clickableactivation();
	}

	/// <summary>
	/// Moves the highlight box over the palette item that was picked, sizing it from the item's
	/// BoxCollider2D. Some items get a fixed x offset. null hides the highlight.
	/// </summary>
	public void stampcolorswap(GameObject newitem) {
		if (newitem != null) {
			float viewyzoom = 0;
			Debug.Log(newitem.name + " " + newitem.GetComponent<BoxCollider2D>().offset.x);
			if (newitem.name.IndexOf("layer2eraser") >= 0) {
				viewyzoom = 34/zoom;
			}
			if (newitem.name.IndexOf("capitolstairs") >= 0) {
				newitem.GetComponent<BoxCollider2D>().offset = new Vector2(-10,0);
			}
            highlight.gameObject.GetComponent<MeshRenderer>().enabled = true;
			laststampclicked = newitem;
			float lenoffset = newitem.GetComponent<BoxCollider2D>().size.y;
			float wideoffset = newitem.GetComponent<BoxCollider2D>().size.x;
			float offx = newitem.GetComponent<BoxCollider2D>().offset.x/zoom;
			if (newitem.name.IndexOf("harborbridge") >= 0) {
				offx = -20/zoom;
			} 
			if (newitem.name.IndexOf("harborbridgeroad2") >= 0) {
				offx = -30/zoom;
			} 
			if (newitem.name.IndexOf("highwaybridgesuspended") >= 0) {
				offx = -5/zoom;
			} 
            if (newitem.name.IndexOf("6x18storage") >= 0) {
				offx = -10/zoom;
			} 
			if (newitem.name.IndexOf("ny30rock") >= 0) {
				offx = -5/zoom;
			} 
            if (newitem.name.IndexOf("libertyislanddock") >= 0) {
				offx = -8/zoom;
			} 
            if (newitem.name.IndexOf("parishouse8") >= 0) {
				offx = -8/zoom;
			} 
            if (newitem.name.IndexOf("parishouse9") >= 0) {
				offx = -8/zoom;
			} 
            if (newitem.name.IndexOf("parisnotredame") >= 0) {
				offx = -2/zoom;
			} 
			if (newitem.name.IndexOf("washingtoncapitol") >= 0) {
				offx = -15/zoom;
			} 
            // "operahousebase" is tested before "operahouse" because the second name occurs inside
            // the first. "harborbridgeroad2" is tested after "harborbridge" so that it overrides
            // it.
            if (newitem.name.IndexOf("operahousebase") >= 0) {
                offx = (20)/zoom;
			} else if (newitem.name.IndexOf("operahouse") >= 0) {
                offx = (20)/zoom;
                offx = (18)/zoom;
                viewyzoom = -10/zoom;
			}
            Debug.Log(newitem.name + " " + offx);
            highlight.position = new Vector3(laststampclicked.transform.position.x+offx, laststampclicked.transform.position.y-viewyzoom, -8.5f);
			// The highlight scale is the collider size over 4 times the item's scale, so a 40 by
			// 20 collider at scale 1 gives (10,5).
			lenoffset = (lenoffset/4)*newitem.transform.localScale.y;
			wideoffset = (wideoffset/4)*newitem.transform.localScale.x;
			highlight.localScale = new Vector3(wideoffset-0,lenoffset-0,1);
		} else if (laststampclicked != null) {
			highlight.gameObject.GetComponent<MeshRenderer>().enabled = false;
		}
	}

	/// <summary>
	/// Turns off the collider and ScriptColliderPass on each placed object's first child. Objects
	/// on levels 1 and 3 are also deactivated, while level-2 objects stay visible.
	/// </summary>
	public void deactivatealllayers() {
        foreach(Transform childr in GameObject.Find ("/levelholder/level1").transform) {
            childr.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
            childr.transform.GetChild(0).GetComponent<ScriptColliderPass>().enabled = false;
            childr.gameObject.SetActive(false);
        }
        foreach(Transform childr in GameObject.Find ("/levelholder/level2").transform) {
            childr.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
            childr.transform.GetChild(0).GetComponent<ScriptColliderPass>().enabled = false;
        }
        foreach(Transform childr in GameObject.Find ("/levelholder/level3").transform) {
            childr.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
            childr.transform.GetChild(0).GetComponent<ScriptColliderPass>().enabled = false;
            childr.gameObject.SetActive(false);
        }
	}
		
	
	/// <summary>
	/// Turns palette items on or off according to whether their group sits in the visible area.
	/// Layer 0 checks groups 1 to 12, and layers 1 and 2 check groups 1 to 19, each stopping at the
	/// first missing group number. Layer 2 items that lack either component are still shown or
	/// hidden. Layer 3 switches all its items at once based on the holder's x.
	/// </summary>
	public void clickableactivation () {
        GameObject holder;
        for (int groupid=1;groupid<13;groupid++) {
            GameObject bucket = GameObject.Find("/uiholder/uilayer0holder/group"+groupid);
            if (bucket == null) { 
                break; 
            } else {
                foreach(Transform childr in bucket.transform) {
                    if (bucket.transform.localPosition.x < 250) {
                        childr.GetComponent<BoxCollider2D>().enabled = true;
                        childr.GetComponent<ScriptLevelEditClickable>().enabled = true;
                        childr.gameObject.SetActive(true);
                    } else {
                        childr.GetComponent<BoxCollider2D>().enabled = false;
                        childr.GetComponent<ScriptLevelEditClickable>().enabled = false;
                        childr.gameObject.SetActive(false);
                    }
                }
            }
		}

        holder = GameObject.Find ("/uiholder/uilayer1holder/");
        for (int groupid=1;groupid<20;groupid++) {
            GameObject bucket = GameObject.Find("/uiholder/uilayer1holder/group"+groupid);
            if (bucket == null) { 
                break; 
            } else {
                foreach(Transform childr in bucket.transform) {
                    if (bucket.transform.localPosition.x < 250 && bucket.transform.localPosition.x + holder.transform.localPosition.x < 500) {
                        childr.GetComponent<BoxCollider2D>().enabled = true;
                        childr.GetComponent<ScriptLevelEditClickable>().enabled = true;
                        childr.gameObject.SetActive(true);
                    } else {
                        childr.GetComponent<BoxCollider2D>().enabled = false;
                        childr.GetComponent<ScriptLevelEditClickable>().enabled = false;
                        childr.gameObject.SetActive(false);
                    }
                }
            }
		}

        holder = GameObject.Find ("/uiholder/uilayer2holder/");
        for (int groupid=1;groupid<20;groupid++) {
            GameObject bucket = GameObject.Find("/uiholder/uilayer2holder/group"+groupid);
            if (bucket == null) { 
                break; 
            } else {
                foreach(Transform childr in bucket.transform) {
                    if (bucket.transform.localPosition.x < 250 && bucket.transform.localPosition.x + holder.transform.localPosition.x < 500) {
                        try {
                            childr.GetComponent<BoxCollider2D>().enabled = true;
                            childr.GetComponent<ScriptLevelEditClickable>().enabled = true;
                        } catch {}
                        childr.gameObject.SetActive(true);

                    } else {
                        try {
                            childr.GetComponent<BoxCollider2D>().enabled = false;
                            childr.GetComponent<ScriptLevelEditClickable>().enabled = false;
                        } catch {}
                        childr.gameObject.SetActive(false);

                    }
                }
            }
        }
        holder = GameObject.Find ("/uiholder/uilayer3holder/");
        foreach(Transform childr in holder.transform) {
            if (holder.transform.localPosition.x >= 500) {
                childr.GetComponent<BoxCollider2D>().enabled = false;
                childr.GetComponent<ScriptLevelEditClickable>().enabled = false;                
            } else {
                childr.GetComponent<BoxCollider2D>().enabled = true;
                childr.GetComponent<ScriptLevelEditClickable>().enabled = true;
            }
        }
	}

	/// <summary>
	/// Leaves only the chosen layer's objects clickable through the collider and ScriptColliderPass
	/// on their first child. Layer 0 leaves none enabled. Layer 2 also shows its category labels
	/// and jumps to group 1.
	/// </summary>
	public void activatelayer(int lnum) {
		if (lnum != 1) {
            foreach(Transform childr in GameObject.Find ("/levelholder/level1").transform) {
                childr.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
                childr.transform.GetChild(0).GetComponent<ScriptColliderPass>().enabled = false;
            }
		}
		
		if (lnum != 2) {
            foreach(Transform childr in GameObject.Find ("/levelholder/level2").transform) {
                childr.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
                childr.transform.GetChild(0).GetComponent<ScriptColliderPass>().enabled = false;
            }
		}
		if (lnum != 3) {
            foreach(Transform childr in GameObject.Find ("/levelholder/level3").transform) {
                childr.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
                childr.transform.GetChild(0).GetComponent<ScriptColliderPass>().enabled = false;
            }
		}
		if (lnum != 0) {
            foreach(Transform childr in GameObject.Find ("/levelholder/level"+lnum).transform) {
                childr.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
                childr.transform.GetChild(0).GetComponent<ScriptColliderPass>().enabled = true;
            }
		}
		if (lnum == 2) {
			l2subgroups.SetActive(true);
			swapgroup(1,true);		
		}
	}

	/// <summary>
	/// Parses "RRGGBB" into an opaque colour, so "FF8000" gives (255,128,0,255). The string needs
	/// at least six hex characters and no leading '#'.
	/// </summary>
	Color HexToColor(string hex)
	{
		hex = hex.ToUpper();
		byte br = byte.Parse(hex.Substring(0,2), System.Globalization.NumberStyles.HexNumber);
		byte bg = byte.Parse(hex.Substring(2,2), System.Globalization.NumberStyles.HexNumber);
		byte bb = byte.Parse(hex.Substring(4,2), System.Globalization.NumberStyles.HexNumber);
		return new Color32(br,bg,bb,255);
	}	
	
	/// <summary>
	/// Creates 25 new batchers on a 5 by 5 grid of 1280 by 720 quads, filling each with ground
	/// tiles on the diamond lattice. Rows are 4 units apart. Rows at multiples of 8 start at x 8,
	/// and the others start at 16, with 80 tiles per row. Tile index = row*80 + column, so (24,8)
	/// is index 161.
	/// </summary>
	void buildtilemap() {
		int spriteloop = 0;
		int lenpoint = 0;
		int xloc = 8; 
		int yloc = 1280;
		int xmax = 1280;
		int ymax = 720;
		batchers = new tk2dStaticSpriteBatcher[25];
		for (lenpoint=0;lenpoint<25;lenpoint++){
			spriteloop = 0;
			xloc = 8;
			yloc = 0;
			GameObject newquad;
			tk2dBatchedSprite newsprite;
			int newposx = 0;
			int newposy = 0;
			
			newquad = new GameObject();
			batchers[lenpoint]= newquad.AddComponent<tk2dStaticSpriteBatcher>();
			
			switch(lenpoint) {
				case 1:	case 6:	case 11: case 16: case 21: newposx = 1280; break;
				case 2:	case 7:	case 12: case 17: case 22: newposx = 2560; break;
				case 3:	case 8:	case 13: case 18: case 23: newposx = 3840; break;
				case 4:	case 9:	case 14: case 19: case 24: newposx = 5120; break;
			}
			
			switch(lenpoint) {
				case 5:	case 6:	case 7:	case 8:	case 9:  newposy = 720;    break;
				case 10: case 11: case 12: case 13: case 14: newposy = 1440; break;				
				case 15: case 16: case 17: case 18: case 19: newposy = 2160; break;				
				case 20: case 21: case 22: case 23: case 24: newposy = 2880; break;				
			}
			newquad.transform.position = new Vector3(newposx, newposy, 0);
			newquad.name = "tilequad0"+lenpoint;
			
			// 80 tiles by 180 rows gives 14400 tiles per quad.
			batchers[lenpoint].batchedSprites = new tk2dBatchedSprite[(xmax/16) * (ymax/4)];
			while (yloc < ymax) {
				while (xloc <= xmax) {
					newsprite = new tk2dBatchedSprite();
					spriteCollection = stamp.GetComponent<tk2dSprite>().Collection;
					newsprite.spriteCollection = spriteCollection;
					newsprite.spriteId = bgid;
					Vector3 newpos = Vector3.zero; 
					newpos = new Vector3(xloc,yloc);
					newsprite.relativeMatrix.SetTRS(newpos,Quaternion.identity,Vector3.one);
					batchers[lenpoint].batchedSprites[spriteloop] = newsprite;
					spriteloop++;
					xloc += 16;
				} 
				yloc += 4;
				if (yloc % 8 == 0) { 
                    xloc = 8; 
                } else { 
                    xloc = 16;
                }
			}
            // Tiles get no colliders. Tile edits go through findtileat instead.
            batchers[lenpoint].SetFlag(tk2dStaticSpriteBatcher.Flags.GenerateCollider, false);
            batchers[lenpoint].Build();

		}

	}
	/// <summary>
	/// Adds the points strictly between from and to, stepping (xinc,yinc). From (24,8) to (0,20)
	/// with step (-8,4), it adds (16,12) and (8,16). The walk stops after 1000 steps if to is never
	/// reached.
	/// </summary>
	void addrange(Vector2 from, Vector2 to, int xinc, int yinc) {
		int loop = 0;
		from = new Vector2(from.x + xinc, from.y + yinc);

		while (from != to) {
			selectedtiles.Add(from);
			from = new Vector2(from.x+xinc, from.y+yinc);
			loop ++;
			if (loop > 1000) {
				break;
			}
		}
	}
	
	/// <summary>
	/// Turns a lattice point into (column, row) in global tile terms, so (24,8) gives (1,2). Points
	/// off the lattice, and points with x = 0, give (-1,-1).
	/// </summary>
	Vector2 rowandcolumn(Vector2 approx) {
		Vector2 rowcolumn = new Vector2(-1,-1);
					if (approx.x % 16 != 0 && approx.y % 8 == 0) {
						rowcolumn = new Vector2((approx.x-8)/16,approx.y/4);
					} else if (approx.x % 16 == 0 && approx.y % 8 != 0 && approx.x > 0) {
						rowcolumn = new Vector2((approx.x/16)-1,approx.y/4);
					} 
		return rowcolumn;
	}
	
	/// <summary>
	/// Finds the quad and sprite index for a global (column, row) by locating the 80-column by
	/// 180-row block that contains it. Out-of-range input gives (-1,-1).
	/// </summary>
	Vector2 findtilebyrc(Vector2 rowcolumn) {
		int colnum = 0;
		int approxfinal = -1;
		int loop2 = 0;
		int foundqnum = -1;
		if (rowcolumn.x > -1) {
					for (colnum=1;colnum<6;colnum++) {
						for (loop2=1;loop2<6;loop2++) {
							if (rowcolumn.x < 80 * colnum && rowcolumn.x >= 80 * (colnum-1) && rowcolumn.y < 180 * loop2 && rowcolumn.y >= 180 * (loop2-1)) {
								foundqnum = (loop2-1) * 5 + (colnum-1);
								approxfinal = Mathf.FloorToInt(rowcolumn.x - (80*(colnum-1)));
								approxfinal += Mathf.FloorToInt((( rowcolumn.y - (180 * (loop2-1)) ) * 80));
							}
						}
					} 
		}
		return new Vector2(foundqnum,approxfinal);
	}

	/// <summary>
	/// Turns a world lattice point into (quad, sprite index), doing the work of rowandcolumn and
	/// then findtilebyrc. (24,8) gives (0,161), and (1288,0) gives (1,0). An x of -1 means off the
	/// lattice or off the map.
	/// </summary>
	Vector2 findtileat(Vector2 approx) {
		Vector2 rowcolumn = new Vector2(-1,-1);
		int colnum = 0;
		int approxfinal = -1;
		int loop2 = 0;
		int foundqnum = -1;
					if (approx.x % 16 != 0 && approx.y % 8 == 0) {
						rowcolumn = new Vector2((approx.x-8)/16,approx.y/4);
					} else if (approx.x % 16 == 0 && approx.y % 8 != 0 && approx.x > 0) {
						rowcolumn = new Vector2((approx.x/16)-1,approx.y/4);
					}
		if (rowcolumn.x > -1) {
					for (colnum=1;colnum<6;colnum++) {
						for (loop2=1;loop2<6;loop2++) {
							if (rowcolumn.x < 80 * colnum && rowcolumn.x >= 80 * (colnum-1) && rowcolumn.y < 180 * loop2 && rowcolumn.y >= 180 * (loop2-1)) {
								foundqnum = (loop2-1) * 5 + (colnum-1);
								approxfinal = Mathf.FloorToInt(rowcolumn.x - (80*(colnum-1)));
								approxfinal += Mathf.FloorToInt((( rowcolumn.y - (180 * (loop2-1)) ) * 80));
							}
						}
					} 
		}
		return new Vector2(foundqnum,approxfinal);
	}

	/// <summary>
	/// Shows one info page, either the given absolute page or one step in direction dir, clamped to
	/// the first and last page. The left arrow hides on the first page and the right arrow on the
	/// last. The label counts from 1.
	/// </summary>
	public void infopage(int dir,int absolute = -1) {
		int loop = 0;
		if (absolute >= 0) {

			currentinfopage = absolute;
			for (loop=0;loop<infotxts.Count;loop++) {
				if (loop == absolute) {
					infotxts[loop].SetActive(true);
				} else {
					infotxts[loop].SetActive(false);
				}
			}
		} else {
			infotxts[currentinfopage].SetActive(false);
            currentinfopage += dir;
            if (currentinfopage < 0) {
                currentinfopage = 0;                
            }
            if (currentinfopage >= infotxts.Count) {
                currentinfopage = infotxts.Count-1;
            }
            infotxts[currentinfopage].SetActive(true);
        }
        txtpageleft.SetActive(true);
        txtpageright.SetActive(true);
        if (currentinfopage == 0) {
            txtpageleft.GetComponent<TextMesh>().color = Color.white;
            txtpageleft.SetActive(false);
        }
        if (currentinfopage == (infotxts.Count-1) ) {
            txtpageright.GetComponent<TextMesh>().color = Color.white;
            txtpageright.SetActive(false);
        }
        
        GameObject.Find("/uiholder/uidisclaimer/txtpage").GetComponent<TextMesh>().text = "page " + (currentinfopage+1);
	}
}
