/*
 * Sets up a playfield object from its type and size strings, then animates it and breaks it when
 * it is hit. setstats checks substrings of type (or a passed stype) to set flags such as
 * invincible, reboundlevel and ruinexempt. It also swaps the collider for some shapes and parses
 * colid ("WxH") into blox counts, hp and a dollar value. A hit comes in through enterdestroy, or
 * triggerdestroy for bullets, which scores, counts the object once, runs specialfx and sets
 * explode or collapse. FixedUpdate then steps those animations each tick until they hand the
 * object back to ScriptPlayfield. Most calls go through playscript.objpool[id], so id must index
 * that pool.
 */
using UnityEngine;
using System;

public class ScriptCollider : MonoBehaviour {
	/// <summary>
	/// Matched by substring almost everywhere, so one type string can satisfy several checks; the
	/// order of the checks decides which one wins.
	/// </summary>
	public string type = "border";
	/// <summary>
	/// Index into playscript.objpool; the animations and effects move and re-sprite that pooled
	/// object rather than this GameObject.
	/// </summary>
	public int id = -1;
	public int reboundlevel = 1; //0 =  no rebound, 1 = standard collision, 2 = standard + animation
	public bool groundlevel = false;
	public bool invincible = false;
	/// <summary>
	/// Replaced in setstats by xblox*yblox when colid parses.
	/// </summary>
	public int hp = 2;
	public bool destroyed = false;
	public bool explosionexempt = false;
	public bool animated = false;
	/// <summary>
	/// Resting position. Collapse, explode and shake build x from Mathf.Abs(basepos.x), and the
	/// flipper code mirrors its offsets when basepos.x is negative.
	/// </summary>
	public Vector2 basepos = Vector2.zero;
	/// <summary>
	/// Size string such as "6x4"; setstats strips "fat" from it in place, so later switches on
	/// colid see the stripped form.
	/// </summary>
	public string colid = string.Empty;
	/// <summary>
	/// Current animation frame; in animate() 0 means idle, and a sequence runs once frame is set to
	/// 1.
	/// </summary>
	public int frame = 0;
	public int scalex = 1;
	/// <summary>
	/// Tick counter for frame timing. Branches reset it to -1 and the increment at the end of
	/// animate() brings it to 0 in the same call.
	/// </summary>
	public int count = 0;
	public BoxCollider2D box = null;
	/// <summary>
	/// countdestruction only counts objects with objectid above -1. setstats sets -1 for rebound
	/// level 2 objects and flippers and takes them off playscript.totalobjects.
	/// </summary>
	public int objectid = -1;
	public bool autoactivate = false;
	private ScriptPlayfield playscript;
	public Rigidbody2D rb2d;
	public bool collapse = false;
	public float pz = 0;
	/// <summary>
	/// Tick counter shared by collapse, explode and shake; enterdestroy resets it to 0 before
	/// choosing an animation.
	/// </summary>
	public int cframe = 0;
	public int height = 0;
	public int xblox = 0;
	public int yblox = 0;
	/// <summary>
	/// Set in setstats to 4*(xblox+yblox)-4; collapse stops once the object has sunk more than
	/// height minus this value.
	/// </summary>
	private int colheight = 0;
	public int shiftx = 0;
	public bool explode = false;
	public bool shake = false;
	public bool ruinexempt = false;
	/// <summary>
	/// Ensures destroyedobjects is incremented at most once per object, whichever destroy path runs
	/// first.
	/// </summary>
	public bool counted = false;
	private int shifty = 0;
	/// <summary>
	/// Set by specialfx for nukes, oil tanks, opera and large sizes; while true, enterdestroy
	/// returns before starting explode or collapse itself.
	/// </summary>
	public bool stopallfx = false;
	/// <summary>
	/// Set when specialfx has already started a fire, so enterdestroy skips its own fire roll for
	/// that hit, then clears it.
	/// </summary>
	private bool nofire =false;
	/// <summary>
	/// While true, flipper frames 1 to 4 move the body without rotating it; frame 9 clears it.
	/// </summary>
	public bool flipperfreeze = false;
	private ScriptInit initscript;
	public int dvalue = 0;
	/// <summary>
	/// Counts down by one per animatepowerup call and stops at zero.
	/// </summary>
	public int collectcooldown = 0;
	/// <summary>
	/// specialfx sets 2. FixedUpdate disables the BoxCollider2D when it reaches 0, two ticks later,
	/// and enterdestroy ignores hits until then.
	/// </summary>
	public int collidercooldown = 0;
	/// <summary>
	/// Looks up root objects by path, so "/ScriptHolder" and "/Main" must exist; initscript is only
	/// set here, and the collapse and explode animations rely on it for sound.
	/// </summary>
	void Start () {
		playscript = GameObject.Find("/ScriptHolder").GetComponent<ScriptPlayfield>();
		initscript = GameObject.Find("/Main").GetComponent<ScriptInit>();


	}
	void Update () {
	
	}
	/// <summary>
	/// The flags are checked independently, so more than one animation can run in the same tick.
	/// </summary>
	void FixedUpdate () {
		if (collidercooldown > 0) {
			collidercooldown--;
			if (collidercooldown <= 0) {
				GetComponent<BoxCollider2D>().enabled = false;
			}
		}
		if (animated) {
			animate();
		}
		if (collapse) {
			animatecollapse();
		}
		if (explode) {
			animateexplode();
		}
		if (shake) {
			animateshake();
		}
		// Any type containing "powerup" animates every tick, whatever the other flags say.
		if (type.IndexOf("powerup") >= 0) {
			animatepowerup();
		}
	}
	public void setstats(string stype = "") {
		// Fetched again here because setstats can run before Start has set playscript.
		playscript = GameObject.Find("/ScriptHolder").GetComponent<ScriptPlayfield>();
		if (stype == string.Empty) {
			stype = type;
		}
		// "mountain" must appear after the first character; it sets no flags in this chain but
		// still reaches the colid parsing and the second chain.
		if (stype.IndexOf("mountain") > 0) {
		}
		else if (stype.IndexOf("straight") >= 0) {
			invincible = true;
			reboundlevel = 2;
		}
		else if (stype.IndexOf("round") >= 0 && stype.IndexOf("roundabout") < 0) {
			invincible = true;
			reboundlevel = 2;
		}
		else if (stype.IndexOf("wedge") >= 0) {
			invincible = true;
			reboundlevel = 2;
			// Wedges swap the box collider for a three-point polygon whose offset follows scalex.
			// The object also moves down 30 units.
			PolygonCollider2D pcol;
			if (stype.IndexOf("topwedge") >= 0) {
				pcol = gameObject.AddComponent<PolygonCollider2D>();
				Vector2[] points = new Vector2[3];
				points[0] = new Vector2(0,0);
				points[1] = new Vector2(-61,52);
				points[2] = new Vector2(61,52);
				pcol.points = points;
				transform.Translate(0,-30,0);
			}
			else {
				pcol = gameObject.AddComponent<PolygonCollider2D>();
				Vector2[] points = new Vector2[3];
				points[0] = new Vector2(0,76);
				points[1] = new Vector2(-61,32);
				points[2] = new Vector2(61,32);
				pcol.points = points;
				transform.Translate(0,-30,0);
			}
			pcol.offset = new Vector2(21*scalex,-21);
			transform.rotation = new Quaternion(0,0,0,0);
			Destroy(gameObject.GetComponent<BoxCollider2D>());
		}
		else if (stype.IndexOf("triangle") >= 0) {
			invincible = true;
			reboundlevel = 2;
			PolygonCollider2D pcol = gameObject.AddComponent<PolygonCollider2D>();
			Vector2[] points = new Vector2[3];
			points[0] = new Vector2(0,0);
			points[1] = new Vector2(0,75);
			points[2] = new Vector2(57,38);
			pcol.points = points;
			transform.Translate(0,-30,0);
			pcol.offset = new Vector2(21*scalex,-21);
			transform.rotation = new Quaternion(0,0,0,0);

			Destroy(gameObject.GetComponent<BoxCollider2D>());
		}
		else if (stype.IndexOf("droptarget") >= 0) {
			animated = true;
			autoactivate = true;
			invincible = true;
			reboundlevel = 1;
			playscript.totalobjects-=1;		
		}
		else if (stype.IndexOf("target") >= 0) {
			invincible =true;
			reboundlevel = 2;
		}
		else if (stype.IndexOf("flipper") >= 0) {
			invincible = true;
			animated = true;
			objectid = -1;
			playscript.totalobjects--;
			rb2d = gameObject.AddComponent<Rigidbody2D>();
			rb2d.isKinematic = true;
			rb2d.gravityScale = 0;
			if (stype.IndexOf("12x16_flipper2-")>=0) {
				transform.GetComponent<BoxCollider2D>().offset = new Vector2(0,25);
			}
			else {
				transform.GetComponent<BoxCollider2D>().offset = new Vector2(40,-10);
			}
		}
		else if (stype.IndexOf("border") >= 0) {
			invincible = true;
		}
		else if (stype.IndexOf("parking") > 0) {
			reboundlevel = 0;
		}
		else if (stype.IndexOf("rubble") > 0) {
			reboundlevel = 0;
			invincible = true;
		}
		else if (stype.IndexOf("billboard") > 0) {
			reboundlevel = 0;
		}
		else if (stype.IndexOf("trailer") > 0) {
			reboundlevel = 0;
		}
		else if (stype.IndexOf("haystack") > 0) {
			reboundlevel = 0;
		}
		else if (stype.IndexOf("manure") > 0) {
			reboundlevel = 0;
		}
		else if(stype.IndexOf("apache") > 0) {
			reboundlevel = 0;
		}
		else if (stype.IndexOf("pile") >= 0) {
			ruinexempt = true;
			explosionexempt = true;
			reboundlevel = 0;
		}
		else if (stype.IndexOf("moneybag") >= 0) {
			explosionexempt = true;
			ruinexempt = true;
			reboundlevel = 0;
		}
		else if (stype.IndexOf("2x2") == 0) {
			reboundlevel = 0;
		}
		else if (stype.IndexOf("1x1") == 0) {
			reboundlevel = 0;
		}
		else if (stype.IndexOf("1x2") == 0) {
			reboundlevel = 0;
		}
		else if (stype.IndexOf("1x3") == 0) {
			reboundlevel = 0;
			ruinexempt = true;
		}
		else if (stype.IndexOf("highvoltage") >= 0) {
			reboundlevel = 0;
		}
		else if (stype.IndexOf("stadiumpark") >= 0) {
			reboundlevel = 0;
		}
		else if (stype.IndexOf("pirateship") >= 0) {
			reboundlevel = 0;
		}
		else if (stype.IndexOf("tugboat") >= 0) {
			reboundlevel = 0;
		}
		else if (stype.IndexOf("arlington") >= 0) {
			reboundlevel = 0;
		}
		// A second, separate chain runs after the first one and can overwrite reboundlevel and
		// invincible set there.
		if (stype.IndexOf("4to2") >=0) {
			reboundlevel = 0;
			invincible = true;
		}
		else if (stype.IndexOf("roundabout") >=0) {
			reboundlevel = 0;
			invincible = true;
		}
		else if (stype.IndexOf("freeway_exit") >=0) {
			reboundlevel = 0;
			invincible = true;
		}
		else if (stype.IndexOf("highwayturn") >=0) {
			reboundlevel = 0;
			invincible = true;
		}
		else if (stype.IndexOf("highway_topcurve") >= 0) {
			reboundlevel = 0;
			invincible = true;
		}
		else if (stype.IndexOf("2to1") >= 0) {
			reboundlevel = 0;
			invincible = true;
		}
		else if (stype.IndexOf("roadcurve") >= 0) {
			reboundlevel = 0;
			invincible = true;
		}
		else if (stype.IndexOf("roadturn") >= 0) {
			reboundlevel = 0;
			invincible = true;
		}
		else if (stype.IndexOf("louvrepyramidbase") >= 0) {
			reboundlevel = 0;
			invincible = true;
		}
		else if (stype.IndexOf("palacegates") >= 0) {
			reboundlevel = 0;
			invincible = true;
		}
		else if (stype.IndexOf("palaceleft") >= 0) {
			reboundlevel = 0;
			invincible = true;
		}
		else if (stype.IndexOf("palaceright") >= 0) {
			reboundlevel = 0;
			invincible = true;
		}
		else if (stype.IndexOf("apachefront") >= 0) {
			reboundlevel = 0;
			ruinexempt = true;
		}
		else if (stype.IndexOf("park") >= 0) {
			reboundlevel = 0;
			invincible = true;
			if (stype.IndexOf("parking") > 0 || stype.IndexOf("stadiumpark") > 0) {
				invincible = false;
			}
		}
		else if (stype.IndexOf("lake") >= 0) {
			reboundlevel = 0;
			invincible = true;
		}
		else if (stype.IndexOf("_set3") >= 0) {
			reboundlevel = 0;
		}
		else if (stype.IndexOf("dirtroad") >= 0) {
			reboundlevel = 0;
			invincible = true;
		}
		else if (stype.IndexOf("starttile") >= 0) {
			reboundlevel = 0;
			invincible = true;
		}
		else if (stype.IndexOf("49_NY_")>= 0) {
			reboundlevel = 0;
			invincible = true;
		}
		else if (stype.IndexOf("operahousebase")>= 0) {
			reboundlevel = 0;
			invincible = true;
		}
		else if (stype.IndexOf("jmemorialisland")>= 0) {
			reboundlevel = 0;
			invincible = true;
		}
		else if (stype.IndexOf("archeroundabout")>= 0) {
			reboundlevel = 0;
			invincible = true;
		}
		// Water craft and bridges never turn into ruins, whatever the earlier chains set.
		if (stype.IndexOf("ferry") >= 0 || stype.IndexOf("ship") >= 0 || stype.IndexOf("boat") >= 0 || stype.IndexOf("carrier") >= 0 || stype.IndexOf("liner") >= 0 || stype.IndexOf("destroyer") >= 0 || stype.IndexOf("bridge") >= 0) {
			ruinexempt = true;
		}
		// Example: colid "fat6x4" becomes "6x4", giving xblox 6, yblox 4, colheight 36, hp 24 and
		// dvalue 10 capped to 6. A colid without "x" or with non-numeric parts throws, the catch
		// logs it, and the earlier values stay.
		if (stype.IndexOf("flipper") < 0) {//parsing colid for blox/hp data
			try {
				colid = colid.Replace("fat",string.Empty);
				int pos = colid.IndexOf("x");
				xblox = int.Parse(colid.Substring(0,pos));
				yblox = int.Parse(colid.Substring(pos + 1, colid.Length-pos-1));
				colheight = (xblox*4 + yblox*4);//height of photomosaic
				colheight -= 4;
				hp = xblox * yblox;
				// Non-mountain hp is capped at 75; mountains get double the block count instead.
				if (stype.IndexOf("mountain") < 0) {
					if (hp > 75) {
						hp = 75;
					}
				}
				else {
					hp = hp * 2;
				}
				dvalue = xblox + yblox;
				if (dvalue > 6) {
					dvalue = 6;
				}
			}
			catch {
				Debug.Log("cant find blox for " + colid); 
			}
		}
		// Applied after parsing so it overrides the computed hp.
		if (stype.IndexOf("libertyislanddock") > 0) {
			hp = 1;
		}
		// Rebound level 2 objects are animated bumpers: they leave the destruction total and start
		// animating by themselves.
		if (reboundlevel == 2) {
			if (playscript == null) {
				Debug.Log("nullscript");
			}
			else {
				objectid = -1;
				playscript.totalobjects-=1;
			}
			autoactivate = true;
			animated = true;
		}
		// Final overrides by size, applied after all the type checks.
		switch (colid) {
		case "4x7": case "8x10": case "5x5": case "6x6": case "4x16": case "12x4": case "16x16": case "6x16": case "6x10": case "11x20": case "12x27": case "14x15": case "4x11": case "4x12": case "4x24": case "11x45": case "6x9": case "10x10": case "28x28": case "1x5": case "12x8": case "6x7": case "6x15":  case "18x40":   case "12x15": case "10x14": case "10x12":  case "9x11":    case "7x20": case "8x17":
			ruinexempt = true;
			break;
		case "4x1":  case "6x1":
			reboundlevel = 0;
			ruinexempt = true;
			break;
		case "1x4":
			reboundlevel = 0;
			break;
		}
	}
	/// <summary>
	/// Runs once per tick while collapse is set. It jitters x through the cycle 0, -2, 2, 0, sinks
	/// the object by height*0.01, and moves the clip rect up by 0.01 so the sprite seems to sink
	/// into the ground.
	/// </summary>
	private void animatecollapse() {
		Vector3 pos = playscript.objpool[id].obj.transform.position;
		Rect clipped = playscript.objpool[id].obj.GetComponent<tk2dClippedSprite>().ClipRect;
		switch (shiftx) {
		case 0:
			shiftx = -2; break;
		case -1:
			shiftx = 2; break;
		case 2:
			shiftx = 0; break;
		case -2:
			shiftx = 2; break;
		case 1:
			shiftx = 0; break;
		}
		playscript.objpool[id].obj.transform.position = new Vector3(Mathf.Abs(basepos.x) + shiftx, pos.y - (height * 0.01f), pos.z);
		playscript.objpool[id].obj.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, clipped.y + 0.01f, 1f, 1f);
		cframe++;
		initscript.playsound("sfx_building-collapse");
		// Example: height 100 and colheight 36 sinks 1 unit per tick and ends after the drop
		// passes 64. The object then returns to basepos and becomes a ruin, or is hidden if
		// ruinexempt.
		if ((basepos.y - playscript.objpool[id].obj.transform.position.y) > (height - colheight)) {
			collapse = false;
			playscript.objpool[id].obj.transform.position = new Vector3(basepos.x, basepos.y, pos.z);
			playscript.fxtopoint(playscript.objpool[id].obj.gameObject, "dustburst",this);
			if(!ruinexempt) {
				playscript.objtoruin(basepos, id, colid, scalex, xblox);
			}
			else {
				playscript.objpool[id].obj.GetComponent<tk2dClippedSprite>().SetSprite("1x1_appletree");
				playscript.objpool[id].obj.gameObject.SetActive(false);
			}
			playscript.objpool[id].obj.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0,0,1,1);//remove clipping

		}
		
	}
	/// <summary>
	/// Runs each tick while explode is set. pos2 is the point the effects start from, raised and
	/// shifted for a few tall sizes, with the shift mirrored by the sprite's x scale.
	/// </summary>
	private void animateexplode() {
		Vector3 pos = playscript.objpool[id].obj.transform.position;
		Vector3 pos2 =  playscript.objpool[id].obj.transform.position;
		Rect clipped = playscript.objpool[id].obj.GetComponent<tk2dClippedSprite>().ClipRect;
		int wigglez = 40;
		switch (colid) {
		case "6x60": pos2.x += -208 * (playscript.objpool[id].obj.transform.localScale.x); pos2.y += 136; wigglez = 80; break;
		case "8x52": pos2.y += 136; wigglez = 80; break;
		case "6x40": pos2.x += -144 * (playscript.objpool[id].obj.transform.localScale.x); pos2.y += 96; wigglez = 80; break;
		case "18x40": pos2.x += -128 * (playscript.objpool[id].obj.transform.localScale.x); pos2.y += 128; wigglez = 80; break;
		}
		switch (shiftx) {
		case 0:
			shiftx = -2; break;
		case -1:
			shiftx = 2; break;
		case 2:
			shiftx = 0; break;
		case -2:
			shiftx = 2; break;
		case 1:
			shiftx = 0; break;
		}
		playscript.objpool[id].obj.transform.position = new Vector3(Mathf.Abs(basepos.x) + shiftx, pos.y, pos.z);
		cframe++;
		// Explosions spawn on even ticks at random spots within wigglez sideways and up to 80
		// above.
		if ((cframe % 2) == 0) {
			playscript.fxtov3(new Vector3(pos2.x + UnityEngine.Random.Range(-wigglez, wigglez), pos2.y + UnityEngine.Random.Range(0,80), pos.z), "explosion", -0.001f);
		}
		initscript.playsound("destroy");
		// Since enterdestroy resets cframe to 0, this ends on the 41st tick; collapse is cleared
		// too so the two end together.
		if (cframe > 40) {
			collapse = false;
			explode = false;
			playscript.objpool[id].obj.transform.position = new Vector3(basepos.x, basepos.y, pos.z);
			playscript.fxtopoint(playscript.objpool[id].obj.gameObject, "explosion",this);
			if(!ruinexempt) {
				playscript.objtoruin(basepos, id, colid, scalex, xblox);
			}
			else {
				playscript.objpool[id].obj.GetComponent<tk2dClippedSprite>().SetSprite("1x1_appletree");
				playscript.objpool[id].obj.gameObject.SetActive(false);
			}
			playscript.objpool[id].obj.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0,0,1,1);//remove clipping
		}
	}
	private void animateshake() {
		Vector3 pos = playscript.objpool[id].obj.transform.position;
		// A 12-step cycle of left, up, down and right 2-unit nudges, repeated three times; the last
		// step puts the object back. cframe is set to -1 before the increment so the next shake
		// starts at 0.
		switch (cframe) {
		case 0:case 4:case 8:
			shiftx = -2;
			shifty = 0;
		break;
		case 1:case 5:case 9:
			shiftx = 0;
			shifty = 2;
		break;
		case 2:case 6:case 10:
			shiftx = 0;
			shifty = -2;
		break;
		case 3:case 7:case 11:
			shiftx = 2;
			shifty = 0;
		break;
		}
		if (cframe >= 11) {
			cframe = -1;
			shake = false;
			shiftx = 0;
			shifty = 0;
		}
		cframe++;
		// Built from basepos rather than the current position, so the offsets never add up across
		// ticks.
		playscript.objpool[id].obj.transform.position = new Vector3(Mathf.Abs(basepos.x) + shiftx, basepos.y + shifty, pos.z);
	}
	/// <summary>
	/// Steps a looping sprite animation on the parent's clipped sprite, so the collider object must
	/// have such a parent.
	/// </summary>
	public void animatepowerup() {
		string spritename = string.Empty;
		int frames = 14;
		if (collectcooldown > 0) {
			collectcooldown--;
		}
		switch (type) {
		case "powerupspeed": spritename = "item_speedboost"; break;
		case "powerupenergy": spritename = "item_health"; break;
		case "powerupinstantkill": spritename = "item_onehitkill"; break;
		case "powerupmultiplier": spritename = "item_money"; break;
		case "powerupstats": spritename = "item_statboost"; break;
		case "powerupshadow": spritename = "item_shadowball"; break;
		case "powerupdollars1": spritename = "1x1_coinpile"; frames = 4; break;
		case "powerupdollars2": spritename = "2x2_moneybag"; frames = 4; break;
		case "powerupdollars3": spritename = "3x3_cashpile"; frames = 4; break;
		case "powerupdollars4": spritename = "4x4_moneybag"; frames = 4; break;
		}
		// count runs 1, 2, 3 and then resets, so the frame advances every third call and wraps
		// from frames back to 1. A type not listed leaves spritename empty.
		count++;
		if (count > 2) {
			count = 0;
			frame++;
			if (frame > frames) {
				frame = 1;
			}
			gameObject.transform.parent.GetComponent<tk2dClippedSprite>().SetSprite(spritename + frame);
		}
	}
	/// <summary>
	/// Triggers effects that depend on the object type. It starts the two-tick collider cooldown
	/// first, so repeated hits from the same contact are ignored.
	/// </summary>
	public void specialfx(string ctype = "") {
		collidercooldown = 2;
		if (type.IndexOf("bank") >= 0 || type.IndexOf("casino") >= 0) {
			playscript.poweruptopoint(playscript.objpool[id].obj.transform.position, "dollar");
		}
		else if (type.IndexOf("power") >= 0) {
			playscript.nukes.Add(playscript.objpool[id].obj);
			Vector3 pos2 = playscript.objpool[id].obj.transform.position;
			pos2.y += 30;
			playscript.fxtov3(pos2, "nukewave", 0f);
			stopallfx = true;
		}
		else if (type.IndexOf("oiltank") >= 0) {
			explode = true;
			Vector3 pos2 = playscript.objpool[id].obj.transform.position;
			pos2.y += 30;
			playscript.fxtov3(pos2, "nukewave", 0f);
			stopallfx = true;
		}
		else if (type.IndexOf("opera") >= 0) {
			explode = true;
			stopallfx = true;
		}
		else {
			// Ordinary buildings: the listed sizes explode, 18x31 becomes a nuke raised 70 units,
			// and every object reaching this branch drops a powerup.
			switch (colid) {
			case "2x12":  case "4x16":  case "4x12":  case "14x15":  case "12x27":  case "11x20":  case "12x8":  case "18x40":  case "11x45":
				explode = true;
				stopallfx = true;
				break;
			case "18x31":
				playscript.nukes.Add(playscript.objpool[id].obj);
				Vector3 pos2 = playscript.objpool[id].obj.transform.position;
				pos2.y += 70;
				playscript.objpool[id].obj.transform.position = pos2;
				playscript.objpool[id].obj.GetComponent<tk2dClippedSprite>().SetSprite(playscript.spriteCollection3, "8x8_nuke1");
				pos2.y += 30;
				playscript.fxtov3(pos2, "nukewave", 0f);
				stopallfx = true;
				break;
			}
			playscript.poweruptopoint(playscript.objpool[id].obj.transform.position, string.Empty);
		}
		// Chance is 1/20 times 1/3, so 1 in 60; fire or fire2 is then picked evenly.
		if (UnityEngine.Random.Range(0,20) == 1 && UnityEngine.Random.Range(0,3) == 1) {
			if (UnityEngine.Random.Range(0,2) == 1) {
				playscript.fxtov3(playscript.objpool[id].obj.transform.position,"fire", 0f);
			}
			else {
				playscript.fxtov3(playscript.objpool[id].obj.transform.position,"fire2", 0f);
			}
			nofire = true;
		}
	}
	/// <summary>
	/// Same 1-in-60 fire roll as in specialfx, without the rest of the hit handling.
	/// </summary>
	public void randomfirecheck() {
		if (UnityEngine.Random.Range(0,20) == 1 && UnityEngine.Random.Range(0,3) == 1) {
			if (UnityEngine.Random.Range(0,2) == 1) {
				playscript.fxtov3(playscript.objpool[id].obj.transform.position,"fire", 0f);
			}
			else {
				playscript.fxtov3(playscript.objpool[id].obj.transform.position,"fire2", 0f);
			}		
			nofire = true;
		}
	}
	/// <summary>
	/// Handles a hit in fixed order: dollars and score by size, the one-time count, specialfx, then
	/// the animation choice. cframe and shiftx are reset so the animation starts from its first
	/// step.
	/// </summary>
	public void enterdestroy(string ctype = "") {
		if (collidercooldown > 0) {
			return;
		}
		if (type.IndexOf("aztectemple") > 0) {
			playscript.aztectemple = true;
		}
		// Money pickups return here, before any score, dollars or effects.
		if (type.IndexOf("moneybag") >= 0 || type.IndexOf("cashpile") >= 0 || type.IndexOf("coinpile") >= 0) {
			return;	
		}
		playscript.adddollars(dvalue,new Vector2(transform.position.x,transform.position.y));
		playscript.addscore(xblox*yblox);
		countdestruction();
		specialfx(ctype);
		cframe = 0;
		shiftx = 0;
		// A 4-in-10 fire roll, skipped when specialfx already lit one for this hit.
		if (UnityEngine.Random.Range(0,10) < 4 && !nofire) {
			if (UnityEngine.Random.Range(0,2) == 1) {
				playscript.fxtov3(playscript.objpool[id].obj.transform.position,"fire", 0f);
			}
			else {
				playscript.fxtov3(playscript.objpool[id].obj.transform.position,"fire2", 0f);
			}
		}
		nofire = false;
		if (stopallfx) {
			return;
		}
		// Listed sizes explode; any other object explodes 1 time in 7 and otherwise collapses with
		// dust.
		switch (colid) {
		case "4x24": case "28x28": case "8x16": case "8x12": case "6x60": case "6x40": case "8x52":
			explode = true;
			break;
		default:
			if (UnityEngine.Random.Range(0,7) == 0) {
				explode = true;
			}
			else {
				playscript.dustsetter(gameObject);
				collapse = true;
			}
			break;
		}
	}
	public void countdestruction() {
		if (!counted && objectid > -1) {
			playscript.destroyedobjects++;
			counted = true;
		}
	}
	/// <summary>
	/// Ends the object at once with no animation: it disables the collider, plays an explosion
	/// chosen by GameObject name, and has a 1-in-4 fire chance. It then turns the object into a
	/// ruin or hides it, adding 1 to score and dollars.
	/// </summary>
	public void triggerdestroy() { //called by bullet collider
		if (type.IndexOf("powerup") < 0 && type.IndexOf("moneybag") < 0 && type.IndexOf("cashpile") < 0 && type.IndexOf("coinpile") < 0) {
			countdestruction();
			destroyed = true;
			GetComponent<BoxCollider2D>().enabled = false;
			if (name.IndexOf("1x1") >= 0) {
				playscript.fxtopoint(gameObject, "explosion1", null);
			}
			else if (name.IndexOf("stadiumpark") >= 0) {
				playscript.fxtopoint(gameObject, "explosion", null);
			}
			else {
				playscript.fxtopoint(gameObject, "explosion2", null);
			}
			if (UnityEngine.Random.Range(0,4) == 1) {
				if (UnityEngine.Random.Range(0,2) == 1) {
					playscript.fxtov3(playscript.objpool[id].obj.transform.position,"fire", 0f);
				}
				else {
					playscript.fxtov3(playscript.objpool[id].obj.transform.position,"fire2", 0f);
				}
			}
			if (!ruinexempt) {
				playscript.objtoruin(basepos, id, colid, scalex, xblox);
			}
			else {
				playscript.objpool[id].obj.transform.GetComponent<tk2dClippedSprite>().SetSprite("1x1_appletree");
				playscript.objpool[id].obj.gameObject.SetActive(false);
			}
			playscript.addscore (1);
			playscript.adddollars(1,new Vector2(transform.position.x,transform.position.y));
		}
	}
	/// <summary>
	/// Steps a short sprite sequence, chosen by type, each tick while frame is non-zero; count
	/// measures how long each frame is held.
	/// </summary>
	public void animate() {
		if (frame == 0) {
			return;
		}
		// Removes every "1" from the type. "8x8_round1" becomes "8x8_round", but "12x16_flipper1"
		// becomes "2x6_flipper", which is why the flipper branch sets its own names.
		string animate_name = type.Replace("1",string.Empty);
		string animate_name2 = string.Empty;
		int roundto = 1;
		int addto = 0;
		int grabdownto = -1;
		float flipperangle = 335;
		float flipperangleaddition = 10;
		int flipperangleadd = -1;
		int flipperyaddition = 27;
		Vector2 newpos = Vector2.zero;
		switch (type) {
		// Frame 1 switches to frame 2 at once. Frames 2 and 3 are then each held for six ticks
		// before the base sprite returns.
		case "8x8_round1": case "4x4_round1":
			switch(frame) {
			case 1:
				frame = 2;
				count = -1;
				playscript.objpool[id].obj.GetComponent<tk2dClippedSprite>().SetSprite(animate_name + "2");
			break;
			case 2:
				if(count >= 5) {
					frame = 3;
					count = -1;
					playscript.objpool[id].obj.GetComponent<tk2dClippedSprite>().SetSprite(animate_name + "3");
				}
			break;
			case 3:
				if(count >= 5) {
					frame = 0;
					count = -1;
					playscript.objpool[id].obj.GetComponent<tk2dClippedSprite>().SetSprite(type);
				}
			break;
			}
			break;
		// After the last step the GameObject is renamed, moved to z -1.1 and the playfield checks
		// the drop targets; the type field itself is left unchanged.
		case "4x6_droptarget1":
			switch(frame) {
			case 1:
				if(count > 1) {
					frame = 2;
					count = -1;
					playscript.objpool[id].obj.GetComponent<tk2dClippedSprite>().SetSprite("4x6_droptarget2");
				}
			break;
			case 2:
				if(count > 1) {
					frame = 0;
					count = -1;
					playscript.objpool[id].obj.GetComponent<tk2dClippedSprite>().SetSprite("4x6_droptarget3");
					name = "4x6_droptarget3";
					playscript.objpool[id].obj.transform.position = new Vector3(playscript.objpool[id].obj.transform.position.x, playscript.objpool[id].obj.transform.position.y,-1.1f);
					playscript.checkdroptargets();
				}
			break;
			}
			break;
		
		case "4x6_droptarget3":
		switch(frame) {
		case 1:
			if(count > 1) {
				frame = 2;
				count = -1;
				playscript.objpool[id].obj.GetComponent<tk2dClippedSprite>().SetSprite("4x6_droptarget2");
			}
			break;
		case 2:
			if(count > 1) {
				frame = 0;
				count = -1;
				playscript.objpool[id].obj.GetComponent<tk2dClippedSprite>().SetSprite("4x6_droptarget1");
				name = "4x6_droptarget1";
			}
			break;
		}
		break;
		// Frame 1 goes straight to 2. Frames 2 to 7 are each held for three ticks, then the base
		// sprite returns and frame goes to 0.
		case "8x8_topwedge1": case "8x8_triangle1": case "8x8_wedge1":
			switch(frame) {
			case 1:
				frame = 2;
				count = -1;
				playscript.objpool[id].obj.GetComponent<tk2dClippedSprite>().SetSprite(animate_name + "2");
			break;
			case 2: case 3: case 4: case 5: case 6:
				if(count >= 2) {
					frame++;
					count = -1;
					playscript.objpool[id].obj.GetComponent<tk2dClippedSprite>().SetSprite(animate_name + frame);
				}
			break;
			case 7:
				if(count >= 2) {
					frame = 0;
					count = -1;
					playscript.objpool[id].obj.GetComponent<tk2dClippedSprite>().SetSprite(type);
				}
			break;
			}
			break;
		case "2x4_straight1":  case "2x8_straight1":
			switch(frame) {
			case 1:
				frame = 2;
				count = -1;
				playscript.objpool[id].obj.GetComponent<tk2dClippedSprite>().SetSprite(animate_name + "2");
			break;
			case 2: case 3: case 4: case 5: case 6:
				if(count >= 2) {
					frame++;
					count = -1;
					playscript.objpool[id].obj.GetComponent<tk2dClippedSprite>().SetSprite(animate_name + frame);
				}
			break;
			case 7:
				if(count >= 2) {
					frame = 0;
					count = -1;
					playscript.objpool[id].obj.GetComponent<tk2dClippedSprite>().SetSprite(type);
				}
			break;
			}
			break;
		case "12x16_flipper1": case "12x16_flipper2-1":
			if (type == "12x16_flipper1"){
				animate_name2 = "12x16_flipper";
				animate_name = "flipperbottom";
			}
			else {
				animate_name2 = "12x16_flipper2-";
				animate_name = "flippertop";
			}
			// roundto -1 mirrors the flipper. Offsets are added to basepos and x is then negated,
			// so basepos.x -200 at frame 2 gives -200-42 = -242, which becomes 242.
			if (basepos.x < 0) {
				roundto = -1;
			}
			switch(frame) {
			// grabdownto is -1, so each tick advances a frame. Bottom flipper example: going from
			// frame 1 to 2 gives offset (18, 64) and rotation 335-10 = 325 unmirrored. Bumper
			// rebound is on during the swing.
			case 1: case 2: case 3: case 4:
				if(count > grabdownto) {
					frame++;
					reboundlevel = 2;
					count = -1;
					playscript.objpool[id].obj.GetComponent<tk2dClippedSprite>().SetSprite(animate_name2 + frame);
					if (animate_name == "flipperbottom") {
						if (roundto > 0) {
							newpos = basepos + new Vector2(30-(6 * frame),flipperyaddition + (36- (flipperangleadd*frame)-1));
							rb2d.MovePosition(newpos);
						}
						else {
							newpos = basepos + new Vector2(-30-(6 * frame),flipperyaddition + (36- (flipperangleadd*frame)-1));
							newpos.x *= roundto;
							rb2d.MovePosition(newpos);
						}
						if (!flipperfreeze) {
							rb2d.MoveRotation(flipperangle-(flipperangleaddition*(frame-1) * roundto));
						}
					}
					else {
						if (roundto > 0) {
							newpos = basepos + new Vector2(33-(5 * frame),74-(3.5f* frame));
							rb2d.MovePosition(newpos);
						}
						else {
							newpos = basepos + new Vector2(-33-(5 * frame),74-(3.5f* frame));
							newpos.x *= roundto;
							rb2d.MovePosition(newpos);
						}
						if (!flipperfreeze) {
							rb2d.MoveRotation(303+(9*(frame-1) * roundto));
						}
					}

				}
				break;
			// Frames 5 to 7 swing back through the positions of frames 4, 3 and 2 with normal
			// rebound; only frame 5 of these rotates nothing and re-sprites to 4.
			case 5:
				if(count > grabdownto) {
					frame++;
					addto = 4;
					count = -1;
					reboundlevel = 1;
					playscript.objpool[id].obj.GetComponent<tk2dClippedSprite>().SetSprite(animate_name2 + "4");
					if (animate_name == "flipperbottom") {
						if (roundto > 0) {
							newpos = basepos + new Vector2(30-(6 * addto),flipperyaddition + (36- (flipperangleadd*addto)-1));
						}
						else {
							newpos = basepos + new Vector2(-30-(6 * addto),flipperyaddition + (36- (flipperangleadd*addto)-1));
							newpos.x *= roundto;
						}
					}
					else {
						if (roundto > 0) {
							newpos = basepos + new Vector2(33-(5 * addto),74-(3.5f* addto));
						}
						else {
							newpos = basepos + new Vector2(-33-(5 * addto),74-(3.5f* addto));
							newpos.x *= roundto;
						}
					}
					rb2d.MovePosition(newpos);
				}
				break;
			case 6:
				if(count > grabdownto) {
					addto = 3;
					frame++;
					count = -1;
					if (animate_name == "flipperbottom") {
						if (roundto > 0) {
							newpos = basepos + new Vector2(30-(6 * addto),flipperyaddition + (36- (flipperangleadd*addto)-1));
						}
						else {
							newpos = basepos + new Vector2(-30-(6 * addto),flipperyaddition + (36- (flipperangleadd*addto)-1));
							newpos.x *= roundto;
						}
					}
					else {
						if (roundto > 0) {
							newpos = basepos + new Vector2(33-(5 * addto),74-(3.5f* addto));
						}
						else {
							newpos = basepos + new Vector2(-33-(5 * addto),74-(3.5f* addto));
							newpos.x *= roundto;
						}
					}
					rb2d.MovePosition(newpos);
					playscript.objpool[id].obj.GetComponent<tk2dClippedSprite>().SetSprite(animate_name2 + "3");
				}
				break;
			case 7:
				if(count > grabdownto) {
					addto = 2;
					frame++;
					count = -1;
					if (animate_name == "flipperbottom") {
						if (roundto > 0) {
							newpos = basepos + new Vector2(30-(6 * addto),flipperyaddition + (36- (flipperangleadd*addto)-1));
						}
						else {
							newpos = basepos + new Vector2(-30-(6 * addto),flipperyaddition + (36- (flipperangleadd*addto)-1));
							newpos.x *= roundto;
						}
					}
					else {
						if (roundto > 0) {
							newpos = basepos + new Vector2(33-(5 * addto),74-(3.5f* addto));
						}
						else {
							newpos = basepos + new Vector2(-33-(5 * addto),74-(3.5f* addto));
							newpos.x *= roundto;
						}
					}
					rb2d.MovePosition(newpos);
					playscript.objpool[id].obj.GetComponent<tk2dClippedSprite>().SetSprite(animate_name2 + "2");
				}
				break;
			// The body is set directly to its rest position and angle rather than moved, with
			// Sleep and WakeUp around the change.
			case 8:
				if(count > grabdownto) {
					count = -1;
					addto = 1;
					playscript.objpool[id].obj.GetComponent<tk2dClippedSprite>().SetSprite(animate_name2 + "1");
					frame++;
					rb2d.Sleep();
					if (animate_name == "flipperbottom") {
						if (roundto > 0) {
							rb2d.position = basepos + new Vector2(30,57);
						}
						else {
							newpos = basepos + new Vector2(-30,57);
							newpos.x *= roundto;
							rb2d.position = newpos;
						}
						rb2d.MoveRotation(flipperangle);
					}
					else {
						if (roundto > 0) {
							newpos = basepos + new Vector2(33,74);
							rb2d.position = newpos;
						}
						else {
							newpos = basepos + new Vector2(-33,74);
							newpos.x *= roundto;
							rb2d.position = newpos;
						}
						rb2d.MoveRotation(303);
					}
					rb2d.WakeUp();
				}
				break;
			// Rest angles are 335 for the bottom flipper and 303 for the top; clearing frame ends
			// the sequence.
			case 9:
				flipperfreeze = false;
				frame = 0;
				count = -1;
				if (animate_name == "flipperbottom") {
					rb2d.MoveRotation(flipperangle);
				}
				else {
					rb2d.MoveRotation(303);
				}
				break;
				
			}
			break;
		}
	// Runs for every type, including ones with no branch, as long as frame is non-zero.
	count++;
	}
}
