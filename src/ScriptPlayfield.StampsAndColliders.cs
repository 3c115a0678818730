/*
 * Turns the loaded stamp list into the playfield's sprites and colliders, and keeps pools of
 * effect sprites for later use. batchstamps sends border stamps into two static batchers split by
 * depth, plus an edge-tile batch. Every other stamp becomes its own sprite, appended to objpool,
 * with a collider built right away by setcollider. setcollider reads the newest objpool entry, so
 * it must run right after that append. seedobjpool fills fxpool with 600 hidden sprites, which
 * dustsetter cycles through as a ring; objtofx and objtoruin restyle existing objpool entries as
 * fire, explosion, pooled or rubble sprites.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class ScriptPlayfield : MonoBehaviour {

	/// <summary>
	/// The arrays below are sized from numborderlow, numborderhigh and numcakes before the stamps
	/// are read. Each must be at least as large as the number of low border tiles, high border
	/// tiles and edge tiles written later, or the indexed assignments throw.
	/// </summary>
	private void batchstamps(){
		GameObject spritebatchers = GameObject.Find("/spritebatchers");
		GameObject cakeobj;
		GameObject zhigh = new GameObject();
		GameObject zlow = new GameObject();
		borderzhigh = zhigh.AddComponent<tk2dStaticSpriteBatcher>();
		borderzlow = zlow.AddComponent<tk2dStaticSpriteBatcher>();
		GameObject cake = new GameObject();
		cakebatch = cake.AddComponent<tk2dStaticSpriteBatcher>();
		zhigh.name = "batcherzhigh";
		zlow.name = "batcherzlow";
		cake.name = "cakebatch";
		borderzhigh.spriteCollection = spriteCollection3;
		borderzlow.spriteCollection = spriteCollection3;
		borderzhigh.SetFlag(tk2dStaticSpriteBatcher.Flags.GenerateCollider,false);
		borderzlow.SetFlag(tk2dStaticSpriteBatcher.Flags.GenerateCollider,false);
		borderzlow.batchedSprites = new tk2dBatchedSprite[numborderlow];					
		borderzhigh.batchedSprites = new tk2dBatchedSprite[numborderhigh];		
		cakebatch.spriteCollection = spriteCollection3;
		cakebatch.SetFlag(tk2dStaticSpriteBatcher.Flags.GenerateCollider,false);
		cakebatch.SetFlag(tk2dStaticSpriteBatcher.Flags.FlattenDepth,false);
		cakebatch.batchedSprites = new tk2dBatchedSprite[numcakes];		
		tk2dBatchedSprite sprite;
		int i = 0;
		int loopcount = 0;
		int highloopcount = 0;
		int cakeloopcount = 0;
		loadedstamp templs;
		Vector3 tilepos = Vector3.zero;
		SortedList borderedge = new SortedList();
		int flip = 1;
		GameObject psobj;
		// Makes fifteen hidden powerups. Each has a child trigger typed "powerupcollected" whose
		// id is the loop index, with position, rotation and size copied from the
		// colliderboxfatbuilding4x4 template, plus a matching HUD note. So poweruppool[i],
		// powerupnotes[i] and trigger id i all refer to the same powerup.
		for(i = 0; i < 15; i ++){
			psobj = Instantiate (sc3fab);
			psobj.GetComponent<tk2dClippedSprite>().SetSprite(spriteCollection2, "2x2_powerup" );
			psobj.transform.parent = spritebatchers.transform;
			poweruppool.Add(new powerupclass(psobj));
			psobj.name = "powerup"+i;
			psobj.transform.parent = spritebatchers.transform;
			
			ScriptCollider pickupscript;			
			GameObject obi = new GameObject();
			pickupscript = obi.AddComponent<ScriptCollider>();
			pickupscript.type = "powerupcollected";	
			pickupscript.id = i;			
			BoxCollider2D boxi = obi.AddComponent<BoxCollider2D>();
			boxi.transform.position = GameObject.Find("/colliderpool/colliderboxfatbuilding4x4").transform.position;
			boxi.transform.rotation = GameObject.Find("/colliderpool/colliderboxfatbuilding4x4").transform.rotation;			
			boxi.size = GameObject.Find("/colliderpool/colliderboxfatbuilding4x4").GetComponent<BoxCollider2D>().size;			
			boxi.isTrigger = true;			
			obi.transform.parent = psobj.transform;
			psobj.SetActive(false);	
			
			psobj = new GameObject();
			tk2dSprite tsprite = psobj.AddComponent<tk2dSprite>();
			tsprite.SetSprite(spriteCollectionHud,"text_energy" );
			psobj.name = "powerupnote"+i;
			psobj.SetActive(false);
			psobj.transform.parent = hudholder.transform;
			powerupnotes.Add(psobj);			
		}
		
		for( i = 0; i < loadedstamps.Count; i ++){
			templs = loadedstamps[i];			
			// Border stamps are not instantiated. A negative posz puts them in the low batch at z
			// -1, and any other posz puts them in the high batch at z -3. Only high-batch tiles
			// can feed the edge list.
			if(templs.name.IndexOf("border") >=0){
				sprite = new tk2dBatchedSprite();
				sprite.spriteCollection = spriteCollection3;
				sprite.spriteId = spriteCollection3.GetSpriteIdByName(templs.name);
				sprite.baseScale = new Vector3(templs.scalex,1f,1f);			
				tilepos = Vector3.zero;
				
				if(templs.posz < 0){
					tilepos = new Vector3(templs.posx,templs.posy,-1f);	
					sprite.position = tilepos;
					borderzlow.batchedSprites[loopcount] = sprite;					
					loopcount ++;
				}else{
					tilepos = new Vector3(templs.posx,templs.posy,-3f);	
					sprite.position = tilepos;
					borderzhigh.batchedSprites[highloopcount] = sprite;
					highloopcount ++;
					
					if(templs.name == "border1_5oclock" || templs.name == "border1_6oclock" || templs.name == "border1_1oclock"){
						// The SortedList key is posy plus a tiny posx-based term, so two edge
						// tiles on the same row get distinct keys. Add throws on a duplicate key.
						// The keys are numbers, so the rows sort by y. Example: posy 1200 with
						// posx 80 gives the key 1200.001.
						borderedge.Add( templs.posy + ((templs.posx/8) * 0.0001), templs.posx+"");
					}else if(templs.name == "border2_12"){
						// flip is the negated scalex, so an unmirrored border2_12 (scalex 1)
						// stores its x as negative, and the edge loop later draws an edge_arm for
						// it. A mirrored one stores a positive x and gets an edge_tile. Its key
						// tiebreak comes from the stamp index, not from posx.
						flip = -1* templs.scalex;
						borderedge.Add( templs.posy + (i * 0.0001), templs.posx*flip+"");
					}
				}				
			}else{				
				// Each start tile adds a ball start 48 units above the tile, and the list keeps
				// all of them. ballstart ends up holding the last start tile read.
				if(templs.name.IndexOf("starttile") >=0){					
					currentposition ++;
					ballstart = new Vector2(templs.posx,templs.posy+48);					
					startpositions.Add( new Vector2(templs.posx,templs.posy+48));	
				}
				totalobjects ++;
				totaltotalobjects ++;
				cakeobj = Instantiate (sc3fab);			
				if(templs.name.IndexOf("border") >=0){
					cakeobj.GetComponent<tk2dClippedSprite>().SetSprite(spriteCollection3, templs.name );
				}else{
					cakeobj.GetComponent<tk2dClippedSprite>().SetSprite(spriteCollection2, templs.name );
				}			
				// This is an else-if chain, so only the first matching name applies. The listed
				// road and ground stamps have their depth forced to -1.1. Trees and shrubs are
				// only counted, and money, fountain, casino, club, oil well and lighthouse stamps
				// are collected into their own lists with their loaded depth left as is.
				if(templs.name.IndexOf("4to2") >=0){
					templs.posz = -1.1f;				
				}else if(templs.name.IndexOf("roundabout") >=0){
					templs.posz = -1.1f;
				}else if(templs.name.IndexOf("freeway_exit") >=0){
					templs.posz = -1.1f;				
				}else if(templs.name.IndexOf("highwayturn") >=0){
					templs.posz = -1.1f;
				}else if(templs.name.IndexOf("highway_topcurve") >=0){
					templs.posz = -1.1f;
				}else if(templs.name.IndexOf("2to1") >=0){
					templs.posz = -1.1f;				
				}else if(templs.name.IndexOf("roadcurve") >=0){
					templs.posz = -1.1f;
				}else if(templs.name.IndexOf("roadturn") >=0){
					templs.posz = -1.1f;			
				}else if(templs.name.IndexOf("parking") >=0){
					templs.posz = -1.1f;			
				}else if(templs.name.IndexOf("8x8_set3") >=0){
					templs.posz = -1.1f;			
				}else if(templs.name.IndexOf("stadiumpark") >=0){
					templs.posz = -1.1f;		
				}else if(templs.name.IndexOf("starttile") >=0){
					templs.posz = -1.1f;	
					starttiles.Add(cakeobj.GetComponent<tk2dClippedSprite>());
				}else if(templs.name.IndexOf("tree") >=0){		
					shrubcount ++;
				}else if(templs.name.IndexOf("shrub") >=0){						
					shrubcount ++;
				}else if (templs.name.IndexOf("coinpile") >= 0 || templs.name.IndexOf("cashpile") >= 0 || templs.name.IndexOf("moneybag") >= 0){
					dollarbags.Add(cakeobj);
				}else if (templs.name.IndexOf("fountain") >= 0){
					fountains.Add(cakeobj);
				}else if (templs.name.IndexOf("casino") >= 0){
					casinos.Add(cakeobj);
				}else if (templs.name.IndexOf("stripclub") >= 0){
					stripclubs.Add(cakeobj);
				}else if (templs.name.IndexOf("oilwell") >= 0){
					oilwells.Add(cakeobj);
				}else if (templs.name.IndexOf("lighthouse") >= 0){
					lighthouses.Add(cakeobj);
				}
				cakeobj.transform.position =  new Vector3(templs.posx, templs.posy, templs.posz);
				cakeobj.transform.parent = spritebatchers.transform;
				cakeobj.transform.localScale = new Vector3( templs.scalex,1f,1f);				
				// Appending here makes this sprite objpool's last entry, and setcollider measures
				// its height from that entry.
				fxclass fx = new fxclass(cakeobj);
				fx.type = "sc2";
				objpool.Add(fx);		
				// Flipper stamps choose their collider template by name: a name containing
				// flipper1 gets the bottom flipper box, and any other flipper gets the top one.
				if(templs.name.IndexOf("flipper") >=0){
					if(templs.name.IndexOf("flipper1") >=0){
						templs.colliderid = "flipperbottom1";
					}else{
						templs.colliderid = "flippertop1";	
					}
				}				
				setcollider(templs);	
			}
		}
		string dx = string.Empty;
		string dy = string.Empty;
		// Stages 24 and 25 replace centerfield before it becomes the pivot for the clockwise sort
		// below.
		if(ScriptInit.stage== 24){
			centerfield = new Vector2(2616,1212);
		}
		if(ScriptInit.stage== 25){
			centerfield = new Vector2(3030,1671);			
		}

		IComparer<Vector2> comparer = new ClockwiseComparer(centerfield);	
		
		// The per-stage fixes below overwrite fixed indices, so they depend on this clockwise
		// order and on how many edge points the stage has loaded. With fewer points they throw.
		edgepoints.Sort(comparer); 
		Debug.Log("now on stage "+ScriptInit.stage+" - "+initscript.stagename);
		
		if(ScriptInit.stage == 4){			
			edgepoints[0] = new Vector2(2960,1716);
			edgepoints[1] = new Vector2(2816,1716);
			edgepoints[5] = new Vector2(2976,2068);
			edgepoints[6] = new Vector2(3064,2024);
			edgepoints[7] = new Vector2(3064,1824);
			edgepoints[14] = new Vector2(3192,1408);
			edgepoints[15] = new Vector2(3192,1600);
		}
		if(ScriptInit.stage == 13){
			edgepoints[1] = new Vector2(3008,1204);
			edgepoints[2] = new Vector2(3536,1468);
			edgepoints[3] = new Vector2(3536,1508);
			// RemoveAt shifts every later point down one, so indices 11 to 13 below refer to the
			// list after the removal.
			edgepoints.RemoveAt(4);
			edgepoints[11] = new Vector2(4608,1980);
			edgepoints[12] = new Vector2(4896,2124);
			edgepoints[13] = new Vector2(4912,2124);
		}
		if(ScriptInit.stage == 29){			
			edgepoints.RemoveAt(2);
			edgepoints.Add(new Vector2(2488,1208));
		}
		if(ScriptInit.stage == 22){
			edgepoints[9] = new Vector2(2776,1680);
			edgepoints[10] = new Vector2(2472,1680);
		}
		if(ScriptInit.stage == 39){
			edgepoints[6] = new Vector2(2392,2040);
			edgepoints[8] = new Vector2(2584,1952);
		}
		if(ScriptInit.stage == 48){			
			edgepoints[3] = new Vector2(2328,1200);
			edgepoints[4] = new Vector2(2328,1232);
			edgepoints[5] = new Vector2(2400,1268);
			edgepoints[6] = new Vector2(2576,1268);
			edgepoints[7] = new Vector2(2696,1328);
			edgepoints[8] = new Vector2(2792,1328);
		}
		// The array has one extra slot that repeats the first point, so the edge path ends where
		// it starts. For example, points A, B, C become A, B, C, A.
		Vector2[] loadpoints = new Vector2[edgepoints.Count+1];
		for(i = 0; i < edgepoints.Count; i ++){
			loadpoints[i] = edgepoints[i];
		}
		loadpoints[loadpoints.Length-1] = edgepoints[0];
		edge.points = loadpoints;
		// This walks the y-sorted border edge from the last key to the first. A negative
		// stored x selects the edge_arm sprite and is made positive. x is rounded and y is
		// floored, because the key carries the fractional tiebreak.
		for(i = borderedge.Count-1; i >= 0 ; i --){
			sprite = new tk2dBatchedSprite();
				sprite.spriteCollection = spriteCollection3;
				sprite.spriteId = spriteCollection3.GetSpriteIdByName("edge_tile");	
				// The value is the stored x string. The key is turned into a string and parsed
				// back, for example key 1200.001 with value "-80" gives an edge_arm at (80, 1200,
				// -0.99).
				dx = (string)borderedge.GetByIndex(i);
				dy = borderedge.GetKey(i)+"";
				if(float.Parse(dx) < 0){
					sprite.spriteId = spriteCollection3.GetSpriteIdByName("edge_arm");
					dx = Mathf.Abs(float.Parse(dx))+"";
				}
				sprite.position = new Vector3(Mathf.RoundToInt(float.Parse(dx)),Mathf.FloorToInt(float.Parse(dy)),-0.99f);			
				// cakeloopcount starts at 0 and counts every borderedge entry, so numcakes must
				// cover borderedge.Count.
				cakebatch.batchedSprites[cakeloopcount] = sprite;				
				cakeloopcount ++;						
		}
		
		// Build runs only after every batchedSprites slot has been filled, and each batcher is
		// parented and has its matrices updated before it builds.
		borderzhigh.transform.parent = spritebatchers.transform;
		borderzhigh.UpdateMatrices ();	
		borderzhigh.Build();
		borderzlow.transform.parent = spritebatchers.transform;
		borderzlow.UpdateMatrices ();	
		borderzlow.Build();
		cakebatch.transform.parent = spritebatchers.transform;
		cakebatch.UpdateMatrices ();	
		cakebatch.Build();				
	}

	/// <summary>
	/// Builds a "collider" parent holding a "subcollider" child with a ScriptCollider and a
	/// BoxCollider2D, shaped from the pool template named colliderbox plus the stamp's colliderid.
	/// The name test on the first line uses &gt; 0, so it matches only when highwaybridgesuspend is
	/// not at the very start of the name.
	/// </summary>
	private void setcollider(loadedstamp stamp){
		GameObject cover = new GameObject();
		GameObject subcollider = new GameObject();
		int xoffset = 0;
		if(stamp.name.IndexOf("highwaybridgesuspend") > 0){
			stamp.colliderid = "building4x24";
		}
		subcollider.name = "subcollider";
		subcollider.transform.parent = cover.transform;		
		ScriptCollider script;
		GameObject colliderholder = GameObject.Find("/colliderholder");
		BoxCollider2D box;
		BoxCollider2D poolbox = GameObject.Find("/colliderpool/colliderbox" + stamp.colliderid).GetComponent<BoxCollider2D>();
		cover.name = "collider";
		script = subcollider.AddComponent<ScriptCollider>();			
		script.height = Mathf.RoundToInt(objpool[objpool.Count-1].obj.GetComponent<tk2dClippedSprite>().GetBounds().size.y);
		// Every flipper goes into flipperpool. A mirrored flipper shifts its x by 60, and a
		// mirrored droptarget by -32. Both basepos and the box position use this shift.
		if( stamp.name.IndexOf("flipper") >=0){
			if(stamp.scalex < 0){
				xoffset = 60;
			}
			flipperpool.Add(script);
	 	}else if( stamp.name.IndexOf("droptarget") >=0 && stamp.scalex < 0){
			xoffset = -32;
		}
		// These per-stamp corrections apply only to mirrored stamps. They move the box position
		// only and leave basepos unchanged.
		int adds = 0;
		if(stamp.name.IndexOf("sydney_harborbridgeroad") >= 0){
			if(stamp.scalex < 0){
				adds = -286;
			}			
		}else if(stamp.name.IndexOf("sydney_harborbridge") >= 0){
			if(stamp.scalex < 0){
				adds = -417;
			}			
		}else if(stamp.name.IndexOf("2x6_Paris") >= 0){
			if(stamp.scalex < 0){
				adds = -34;
			}			
		}else if(stamp.name.IndexOf("11x45_Paris") >= 0){
			if(stamp.scalex < 0){
				adds = -192;
			}			
		}else if(stamp.name.IndexOf("6x18_storage") >= 0){
			if(stamp.scalex < 0){
				adds = -78;
			}			
		}else if(stamp.name.IndexOf("1x4_hedge") >= 0){
			if(stamp.scalex < 0){
				 adds = 23;
			}			
		}
		// For a mirrored stamp basepos.x comes out negative, and swapcollider uses that sign to
		// pick its mirrored branch. Example: posx 500, xoffset 60, scalex -1 gives -440.
		script.basepos = new Vector2((stamp.posx-xoffset) * stamp.scalex, stamp.posy);
		script.type = stamp.name;
		script.name = stamp.name;
		script.id = stamp.index;
		script.pz = stamp.posz;
		script.colid = stamp.colliderid.Replace("building","");
		box = subcollider.AddComponent<BoxCollider2D>();	
		cover.transform.parent = colliderholder.transform;
		// cover sits at the world origin and gets its x scale on the next line, after this
		// position is set. So a mirrored stamp's negative x here ends up positive in world space.
		// Example: posx 500, template x 30, xoffset 60, adds -34, scalex -1 gives -504 here, then
		// 504 after the flip.
		box.transform.position = new Vector3((((stamp.posx+poolbox.transform.position.x) - xoffset- adds) * stamp.scalex),stamp.posy+poolbox.transform.position.y,0);
		cover.transform.localScale = new Vector3( stamp.scalex,1f,1f);
		box.transform.rotation = poolbox.transform.rotation;			
		box.size = poolbox.size;
		script.scalex = stamp.scalex;
		// objectid is the running total, which already includes this stamp because batchstamps
		// counts it before the call.
		script.objectid = totaltotalobjects;
		script.setstats(stamp.name);	
		script.box = box;
		// These checks read reboundlevel and invincible after setstats(stamp.name) has run.
		if(script.reboundlevel == 0){
			box.isTrigger = true;
		}
		// A collider that neither rebounds nor can be destroyed loses its box and gets objectid
		// -1. It no longer counts toward totalobjects, and its sprite is moved to z -1.001.
		// stamp.index is used here as the sprite's objpool slot.
		if(script.reboundlevel == 0 && script.invincible ){
			objpool[script.id].obj.transform.position = new Vector3(objpool[script.id].obj.transform.position.x,objpool[script.id].obj.transform.position.y,-1.001f);
			Destroy(script.box);
			script.objectid = -1;
			totalobjects --;
		}
		// Uses > 0, so a name that starts with droptarget is not added.
		if(stamp.name.IndexOf("droptarget") >0){
			droptargets.Add(script);
		}
	}
		
	/// <summary>
	/// Each call counts one more drop and pays twice the running count: 2, then 4, then 6. All
	/// targets count as down if every target is named 4x6_droptarget3, or once the drop count
	/// reaches the number of targets. With no targets the result is true.
	/// </summary>
	public void checkdroptargets(){
		droptargetsdropped ++;
		adddollars(2*droptargetsdropped, Vector2.zero);
		bool allclear = true;
		foreach( ScriptCollider target in droptargets){
			if(target.name != "4x6_droptarget3"){
				allclear = false;
			}
		}
		if(droptargetsdropped >= droptargets.Count){
			allclear = true;
		}
		alldroptargetsdown = allclear;
		
		Debug.Log("droptargets hit "+droptargetsdropped+" "+allclear);
	}
	
	/// <summary>
	/// Moves changebox to the template named colid, relative to the basepos that setcollider
	/// stored. Mirrored example: basepos.x -440 and template x 20 give diff 20, so x = (-440 - 20 -
	/// 20) * -1 = 480. Unmirrored: basepos.x 440 with template x 20 gives 460.
	/// </summary>
	public void swapcollider(BoxCollider2D changebox, string colid){
		BoxCollider2D sbox = GameObject.Find("/colliderpool/colliderbox"+colid).GetComponent<BoxCollider2D>();		
		Vector2 basepos = changebox.gameObject.GetComponent<ScriptCollider>().basepos;
		int flip = 1;
		float diff = (30f - sbox.transform.position.x)*2f;
		if(basepos.x < 0){
			flip = -1;
			changebox.transform.position = new Vector3((basepos.x-sbox.transform.position.x-diff)* flip,basepos.y+sbox.transform.position.y,0);			
		}else{
			changebox.transform.position = new Vector3((basepos.x+sbox.transform.position.x*flip)* flip,basepos.y+sbox.transform.position.y,0);			
		}
		changebox.transform.rotation = sbox.transform.rotation;			
		changebox.size = sbox.size;
	}
	

	public void setbg(string bgcode){
		int curid = 0;
		int bid = 0;
		
		switch(bgcolor){
		case "1":			
			curid = 3;
			break;
		case "2":			
			curid = 1;			
			break;
		case "3":
			curid = 0;
			break;
		case "4":
			curid = 2;
			break;
		case "5":
			curid = 12;
			break;
		case "6":
			curid = 309;
			break;
		}
		// Codes "1" to "6" map to background tile ids. Any other code leaves bid at 0, the same as
		// "3". The new code is stored and the tilemap is rebuilt from it.
		switch(bgcode){
		case "1":			
			bid = 3;
			break;
		case "2":											
			bid = 1;			
			break;
		case "3":
			bid = 0;
			break;
		case "4":	
			bid = 2;
			break;
		case "5":			
			bid = 12;
			break;
		case "6":
			bid = 309;
			break;
		}
		bgid = bid;
		bgcolor = bgcode;
		buildtilemap();
	}		
	
	/// <summary>
	/// Every pooled sprite starts inactive with its renderer and sprite disabled, and its index is
	/// recorded. maxpool marks where dustsetter wraps.
	/// </summary>
	void seedobjpool(){
		GameObject sc3obj;		
		GameObject spritebatchers = GameObject.Find("/spritebatchers");
		int i = 0;
		fxclass fx;
		for(i = 0; i < 600; i++){
			sc3obj = Instantiate (sc3fab);			
			sc3obj.GetComponent<tk2dClippedSprite>().SetSprite(spriteCollection3, "4x4explosion1" );		
			sc3obj.transform.parent = spritebatchers.transform;	
			sc3obj.GetComponent<MeshRenderer>().enabled = false;
			sc3obj.GetComponent<tk2dClippedSprite>().enabled = false;
			fx = new fxclass(sc3obj);
			sc3obj.SetActive(false);
			fx.type = "sc3";
			fx.index = i;
			fxpool.Add(fx);
		}
		maxpool = 600;
	}


	/// <summary>
	/// Fire and explosion start at frame 3, and "pool" hides the sprite and retypes it "sc3". In
	/// every case the objpool entry itself is appended to fxpool, past index maxpool - 1, which the
	/// dustsetter ring never reaches.
	/// </summary>
	public void objtofx(string type, int id){
		objpool[id].frame = 0;		
		switch(type){
		case "fire":
			objpool[id].obj.GetComponent<tk2dClippedSprite>().SetSprite(spriteCollection3, "1x1_fire1" );		
			objpool[id].frame = 3;
			break;
		case "explosion":
			objpool[id].obj.GetComponent<tk2dClippedSprite>().SetSprite(spriteCollection3, "4x4explosion1" );		
			objpool[id].frame = 3;
			break;
		case "pool":			
			objpool[id].obj.GetComponent<tk2dClippedSprite>().SetSprite(spriteCollection3, "4x4explosion1" );		
			objpool[id].obj.GetComponent<MeshRenderer>().enabled = false;			
			objpool[id].obj.GetComponent<tk2dClippedSprite>().enabled = false;
			objpool[id].obj.SetActive(false);
			type = "sc3";
			break;
		}		
		objpool[id].type = type;		
		fxpool.Add(objpool[id]);
		
	}		
	
	/// <summary>
	/// pos.x is made positive to undo the mirrored sign. If the sprite lookup throws, oldsprite
	/// stays empty and the default colid_rubble1 is used. Later name checks override earlier ones,
	/// for example forest wins over tree.
	/// </summary>
	public void objtoruin(Vector3 pos, int id, string colid, int scalex, int xblox){
		bool buildingtype = true;
		if(pos.x < 0){
			pos.x *= -1;
		}		
		if(colid == "4x5"){
			colid = "4x4";
		}
		string ruin = colid+"_rubble1";
		string oldsprite = string.Empty;
		try{
			oldsprite = objpool[id].obj.GetComponent<tk2dClippedSprite>().CurrentSprite.name;		
		}catch{
			Debug.Log(colid + " "+ id+" of "+objpool.Count);
		}
		if(oldsprite.IndexOf("tree") >0 || oldsprite.IndexOf("shrub") >0){
			ruin = "1x1_destroyedtrees1";
			natures ++;
			buildingtype = false;
		}
		// 6x1 parking uses 1x4 rubble. Random.Range with integer bounds returns 0, 1 or 2, so the
		// plain, 2 and 3 variants each have a one-in-three chance.
		if(oldsprite.IndexOf("parking") >0 ){
			if(colid == "6x1"){
				colid = "1x4";
			}
			ruin = colid+"_parkingdestroyed";
			int which = Random.Range(0,3);
			if(which == 1){
				ruin = ruin+"2";
			}else if(which == 2){
				ruin = ruin+"3";
			}
			buildingtype = false;
		}
		if(oldsprite.IndexOf("forest") >0){
			ruin = colid+"_destroyedtrees1";
			natures ++;			
			buildingtype = false;
		}
		if(oldsprite.IndexOf("stadiumpark") >0){
			ruin = "16x8_stadiumparkdestroyed";
			buildingtype = false;
		}
		if(buildingtype){
			buildings ++;
		}
		
		objpool[id].obj.transform.position = new Vector3(pos.x,pos.y,-1f);
		objpool[id].obj.GetComponent<tk2dClippedSprite>().SetSprite("blank");
		objpool[id].obj.GetComponent<tk2dClippedSprite>().SetSprite(ruin);
		if(objpool[id].obj.GetComponent<tk2dClippedSprite>().spriteId == 164){
			Debug.Log(colid+" has no rubbles");
		}
	}	
	
	/// <summary>
	/// acscript, when given, replaces the object's own ScriptCollider. The start point is the
	/// object's position at the script's pz depth.
	/// </summary>
	public void dustsetter(GameObject obj, ScriptCollider acscript = null){
		ScriptCollider script = obj.transform.GetComponent<ScriptCollider>();
		if(acscript != null){
			script = acscript;
		}
		Vector3 start = new Vector3(obj.transform.position.x,obj.transform.position.y,script.pz);			
		List<Vector3> vectors = new List<Vector3>();
		int i = 0;
		int swap = 0;
		int xbl = script.xblox;
		int ybl = script.yblox;
		bool flipe = false;
		bool grounded = false;
		// flipe swaps the x and y block counts. Mirroring toggles it once, and some colid cases
		// toggle it again, so a mirrored 2x4 ends up unswapped. Grounded cases use fixed offsets,
		// and the others drop start by 8 per x block.
		if(script.scalex < 0){
			flipe = !flipe;
		}
		switch(script.colid){
		case "2x4":
			flipe = !flipe;
			start.x += 8*script.scalex;
			start.y -= 16;
			grounded = true;
			break;
		case "4x8":
			flipe = !flipe;
			start.x += 20*script.scalex;
			start.y -= 32;
			grounded = true;
			break;
		case "2x6":
			flipe = !flipe;
			start.y -= 24;
			start.x += 16*script.scalex;
			xbl ++;
			ybl ++;
			grounded = true;
			break;
		case "2x8":
			flipe = !flipe;
			start.x += 32*script.scalex;
			start.y -= 24;
			grounded = true;
			break;
		case "12x16":
			start.x -= 16*script.scalex;
			start.y -= 80;
			grounded = true;
			break;
		case "8x12":
			start.x -= 8*script.scalex;
			start.y -= 56;
			grounded = true;
			break;
		case "16x8":
			start.x += 29*script.scalex;
			start.y -= 56;
			grounded = true;
			break;
		case "4x24":
			flipe = !flipe;
			start.x += 108*script.scalex;
			start.y -= 114;
			grounded = true;
			break;
		}
		if(flipe){
			swap = xbl;
			xbl = ybl;
			ybl = swap;
		}
		if(!grounded){
			start.y -= xbl*8;		
		}		
		if(script.type.IndexOf("8x8") == 0){
			vectors.Add(new Vector3(start.x,start.y+16,start.z-.0001f));
			vectors.Add(new Vector3(start.x-8,start.y+20,start.z-.0001f));
			vectors.Add(new Vector3(start.x+8,start.y+20,start.z-.0001f));
		}
		// Walks the four edges of a diamond in steps of 8 across and 4 up or down. The last loop
		// adds each point before it moves, so the walk ends back at start. Example: xbl 2, ybl 3
		// gives 1 + 2 + 3 + 2 + 3 = 11 points.
		vectors.Add(start);
		for(i = 0; i < xbl; i++){			
			start.x -= 8;
			start.y += 4;
			vectors.Add(new Vector3(start.x,start.y,start.z-.0001f));
		}	
		for(i = 0; i < ybl; i++){			
			start.x += 8;
			start.y += 4;
			vectors.Add(new Vector3(start.x,start.y,start.z+.001f));
		}								
		for(i = 0; i < xbl; i++){			
			start.x += 8;
			start.y -= 4;
			vectors.Add(new Vector3(start.x,start.y,start.z+.001f));
		}
		for(i = 0; i < ybl; i++){		
			vectors.Add(new Vector3(start.x,start.y,start.z-.0001f));
			start.x -= 8;
			start.y -= 4;
		}
		int xbit = 0;
		// Fill rows are added only when a side has more than five blocks, capped at four rows.
		// Each row is one point shorter than the last. Example: xbl 7 adds rows of 7 and 6 points.
		int adds = xbl-5;
		if(adds > 4){
			adds = 4;
		}
		for(i = 0; i < adds; i++){
			xbit = 0;
			for(xbit = 0; xbit < xbl-i; xbit++){
				vectors.Add(new Vector3(start.x-16*(i+1)-(8*xbit),start.y+(4*xbit),start.z-.0001f));
			}
		}
		adds = ybl-5;
		if(adds > 4){
			adds = 4;
		}
		for(i = 0; i < adds; i++){
			xbit = 0;			
			for(xbit = 0; xbit < ybl-i; xbit++){
				vectors.Add(new Vector3(start.x+16*(i+1)+(8*xbit),start.y+(4*xbit),start.z-.0001f));
			}
		}
		
		
		// currentfx is a ring index that wraps at maxpool. An entry with passover 0 or more is
		// skipped and loses one from passover, so a busy entry frees up after enough passes. Each
		// chosen sprite restarts as 1x1_dust0, is bound to the script's id and is nudged slightly
		// toward the camera.
		foreach( Vector3 partpos in vectors){
			if(currentfx >= maxpool){
				currentfx = 0;
			}
			int passover = fxpool[currentfx].passover;
			while(passover >= 0){
				fxpool[currentfx].passover --;
				currentfx ++;
				if(currentfx >= maxpool){
					currentfx = 0;
				}
				passover = fxpool[currentfx].passover;
			}
			fxpool[currentfx].obj.GetComponent<tk2dClippedSprite>().SetSprite("1x1_dust0");								
			fxpool[currentfx].frame = 0;	
			fxpool[currentfx].eframe = 0;
			fxpool[currentfx].bindid = script.id;
			fxpool[currentfx].obj.transform.position = new Vector3(partpos.x,partpos.y,partpos.z-.0001f);
			fxpool[currentfx].obj.SetActive(true);
			fxpool[currentfx].type = "dust";
			fxpool[currentfx].obj.GetComponent<MeshRenderer>().enabled = true;		
			fxpool[currentfx].obj.GetComponent<tk2dClippedSprite>().enabled = true;
			currentfx ++;
		}
	}

}
