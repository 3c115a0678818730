/*
 * Marks the playfield's enclosed region and its border tiles, works out depth for placed building
 * stamps, and runs the powerup, shadow-ball and looping sprite animations for ScriptPlayfield.
 * Tiles are addressed by world position through findtileat, which gives a batcher index in x and a
 * sprite index in y, or -1 in x when nothing is there; neighbours sit at steps of (±8, ±4) on the
 * diamond grid. scaninborder rewrites sprites inside batchers, divineborders turns bordertiles
 * into loadedstamps, and createstamppool instantiates every loadedstamp, so border stamps only
 * appear if divineborders has run before it. poweruptopoint and powerupnote draw from fixed ring
 * buffers of pooled objects, while powerupnoteani and dollarbagani advance shared frame counters
 * on each call.
 */
using UnityEngine;
using System.Collections.Generic;
using tk2dRuntime.TileMap;

public partial class ScriptPlayfield : MonoBehaviour {
	
	/// <summary>
	/// Flood-fills the area enclosed by sprite 306, starting near the centre of the
	/// westmost/eastmost/southmost/northmost bounds. Then, in every batcher it touched, it sets
	/// each sprite that is not 306 to 217 and restores the filled tiles' original ids. The net
	/// effect is that only tiles outside the fill, in those batchers, change. It fills one diagonal
	/// row at a time and then moves to a neighbouring row.
	/// </summary>
	private void scaninborder() {
		Vector2 target = new Vector2(westmost + (eastmost - westmost)/2,southmost + (northmost - southmost)/2);
		// Snaps the centre onto the grid; for example (203, 98) becomes (200, 96).
		target.x = Mathf.FloorToInt(target.x/8) * 8;
		target.y = Mathf.FloorToInt(target.y/4) * 4;
		
		Vector2 targetout = findtileat(target);
		bool complete = false;
		if(targetout.x == -1) {
			target.y += 4;
			targetout = findtileat(target);
		}
		bool rightbound;
		bool leftbound;
		int tops = 0;
		int bottoms = 0;
		int fulls = 0;
		// Each entry holds x, y and the tile's original spriteId in z so the id can be put back at
		// the end; while filling, 306 doubles as the visited marker.
		List<Vector3> updates = new List<Vector3>();
		Vector2 targetin = Vector2.zero;
		int i;
		while(complete == false) {
			i = 0;
			rightbound = false;
			// Walks along (-8, +4) from target itself (i = 0) until it leaves the map or meets
			// 306, painting each tile 306 so it is never queued twice.
			while(rightbound == false) {
				targetin = target;
				targetin.x -= (8 * i);
				targetin.y += (4 * i);
				targetout = findtileat(targetin);
				if(targetout.x == -1 || batchers[Mathf.RoundToInt(targetout.x)].batchedSprites[Mathf.RoundToInt(targetout.y)].spriteId == 306) {
					rightbound = true;
				}else{
					updates.Add(new Vector3(targetin.x, targetin.y, batchers[Mathf.RoundToInt(targetout.x)].batchedSprites[Mathf.RoundToInt(targetout.y)].spriteId));
					batcherupdates[Mathf.RoundToInt(targetout.x)] = true;
					batchers[Mathf.RoundToInt(targetout.x)].batchedSprites[Mathf.RoundToInt(targetout.y)].spriteId = 306;
				}
				i++;
			}
			// Starts at i = 1 because the first walk has already painted target.
			i = 1;
			leftbound = false;
			while(leftbound == false) {
				targetin = target;
				targetin.x += (8 * i);
				targetin.y -= (4 * i);
				targetout = findtileat(targetin);
				if(targetout.x == -1 || batchers[Mathf.RoundToInt(targetout.x)].batchedSprites[Mathf.RoundToInt(targetout.y)].spriteId == 306) {
					leftbound = true;
				}else{
					updates.Add(new Vector3(targetin.x, targetin.y, batchers[Mathf.RoundToInt(targetout.x)].batchedSprites[Mathf.RoundToInt(targetout.y)].spriteId));
					batcherupdates[Mathf.RoundToInt(targetout.x)] = true;
					batchers[Mathf.RoundToInt(targetout.x)].batchedSprites[Mathf.RoundToInt(targetout.y)].spriteId = 306;
				}
				i++;
			}
			// After a row, the next start is chosen in priority order: the (+8, +4) tile, then the
			// (-8, -4) tile, then any unfilled diagonal neighbour of any filled tile; the loop
			// ends only when none is left.
			complete = true;
			targetin = target;
			targetin.x += 8;
			targetin.y += 4;
			targetout = findtileat(targetin);
			try {
			// The try swallows the index error when the tile above is off the map (-1).
			if(batchers[Mathf.RoundToInt(targetout.x)].batchedSprites[Mathf.RoundToInt(targetout.y)].spriteId != 306) {
				complete = false;
				target = targetin;
				tops++;
			}
			}catch{}
			if(complete) {
				targetin = target;
				targetin.x -= 8;
				targetin.y -= 4;
				targetout = findtileat(targetin);
				try {
				if(batchers[Mathf.RoundToInt(targetout.x)].batchedSprites[Mathf.RoundToInt(targetout.y)].spriteId != 306) {
					complete = false;
					target = targetin;
					bottoms++;
				}
				}catch{}
			}
			// fulls counts every pass over updates, including passes that find a new start and
			// continue the loop.
			if(complete) {
				foreach(Vector3 point in updates) {
					targetin.Set(point.x, point.y);
					targetin.x += 8;
					targetin.y += 4;
					targetout = findtileat(targetin);
					// A neighbour that findtileat cannot resolve (-1) is off the map and skipped.
					if(targetout.x > -1 && batchers[Mathf.RoundToInt(targetout.x)].batchedSprites[Mathf.RoundToInt(targetout.y)].spriteId != 306) {
						complete = false;
						target = targetin;
						break;
					}
					targetin.Set(point.x, point.y);
					targetin.x -= 8;
					targetin.y -= 4;
					targetout = findtileat(targetin);
					//dont test it if it isnt on the map
					if(targetout.x > -1) {
						if(batchers[Mathf.RoundToInt(targetout.x)].batchedSprites[Mathf.RoundToInt(targetout.y)].spriteId != 306) {
							complete = false;
							target = targetin;
							break;
						}
					}
				}
				fulls++;
				
			}
		}
		
		// Covers 25 batchers of 120*120 sprites; filled tiles still read 306 here, so they are
		// spared from 217.
		for(int tile = 0; tile < 25; tile++) {
			if(batcherupdates[tile] == true) {
				for(int obj = 0; obj < (120*120); obj++) {
					if(batchers[tile].batchedSprites[obj].spriteId != 306) {
						batchers[tile].batchedSprites[obj].spriteId = 217;
					}
				}
			}
		}
		// Runs after the 217 pass, so the restored original ids are not overwritten.
		foreach(Vector3 point in updates) {
			targetout = findtileat(new Vector2(point.x, point.y));
			batchers[Mathf.RoundToInt(targetout.x)].batchedSprites[Mathf.RoundToInt(targetout.y)].spriteId = Mathf.RoundToInt(point.z);
		}
		
		Debug.Log("tops:" + tops + " bottoms:" + bottoms + " fulls:" + fulls);
		
	}
	
	/// <summary>
	/// For each bordertile, samples eight neighbours and counts one as bordered when its sprite is
	/// 218, 219 or 306; from that pattern it picks a stamp name and flip, then either queues a
	/// loadedstamp or drops the tile. Offsets: midleft (-8, +4), top (0, +8), midright (+8, +4),
	/// right (+16, 0), lowright (+8, -4), lowleft (-8, -4), bottom (0, -8), left (-16, 0).
	/// </summary>
	private void divineborders() {
		bool top = false;
		bool midleft = false;
		bool left = false;
		bool midright = false;
		bool right = false;
		bool bottom = false;
		bool lowright = false;
		bool lowleft = false;
		Vector2 targetout = Vector2.zero;
		bool skip = false;
		int tiletype = -1;
		string backstring = "1x1";
		bool movebecausegapontop = false;
		foreach(bordertile tile in bordertiles) {
			top = false;
			bottom = false;
			lowleft = false;
			lowright = false;
			left = false;
			midleft = false;
			midright = false;
			right = false;
			skip = false;
			movebecausegapontop = false;
			// An unresolved neighbour gives index -1; the array access throws, the catch logs it,
			// and the flag stays false.
			try {
				targetout = new Vector2(tile.x - 8, tile.y + 4);
				targetout = findtileat(targetout);
				tiletype = batchers[Mathf.RoundToInt(targetout.x)].batchedSprites[Mathf.RoundToInt(targetout.y)].spriteId;
				if(tiletype == 218 || tiletype == 219 || tiletype == 306) {
					midleft = true;
				}
			}catch{
				Debug.Log("nothing at " + targetout);
			}
			
			try {
				targetout = new Vector2(tile.x, tile.y + 8);
				targetout = findtileat(targetout);
				tiletype = batchers[Mathf.RoundToInt(targetout.x)].batchedSprites[Mathf.RoundToInt(targetout.y)].spriteId;
				if(tiletype == 218 || tiletype == 219 || tiletype == 306) {
					top = true;
				}
			}catch{
				Debug.Log("nothing at " + targetout);
			}
			
			try {
				targetout = new Vector2(tile.x + 8, tile.y + 4);
				targetout = findtileat(targetout);
				tiletype = batchers[Mathf.RoundToInt(targetout.x)].batchedSprites[Mathf.RoundToInt(targetout.y)].spriteId;
				if(tiletype == 218 || tiletype == 219 || tiletype == 306) {
					midright = true;
				}
			}catch{
				Debug.Log("nothing at " + targetout);
			}
			try {
				targetout = new Vector2(tile.x + 16, tile.y);
				targetout = findtileat(targetout);
				tiletype = batchers[Mathf.RoundToInt(targetout.x)].batchedSprites[Mathf.RoundToInt(targetout.y)].spriteId;
				if(tiletype == 218 || tiletype == 219 || tiletype == 306) {
					right = true;
				}
			}catch{
				Debug.Log("nothing at " + targetout);
			}
			try {
				targetout = new Vector2(tile.x + 8, tile.y - 4);
				targetout = findtileat(targetout);
				tiletype = batchers[Mathf.RoundToInt(targetout.x)].batchedSprites[Mathf.RoundToInt(targetout.y)].spriteId;
				if(tiletype == 218 || tiletype == 219 || tiletype == 306) {
					lowright = true;
				}
			}catch{
				Debug.Log("nothing at " + targetout);
			}
			
			try {
				targetout = new Vector2(tile.x - 8, tile.y - 4);
				targetout = findtileat(targetout);
				tiletype = batchers[Mathf.RoundToInt(targetout.x)].batchedSprites[Mathf.RoundToInt(targetout.y)].spriteId;
				if(tiletype == 218 || tiletype == 219 || tiletype == 306) {
					lowleft = true;
				}
			}catch{
				Debug.Log("nothing at " + targetout);
			}
			
			try {
				targetout = new Vector2(tile.x, tile.y - 8);
				targetout = findtileat(targetout);
				tiletype = batchers[Mathf.RoundToInt(targetout.x)].batchedSprites[Mathf.RoundToInt(targetout.y)].spriteId;
				if(tiletype == 218 || tiletype == 219 || tiletype == 306) {
					bottom = true;
				}
			}catch{
				Debug.Log("nothing at " + targetout);
			}
			
			try {
				targetout = new Vector2(tile.x -16, tile.y);
				targetout = findtileat(targetout);
				tiletype = batchers[Mathf.RoundToInt(targetout.x)].batchedSprites[Mathf.RoundToInt(targetout.y)].spriteId;
				if(tiletype == 218 || tiletype == 219 || tiletype == 306) {
					left = true;
				}
			}catch{
				Debug.Log("nothing at " + targetout);
			}
				
			
			// Rules run in order and each match overwrites type, so the last matching rule wins; a
			// tile that matches none keeps its previous type. For midleft with bottom, the later
			// rule replaces border1_1oclock with border2_10 and a scalex of -1. In this method
			// scalex is only ever set to -1.
			if(left && right) {
				tile.type = "border2_12";
			}
			if(midleft && lowright) {
				tile.type = "border1_1oclock";
			}
			if(midright && lowleft) {
				tile.type = "border1_5oclock";
			}
			if(midleft && lowleft) {
				tile.type = "border1_1oclock";
			}
			if(midleft && midright) {
				tile.type = "border1_6oclock";
				movebecausegapontop = true;
			}
			// Tiles with both lower diagonals bordered are not drawn at all (skip is set).
			if(lowleft && lowright) {
				// Later rules can still change type, but they never clear skip.
				skip = true;
			}
			if(midleft && right && !lowright) {
				tile.type = "border2_12";
				movebecausegapontop = true;
			}
			if(left && midright && !lowleft) {
				tile.type = "border2_12";
				tile.scalex = -1;
				movebecausegapontop = true;
			}
			if(left && bottom) {
				tile.type = "border2_12";
				movebecausegapontop = true;
			}
			if(right && bottom) {
				tile.type = "border2_12";
				movebecausegapontop = true;
			}
			if(top && bottom) {
				tile.type = "border2_9-3";
			}
			if(left && lowright) {
				tile.type = "border1_1oclock";
				movebecausegapontop = true;
			}
			if(midleft && bottom) {
				tile.type = "border1_1oclock";
				movebecausegapontop = true;
			}
			if(top && lowright) {
				tile.type = "border1_1oclock";
				movebecausegapontop = true;
			}
			if(midright && bottom) {
				tile.type = "border2_10-2";
				movebecausegapontop = true;
			}
			if(midleft && bottom) {
				tile.scalex = -1;
				tile.type = "border2_10";
				movebecausegapontop = true;
			}
			if(lowleft && right) {
				movebecausegapontop = true;
			}
			if(lowleft && top) {
				movebecausegapontop = true;
			}
			if(left && top) {
				movebecausegapontop = true;
			}
			if(right && top) {
				movebecausegapontop = true;
			}
			// Records the cell one step above, at (0, +8), in edgepoints.
			if(movebecausegapontop) {
				try {
					edgepoints.Add(new Vector2(tile.x, tile.y + 8));
				}catch{}
			}
			// numcakes counts kept tiles with z > 0 whose type is one of four names. Dropped tiles
			// instead lower numborderlow or numborderhigh depending on the sign of z; a z of 0
			// changes neither.
			if(skip == false) {
				backstring = "1x1b";
				if(tile.z > 0) {
					if(tile.type == "border1_5oclock" || tile.type == "border2_12" || tile.type == "border1_6oclock" || tile.type == "border1_1oclock") {
						numcakes++;
					}
				}
				if(tile.type == "border2_12" || tile.type == "border2_9-3") {
					backstring = "1x1b";
				}
				// loadedstamps.Count is passed as the new stamp's index, which equals its position
				// in the list.
				loadedstamps.Add(new loadedstamp(tile.type, tile.x, tile.y, tile.z, tile.scalex, backstring, loadedstamps.Count));
			}else{
				if(tile.z < 0) {
					numborderlow--;
				}
				if(tile.z > 0) {
					numborderhigh--;
				}
			}
		}
	}
	
	/// <summary>
	/// Returns a 0-360 angle from a piecewise-linear ratio, not a true arctangent. Within a
	/// quadrant, a ratio of 1 maps to 45 and a ratio of 0.5 to 22.5 or 67.5.
	/// </summary>
	private float getangle(Vector2 center, Vector2 tpoint) {
		// Worked examples from the origin. (10, 5): 5/10*45 = 22.5, with no quadrant offset. (5,
		// -10): 90 - 22.5 = 67.5, plus 90 gives 157.5. On the axes, (+x, 0) gives 0, (0, +y) gives
		// 90, (0, -y) gives 180 and (-x, 0) gives 270. Equal points give 90.
		float xlen = tpoint.x - center.x;
		float ylen = tpoint.y - center.y;
		float xabs = Mathf.Abs(xlen);
		float yabs = Mathf.Abs(ylen);
		float anglefact = 45;
		if(xabs == 0) {
			anglefact = 90;
		}else if(yabs == 0) {
			anglefact = 0;
		}else if(xabs > yabs) {
			anglefact = 0;
			anglefact += (yabs/xabs) * 45;
		}else{
			anglefact = 90;
			anglefact -= (xabs/yabs) * 45;
		}
		if(xlen >= 0 && ylen < 0) {
			//bottomright
			anglefact += 90;
		}else if(xlen < 0 && ylen < 0) {
			//bottomleft
			anglefact += 180;
		}else if(xlen < 0 && ylen >= 0) {
			//topleft
			anglefact += 270;
		}
		return anglefact;
	}
	
	/// <summary>
	/// Returns -(baselvl + 1) plus a small term that grows with the adjusted position. Each 4 units
	/// of y adds 0.001 and each 8 units of x adds 0.00001, so y outweighs x. For example,
	/// "building4x4" at (100, 40) with baselvl 0 and scalex 1 moves to (100, 52) and gives -(1 -
	/// 0.013125) = -0.986875.
	/// </summary>
	private float getposz(float tposx, float tposy, int baselvl, string cid, float scalex) {
		float posz = 0;
		Vector2 truepos = new Vector2(tposx, tposy);
		float width = 0;
		float height = 0;
		string cwidth = string.Empty;
		string cheight = string.Empty;
		
		string tcid = cid.Replace("fatbuilding", string.Empty);
		tcid = tcid.Replace("building", string.Empty);
		// A variant suffix such as the "_2" of "4x4_2" is cut off, so "4x4_2" reads as 4x4.
		tcid = tcid.Split('_')[0];
		// The width is read as two digits only when 'x' sits at index 2; for example "12x16" reads
		// as 12 and 16, and "4x11" as 4 and 11. The height takes the rest of the string at any
		// length.
		if(tcid.IndexOf("x") == 2) {
			cwidth = tcid.Substring(0,2);
			cheight = tcid.Substring(3,tcid.Length-3);
		}else{
			cwidth = tcid.Substring(0,1);
			cheight = tcid.Substring(2,tcid.Length-2);
		}
		// Converts a footprint size to a half-extent: 4 becomes 1.5 and 1 becomes 0.
		width = (int.Parse(cwidth)-1)/2f;
		height = (int.Parse(cheight)-1)/2f;
		
		float ttemp = width;
		// A stamp with a negative scalex uses swapped extents.
		if(scalex < 0) { width = height; height = ttemp;}
		
		// Moves the point width steps along (-8, +4) and height steps along (+8, +4).
		truepos.x -= width * 8;
		truepos.y += width * 4;
		truepos.x += height * 8;
		truepos.y += height * 4;
		
		// Footprint-specific x nudges are multiplied by scalex, so a flipped stamp shifts the
		// other way; 6x1 also drops y by 4.
		switch(tcid) {
			case "12x16":
				truepos.x -= 16 * scalex;
				break;
			case "8x12":
				truepos.x -= 16 * scalex;
				break;
			case "4x8":
				truepos.x -= 16 * scalex;
				break;
			case "16x8":
				truepos.x += 32 * scalex;
				break;
			case "12x4":
				truepos.x += 32 * scalex;
				break;
			case "2x6":
				truepos.x -= 16 * scalex;
				break;
			
			case "2x4":
				truepos.x -= 8 * scalex;
				break;
			case "12x8":
				truepos.x += 16 * scalex;
				break;
			case "4x5":
				truepos.x -= 8 * scalex;
				break;
			case "4x1":
				truepos.x += 16 * scalex;
				break;
			case "2x8":
				truepos.x -= 24 * scalex;
				break;
			
			case "4x16":
				truepos.x -= 48 * scalex;
				break;
			case "2x12":
				truepos.x -= 40 * scalex;
				break;	
			
			case "4x11":
				truepos.x -= 16 * scalex;
				break;
			
			case "6x1":
				truepos.x += 32 * scalex;
				truepos.y -= 4;
				break;
			
		}
		
		posz = baselvl + 1;
		posz = posz - (((truepos.x/8) * 0.00001f) + ((truepos.y/4) * 0.001f));
		posz *= -1;
		return posz;
	}
	
	public void deactivateshadow() {
		shadowball.SetActive(false);
		shadowactive = false;
	}
	
	/// <summary>
	/// Starts the shadow ball at last10positions[0] with the ball's velocity, and the two balls are
	/// set to ignore each other. If both velocity components are under 50 in magnitude, it starts
	/// at (maxspeed, maxspeed) instead.
	/// </summary>
	public void activateshadow() {
		shadowball.SetActive(true);
		Physics2D.IgnoreCollision(ball.GetComponent<CircleCollider2D>(), shadowball.GetComponent<CircleCollider2D>());
		shadowball.transform.position = last10positions[0];
		shadowball.GetComponent<Rigidbody2D>().velocity = ball.GetComponent<Rigidbody2D>().velocity;
		if(Mathf.Abs(shadowball.GetComponent<Rigidbody2D>().velocity.x) < 50) {
			if(Mathf.Abs(shadowball.GetComponent<Rigidbody2D>().velocity.y) < 50) {
				shadowball.GetComponent<Rigidbody2D>().velocity = new Vector2(maxspeed, maxspeed);
			}
		}
		shadowactive = true;
	}
	
	/// <summary>
	/// Re-applies the collision ignore between ball and shadowball.
	/// </summary>
	public void reupshadowexemption() {
		Physics2D.IgnoreCollision(ball.GetComponent<CircleCollider2D>(), shadowball.GetComponent<CircleCollider2D>());
	}
	
	/// <summary>
	/// An unknown type returns before any note is shown or the ring index moves.
	/// </summary>
	public void powerupnote(string type) {
		string note = "text_energy";
		switch(type) {
			case "powerupenergy":
				note = "text_energy";
				break;
			case "powerupinstantkill":
				note = "text_onehitkill";
				break;
			case "powerupstats":
				note = "text_stats";
				break;
			case "powerupmultiplier":
				note = "text_money";
				break;
			case "powerupspeed":
				note = "text_turbo";
				break;
			case "powerupshadow":
				note = "text_shadow";
				break;
			default:
				return;
		}
		// The index cycles 0 to 9, so the eleventh note reuses the first slot.
		powerupnotes[currentpowerupnote].SetActive(true);
		powerupnotes[currentpowerupnote].GetComponent<tk2dSprite>().SetSprite(note);
		powerupnotes[currentpowerupnote].transform.position = new Vector3(Mathf.RoundToInt(cam.transform.position.x + 640), Mathf.RoundToInt(cam.transform.position.y + 360), -8.9f);
		currentpowerupnote++;
		if(currentpowerupnote > 9) { currentpowerupnote = 0; }
	}
	
	/// <summary>
	/// Each active note rises 3 units per call and is hidden once above camera y + 800. Starting at
	/// camera y + 360 with a still camera, that takes 147 calls.
	/// </summary>
	private void powerupnoteani() {
		Vector3 tpos;
		foreach(GameObject note in powerupnotes) {
			if(note.activeSelf) {
				tpos = note.transform.position;
				tpos.y += 3;
				if(tpos.y > Mathf.RoundToInt(cam.transform.position.y + 800)) {
					note.SetActive(false);
				}else{
					note.transform.position = tpos;
				}
			}
		}
	}
	
	/// <summary>
	/// Bag sprites advance on every call through frames 1, 2, 3, 3, since dollarframe 4 shows frame
	/// 3.
	/// </summary>
	private void dollarbagani() {
		int i = 0;
		int dframe = 1;
		string curanim = string.Empty;
		string tname = string.Empty;
		dollarframe++;
		if(dollarframe > 4) { dollarframe = 1;}
		if(dollarframe == 4) { dframe = 3; }else{ dframe = dollarframe; }
		for(i = 0; i < dollarbags.Count; i++) {
			curanim = dollarbags[i].GetComponent<tk2dClippedSprite>().GetCurrentSpriteDef().name;
			if(curanim.IndexOf("cash") >= 0) {
				tname = "cashpile" + dframe + "_3x3";
			}else if(curanim.IndexOf("coin") >= 0) {
				tname = "coinpile" + dframe + "_1x1";
			}else if(curanim.IndexOf("4x4") >= 0) {
				tname = "moneybag" + dframe + "_4x4";
			}else if(curanim.IndexOf("2x2") >= 0) {
				tname = "moneybag" + dframe + "_2x2";
			}
			dollarbags[i].GetComponent<tk2dClippedSprite>().SetSprite(tname);
		}
		// Everything below runs only on every fourth call.
		l2subframe++;
		if(l2subframe > 3) { l2subframe = 0; }else{ return; }
		casinoframe++;
		if(casinoframe > 3) {casinoframe = 1;}
		for(i = 0; i < casinos.Count; i++) {
			curanim = casinos[i].GetComponent<tk2dClippedSprite>().GetCurrentSpriteDef().name;
			if(curanim.IndexOf("casino") >= 0) {
				tname = "8x8_casino" + casinoframe;
				casinos[i].GetComponent<tk2dClippedSprite>().SetSprite(tname);
			}
		}
		// Strip clubs show frame 1 for four steps of the 1 to 10 counter and frame 2 for the other
		// six.
		stripclubframe++;
		if(stripclubframe > 10) {stripclubframe = 1;}
		dframe = 1;
		if(stripclubframe > 4) { dframe = 2; }
		for(i = 0; i < stripclubs.Count; i++) {
			curanim = stripclubs[i].GetComponent<tk2dClippedSprite>().GetCurrentSpriteDef().name;
			if(curanim.IndexOf("stripclub") >= 0) {
				tname = "4x4_stripclub" + dframe;
				stripclubs[i].GetComponent<tk2dClippedSprite>().SetSprite(tname);
			}
		}
		
		fountainframe++;
		if(fountainframe > 4) { fountainframe = 1; }
		for(i = 0; i < fountains.Count; i++) {
			curanim = fountains[i].GetComponent<tk2dClippedSprite>().GetCurrentSpriteDef().name;
			if(curanim.IndexOf("1x1_fountain") >= 0) {
				tname = "1x1_fountain" + fountainframe;
				fountains[i].GetComponent<tk2dClippedSprite>().SetSprite(tname);
			}else if(curanim.IndexOf("2x2_fountain") >= 0) {
				tname = "2x2_fountain" + fountainframe;
				fountains[i].GetComponent<tk2dClippedSprite>().SetSprite(tname);
			}
		}
		
		lighthouseframe++;
		if(lighthouseframe > 12) { lighthouseframe = 1; }
		for(i = 0; i < lighthouses.Count; i++) {
			curanim = lighthouses[i].GetComponent<tk2dClippedSprite>().GetCurrentSpriteDef().name;
			if(curanim.IndexOf("8x8_lighthouse") >= 0) {
				tname = "8x8_lighthouse" + lighthouseframe;
				lighthouses[i].GetComponent<tk2dClippedSprite>().SetSprite(tname);
			}
		}
		
		oilwellframe++;
		if(oilwellframe > 8) { oilwellframe = 1; }
		// Maps the 1 to 8 counter to the ping-pong frames 1, 2, 3, 4, 5, 4, 3, 2.
		switch(oilwellframe) {
			case 6:
				dframe = 4;
				break;
			case 7:
				dframe = 3;
				break;
			case 8:
				dframe = 2;
				break;
			default:
				dframe = oilwellframe;
				break;
		}
		for(i = 0; i < oilwells.Count; i++) {
			curanim = oilwells[i].GetComponent<tk2dClippedSprite>().GetCurrentSpriteDef().name;
			if(curanim.IndexOf("2x2_oilwell") >= 0) {
				tname = "2x2_oilwell" + dframe;
				oilwells[i].GetComponent<tk2dClippedSprite>().SetSprite(tname);
			}
		}
		
		// Each nuke advances one frame from the number in its current sprite name and stops at 29,
		// when its z is set to -1.1. A sprite whose name lacks "8x8_nuke" is reset to 8x8_nuke1
		// from spriteCollection3.
		for(i = 0; i < nukes.Count; i++) {
			curanim = nukes[i].GetComponent<tk2dClippedSprite>().GetCurrentSpriteDef().name;
			if(curanim.IndexOf("8x8_nuke") >= 0) {
				dframe = int.Parse(curanim.Replace("8x8_nuke", string.Empty));
				if(dframe < 29) {
					dframe++;
					tname = "8x8_nuke" + dframe;
					nukes[i].GetComponent<tk2dClippedSprite>().SetSprite(tname);
					if(dframe == 29) {
						nukes[i].transform.position = new Vector3(nukes[i].transform.position.x, nukes[i].transform.position.y, -1.1f);
					}
				}
			}else{
				nukes[i].GetComponent<tk2dClippedSprite>().SetSprite(spriteCollection3, "8x8_nuke1");
			}
		}
	}
	
	/// <summary>
	/// An unforced drop needs roll &lt;= 5 + luckupgrades, with roll drawn from 0 to 100 (101
	/// values); with no luck upgrades that is 6/101, about 5.9%. It also needs powerupcooldown at 0
	/// or below. Any non-empty force skips both checks, but only "dollar" also fixes the type.
	/// </summary>
	public void poweruptopoint(Vector3 loc, string force = "") {
		int roll = Random.Range(0,101);
		if(roll > (5 + luckupgrades*1) && force == string.Empty) { return; }
		if(powerupcooldown > 0 && force == string.Empty) { return; }
		// The ring index advances even when the slot turns out to be taken, and a slot counts as
		// free only when its collider type is "powerupcollected".
		currentpowerup++;
		if(currentpowerup >= poweruppool.Count) { currentpowerup = 0; }
		if(poweruppool[currentpowerup].obj.transform.GetChild(0).GetComponent<ScriptCollider>().type != "powerupcollected"){
			Debug.Log("powerup spot taken by " + poweruppool[currentpowerup].obj.transform.GetChild(0).GetComponent<ScriptCollider>().type);
			return;
		}
		string type = "powerupspeed";
		string largespritename = string.Empty;
		string sfx = string.Empty;
		// Picks 0 to 6; 6 then picks one of four dollar types.
		int tpick = Random.Range(0,7);
		switch(force) {
			case "dollar":
				tpick = 6;
				break;
		}
		switch(tpick) {
			case 0:
				type = "powerupspeed";
				largespritename = "item_speedboost";
				break;
			case 1:
				type = "powerupenergy";
				largespritename = "item_health";
				break;
			case 2:
				type = "powerupinstantkill";
				largespritename = "item_onehitkill";
				break;
			case 3:
				type = "powerupmultiplier";
				largespritename = "item_money";
				break;
			case 4:
				type = "powerupstats";
				largespritename = "item_statboost";
				break;
			case 5:
				type = "powerupshadow";
				largespritename = "item_shadowball";
				break;
			case 6:
				switch(Random.Range(0,4)) {
					case 0:
						type = "powerupdollars1";
						largespritename = "1x1_coinpile";
						break;
					case 1:
						type = "powerupdollars2";
						largespritename = "2x2_moneybag";
						break;
					case 2:
						type = "powerupdollars3";
						largespritename = "3x3_cashpile";
						break;
					case 3:
						type = "powerupdollars4";
						largespritename = "4x4_moneybag";
						break;
				}
				break;
		}
		
		poweruppool[currentpowerup].obj.GetComponent<tk2dClippedSprite>().SetSprite(spriteCollectionHud, largespritename + "1");
		poweruppool[currentpowerup].obj.transform.GetChild(0).GetComponent<ScriptCollider>().type = type;
		// Places the powerup 16 units above loc.
		poweruppool[currentpowerup].obj.transform.position = new Vector3(loc.x, loc.y + 16, loc.z);
		poweruppool[currentpowerup].obj.SetActive(true);
		poweruppool[currentpowerup].frame = 999;
		poweruppool[currentpowerup].obj.transform.GetChild(0).GetComponent<ScriptCollider>().collectcooldown = 30;
		// While powerupcooldown is above zero, unforced drops are refused.
		powerupcooldown = 180;
	}
	
	/// <summary>
	/// Builds one object per loadedstamp under /fxpool: names containing "border" come from
	/// spriteCollection3 and the rest from spriteCollection2. Each object goes into objpool as an
	/// fxclass of type "sc2", and setcollider is then called for that stamp.
	/// </summary>
	private void createstamppool() {
		GameObject curfxpool = GameObject.Find("/fxpool");
		loadedstamp curloadedstamp;
		fxclass tfxclass;
		GameObject tobj;
		int i = 0;
		for(i = 0; i < loadedstamps.Count; i++) {
			curloadedstamp = loadedstamps[i];
			tobj = Instantiate(sc3fab);
			if(curloadedstamp.name.IndexOf("border") >= 0) {
				tobj.GetComponent<tk2dClippedSprite>().SetSprite(spriteCollection3, curloadedstamp.name);
			}else{
				tobj.GetComponent<tk2dClippedSprite>().SetSprite(spriteCollection2, curloadedstamp.name);
			}
			tobj.transform.position = new Vector3(curloadedstamp.posx, curloadedstamp.posy, curloadedstamp.posz);
			tobj.transform.parent = curfxpool.transform;
			tobj.transform.localScale = new Vector3(curloadedstamp.scalex, 1, 1);
			tfxclass = new fxclass(tobj);
			tfxclass.type = "sc2";
			objpool.Add(tfxclass);
			setcollider(curloadedstamp);
		}
	}
}
