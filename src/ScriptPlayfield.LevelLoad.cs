/*
 * Loads a level into a 5x5 grid of static sprite batchers, finds the playable interior, and keeps
 * the aiming hand and arrow placed around the ball as the mouse moves. loadlevel needs
 * buildtilemap to have run first, because it writes tile records straight into the batchers'
 * sprite arrays by batcher index and sprite index. findtileat and rowandcolumn turn world points
 * on the staggered 16-by-4 tile grid into those indices. loadlevel is a coroutine. It parses the
 * level text record by record, then scans the interior one diagonal at a time, marking each
 * visited tile as sprite 306. It rebuilds only the batchers the scan touched, then seeds the
 * collider, object, particle, person and text pools and shows the ball, hand and HUD.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public partial class ScriptPlayfield : MonoBehaviour 
{
	/// <summary>
	/// Puts the hand sprite beside the ball on the side away from the mouse and picks its facing
	/// sprite. It then aims the arrow from the ball toward the mouse. The mouse offset is sorted
	/// into one of eight compass tags by its aspect.
	/// </summary>
	private void handposition()
	{
		Vector3 target = Camera.main.ScreenToWorldPoint(Input.mousePosition);

		float ratio = 0;
		Vector2 tposition;

		int xmodifier = 1;		
		int ymodifier = 1;
		// Each modifier is -1 when the mouse is left of or below the ball, so the magnitudes below
		// can be worked out with Abs and the signs put back afterwards.
		if (target.x < ball.transform.position.x) xmodifier = -1;
		if (target.y < ball.transform.position.y) ymodifier = -1;

		// Scales the offset so its larger axis equals maxspeed and the other axis is maxspeed
		// divided by the axis ratio. Example: ball at (0,0) and mouse at (30,10) give ratio 3 and
		// tposition (maxspeed, maxspeed/3).
		if (Mathf.Abs(ball.transform.position.x - target.x) >= Mathf.Abs(ball.transform.position.y - target.y))
		{
			ratio = Mathf.Abs((ball.transform.position.x - target.x)) / Mathf.Abs((ball.transform.position.y - target.y));
			tposition = new Vector2(maxspeed * xmodifier,(maxspeed /ratio) * ymodifier);
		}
		else
		{
			ratio = Mathf.Abs((ball.transform.position.y - target.y)) / Mathf.Abs((ball.transform.position.x - target.x));
			tposition = new Vector2((maxspeed/ratio) * xmodifier,maxspeed*ymodifier);
		}
		// An aspect above 3.5 counts as purely horizontal and one below 0.285 (about 1/3.5) as
		// purely vertical; anything between is a diagonal. The example above gives 3, which is a
		// diagonal.
		float asratio = Mathf.Abs(tposition.x) / Mathf.Abs(tposition.y);

		string dirstring = string.Empty;
		string angletag = string.Empty;
		if (asratio > 3.5)
		{
			dirstring = "x";
		}
		else if (asratio < 0.285f)
		{
			dirstring = "y";
		}
		else
		{
			dirstring = "xy";
		}
		
		// Sign of each component as +1 or -1, taken as |v| divided by v.
		int xdir = Mathf.RoundToInt(Mathf.Abs(tposition.x)/tposition.x);
		int ydir = Mathf.RoundToInt(Mathf.Abs(tposition.y)/tposition.y);
		float zoffset = 0;
			switch (dirstring)
			{
				// A mouse to the east (xdir > 0) puts the hand 50 units west of the ball with tag
				// w, and the reverse gives tag e. The tag names the side the hand stands on, not
				// the side being aimed at.
				case "x":
				if (xdir > 0)
				{
					angletag = "w";
					handy.transform.position = new Vector3(ball.transform.position.x-50,ball.transform.position.y+20,ball.transform.position.z-0.0001f);
					zoffset = -20;
				}
				else
				{
					angletag = "e";
					handy.transform.position = new Vector3(ball.transform.position.x+50,ball.transform.position.y+20,ball.transform.position.z-0.0001f);
					zoffset = -20;
				}
				break;
				
				case "y":
				// A mouse above the ball puts the hand below it with tag s; a mouse below puts the
				// hand 66 units above with tag n.
				if (ydir > 0)
				{
					angletag = "s";
					handy.transform.position = new Vector3(ball.transform.position.x+10,ball.transform.position.y-30,ball.transform.position.z-0.0001f);
				}
				else
				{
					angletag = "n";
					handy.transform.position = new Vector3(ball.transform.position.x-16,ball.transform.position.y+66,ball.transform.position.z+0.0001f);
				}	
				break;
				
				case "xy":
				// Diagonals combine the two signs. The earlier example, with both signs positive,
				// gives sw with the hand at (-60,-20) from the ball. The final else is reached
				// only when a sign is zero.
				if (xdir > 0 && ydir > 0)
				{
					angletag = "sw";
					handy.transform.position = new Vector3(ball.transform.position.x-60,ball.transform.position.y-20,ball.transform.position.z-0.0001f);
				}
				else if (xdir > 0 && ydir < 0)
				{
					angletag = "nw";
					handy.transform.position = new Vector3(ball.transform.position.x-40,ball.transform.position.y+40,ball.transform.position.z+0.0001f);
				}
				else if (xdir < 0 && ydir < 0)
				{
					angletag = "ne";
					handy.transform.position = new Vector3(ball.transform.position.x+40,ball.transform.position.y+40,ball.transform.position.z+0.0001f);
				}
				else if (xdir < 0 && ydir > 0)
				{
					angletag = "se";
					handy.transform.position = new Vector3(ball.transform.position.x+60,ball.transform.position.y-20,ball.transform.position.z-0.0001f);
				}
				else
				{
					//all 0
				}
				break;
				
			}
			
			float tstampoffset = getposz(handy.transform.position.x,handy.transform.position.y+zoffset,2,"1x1", 1);
			
			// Whatever z the cases chose, the hand ends at the fixed depth -9.1, next to the arrow
			// at -9.2.
			handy.transform.position = new Vector3(handy.transform.position.x,handy.transform.position.y,-9.1f);
			// Sprite names are built as fh + tag + -1, so the sprite collection needs an entry for
			// each of the eight tags.
			handy.GetComponent<tk2dSprite>().SetSprite("fh"+ angletag + "-1");
			
			arrowline.transform.position = new Vector3(ball.transform.position.x,ball.transform.position.y,-9.2f);
			// The arrow is rotated about z by angleof, measured from the ball to the current mouse
			// world point.
			arrowline.transform.eulerAngles = new Vector3(0,0,angleof(ball.transform.position,Camera.main.ScreenToWorldPoint(Input.mousePosition)));
	}	
	
	/// <summary>
	/// Returns the angle in degrees from p1 to p2, shifted by -90 so that a point straight above
	/// gives 0 and one straight to the right gives -90. The factor 57.2957795 converts radians to
	/// degrees.
	/// </summary>
	private float angleof(Vector3 p1, Vector3 p2)
	{
	    float xDiff = p2.x - p1.x;
	    float yDiff = p2.y - p1.y;
	    return Mathf.Atan2(yDiff, xDiff) * 57.2957795f - 90;
	}
	

	
	/// <summary>
	/// Resets the init script, then loads scene index 0.
	/// </summary>
	private void returntotitle()
	{
		initscript.reset();
		Application.LoadLevel(0);
	}
	
	/// <summary>
	/// Creates 25 static sprite batchers laid out as a 5x5 grid of 1280x720 blocks, each filled
	/// with 14400 background sprites on a staggered grid. They stay hidden until loadlevel has set
	/// their tiles.
	/// </summary>
	private void buildtilemap()
	{
		int i = 0;
		int j = 0;
		int k = 0;
		int starti = 8;
		int width = 1280;//1280
		int height = 720;//720
		// The batchers array always holds 25 entries, which matches the 0 to 24 mesh indices that
		// findtileat can return.
		batchers = new tk2dStaticSpriteBatcher[25];
		GameObject tquad;
		GameObject mainholder = GameObject.Find("/spritebatchers");
		
		for (j=0;j<25;j++)
		{
			i = 0;
			starti=8;
			k=0;
			int tx = 0;
			int ty = 0;
			tquad = new GameObject();
			
			batchers[j] = tquad.AddComponent<tk2dStaticSpriteBatcher>();
			
			// The column offset is (j % 5) * 1280, and the next switch sets the row offset to (j /
			// 5) * 720. For example, j = 7 sits at (2560, 720). findtileat uses the same
			// numbering, mesh = row * 5 + column.
			switch (j)
			{
				case 1: case 6: case 11: case 16: case  21:
				tx = 1280;
				break;
					
				case 2: case 7: case 12: case 17: case  22:
				tx = 2560;
				break;
			
				case 3: case 8: case 13: case 18: case  23:
				tx = 3840;
				break;
			
				case 4: case 9: case 14: case 19: case  24:
				tx = 5120;
				break;
			}
			
			switch (j)
			{
				case 5: case 6: case 7: case 8: case 9:
				ty = 720;
				break;
			
				case 10: case 11: case 12: case 13: case 14:
				ty = 720 * 2;
				break;
			
				case 15: case 16: case 17: case 18: case 19:
				ty = 720 * 3;
				break;
			
				case 20: case 21: case 22: case 23: case 24:
				ty = 720 * 4;
				break;
			}
			
			tquad.transform.position = new Vector3(tx,ty,0);
			
			
			tquad.name = "tilequad0" + j;
			
			
			// 80 sprites per row (1280/16) times 180 rows (720/4) gives 14400, the count that
			// loadlevel later loops over.
			batchers[j].batchedSprites = new tk2dBatchedSprite[(width/16) * (height/4)];
			// Rows are 4 units apart and sprites 16 units apart. Rows whose k is a multiple of 8
			// start at x 8 and the others at x 16, so neighbouring rows are offset by half a tile.
			// Index i runs row by row, so sprite i sits at column i % 80, row i / 80.
			while (k < height)
			{
				while (starti <= width)
				{
					tk2dBatchedSprite ts = new tk2dBatchedSprite();
					ts.spriteCollection = spriteCollection1;
					ts.spriteId = bgid;
					Vector3 placer = Vector3.zero;
					placer = new Vector3(starti,k);
					ts.relativeMatrix.SetTRS (placer, Quaternion.identity, Vector3.one);
					batchers[j].batchedSprites[i] = ts;
					i++;
					
					starti += 16;
					
				}
				k += 4;
				// Picks the starting x for the next row from its k; both starting values give
				// exactly 80 sprites up to 1280.
				if (k%8 == 0)
				{
					starti = 8;
				}
				else
				{
					starti = 16;
				}
			}
			
			// Collider generation is off and the renderer is disabled; loadlevel later builds and
			// shows only the batchers it changed.
			batchers[j].SetFlag 	(tk2dStaticSpriteBatcher.Flags.GenerateCollider	, false);	
			batchers[j].transform.parent = mainholder.transform;
			batchers[j].GetComponent<MeshRenderer>().enabled = false;
		}//j
	}
	
	
	/// <summary>
	/// Maps a world point that lies exactly on a tile centre to (batcher index, sprite index). It
	/// returns (-1,-1) when the point is off the staggered grid or outside the 400-column by
	/// 900-row tile area.
	/// </summary>
	private Vector2 findtileat(Vector2 approx)
	{
		Vector2 firsthit = new Vector2(-1,-1);
		int foundmesh = -1;
		int firsttile = -1;
		
		// A point is a tile centre when x is an odd multiple of 8 on a row whose y divides by 8,
		// or when x is a positive multiple of 16 on any other row. Either case gives a global
		// column (0 to 399) and a global row y/4.
		if (approx.x % 16 != 0 && approx.y % 8 == 0)
		{
			firsthit = new Vector2((approx.x-8)/16,approx.y/4);
		}
		else if (approx.x % 16 == 0 && approx.y % 8 != 0 && approx.x > 0)
		{
			firsthit = new Vector2(approx.x/16 - 1,approx.y / 4);
		}
		
		int x = 0;
		int y = 0;
		
		if (firsthit.x > -1)
		{
			// Finds the 80-column by 180-row block that holds the point and converts it to a local
			// index, column + row * 80. Example: (1304, 8) gives column 81 and row 2, so block x
			// 2, y 1, mesh 1 and tile 1 + 2*80 = 161. buildtilemap placed that tile at 1280 + 24 =
			// 1304.
			for (x = 1; x <= 5;x++)
			{
				for (y=1;y<=5;y++)
				{
					if (firsthit.x < 80*x && firsthit.x >= (80*(x-1)) && firsthit.y < 180*y && firsthit.y >= (180*(y-1)))
					{
						foundmesh = ((y-1) * 5) + (x-1);
						
						firsttile = Mathf.FloorToInt(firsthit.x - (80*(x-1)));
						firsttile += Mathf.FloorToInt((firsthit.y - (180*(y-1))) * 80);
					}
				}
			}
		}
		
		
		
		return new Vector2(foundmesh,firsttile);
	}
	
	/// <summary>
	/// Uses the same tile-centre test as findtileat but returns the global column and row across
	/// all blocks, or (-1,-1).
	/// </summary>
	private Vector2 rowandcolumn(Vector2 approx)
	{
		Vector2 tloc = new Vector2(-1,-1);
		if (approx.x % 16 != 0 && approx.y % 8 == 0)
		{
			tloc = new Vector2((approx.x-8)/16,approx.y/4);
		}
		else if ((approx.x % 16 == 0) && (approx.y % 8 != 0) && approx.x > 0)
		{
			tloc = new Vector2(approx.x/16 - 1,approx.y / 4);
		}
		
		return tloc;
	}
	
	/// <summary>
	/// Coroutine that reads the level text, fills the batchers and the stamp list, finds the
	/// playable interior and then sets up the pools and HUD. percentloaded rises as characters are
	/// consumed, and the yields spread the work over many frames.
	/// </summary>
	public IEnumerator loadlevel(string tpath)
	{
		// Waits one frame before starting.
		yield return null;
		string tstring = string.Empty; //info from file, in one string
		string mode = "firstrun";
		//mode can be: firstrun, idle, layer, id, posx, posy, colid
		
		if (ScriptInit.stage == 0)
		{
			// Stage 0 reads the file at tpath, and any read failure goes back to the title scene.
			// Stages 1 to 49 use built-in text fields.
			try
			{
				StreamReader sr = new StreamReader(tpath); // else, it's from a file
				tstring = sr.ReadToEnd();
				sr.Close();
				levelname = tpath;
			}
			catch 
			{
				returntotitle();
			}
		}
		else if (ScriptInit.stage == 1)
		{
			tstring = demostage1.text;
		}
		else if (ScriptInit.stage == 2)
		{
			tstring = demostage2.text;
		}
		else if (ScriptInit.stage == 3)
		{
			tstring = demostage3.text;
		}
		else if (ScriptInit.stage == 4)
		{
			tstring = demostage4.text;
		}
		else if (ScriptInit.stage == 5)
		{
			tstring = demostage5.text;
		}
		else if (ScriptInit.stage == 6)
		{
			tstring = demostage6.text;
		}
		else if (ScriptInit.stage == 7)
		{
			tstring = demostage7.text;
		}
		else if (ScriptInit.stage == 8)
		{
			tstring = demostage8.text;
		}
		else if (ScriptInit.stage == 9)
		{
			tstring = demostage9.text;
		}
		else if (ScriptInit.stage == 10)
		{
			tstring = demostage10.text;
		}
		
		else if (ScriptInit.stage == 11)
		{
			tstring = demostage11.text;
		}
		else if (ScriptInit.stage == 12)
		{
			tstring = demostage12.text;
		}
		else if (ScriptInit.stage == 13)
		{
			tstring = demostage13.text;
		}
		else if (ScriptInit.stage == 14)
		{
			tstring = demostage14.text;
		}
		else if (ScriptInit.stage == 15)
		{
			tstring = demostage15.text;
		}
		else if (ScriptInit.stage == 16)
		{
			tstring = demostage16.text;
		}
		else if (ScriptInit.stage == 17)
		{
			tstring = demostage17.text;
		}
		else if (ScriptInit.stage == 18)
		{
			tstring = demostage18.text;
		}
		else if (ScriptInit.stage == 19)
		{
			tstring = demostage19.text;
		}
		else if (ScriptInit.stage == 20)
		{
			tstring = demostage20.text;
		}
		else if (ScriptInit.stage == 21)
		{
			tstring = demostage21.text;
		}
		else if (ScriptInit.stage == 22)
		{
			tstring = demostage22.text;
		}
		else if (ScriptInit.stage == 23)
		{
			tstring = demostage23.text;
		}
		else if (ScriptInit.stage == 24)
		{
			tstring = demostage24.text;
		}
		else if (ScriptInit.stage == 25)
		{
			tstring = demostage25.text;
		}
		else if (ScriptInit.stage == 26)
		{
			tstring = demostage26.text;
		}
		
		else if (ScriptInit.stage == 27)
		{
			tstring = demostage27.text;
		}
		else if (ScriptInit.stage == 28)
		{
			tstring = demostage28.text;
		}
		else if (ScriptInit.stage == 29)
		{
			tstring = demostage29.text;
		}
		else if (ScriptInit.stage == 30)
		{
			tstring = demostage30.text;
		}
		else if (ScriptInit.stage == 31)
		{
			tstring = demostage31.text;
		}
		else if (ScriptInit.stage == 32)
		{
			tstring = demostage32.text;
		}
		else if (ScriptInit.stage == 33)
		{
			tstring = demostage33.text;
		}
		else if (ScriptInit.stage == 34)
		{
			tstring = demostage34.text;
		}
		else if (ScriptInit.stage == 35)
		{
			tstring = demostage35.text;
		}
		else if (ScriptInit.stage == 36)
		{
			tstring = demostage36.text;
		}
		else if (ScriptInit.stage == 37)
		{
			tstring = demostage37.text;
		}
		else if (ScriptInit.stage == 38)
		{
			tstring = demostage38.text;
		}
		else if (ScriptInit.stage == 39)
		{
			tstring = demostage39.text;
		}
		else if (ScriptInit.stage == 40)
		{
			tstring = demostage40.text;
		}
		else if (ScriptInit.stage == 41)
		{
			tstring = demostage41.text;
		}
		else if (ScriptInit.stage == 42)
		{
			tstring = demostage42.text;
		}
		else if (ScriptInit.stage == 43)
		{
			tstring = demostage43.text;
		}
		else if (ScriptInit.stage == 44)
		{
			tstring = demostage44.text;
		}
		else if (ScriptInit.stage == 45)
		{
			tstring = demostage45.text;
		}
		else if (ScriptInit.stage == 46)
		{
			tstring = demostage46.text;
		}
		else if (ScriptInit.stage == 47)
		{
			tstring = demostage47.text;
		}
		else if (ScriptInit.stage == 48)
		{
			tstring = demostage48.text;
		}
		else if (ScriptInit.stage == 49)
		{
			tstring = demostage49.text;
		}
		
		if (ScriptInit.stage > 0)
		{
			// Demo stages are named by their number.
			levelname = "" + ScriptInit.stage + "";
		}
		
		tstringlength = tstring.Length; //store the total string length, for use in loading progression reports
		
		string bgcode = string.Empty; //background type for FIRST STRING
		string tlayer = string.Empty; //holder for layer type
		string tid = string.Empty; //mesh to add spritechar to
		string tposx = string.Empty; //position of sprite char
		string tposy = string.Empty; //position of sprite char
		string tcolid = string.Empty;
		string tzone = string.Empty; //current character in string
		float tposz = 0;
		
		List<tk2dBatchedSprite> zlow = new List<tk2dBatchedSprite>();
		List<tk2dBatchedSprite> zhigh = new List<tk2dBatchedSprite>();
		
		GameObject holder = GameObject.Find("/spritebatchers");
		GameObject colliderholder = GameObject.Find("/colliderholder");
		GameObject colliderpool = GameObject.Find("/colliderpool");
		
		int numitems = 0;
		float charnum = 0;
		// Records look like {layer,id,posx,posy,colid}. Every character before the first brace is
		// background code. Between records the mode is idle, so characters there are ignored.
		// Braces and commas only switch modes and are never stored.
		foreach (char tchar in tstring)
		{
			tzone = "" + tchar;
			
			if (tzone != "," && tzone!="{" && tzone!="}")
			{
			switch (mode)
			{
				// setbg is called with the growing prefix after each character, and each call
				// waits a frame.
				case "firstrun": //this is the background code to be added to all tiles in playing field, which will be overwritten later if necessary
				bgcode = bgcode + tchar;
				setbg(bgcode);
				yield return null;
				break;
				
				case "layer":
				// Only the last character before the first comma is kept as the layer.
				tlayer = tzone;
				break;
				
				case "id":
				tid = tid + tchar;
				break;
				
				case "posx":
				tposx = tposx + tchar;
				break;
				
				case "posy":
				tposy = tposy + tchar;
				break;
				
				case "colid":
				tcolid = tcolid + tchar;
				break;
				
			}
			}
			
			switch (tzone)
			{
				case "{":
				mode = "layer";
				tlayer = string.Empty;
				break;
				
				// A comma steps the mode through layer, id, posx, posy and colid. A comma seen in
				// colid, idle or firstrun mode changes nothing and is dropped.
				case ",":

				switch (mode)
				{
					case "layer":
						mode = "id";
						tid = string.Empty;
						break;
					case "id":
						mode = "posx";
						tposx = string.Empty;
						break;
					case "posx":
						mode = "posy";
						tposy = string.Empty;
						break;
					case "posy":
						mode = "colid";
						tcolid = string.Empty;
						break;
				}
					
				break;
				
				case "}":
				// Layer x records write tiles: id is the batcher index, posx the sprite index
				// inside it, posy the sprite id and colid the x scale. Sprite ids 218 and 219
				// become border tiles. They are drawn as 306, counted as low or high, and stored
				// with their world position. That position widens the field extents by half a tile
				// (8) each way, and -1 in an extent means not yet set.
				if (tlayer=="x")
				{
					try 
					{
						if (int.Parse(tposy) == 218 || int.Parse(tposy) == 219)
						{
							batchers[int.Parse(tid)].batchedSprites[int.Parse(tposx)].spriteId = 306;
							batchers[int.Parse(tid)].batchedSprites[int.Parse(tposx)].baseScale =  new Vector3(int.Parse(tcolid),1,1);
							if (int.Parse(tposy) == 218) numborderlow++; else numborderhigh++;
							
							bordertile tbordertile = new bordertile();
							// The world position is the batcher's block offset plus the sprite's
							// translation in its matrix (m03, m13).
							tbordertile.x = Mathf.RoundToInt(batchers[int.Parse(tid)].batchedSprites[int.Parse(tposx)].relativeMatrix.m03);
							tbordertile.y = Mathf.RoundToInt(batchers[int.Parse(tid)].batchedSprites[int.Parse(tposx)].relativeMatrix.m13);
							tbordertile.x += Mathf.RoundToInt(batchers[int.Parse(tid)].transform.position.x);
							tbordertile.y += Mathf.RoundToInt(batchers[int.Parse(tid)].transform.position.y);
							if (tbordertile.x - 8 < westmost || westmost==-1) westmost = tbordertile.x-8;
							if (tbordertile.x + 8 > eastmost || westmost==-1) eastmost = tbordertile.x+8;
							if (tbordertile.y - 8 < southmost || southmost==-1) southmost = tbordertile.y-8;
							if (tbordertile.y + 8 > northmost || northmost==-1) northmost = tbordertile.y+8;
							
							if (int.Parse(tposy) == 218) tbordertile.z = -1; else tbordertile.z = 1;
							tbordertile.type = "border1_5oclock";
							tbordertile.scalex = 1;
							tbordertile.batch = int.Parse(tid);
							tbordertile.spritebatch = int.Parse(tposx);
							bordertiles.Add(tbordertile);
						}
						else
						{
							batchers[int.Parse(tid)].batchedSprites[int.Parse(tposx)].spriteId = int.Parse(tposy);
							batchers[int.Parse(tid)].batchedSprites[int.Parse(tposx)].baseScale =  new Vector3(int.Parse(tcolid),1,1);
							
							
						}
					}
					catch 
					{
						Debug.Log("NOTHING AT " + tid + "," + tposx);
					}
					numitems++;
				}
				else
				{
					tposz =  3 - Mathf.Floor(int.Parse(tposy) / 4) * 0.001f;
					
					tposz *= -1;
					
					// The last two characters of colid are the x scale and the rest is the
					// collider id, so 1x101 gives scale 01 and id 1x1. colid needs at least two
					// characters or Substring throws, and this branch has no catch.
					string tscalex = tcolid.Substring(tcolid.Length-2,2);
					tcolid = tcolid.Substring(0,tcolid.Length-2);
					
					tposz = getposz(float.Parse(tposx),float.Parse(tposy),2,tcolid,float.Parse(tscalex));
					
					// Each stamp stores its position in the list as its own index.
					loadedstamps.Add(new loadedstamp(tid,int.Parse(tposx),int.Parse(tposy),tposz,int.Parse(tscalex),tcolid,loadedstamps.Count));
					numitems++;
				}
				// After a record the mode stays idle until the next opening brace.
				mode = "idle";
				break;
			}
			
			// Yields a frame after every 201 records and restarts the count.
			if (numitems > 200)
			{
				numitems = 0;
				yield return null;
			}
			charnum++;
			// charnum is a float, so this is a real percentage of the characters read so far.
			percentloaded = (charnum / tstringlength) * 100;
		}
		
		// Centre of the field, taken as the midpoint of the border extents.
		centerfield = new Vector2(westmost + ((eastmost-westmost)/2),southmost + ((northmost-southmost)/2));
		
		yield return null;

		divineborders();

		yield return null;
		
		Vector2 initialblock = 	new Vector2(westmost + ((eastmost-westmost)/2),southmost + ((northmost-southmost)/2));//center of field
		// Snaps the centre to a multiple of 8 in x and of 4 in y. That can land on the wrong row
		// parity, for example x 656 (a multiple of 16) with y 360 (divisible by 8). findtileat
		// then fails, and moving up one row to y 364 lands on a tile centre.
		initialblock.x = Mathf.FloorToInt(initialblock.x / 8) * 8;
		initialblock.y = Mathf.FloorToInt(initialblock.y / 4) * 4;
		//center of field SNAPPED TO BORDER
		Vector2 tv2 = findtileat(initialblock);
		//center of field translated to meshID/spriteID
		
		if (tv2.x == -1)
		{
			initialblock.y += 4;
			tv2	= findtileat(initialblock);
		}
		
		bool scancomplete = false;
		bool borderhit = false;
		
		int foundtops = 0;
		int foundbottoms = 0;
		int fullscans = 0;
		
		List<Vector3> foundblocks = new List<Vector3>();
		Vector2 tloc = Vector2.zero;
		
		int k = 0;
		// Fills the interior one diagonal at a time. From initialblock it walks up-left (x-8,
		// y+4), starting with initialblock itself, then down-right (x+8, y-4). Each walk stops at
		// a 306 tile or the grid edge. Every tile reached has its original sprite id saved as z in
		// foundblocks and its batcher flagged. It is then set to 306, so it counts as visited and
		// stops later walks.
		while (!scancomplete)
		{
			yield return null;
			try
			{
				borderhit = false;
				k=0;
				//hunt for topleft continuity
				while (!borderhit)
				{
					tloc = initialblock;
					tloc = new Vector2(tloc.x - (8 * k), tloc.y + (4 * k));
					tv2 = findtileat(tloc);
					if (tv2.x == -1)
					{
						borderhit = true;
					}
					else if (batchers[Mathf.RoundToInt(tv2.x)].batchedSprites[Mathf.RoundToInt(tv2.y)].spriteId == 306)
					{
						borderhit = true;
					}
					else
					{
						foundblocks.Add(new Vector3(tloc.x,tloc.y,batchers[Mathf.RoundToInt(tv2.x)].batchedSprites[Mathf.RoundToInt(tv2.y)].spriteId));
						
						batcherupdates[Mathf.RoundToInt(tv2.x)] = true;

						batchers[Mathf.RoundToInt(tv2.x)].batchedSprites[Mathf.RoundToInt(tv2.y)].spriteId = 306;
					}
					k++;
				}
				
				k=1;
				borderhit = false;
				
				while (!borderhit)
				{
					tloc = initialblock;
					tloc = new Vector2(tloc.x + (8 * k), tloc.y - (4 * k));
					tv2 = findtileat(tloc);
					if (tv2.x == -1)
					{
						borderhit = true;
					}
					else if (batchers[Mathf.RoundToInt(tv2.x)].batchedSprites[Mathf.RoundToInt(tv2.y)].spriteId == 306)
					{
						borderhit = true;
					}
					else
					{
						foundblocks.Add(new Vector3(tloc.x,tloc.y,batchers[Mathf.RoundToInt(tv2.x)].batchedSprites[Mathf.RoundToInt(tv2.y)].spriteId));
						
						batcherupdates[Mathf.RoundToInt(tv2.x)] = true;

						batchers[Mathf.RoundToInt(tv2.x)].batchedSprites[Mathf.RoundToInt(tv2.y)].spriteId = 306;
					}
					k++;
				}//checked bottom right side
				
				//so we've confirmed there's continuity on the top left rising border face, the bottom right rising border face, and the next tile over (for the top of the uppermost border cubes)
				//time to check the glancing tops, the next tile up and to the right...
				//so we check the very top tile

				//if we haven't found either bordered tile
					scancomplete = true;
				
				// Looks for an unvisited tile on a neighbouring diagonal: first up-right of
				// initialblock, then down-left, then up-right and down-left of every found tile.
				// The first one found becomes initialblock for another pass, and the scan ends
				// only when none is left.
				tloc = initialblock;
				tloc = new Vector2(tloc.x+8,tloc.y+4);
				tv2 = findtileat(tloc);
				if (batchers[Mathf.RoundToInt(tv2.x)].batchedSprites[Mathf.RoundToInt(tv2.y)].spriteId != 306)
				{
					scancomplete = false;
					initialblock = tloc;
					foundtops++;
				}
				if (scancomplete)
				{
					//must check the one BEHIND the one farthest down and left
					tloc = initialblock;
					tloc = new Vector2(tloc.x-8,tloc.y-4);
					tv2 = findtileat(tloc);
					if (batchers[Mathf.RoundToInt(tv2.x)].batchedSprites[Mathf.RoundToInt(tv2.y)].spriteId != 306)
					{
						scancomplete = false;
						initialblock = tloc;
						foundbottoms++;
					}
				}
				
				//now we check to make sure the cube tops are "covered" across the faces that lie across the planes of the two glancing cube sides
				//we know that all of the cube tops and side are valid, since we've matched 2 of any given block against it
				if (scancomplete)
				{
					foreach (Vector3 ttloc in foundblocks)
					{
						tloc.Set(ttloc.x,ttloc.y);
						//check bottom right
						tloc.x += 8;
						tloc.y += 4;
						tv2 = findtileat(tloc);
						if (batchers[Mathf.RoundToInt(tv2.x)].batchedSprites[Mathf.RoundToInt(tv2.y)].spriteId != 306)
						{
							scancomplete = false;
							initialblock = tloc;
							break;
						}
						//check top left
						tloc.Set(ttloc.x,ttloc.y);
						tloc.x -= 8;
						tloc.y -= 4;
						// The down-left neighbour is looked up only when the up-right lookup
						// returned a batcher index.
						if (tv2.x > -1)
						{
							tv2 = findtileat(tloc);
							if (batchers[Mathf.RoundToInt(tv2.x)].batchedSprites[Mathf.RoundToInt(tv2.y)].spriteId != 306)
							{
								scancomplete = false;
								initialblock = tloc;
								break;
							}
						}
					}
					// Counts each pass that reached the per-tile check, whether or not it found a
					// neighbour.
					fullscans++;
				}
			}
			catch 
			{
				// A lookup off the grid indexes batchers with -1 and lands here. For a stage 0
				// level, the player is sent back to the level editor with the error, or to stage
				// select when there is no file to return to. For other stages the exception is
				// ignored. The loop then ends only if scancomplete was already true when the
				// exception was thrown.
				if (ScriptInit.stage == 0)
				{
					Debug.Log("bordererror");
					
					//return to editor upon load failure and display reason
					
					ScriptLevelEdit.pendingload = ScriptInit.returnfile;
					ScriptInit.returnfile = string.Empty;
					ScriptInit.returntoeditor = false;
					ScriptLevelEdit.outstandingerror = "border continuity error?";
					initscript.stopmusic();
					
					if (ScriptLevelEdit.pendingload == string.Empty)
					{
						Application.LoadLevel("scenestageselect");
					}
					else
					{
						Application.LoadLevel("sceneleveledit");
					}
				}
			}
		}
		
		//beginning to color in the playable, interior field
		int i = 0;
		int q = 0;
		// In batchers the scan touched, every tile that is still not 306 lies outside the field
		// and becomes 217. The interior tiles, which were marked 306, then get their saved ids
		// back from foundblocks.
		for (i=0;i<25;i++)
		{
			if (batcherupdates[i])
			{
				for (q=0;q<14400;q++)
				{
					if (batchers[i].batchedSprites[q].spriteId != 306)
					{
						batchers[i].batchedSprites[q].spriteId = 217;//either coloring in white or grey tiles, which are all the same sprite
					}
				}
			}
		}
		
		foreach (Vector3 ttloc in foundblocks)
		{
			tv2 = findtileat(new Vector2(ttloc.x,ttloc.y));
			batchers[Mathf.RoundToInt(tv2.x)].batchedSprites[Mathf.RoundToInt(tv2.y)].spriteId = Mathf.RoundToInt(ttloc.z);
			
			
		}
		
		Debug.Log("tops:" + foundtops + " bottoms:" + foundbottoms + " fulls:" + fullscans);
		yield return null;
		
		// Border tiles, which are still 306, finally become sprite 3.
		foreach (bordertile tbt in bordertiles)
		{
			batchers[tbt.batch].batchedSprites[tbt.spritebatch].spriteId = 3;
		}
		
		//update batchers as needed
		i=0;
		// Only touched batchers are rebuilt and shown, and the rest are deactivated. The flags are
		// cleared so the next load starts fresh.
		for (i=0;i<25;i++)
		{
			if (batcherupdates[i])
			{
				batchers[i].Build();
				batchers[i].GetComponent<MeshRenderer>().enabled = true;
				
			}
			else
			{
				batchers[i].gameObject.SetActive(false);
			}
			
			batcherupdates[i] = false;
		}
		
		//and seed the colliders
		yield return null;
		// Stamps are turned into colliders only after the tile meshes are built.
		batchstamps();
		
		//change all colliders in playfield to the ignoreself layer
		SetLayerRecursively(GameObject.Find("/colliderholder"), LayerMask.NameToLayer("ignoreself"));
		yield return null;
		seedobjpool();
		seedparticlepool();
		
		
		
		// Vector2.zero means no start was set, so the ball starts at the field centre.
		if (ballstart == Vector2.zero)
		{
			ballstart = centerfield;
		}
		
		Debug.Log("fully loaded, shrubcount: " + shrubcount);
		Debug.Log("destructable objects: " + totalobjects);
		Debug.Log("n=" + northmost + " s=" + southmost + " w=" + westmost + " e=" + eastmost);
		
		ball.GetComponent<MeshRenderer>().enabled = true;
		handy.GetComponent<MeshRenderer>().enabled = true;
		hudholder.SetActive(true);
		
		
		for (i=0;i<100;i++)
		{
			// GameObject.Find returns only active objects, so each template is cloned while active
			// and deactivated afterwards; the same order holds for /person and /colliderpool.
			GameObject tholder = Instantiate(GameObject.Find("/dollartext"));
			tholder.name = "dollartext" + i;
			txtpool.Add(tholder);
			tholder.transform.parent = GameObject.Find("/hudholder/dollarholder").transform;
			tholder.transform.localPosition = new Vector3(640,360,0);
			tholder.SetActive(false);
		}
		
		// The template is hidden only after the loop, since Find would no longer return it.
		GameObject.Find("/dollartext").SetActive(false);
		
		changeball(ScriptInit.ball);
		
		// The HUD money and special meter start from the values kept in ScriptInit.
		displaydollars = ScriptInit.money;
		specialmeter = ScriptInit.specialmeter;
		
		// Marks loading as finished.
		partialload = 1;
		GameObject.Find("/colliderpool").SetActive(false);
	}
	
	/// <summary>
	/// Includes go itself and its inactive children, since GetComponentsInChildren is passed true.
	/// </summary>
	private void SetLayerRecursively(GameObject go, int layerNumber)
	{
   		foreach(Transform trans in go.GetComponentsInChildren<Transform>(true))
   		{
       		trans.gameObject.layer = layerNumber;
   		}
	}
	
	/// <summary>
	/// Moves the ball, or its shadow when shadow is true, to ballstart with z 0.
	/// </summary>
	public void movetoballstart(bool shadow)
	{
		if (shadow == false)
		{
			ball.transform.position = new Vector3(ballstart.x,ballstart.y);
		}
		else
		{
			shadowball.transform.position = new Vector3(ballstart.x,ballstart.y);
		}
	}
	
	/// <summary>
	/// Clones 20 particle fountains with emission off and size 7, each wrapped in a particleclass,
	/// and 50 people prepared by setsubobject. All clones start inactive, and the /person template
	/// is hidden only after cloning.
	/// </summary>
	private void seedparticlepool()
	{
		int i = 0;
		for (i=0;i<20;i++)
		{
			GameObject tget = Instantiate(GameObject.Find("/particles"));
			tget.GetComponent<ParticleSystem>().startSize = 7;
			tget.GetComponent<ParticleSystem>().enableEmission = false;
			tget.name = "particlefountain" + i;
			particlepool.Add(new particleclass(tget));
			tget.SetActive(false);
		}
		for (i=0;i<50;i++)
		{
			GameObject tget = Instantiate(GameObject.Find("/person"));
			tget.name = "person" + i;
			tget.GetComponent<ScriptFluff>().setsubobject();
			peoplepool.Add(tget);
			tget.SetActive(false);
		}
		GameObject.Find("/person").SetActive(false);
	}
}
