/*
 * Drives reusable scene objects whose behaviour is picked by the type string: people walking the
 * playfield, the boss's black swords, lightning, water splashes, serpent eyes and shots, and
 * flying dollars. setsubobject caches children for people and swords, activate resets counters,
 * and FixedUpdate advances the chosen type each physics step until deactivate parks and hides the
 * object. State is read from and reported to the ScriptPlayfield and ScriptBoss on /ScriptHolder,
 * such as pause, summary mode, map bounds, tiles, unshadow and the dollar count. People also react
 * to trigger contacts with balls, flippers, fire and the border.
 */
using UnityEngine;

public class ScriptFluff : MonoBehaviour 
{
		int tmrani= 0;
		int frame = 0;
		int subframe = 0;
		public int num;
		public bool active = false;
		public int hp;
		public string type = string.Empty;
		public string mode = string.Empty;
		public Vector2 origin = Vector2.zero;
		public Vector2 dest = Vector2.zero;

		ScriptPlayfield playscript;
		ScriptBoss bossscript;
		/// <summary>
		/// Number of further trigger entries to ignore after touching borderedge; it counts down
		/// once per entry, not once per physics step.
		/// </summary>
		int immunity = 0;
		/// <summary>
		/// Physics steps since activate; a person's collider is switched on when this reaches 60.
		/// </summary>
		int starttimer = 0;
		public GameObject subobject;
		public GameObject subobject2;
		ScriptInit initscript;
		float originz;

		/// <summary>
		/// True while a person stands on a water tile, so velocity is slowed or restored only when
		/// that state changes.
		/// </summary>
		bool water = false;
		/// <summary>
		/// Zero when not burning; otherwise it counts physics steps from 1, and the person is
		/// smooshed once it passes 900.
		/// </summary>
		int tmrfire = 0;
		/// <summary>
		/// Consecutive steps spent on a blank tile; it goes back to 0 as soon as the tile is not
		/// blank.
		/// </summary>
		int blanktilecounter = 0;
		/// <summary>
		/// Set once a sword has landed; while true, the fire child animates each step.
		/// </summary>
		bool fireani = false;
		/// <summary>
		/// Zero normally. A flipper hit sets it to 1, and it then counts steps while the person
		/// spins, skipping water, bounds checks and triggers, until it passes 900.
		/// </summary>
		int superimmune = 0;

		void Start ()
		{
				playscript = GameObject.Find("/ScriptHolder").GetComponent<ScriptPlayfield>();
				bossscript = GameObject.Find("/ScriptHolder").GetComponent<ScriptBoss>();
				initscript = GameObject.Find("/Main").GetComponent<ScriptInit>();
		}
		void Update () 
		{
				 
		}
		void FixedUpdate()
		{
				// In summary mode every type freezes, and people also lose their rigidbody
				// velocity so physics does not carry them on.
				if(playscript.summarymode) {
						if(type == "person")
								transform.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
						return;
				}
				
				if (playscript.paused) return;
				string tilenameat = string.Empty;
				int prevframe = 0;

				if(!active) return;

				switch(type)
				{
				case "lightning":
						// Lightning loses 0.01 alpha per step, so from the alpha of 1 set by
						// activate it lasts about 100 steps.
						transform.GetComponent<tk2dClippedSprite>().color = new Color(255,255,255,transform.GetComponent<tk2dClippedSprite>().color.a-0.01f);
						if(transform.GetComponent<tk2dClippedSprite>().color.a <= 0) 
								deactivate();
						break;
				case "blacksword":
						if(fireani)
						{
								// Sprite names are "blackfire" plus one digit, so the character at
								// index 9 is the frame number; it cycles 1 to 7.
								prevframe = int.Parse (subobject2.GetComponent<tk2dClippedSprite>().CurrentSprite.name.Substring(9,1));
								prevframe++;
								if(prevframe > 7) prevframe = 1;
								subobject2.GetComponent<tk2dClippedSprite>().SetSprite("blackfire" + prevframe);
						}

						switch(mode)
						{
						case "standby":
								// A standby sword waits for the boss's unshadow flag and then
								// sinks.
								if(bossscript.unshadow) mode = "sink";
								break;
						case "sink":
								// Sinking lowers the sprite 8 units a step and clips it by its
								// depth; past -132 an explosion is spawned 105 units below the
								// object and the sword is deactivated.
								subobject.transform.localPosition = new Vector3(0,subobject.transform.localPosition.y -8,0);
								subobject.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0,0.0057f*Mathf.Abs(subobject.transform.localPosition.y),1,1);
								if(subobject.transform.localPosition.y < -132) 
								{
										playscript.fxtov3(new Vector3(transform.position.x,transform.position.y-105, transform.position.z), "explosionblack");
										deactivate();
								}
								break;
						case "fire":
								if(bossscript.unshadow) mode = "sink";
								else
								{
										// A fired sword moves by dest times 4 per step. Its z
										// comes from height: RoundToInt(y-44) is integer-divided
										// by 4, so y=144 gives 100/4=25 and z=-(3-0.025)=-2.975;
										// each 4 units of height shift z by 0.001.
										transform.localPosition = new Vector3(transform.localPosition.x + dest.x*4,transform.localPosition.y + dest.y* 4, (3-Mathf.Floor(Mathf.RoundToInt(transform.position.y-44)/4)*0.001f)*-1);
										subobject.transform.localPosition = new Vector3(0,subobject.transform.localPosition.y -2,0);
										subobject.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0,0.0057f*Mathf.Abs(subobject.transform.localPosition.y),1,1);
										if(subobject.transform.localPosition.y < -132) 
										{
												playscript.fxtov3(new Vector3(transform.position.x,transform.position.y-105, transform.position.z), "explosionblack");
												deactivate();
										}
										else
										{
												// While flying and not yet sunk, an explosion2
												// effect is spawned every fifth step.
												tmrani++;
												if(tmrani > 4)
												{
														tmrani = 0;
														playscript.fxtov3(new Vector3(transform.position.x,transform.position.y-105, transform.position.z), "explosion2");
												}
										}
								}
								break;
						case "descend":
								// The sprite first drops 12 units a step while above 0; on
								// reaching 0 the fire child and the collider come on. It then
								// sinks 1 unit a step, clipped by depth, and at -40 waits in
								// standby.
								if(subobject.transform.localPosition.y > 0)
								{
										subobject.transform.localPosition = new Vector3(0,subobject.transform.localPosition.y -12,0);
										if(subobject.transform.localPosition.y <= 0f)
										{
												subobject2.SetActive(true);
												transform.GetComponent<BoxCollider2D>().enabled = true;
												fireani = true;
										}
								}
								else
								{
										subobject.transform.localPosition = new Vector3(0,subobject.transform.localPosition.y -1,0);
										subobject.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0,0.0057f*Mathf.Abs(subobject.transform.localPosition.y),1,1);
										if(subobject.transform.localPosition.y <= -40)
										{
												mode = "standby";
										}
								}
								break;
						}

						break;
				case "person":
						if(playscript.summarymode)
								transform.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
						// A newly activated person walks without a collider for its first 60
						// steps.
						if(starttimer < 60) {
								starttimer ++;
								if(starttimer >= 60)
										transform.GetComponent<BoxCollider2D>().enabled = true;
						}
						// The tile is sampled 14 units above the person's position.
						tilenameat = playscript.tilenameat(new Vector2(transform.position.x,transform.position.y+14));

						// Entering water cuts velocity to a quarter, puts out fire and shows the
						// splash child with the lower half of the sprite clipped. Leaving water
						// doubles the velocity, so a crossing leaves half the original speed.
						// Flung people skip this.
						if(tilenameat.IndexOf("water")>=0 && superimmune <=0)
						{

								if(!water) transform.GetComponent<Rigidbody2D>().velocity = new Vector2(transform.GetComponent<Rigidbody2D>().velocity.x/4,transform.GetComponent<Rigidbody2D>().velocity.y / 4);
								water = true;
								if(tmrfire >0) subobject2.SetActive(false);
								tmrfire = 0;
								subobject.SetActive(true);
								transform.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0,0.5f,1,1);
						}
						else
						{
								if(water) transform.GetComponent<Rigidbody2D>().velocity = new Vector2(transform.GetComponent<Rigidbody2D>().velocity.x*2,transform.GetComponent<Rigidbody2D>().velocity.y * 2);
								water = false;
								subobject.SetActive(false);
								transform.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0,0f,1,1);
						}
						tmrani++;
						if(tmrfire > 0)tmrfire++;
						// A flung person spins 30 degrees a step, with the direction set by the
						// sign of its horizontal velocity.
						if(superimmune >0) 
						{
								superimmune++;
								if(transform.GetComponent<Rigidbody2D>().velocity.x < 0)
								{
										transform.Rotate(new Vector3(0,0,30));
								}
								else
								{
										transform.Rotate(new Vector3(0,0,-30));
								}
						}

						// Every third step the walk frame alternates between people{num}-1 and -2.
						// subframe is shared: splash frames wrap at 5 and fire frames at 7. Both
						// never advance in one step, because water clears tmrfire earlier in the
						// step.
						if(tmrani > 2)
						{
								frame++;
								if(water)
								{
										subframe++;
										if(subframe > 5) subframe = 1;
										subobject.GetComponent<tk2dSprite>().SetSprite("peoplesplash1-"+subframe);
								}
								if(tmrfire > 0)
								{
										subframe++;
										if(subframe > 7) subframe = 1;
										subobject2.GetComponent<tk2dClippedSprite>().SetSprite("1x1_fire"+subframe);
								}
								if(frame > 1) frame = 0;
								transform.GetComponent<tk2dClippedSprite>().SetSprite("people"+num + "-" + (frame + 1));
								tmrani = 0;
						}	
						// Outside the playfield bounds a person is removed, unless it is being
						// flung.
						if(transform.position.x < playscript.westmost || transform.position.x > playscript.eastmost || transform.position.y > playscript.northmost || transform.position.y < playscript.southmost)
						{
								if(superimmune <= 0)
								{
									Debug.Log("person walked away");
									deactivate();
								}
						}

						// More than 120 steps in a row on a blank tile removes the person; that is
						// 2.4 seconds at Unity's default 0.02 s fixed step.
						if(tilenameat.IndexOf("blank")>=0)
						{
								blanktilecounter ++;
								if(blanktilecounter > 120)
								{
										Debug.Log("person on blanktile");
										blanktilecounter = 0;
										deactivate();
								}
						}
						else
						{
								blanktilecounter = 0;
						}

						// A burning person dies once tmrfire passes 900 steps, counted and
						// splatted like a ball hit.
						if(tmrfire > 900)
						{
								playscript.smooshperson();
								playscript.fxtov3(transform.position,"splat", transform.position.z-0.00001f);
								deactivate();
						}
						if(superimmune > 900)
								deactivate();

						break;
				case "splashy":
						// The splash shows splashy2 to splashy8, each for six steps, after the
						// splashy1 set by activate. It then hides itself without calling
						// deactivate, so its position is left where it was.
						tmrani ++;
						if(tmrani > 5)
						{
								frame++;
								if(frame < 8)
								{
										transform.GetComponent<tk2dSprite>().SetSprite("splashy" + (frame+1));
								}
								else
								{
										active = false;
										tmrani = 0;
										gameObject.SetActive(false);
								}
								tmrani = 0;
						}
						break;
				case "serpenteye":
						// frame is a direction flag here: 0 fades out by 0.2 alpha a step and 1
						// fades back in, giving a blink of about ten steps.
						if(frame == 0) 
						{
								transform.GetComponent<tk2dSprite>().color = new Color(255,255,255,transform.GetComponent<tk2dSprite>().color.a-0.2f);
								if(transform.GetComponent<tk2dSprite>().color.a <= 0) 
								{
										frame = 1;			
								}
						}
						else
						{
								transform.GetComponent<tk2dSprite>().color = new Color(255,255,255,transform.GetComponent<tk2dSprite>().color.a+0.2f);
								if(transform.GetComponent<tk2dSprite>().color.a >= 1) 
								{
										frame = 0;			
								}
						}
						break;
				case "serpentshot":
						// Cycles through ballthing1 to ballthing5, one per step.
						frame++;
						if(frame >= 6) frame = 1;
						transform.GetComponent<tk2dSprite>().SetSprite("ballthing" + frame);
						break;
				case "dollar":
						// A dollar moves by dest each step. It is collected when it is inside the
						// box x 1088 to 1128, y 680 to 720, which adds num to the displayed total.
						transform.localPosition = new Vector3(transform.localPosition.x + dest.x, transform.localPosition.y + dest.y, 0);
						if(transform.localPosition.y > 680&& transform.localPosition.y < 720)
						{
								if(transform.localPosition.x < 1128 && transform.localPosition.x > 1088)
								{
										playscript.displaydollars += num;
										playscript.pulsepig();
										deactivate();
								}
						}
						break;
				}
		}
		/// <summary>
		/// Must run before activate for people and swords, since FixedUpdate and deactivate use the
		/// children cached here. It also looks up the playfield and boss scripts so they exist even
		/// if Start has not run yet. A person's children 0 and 1 are the splash and the fire; a
		/// sword's are its sinking sprite and its fire, and its spawn position is kept as origin.
		/// </summary>
		public void setsubobject()
		{
				playscript = GameObject.Find("/ScriptHolder").GetComponent<ScriptPlayfield>();
				bossscript = GameObject.Find("/ScriptHolder").GetComponent<ScriptBoss>();

				if(type == "person")
				{
						subobject = transform.GetChild(0).gameObject;
						subobject.SetActive(false);
						subobject2 = transform.GetChild(1).gameObject;
						subobject2.SetActive(false);
				}
				if(type == "blacksword")
				{
						subobject = transform.GetChild(0).gameObject;
						subobject2 = transform.GetChild(1).gameObject;
						transform.GetComponent<BoxCollider2D>().enabled = false;
						origin = new Vector2(transform.localPosition.x, transform.localPosition.y);
						originz = transform.localPosition.z;
				}
		}
		/// <summary>
		/// Clears the counters and hides the object. Swords return to origin with their collider
		/// off; every other type is parked at (-200,-200,0). water and starttimer are left for
		/// activate to reset, and mode is reset by neither method.
		/// </summary>
		public void deactivate()
		{
				active = false;
				tmrani = 0;
				frame = 0;
				fireani = false;
				tmrfire = 0;
				superimmune = 0;
				blanktilecounter = 0;
				if(type == "person") 
				{
						subobject.SetActive(false);
						subobject2.SetActive(false);
						// This resets a flung person's spin.
						transform.localRotation = Quaternion.identity;
				}
				if (type == "lightning")
						transform.GetComponent<BoxCollider2D>().enabled = false;
				if(type == "blacksword")
				{
						transform.localPosition = new Vector3(origin.x, origin.y, originz);
						transform.GetComponent<BoxCollider2D>().enabled = false;
				}
				else
								transform.localPosition = new Vector3(-200,-200,0);
				gameObject.SetActive(false);
		}
		/// <summary>
		/// An empty newtype keeps the current type. Counters and the water flag are reset here,
		/// but blanktilecounter is not.
		/// </summary>
		public void activate(string newtype = "")
		{
				if(newtype != string.Empty) type = newtype;
				tmrani = 0;
				frame = 0;
				starttimer = 0;
				tmrfire = 0;
				superimmune = 0;
				water = false;
				// Per-type setup: splashy restarts at its first frame, serpent eyes and lightning
				// return to full alpha, lightning's collider comes on, and a person's collider
				// goes off until starttimer reaches 60.
				switch(type)
				{
				case "splashy":
						transform.GetComponent<tk2dSprite>().SetSprite("splashy1");
						break;
				case "serpenteye":
						transform.GetComponent<tk2dSprite>().color = new Color(255,255,255,1);
						break;
				case "person":
						transform.GetComponent<BoxCollider2D>().enabled = false;
						break;
				case "lightning":
						transform.GetComponent<tk2dClippedSprite>().color = new Color(255,255,255,1);
						transform.GetComponent<BoxCollider2D>().enabled = true;
						break;
				}
				active = true;
		}
		void OnCollisionEnter2D(Collision2D obj)
		{
		}
		/// <summary>
		/// Only active people who are not being flung react, and contacts with other ScriptFluff
		/// objects are ignored. The checks run in order, and a ball or flipper match returns early.
		/// </summary>
		void OnTriggerEnter2D(Collider2D obj)
		{
				string whatobj = string.Empty;
				if(type != "person") return;
				if(!active) return;
				if(superimmune > 0) return;
				ScriptBall ballscript = obj.transform.GetComponent<ScriptBall>();
				ScriptFluff fluffscript = obj.transform.GetComponent<ScriptFluff>();
				ScriptCollider colscript = obj.transform.GetComponent<ScriptCollider>();
				if(fluffscript != null) return;
				if(ballscript != null )
				{
						// An activated or shadow ball kills the person. The splat is drawn just in
						// front of the ball in z, and it is skipped in water.
						if(ballscript.activated || ballscript.shadow)
						{
								playscript.smooshperson();
								if(!water) playscript.fxtov3(transform.position,"splat", obj.gameObject.transform.position.z-0.00001f);
								deactivate();
								return;
						}
				}
				// IndexOf greater than 0 requires "flipper" after the first character of type, and
				// the flipper must be mid-swing, at frame 1 to 5.
				if(colscript != null && colscript.type.IndexOf("flipper") > 0 &&
				   colscript.frame != 0 && colscript.frame < 6)
				{
						// The fling starts at (400,200). flipper2 negates y and a positive scalex
						// negates x, so flipper2 with scalex 1 gives (-400,-200).
						Vector2 newvelocity = new Vector2(400,200);
						if(colscript.type.IndexOf("flipper2")>0)
								newvelocity.y *= -1;
						if(colscript.scalex > 0)
								newvelocity.x *= -1;
						if(water)
						{
								water = false;
								subobject.SetActive(false);
						}
						playscript.smooshperson();
						transform.position = new Vector3(transform.position.x, transform.position.y, -9.64f);
						superimmune = 1;
						transform.GetComponent<Rigidbody2D>().velocity = newvelocity;
						return;
				}
				try
				{
						// Colliders without a tk2dClippedSprite throw here and leave whatobj
						// empty. A sprite name with "fire" after its first character ignites the
						// person only if it is not already burning, and a scream plays on about
						// one contact in ten. Processing continues afterwards.
						whatobj = obj.gameObject.GetComponent<tk2dClippedSprite>().GetCurrentSpriteDef().name;
						if(whatobj.IndexOf("fire") >0 && playscript.gameObject.activeSelf && tmrfire <= 0)
						{
								tmrfire ++;
								if(Random.Range(0,10)==0)
								initscript.playsound("sfx_short-scream",true,false);
								subobject2.SetActive(true);
						}
				}
				catch{whatobj = string.Empty;}
				// Touching the border sets velocity from origin and the current position through
				// ratiotopoint, clears water and ignores the next 15 trigger entries.
				if(obj.gameObject.name == "borderedge")
				{
						immunity = 15;

						transform.GetComponent<Rigidbody2D>().velocity = playscript.ratiotopoint(origin, 
						                                                                        new Vector2(transform.position.x, transform.position.y),75f);
						water = false;
						return;
				}

				if(immunity > 0) 
				{
						immunity --;
						return;
				}

				// Any other contact bounces the person. Each axis gets a random offset from 1 to
				// 300; 50 is added to y if x is under 50, then to x if y is still under 50, and
				// each axis is signed against the current velocity. For example, velocity (10,-5)
				// with rolls 30 and 200 gives y 250 and x -30, so the target is 30 left and 250
				// up, and ratiotopoint turns it into the new velocity.
				Vector2 speedvector = transform.GetComponent<Rigidbody2D>().velocity;
				Vector2 boostvector = Vector2.zero;
				boostvector.x = Random.Range(1,301);
				boostvector.y = Random.Range(1,301);
				if(boostvector.x < 50) boostvector.y += 50;
				if(boostvector.y < 50) boostvector.x += 50;
				if(speedvector.x > 0) boostvector.x *= -1;
				if(speedvector.y > 0) boostvector.y *= -1;
				Vector2 currentpos = new Vector2(transform.position.x, transform.position.y);
				boostvector.x = currentpos.x + boostvector.x;
				boostvector.y = currentpos.y + boostvector.y;
				Vector2 newvector = playscript.ratiotopoint(boostvector, currentpos, 75f);
				transform.GetComponent<Rigidbody2D>().velocity = newvector;
				water = false;
		}
}
