/*
 * Runs the playfield's pooled visual effects: fxtov3 and fxtopoint claim the next usable slot of
 * the fxpool ring at currentfx and set its sprite, counters, collider and position from an effect
 * type string. fxanimate, called repeatedly, steps each active slot through its numbered sprites
 * and hides most of them when their sequence ends. Slots whose passover is zero or more are
 * skipped by the claim loops, which keeps long effects from being taken over while they run. A
 * "dust" effect and particletopoint emitters can hold a ScriptCollider id in bindid, and a later
 * "dustburst" for that id clears them. The rest covers a tile-name lookup near the ball, spawning
 * pooled people, capped energy gain, a clockwise Vector2 comparer and hex colour parsing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Globalization; 

public partial class ScriptPlayfield : MonoBehaviour {

	/// <summary>
	/// One slot of fxpool; the constructor caches the clipped sprite as fxsprite, which fxanimate
	/// uses when swapping sprites.
	/// </summary>
	public class fxclass{
		/// <summary>
		/// Counts fxanimate calls since the last sprite change; a step sets it to -1 so the
		/// increment at the end of the same call brings it back to 0.
		/// </summary>
		public int frame;
		/// <summary>
		/// Number of the sprite currently shown in the effect's sequence, appended to the sprite
		/// name prefix when stepping.
		/// </summary>
		public int eframe;
		public GameObject obj;
		public tk2dClippedSprite fxsprite;
		/// <summary>
		/// Chooses the fxanimate branch; a value with no branch leaves the slot on its sprite while
		/// frame just keeps growing.
		/// </summary>
		public string type = "";
		/// <summary>
		/// Holds the owner's ScriptCollider id for "dust"; -1 means unbound.
		/// </summary>
		public int bindid = -1;

		/// <summary>
		/// Compared against currentfx by the "splat" step in fxanimate.
		/// </summary>
		public int index = -1;
		/// <summary>
		/// While zero or more, the claim loops skip this slot and lower it by one each time; at -1
		/// the slot can be taken again.
		/// </summary>
		public int passover = -1;
		public fxclass(GameObject tobj){
			obj = tobj;
			fxsprite = obj.GetComponent<tk2dClippedSprite>();
		}
	}

	public class bordertile{
		public string type = "";
		public int batch;
		public int spritebatch;
		public int x = -1;
		public int y = -1;
		public int z;
		public int scalex;
	}

	/// <summary>
	/// Pooled particle emitter; activetime counts the fxanimate calls left before emission stops,
	/// and bindid ties it to a ScriptCollider id.
	/// </summary>
	public class particleclass{
		public int activetime;
		public GameObject obj;
		public int bindid = -1;
		public particleclass(GameObject tobj){
			obj = tobj;
		}
	}

	/// <summary>
	/// The constructor sets every field except id, which stays -1.
	/// </summary>
	private class loadedstamp{
		public string name = "";

		public int id = -1;

		public int posx = -1;
		public int posy = -1;
		public float posz;
		public int scalex = 1;
		public string colliderid = "";
		public int index;

		public loadedstamp(string tname, int tposx, int tposy, float tposz, int tscalex, string tcolid, int tindex){
			name = tname;
			posx = tposx;
			posy = tposy;
			posz = tposz;
			scalex = tscalex;
			colliderid = tcolid;
			index = tindex;
		}
	}

	public class powerupclass{
		public int frame; //for viewing frames of sprite
		public int eframe; //for viewing frames of explosion
		public GameObject obj;
		public string type = ""; //for animating the fx
		public int bindid = -1; //binds the fx to a parent GameObject

		public powerupclass(GameObject tobj){
			obj = tobj;
		}
		
	}

		/// <summary>
		/// Claims a slot, configures it for type, places it at point with z offset by zadjust and
		/// activates it; frame is not reset afterwards, so each case's own frame value is where
		/// fxanimate starts counting.
		/// </summary>
		public void fxtov3(Vector3 point, string type, float zadjust = 0.101f)
		{

		// currentfx is advanced after each use, so it can be sitting at maxpool when this runs.
		if (currentfx >= maxpool) {
			currentfx = 0;
		}
		
		// Example: a slot given passover 5 by "fire" is passed over six times (5, 4, 3, 2, 1, 0)
		// and taken on the seventh visit, when it reads -1. Each pass lowers a counter, so the
		// loop ends even if every slot is reserved, and the slot it stops on always has passover
		// -1.
		int passover = fxpool[currentfx].passover;
		while (passover >= 0) {
			fxpool[currentfx].passover--;
			currentfx++;
			if (currentfx >= maxpool) {
				currentfx = 0;
			}
			passover = fxpool[currentfx].passover;
		}

		
		// Pooled objects keep the colour, collider state and dust binding of their last effect,
		// so all three are reset before the new type is set up.
		fxpool [currentfx].obj.GetComponent<tk2dClippedSprite> ().color = Color.white;
		fxpool[currentfx].obj.GetComponent<CircleCollider2D>().enabled = false;
		fxpool[currentfx].bindid = -1;

		
		// An unlisted type keeps the slot's previous sprite and counters but is still activated
		// under the new type name.
		switch (type) {
		case "fire":
		
			fxpool[currentfx].obj.GetComponent<tk2dClippedSprite>().SetSprite("1x1_fire1");
			// Starting at 3 makes the first fxanimate call show "1x1_fire1"; the fire branch has
			// no end step, so the slot stays active.
			fxpool[currentfx].frame = 3;
			fxpool [currentfx].passover = 5;
			fxpool[currentfx].obj.GetComponent<CircleCollider2D>().radius = 4f;
			fxpool [currentfx].obj.GetComponent<CircleCollider2D>().offset = new Vector2(0f,4f);
			fxpool[currentfx].obj.GetComponent<CircleCollider2D>().enabled = true;
			break;
		case "fire2":
			
			fxpool[currentfx].obj.GetComponent<tk2dClippedSprite>().SetSprite("2x2_fire1");
			// fxanimate cycles fire2 through sprites 1 to 9 without ever hiding it.
			fxpool[currentfx].eframe = 1;
			fxpool[currentfx].frame = 0;
			fxpool [currentfx].passover = 5;
			fxpool[currentfx].obj.GetComponent<CircleCollider2D>().radius = 8f;
			fxpool [currentfx].obj.GetComponent<CircleCollider2D>().offset = new Vector2(0f,8f);
			fxpool[currentfx].obj.GetComponent<CircleCollider2D>().enabled = true;
			break;
		case "nukewave":

			fxpool[currentfx].obj.GetComponent<tk2dClippedSprite>().SetSprite("rhinowave1");
			fxpool[currentfx].obj.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			fxpool[currentfx].obj.GetComponent<CircleCollider2D>().radius = 0.5f;
			fxpool [currentfx].obj.GetComponent<CircleCollider2D>().offset = new Vector2(0f,0f);
			fxpool[currentfx].obj.GetComponent<ScriptSpecial>().enabled = true;
			fxpool[currentfx].obj.GetComponent<ScriptSpecial>().type = "nuke";
			fxpool[currentfx].obj.GetComponent<CircleCollider2D>().enabled = true;
		
			// The slot is passed over up to 101 times; fxanimate puts passover back to -1 when the
			// wave finishes.
			fxpool[currentfx].passover = 100;
			// If AddComponent throws, the failure is logged and the wave runs on without a new
			// body.
			try{
				Rigidbody2D rigidbody = fxpool[currentfx].obj.AddComponent<Rigidbody2D>();
				rigidbody.angularDrag = 0f;
				rigidbody.gravityScale = 0f;
				rigidbody.drag = 0f;
			}
			catch{
				Debug.Log("couldnt add rigidbody to fxpool " + currentfx);
			}
			
			fxpool[currentfx].frame = 0;
			fxpool[currentfx].eframe = 1;
			break;
		case "zap2":
			
			fxpool[currentfx].obj.GetComponent<tk2dClippedSprite>().SetSprite("2z2zap1");
			fxpool[currentfx].frame = 0;
			fxpool[currentfx].eframe = 1;
			break;
		
		case  "explosionblack":
			fxpool[currentfx].obj.GetComponent<tk2dClippedSprite>().color = Color.black;
			// Renaming the type sends the slot down fxanimate's "explosion" branch; starting at
			// sprite 4 with eframe 4 skips the first three steps of that sequence.
			type = "explosion";
			fxpool[currentfx].obj.GetComponent<tk2dClippedSprite>().SetSprite("4x4explosion4");
			fxpool[currentfx].frame = 0;
			fxpool[currentfx].eframe = 4;
			break;
		case "explosion":
			
			fxpool[currentfx].obj.GetComponent<tk2dClippedSprite>().SetSprite("4x4explosion1");
			fxpool[currentfx].frame = 0;
			fxpool[currentfx].eframe = 1;
			break;
		case "colorexplosion":
			
			fxpool[currentfx].obj.GetComponent<tk2dClippedSprite>().SetSprite("colorexplode0");
			fxpool[currentfx].frame = 0;
			fxpool[currentfx].eframe = 0;
			break;
		case "explosion1":
			
			fxpool[currentfx].obj.GetComponent<tk2dClippedSprite>().SetSprite("1x1explosion1");
			fxpool[currentfx].frame = 0;
			fxpool[currentfx].eframe = 1;
			break;
		case "explosion2":
			
			fxpool[currentfx].obj.GetComponent<tk2dClippedSprite>().SetSprite("2x2explosion1");
			fxpool[currentfx].frame = 0;
			fxpool[currentfx].eframe = 1;
			break;
		case "splat":
			
			fxpool[currentfx].obj.GetComponent<tk2dClippedSprite>().SetSprite("splat1");
			fxpool[currentfx].frame = 0;
			fxpool[currentfx].eframe = 1;
			break;
		case "vsplash":
			
			fxpool[currentfx].obj.GetComponent<tk2dClippedSprite>().SetSprite("verticalsplash8");
			fxpool[currentfx].frame = 0;
			fxpool[currentfx].eframe = 0;
			// The splash is placed 40 units below the given point.
			point.y -= 40f;
			break;
		}
		
		fxpool[currentfx].obj.transform.position = new Vector3(point.x,point.y,point.z + zadjust);
		
		fxpool[currentfx].obj.SetActive(true);
		// Stored after the switch so fxanimate sees the "explosionblack" rename.
		fxpool[currentfx].type = type;
		fxpool[currentfx].obj.GetComponent<MeshRenderer>().enabled = true;
		fxpool[currentfx].obj.GetComponent<tk2dClippedSprite>().enabled = true;
		currentfx++;
	}
	

		public void particletopoint(Vector2 point, Color pcolor, int timer, int bindto = -1){
		// The pool is used round-robin; fxanimate counts activetime down and then stops the
		// emission, and a "dustburst" on the bound collider cuts it short.
		currentparticle++;
		// currentparticle is advanced before use, and the > test means index maxparticle itself is
		// taken before the cursor returns to 0.
		if(currentparticle > maxparticle){
			currentparticle = 0;
		}
		particleclass p = particlepool[currentparticle];
		p.obj.SetActive(true);
		// Flipped stamps keep a negative x in basepos, so it is mirrored back as in fxtopoint.
		p.obj.transform.position = new Vector3(Mathf.Abs(point.x),point.y,p.obj.transform.position.z);
		p.obj.GetComponent<ParticleSystem>().startColor = pcolor;
		p.obj.GetComponent<ParticleSystem>().enableEmission = true;
		// Example: a timer of 3 turns emission off on the third fxanimate call.
		p.activetime = timer;
		p.bindid = bindto;
		}
	

		/// <summary>
		/// Claims a slot exactly as fxtov3 does, but takes position and z from obj and its
		/// ScriptCollider, and sets frame to 0 for every type at the end.
		/// </summary>
		public void fxtopoint(GameObject obj, string type, ScriptCollider acscript = null)
		{
		// Nothing is spawned until fullyloaded is set.
		if(!fullyloaded){
			return;
		}
		// obj must carry a ScriptCollider unless acscript is passed, because pz and id are read
		// from it below.
		ScriptCollider script = obj.transform.GetComponent<ScriptCollider>();
		if(acscript != null){
			script = acscript;
		}

		Vector3 point = new Vector3(obj.transform.position.x,obj.transform.position.y,script.pz);
		if (currentfx >= maxpool) {
			currentfx = 0;
		}
		
		int passover = fxpool[currentfx].passover;
		while (passover >= 0) {
			fxpool[currentfx].passover--;
			currentfx++;
			if (currentfx >= maxpool) {
				currentfx = 0;
			}
			passover = fxpool[currentfx].passover;
		}

		// eframe defaults to 1 here for cases that do not set it, such as "fire".
		fxpool[currentfx].bindid = -1;
		fxpool[currentfx].eframe = 1;
		fxpool [currentfx].obj.GetComponent<tk2dClippedSprite> ().color = Color.white;
		fxpool[currentfx].obj.GetComponent<CircleCollider2D>().enabled = false;

		switch (type) {
		// Unlike fxtov3, no collider is enabled here, and the frame of 3 is replaced by 0 at the
		// end.
		case "fire":
			
			fxpool[currentfx].obj.GetComponent<tk2dClippedSprite>().SetSprite("1x1_fire1");
			fxpool[currentfx].frame = 3;
			fxpool [currentfx].passover = 5;
			break;
		
		// Here the black explosion starts at sprite 1 and runs the whole explosion sequence.
		case  "explosionblack":
			fxpool[currentfx].obj.GetComponent<tk2dClippedSprite>().color = Color.black;
			type = "explosion";
			fxpool[currentfx].obj.GetComponent<tk2dClippedSprite>().SetSprite("4x4explosion1");
			fxpool[currentfx].frame = 0;
			fxpool[currentfx].eframe = 1;
			break;
		case "explosion":
			
			fxpool[currentfx].obj.GetComponent<tk2dClippedSprite>().SetSprite("4x4explosion1");
			fxpool[currentfx].frame = 0;
			fxpool[currentfx].eframe = 1;
			break;
		case "colorexplosion":
			
			fxpool[currentfx].obj.GetComponent<tk2dClippedSprite>().SetSprite("colorexplode0");
			fxpool[currentfx].frame = 0;
			fxpool[currentfx].eframe = 0;
			break;
		case "flick":
			
			fxpool[currentfx].obj.GetComponent<tk2dClippedSprite>().SetSprite("flick1");
			fxpool[currentfx].frame = 0;
			fxpool[currentfx].eframe = 1;
			break;
		case "explosion1":
			
			fxpool[currentfx].obj.GetComponent<tk2dClippedSprite>().SetSprite("1x1explosion1");
			fxpool[currentfx].frame = 0;
			fxpool[currentfx].eframe = 1;
			break;
		case "explosion2":
			
			fxpool[currentfx].obj.GetComponent<tk2dClippedSprite>().SetSprite("2x2explosion1");
			fxpool[currentfx].frame = 0;
			fxpool[currentfx].eframe = 1;
			break;
		case "vsplash":
		
			fxpool[currentfx].obj.GetComponent<tk2dClippedSprite>().SetSprite("verticalsplash8");
			fxpool[currentfx].frame = 0;
			fxpool[currentfx].eframe = 0;
			break;
		case "dustpuff":

			fxpool[currentfx].obj.GetComponent<tk2dClippedSprite>().SetSprite("1x1_dust0");
			fxpool[currentfx].frame = 0;
			fxpool[currentfx].eframe = 1;
			break;
		// Bound to the collider's id, the puff sits 16 units below obj and loops through sprites 0
		// to 6 until a "dustburst" with the same id hides it.
		case "dust":

			fxpool[currentfx].obj.GetComponent<tk2dClippedSprite>().SetSprite("1x1_dust0");
			point.y -= 16f;
			fxpool[currentfx].frame = 0;
				fxpool[currentfx].eframe = 0;
				fxpool[currentfx].bindid = script.id;
			break;
		// The new slot's bindid was reset above, so only older slots bound to this collider are
		// cleared.
		case "dustburst":
			foreach(fxclass f in fxpool){
				if(f.bindid == script.id){
					f.frame = -1;
					f.bindid = -1;
					f.obj.GetComponent<MeshRenderer>().enabled = false;
					f.obj.GetComponent<tk2dClippedSprite>().enabled = false;
					f.obj.SetActive(false);
				}
			}
			foreach(particleclass p in particlepool){
				if(p.bindid == script.id){
					// A value of 1 makes the next fxanimate call stop the emitter instead of
					// waiting out its timer.
					p.activetime = 1;
				}
			}
			fxpool[currentfx].obj.GetComponent<tk2dClippedSprite>().SetSprite("2x2dustburst1");
			fxpool[currentfx].frame = 0;
			fxpool[currentfx].eframe = 1;
			break;
		}
		// Negative x values are mirrored to positive, as in particletopoint.
		if(point.x < 0f){
			point.x *= -1;
		}
		// The effect is placed 0.0001 below the collider's pz on z.
		fxpool[currentfx].obj.transform.position = new Vector3(point.x,point.y,point.z - 0.0001f);

		fxpool[currentfx].obj.SetActive(true);
		fxpool[currentfx].type = type;
		fxpool[currentfx].obj.GetComponent<MeshRenderer>().enabled = true;
		fxpool[currentfx].obj.GetComponent<tk2dClippedSprite>().enabled = true;
		fxpool[currentfx].frame = 0;
		currentfx++;
	}
	

		/// <summary>
		/// Advances every pooled effect by one call: particle timers count down, and each active fx
		/// slot raises frame and, when frame reaches its type's threshold, moves eframe on, swaps
		/// the sprite and restarts frame. With threshold N each sprite lasts N+1 calls; "explosion"
		/// (N = 3) shows sprites 1 to 32 for four calls each and is hidden when eframe reaches 33.
		/// </summary>
		void fxanimate(){
		foreach(particleclass p in particlepool){
			if(p.activetime > 0){
				
				p.activetime--;
				if(p.activetime <= 0){
					p.activetime = 0;
					
					p.obj.GetComponent<ParticleSystem>().enableEmission = false;
				}
			}
		}
		foreach(fxclass f in fxpool){
			
			if(f.obj.activeSelf){

				switch(f.type){

				case "fire2":
					// fire2 wraps from sprite 9 back to 1 and never hides.
					if(f.frame == 3){
						f.eframe++;
						if(f.eframe > 9){
							f.eframe = 1;
						}
						
						f.frame = -1;
						f.fxsprite.SetSprite("2x2_fire" + f.eframe);
					}
					break;
				case "fire":
					// frame/3 is integer division: frames 3, 6, ..., 18 show fire1 to fire6, and
					// at 21 the result is 7, so frame drops to 2 and the increment makes it 3,
					// restarting at fire1. Starting from frame 0, as fxtopoint does, the first
					// name uses index 0.
					if(f.frame % 3 == 0){
						if(Mathf.RoundToInt(f.frame/3) < 7){
							f.fxsprite.spriteId = spriteCollection3.GetSpriteIdByName("1x1_fire" + Mathf.RoundToInt(f.frame/3));
						}else{
							f.frame = 2;
						}
					}
					break;
				case "colorexplosion":
					if(f.frame == 3){
						f.eframe++;
						if(f.eframe > 25){
							f.frame = -1;
							f.eframe = -1;
							f.obj.GetComponent<MeshRenderer>().enabled = false;
							f.fxsprite.enabled = false;
							f.obj.SetActive(false);
						}else{
							
							f.frame = -1;
							f.fxsprite.SetSprite("colorexplode" + f.eframe);
						}
					}
					break;
				case "zap2":
					if(f.frame == 6){
						f.eframe++;
						if(f.eframe > 6){
							f.frame = -1;
							f.eframe = -1;
							f.obj.GetComponent<MeshRenderer>().enabled = false;
							f.fxsprite.enabled = false;
							f.obj.SetActive(false);
						}else{
							f.frame = -1;
							f.fxsprite.SetSprite("2z2zap" + f.eframe);
						}
					}
					break;
				case "nukewave":
					// Each of the seven steps (eframe 2 to 8) widens the collider by 30, so a
					// radius starting at 0.5 reaches 210.5 before the wave ends.
					if(f.frame == 4){
						f.eframe++;
						if(f.eframe > 8){
							f.frame = -1;
							f.eframe = -1;
							f.obj.GetComponent<MeshRenderer>().enabled = false;
							f.fxsprite.enabled = false;
							// Undoes what fxtov3 set up for the wave (scale, collider,
							// ScriptSpecial, added Rigidbody2D) so the slot can serve other types.
							f.obj.transform.localScale = new Vector3(1f, 1f, 1f);
							f.obj.GetComponent<CircleCollider2D>().enabled = false;
							f.obj.GetComponent<ScriptSpecial>().enabled = false;
							Destroy(f.obj.GetComponent<Rigidbody2D>());
							f.passover = -1;
							f.obj.SetActive(false);
						}else{
							f.frame = -1;
							f.fxsprite.SetSprite("rhinowave" + f.eframe);
							f.obj.GetComponent<CircleCollider2D>().radius += 30f;
						}
					}
					break;
				case "explosion":
					if(f.frame == 3){
						f.eframe++;
						if(f.eframe > 32){
							f.frame = -1;
							f.eframe = -1;
							f.obj.GetComponent<MeshRenderer>().enabled = false;
							f.fxsprite.enabled = false;
							f.obj.SetActive(false);
						}else{
							
							f.frame = -1;
							f.fxsprite.SetSprite("4x4explosion" + f.eframe);
						}
					}
					break;
				case "flick":
					if(f.frame == 2){
						f.eframe++;
						if(f.eframe > 8){
							f.frame = -1;
							f.eframe = -1;
							f.obj.GetComponent<MeshRenderer>().enabled = false;
							f.fxsprite.enabled = false;
							f.obj.SetActive(false);
						}else{
							f.frame = -1;
							if(f.eframe != 0){
								f.fxsprite.SetSprite("flick" + f.eframe);
							}
						}
					}
					break;
				case "explosion1":
					if(f.frame == 2){
						f.eframe++;
						if(f.eframe > 21){
							f.frame = -1;
							f.eframe = -1;
							f.obj.GetComponent<MeshRenderer>().enabled = false;
							f.fxsprite.enabled = false;
							f.obj.SetActive(false);
						}else{
							
							f.frame = -1;
							f.fxsprite.SetSprite("1x1explosion" + f.eframe);
						}
					}
					break;
				case "explosion2":
					if(f.frame == 2){
						f.eframe++;
						if(f.eframe > 22){
							f.frame = -1;
							f.eframe = -1;
							f.obj.GetComponent<MeshRenderer>().enabled = false;
							f.fxsprite.enabled = false;
							f.obj.SetActive(false);
						}else{
							
							f.frame = -1;
							f.fxsprite.SetSprite("2x2explosion" + f.eframe);
						}
					}
					break;
				case "splat":
					// A splat steps every 11 calls: sprites 1 to 4, then at eframe 5 the bloodpool
					// sprite moved to z -1.101.
					if(f.frame == 10){
						f.frame = -1;
						f.eframe++;
						if(f.eframe >= 7){
							// From the step after the bloodpool swap, eframe is always 7 or more,
							// so each step lowers alpha by 0.0001 and skips the rest; from an
							// alpha of 1 that takes 10000 steps, about 110000 calls.
							if(f.fxsprite.color.a > 0f){
								f.fxsprite.color = new Color(255f,255f,255f,f.fxsprite.color.a - 0.0001f);
								break;
							}
						}
						if(f.eframe > 4){
							if(f.eframe == 5){
								f.fxsprite.SetSprite("bloodpool");
								f.obj.transform.position = new Vector3(f.obj.transform.position.x,f.obj.transform.position.y,-1.101f);
							}
							f.eframe = 6;
							if(f.index > 49){
								if(currentfx + 50 > f.index){
									f.eframe = 7;
								}
							}else if(currentfx > maxpool + f.index - 50){
								f.eframe = 7;
							}
						}else{
							
							f.fxsprite.SetSprite("splat" + f.eframe);
						}
					}
					break;
				case "vsplash":
					// vsplash steps every second call, running sprites 1 to 11 after starting on
					// sprite 8.
					if(f.frame == 1){
						f.eframe++;
						if(f.eframe > 11){
							f.frame = -1;
							f.eframe = -1;
							f.obj.GetComponent<MeshRenderer>().enabled = false;
							f.fxsprite.enabled = false;
							f.obj.SetActive(false);
						}else{
							
							f.frame = -1;
							f.fxsprite.SetSprite("verticalsplash" + f.eframe);
						}
					}

					break;
				case "dustpuff":
					if(f.frame == 3){
						f.eframe++;
						if(f.eframe > 6){
							f.frame = -1;
							f.eframe = -1;
							f.obj.GetComponent<MeshRenderer>().enabled = false;
							f.fxsprite.enabled = false;
							f.obj.SetActive(false);
						}else{
							
							f.frame = -1;
							f.fxsprite.SetSprite("1x1_dust" + f.eframe);
						}
					}
					break;
				case "dust":
					if(f.frame == 3){
						f.eframe++;
						// Bound dust loops 0 to 6 and is hidden only by a "dustburst".
						if(f.eframe > 6){
							f.eframe = 0;
						}
							
							f.frame = -1;
							f.fxsprite.SetSprite("1x1_dust" + f.eframe);
					}
					break;
				case "dustburst":
					if(f.frame == 3){
						f.eframe++;
						
						if(f.eframe > 17){
							f.frame = -1;
							f.eframe = -1;
							f.obj.GetComponent<MeshRenderer>().enabled = false;
							f.fxsprite.enabled = false;
							f.obj.SetActive(false);
						}else{
							f.frame = -1;
							f.fxsprite.SetSprite("2x2dustburst" + f.eframe);
						}
					}
					break;
			
				}
				// Runs for every active slot, including types with no branch.
				f.frame++;
			}
		}
	}
	

		/// <summary>
		/// Returns the sprite name of the batched tile near pos, or "err" when findtileat finds
		/// none.
		/// </summary>
		public string tilenameat(Vector2 pos){
		// x snaps to the nearest multiple of 8 and y down to a multiple of 4; for example pos (18,
		// 10) becomes (16, 8).
		Vector2 finalpos = new Vector2(Mathf.RoundToInt(pos.x/8f)*8, Mathf.FloorToInt(pos.y/4)*4);

		// A point where both or neither coordinate lies on the 16 by 8 lattice is moved one step
		// toward the ball; (16, 8) is such a point.
		if((finalpos.x % 16 == 0 && finalpos.y % 8 == 0) || (finalpos.x % 16 != 0 && finalpos.y % 8 != 0)){

			//check intersection
			float dist1 = finalpos.x / 8 - ball.transform.position.x / 8;
			float dist2 = (finalpos.y / 4) - ((ball.transform.position.y + 4)/ 4);
			// dist1 counts 8-unit steps and dist2 4-unit steps, with the ball raised by 4; y moves
			// 4 when the vertical gap exceeds half the horizontal one, otherwise x moves 8, either
			// way toward the ball.
			if(Mathf.Abs(dist1/2f) < Mathf.Abs(dist2)){
				if(dist2 < 0){
					finalpos.y += 4;
				}else{
					finalpos.y -= 4;
				}
			}else{
				if(dist1 > 0){
					finalpos.x -= 8;
				}else{
					finalpos.x += 8;
				}
			}
		}
		// Every lookup is shifted down 16 before searching.
		finalpos.y -= 16;
		
		// findtileat yields (batcher index, sprite index), with an x not above -1 meaning no tile.
		Vector2 res = findtileat(finalpos);
		if(res.x > -1){
			return batchers[Mathf.RoundToInt(res.x)].batchedSprites[Mathf.RoundToInt(res.y)].GetSpriteDefinition().name;
		}else{
			return "err";
		}
	}
	

		/// <summary>
		/// Activates the first inactive person in peoplepool at pos with z -1.11 in walk mode; if
		/// all are active nothing spawns, though the scream may still play.
		/// </summary>
		public void spawnpersonat(Vector2 pos, BoxCollider2D ignorebox = null){
		int i = 0;
		// Random.Range with ints excludes the upper bound, so this is a 1 in 10 chance.
		if(Random.Range(0,10) == 0){
			initscript.playsound("sfx_short-scream",true, false);
		}
		for(i = 0; i<peoplepool.Count;i++){
			ScriptFluff script = peoplepool[i].GetComponent<ScriptFluff>();
			if(!script.active){
				peoplepool[i].SetActive(true);
				peoplepool[i].transform.position = new Vector3(pos.x,pos.y,-1.11f);
				script = peoplepool[i].transform.GetComponent<ScriptFluff>();
				script.activate();
				script.origin = pos;
				script.mode = "walk";
				Vector2 topos = Vector2.zero;
				topos.x = pos.x + Random.Range(-300,301);
				topos.y = pos.y + Random.Range(-300,301);
				peoplepool[i].GetComponent<Rigidbody2D>().velocity = ratiotopoint(centerfield,pos,50f);
				// Gives a value from 1 to 10.
				script.num = Random.Range(1,11);
				break;
			}
		}
	}

		/// <summary>
		/// addedenergy tracks the total gained this way, and once it reaches maxenergy further
		/// calls do nothing. The test runs before adding, so the last call can overshoot: 90 plus
		/// 30 against a max of 100 leaves 120.
		/// </summary>
		public void addenergy(float adder){
		if(addedenergy >= maxenergy){
			return;
		}
		addedenergy += adder;
		energy += adder;
	}

	/// <summary>
	/// Orders points by bearing around origin; the origin setter lets one comparer be reused for
	/// another centre.
	/// </summary>
	public class ClockwiseComparer : IComparer<Vector2>{
		private Vector2 m_Origin;

		public ClockwiseComparer(Vector2 origin){
			m_Origin = origin;
		}

		public Vector2 origin{
			set{
				m_Origin = value;
			}
			get{
				return m_Origin;
			}
		}

		public int Compare(Vector2 first, Vector2 second){
			return IsClockwise(first, second, m_Origin);
		}

		/// <summary>
		/// Returns -1 when first comes before second, 1 when after, and 0 only for equal points.
		/// </summary>
		public static int IsClockwise(Vector2 first, Vector2 second, Vector2 origin){
			if(first == second){
		    	return 0;
		    }
			Vector2 firstOffset = first - origin;
		    Vector2 secondOffset = second - origin;

		    // Atan2(x, y) measures the angle from straight up toward +x, in -π to π, so ascending
		    // order runs clockwise from just past straight down: (-1, 0), (0, 1), (1, 0) around
		    // the origin sort in that order.
		    float angle1 = Mathf.Atan2(firstOffset.x, firstOffset.y);
		    float angle2 = Mathf.Atan2(secondOffset.x, secondOffset.y);
		    if (angle1 < angle2) {
		    	return -1;
		    }
		    if (angle1 > angle2) {
		    	return 1;
		    }

		    // Points on the same bearing sort nearer first; the origin itself has angle 0 and
		    // sorts before points straight above it.
		    return firstOffset.sqrMagnitude < secondOffset.sqrMagnitude ? -1 : 1;
		}
	}
	

	/// <summary>
	/// Reads the first six characters as red, green and blue hex pairs with full alpha, e.g.
	/// "FF8000" gives (255, 128, 0, 255). Fewer than six characters or a non-hex one such as a
	/// leading '#' makes Substring or byte.Parse throw, and characters past the sixth are ignored.
	/// </summary>
	private Color HexToColor(string hex){
		hex = hex.ToUpper();
		byte r = byte.Parse(hex.Substring(0,2), NumberStyles.HexNumber);
		byte g = byte.Parse(hex.Substring(2,2), NumberStyles.HexNumber);
		byte b = byte.Parse(hex.Substring(4,2), NumberStyles.HexNumber);
		return new Color32(r,g,b,255);
	}
}
