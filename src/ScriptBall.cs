using UnityEngine;
using UnityEngine.UI;

// This is the ball attached to the paddle
public class ScriptBall : MonoBehaviour {

	// Pulls scripts and objects
	private ScriptPlayfield playscript;
	private ScriptInit initscript;

	public Vector2 velocity = Vector2.zero;						// Velocity of the ball seen from the outside of it
	public int frame = 1;										// Current animation frame
	public string dir = "null";									// Current direction ball is headed
	public int attackpower = 1;									// How much damage ball has

	public string type = "cheetah";								// Rhino sets to type

	public bool activated;										// Ball has entered the game
	public float moved;											// How much the ball has been moved throughout this one frame
	private float maxvelocity;									// Maximum velocity for the ball right now
	public ParticleSystem particles;							// The particles to emit as the ball moves
	public bool lowspeed;										// Ball is nearly stopped, needs an energy boost
	private int lowspeeddropout = 45;							// Ball falls below this speed, energy loss and boost on
	public float stamina = 1000f;								// Ball stamina
	private float lastvelx;										// Safeguard against impossibly fast ball
	private float lastvely;										// Safeguard against impossibly fast ball
	private int[] last5angles = new int[5];						// All last 5 impact angles, tries to guard against pinball-y
	public string special = string.Empty;						// Which special state the ball is in
	private float ultramax = 1089f;								// Ball is thrown out of bounds if velocity is higher than this
	private int anglenum;										// The next angle to fill
	private int slowcooldown;									// Ball was limited to ultramax
	private int dragcooldown;									// Don't use up energy on bumps
	public bool shadow;											// This ball is the shadowball
	public int lowspeedbounces;									// Bounces made since last non-low speed bounce

	void Start () {

		playscript = GameObject.Find ("/ScriptHolder").GetComponent <ScriptPlayfield>();				// Pull the playfield script
		initscript = GameObject.Find ("/Main").GetComponent <ScriptInit>();								// Pull up the intro screen script
		particles = GameObject.Find ("/particles").GetComponent<ParticleSystem>();						// Pull particle object
		particles.emissionRate = 0;																		// Disable particles for now
		// The seeds are 20 degrees apart so the repeat check cannot fire until real impacts have
		// filled the buffer.
		last5angles [0] = 0;																			// Set default angles
		last5angles [1] = 20;
		last5angles [2] = 40;
		last5angles [3] = 60;
		last5angles [4] = 80;
	}

	void FixedUpdate(){

		if (slowcooldown > 0) {
			slowcooldown--;
		}
		if (dragcooldown > 0) {
			dragcooldown--;
		}

		// This is recomputed every physics step, so the boost from the speed powerup ends as soon
		// as its counter reaches zero.
		maxvelocity = playscript.maxspeed;															// Maxvelocity is MAXVELOCITY

		// The speed powerup counter is decremented here, once per FixedUpdate. A pickup value of
		// 600 therefore lasts 600 physics steps.
		if (playscript.powerupspeed > 0) {																// The speed powerup is enabled
			playscript.powerupspeed--;																	// Decrease the cooldown for the powerup
			maxvelocity *= 1.5f;																		// Speed up maxvelocity
		}

		velocity = transform.GetComponent<Rigidbody2D> ().velocity;										// Ball velocity is BV

		float minorratio;																						// Smaller axis speed over the larger
		float velxpos = 1;																				// X is positive
		float velypos = 1;																				// Y is positive

		minorratio = 0;																						// Reset the ratio

		if (velocity.x < 0) {																			// X is negative
			velxpos = -1;																				// X is negative
		}
		if (velocity.y < 0) {																			// Y is negative
			velypos = -1;																				// Y is negative
		}

		// Scale both axes together so the larger one becomes ultramax and the direction is kept.
		// Example: (1500, -750) becomes (1089, -544.5).
		if (Mathf.Abs(velocity.x) > Mathf.Abs(velocity.y)){												// The ball's movement path is predominantly left/right
			if (Mathf.Abs(velocity.x) > ultramax){														// The ball's movement is impossibly fast horizontally
				minorratio = Mathf.Abs(velocity.y) / Mathf.Abs(velocity.x);									// Smaller axis over larger
				velocity.x = ultramax * velxpos;														// Set velocity x at a happy place
				velocity.y = ultramax * minorratio * velypos;													// Set velocity y at a happy place
				slowcooldown = 300;																		// Protect the ball from ultramax for a while		
			}
		}
		// This runs after the horizontal case, but a vector already clamped there has |x| =
		// ultramax > |y|, so it is not clamped twice.
		if (Mathf.Abs(velocity.x) <= Mathf.Abs(velocity.y)){											// The ball's movement path is predominantly up/down
			if (Mathf.Abs(velocity.y) > ultramax){														// The ball's movement is impossibly fast vertically
				minorratio = Mathf.Abs(velocity.x) / Mathf.Abs(velocity.y);									// Smaller axis over larger
				velocity.y = ultramax * velypos;														// Set velocity y at a happy place
				velocity.x = ultramax * minorratio * velxpos;													// Set velocity x at a happy place
				slowcooldown = 300;																		// Protect the ball from ultramax for a while		
			}
		}

		// These two checks read the rigidbody velocity before the clamped velocity is written
		// back. Energy drains by 1 per step while both axes are under 200, once aiming is over and
		// the ball is in play.
		if (Mathf.Abs(transform.GetComponent<Rigidbody2D> ().velocity.x) < 200){						// Ball has low horizontal velocity
			if (Mathf.Abs(transform.GetComponent<Rigidbody2D> ().velocity.y) < 200 && playscript.aimtimer <= 0 && activated){	// Ball has low vertical velocity
				playscript.energy --;																	// Drain away energy for overaiming
			}
		}

		if (playscript.fullyloaded) {																	// The playfield is fully loaded and stable

			// The ball must be more than 10 units past an edge to be caught. It is then placed 40
			// units inside that edge before being recalled to the start.
			if (gameObject.transform.position.y < playscript.southmost - 10) {							// Ball is too far to the south
				gameObject.transform.position = new Vector3 (gameObject.transform.position.x, playscript.southmost + 40, gameObject.transform.position.z); // Move inside bounds
				Debug.Log ("outside south" + transform.GetComponent <Rigidbody2D> ().velocity);
				playscript.movetoballstart (shadow);													// Recall ball																									
			}
			if (gameObject.transform.position.x < playscript.westmost - 10) {							// Ball is too far to the west	
				gameObject.transform.position = new Vector3 (playscript.westmost + 40, gameObject.transform.position.y, gameObject.transform.position.z); // Move inside bounds
				Debug.Log ("outside west" + transform.GetComponent <Rigidbody2D> ().velocity);
				playscript.movetoballstart (shadow);													// Recall ball																								
			}
			if (gameObject.transform.position.y > playscript.northmost + 10) {							// Ball is too far to the north
				gameObject.transform.position = new Vector3 (gameObject.transform.position.x, playscript.northmost - 40, gameObject.transform.position.z); // Move inside bounds
				Debug.Log ("outside north" + transform.GetComponent <Rigidbody2D> ().velocity);
				playscript.movetoballstart (shadow);													// Recall ball																								
			}
			if (gameObject.transform.position.x > playscript.eastmost + 10) {							// Ball is too far to the east
				gameObject.transform.position = new Vector3 (playscript.eastmost - 40, gameObject.transform.position.y, gameObject.transform.position.z); // Move inside bounds
				Debug.Log ("outside east" + transform.GetComponent <Rigidbody2D> ().velocity);
				playscript.movetoballstart (shadow);													// Recall ball																								
			}
		}

		// This is a per-axis clamp to maxvelocity and, unlike the ultramax clamp, it can change
		// the direction. Example: maxspeed 600 with the speed powerup gives a limit of 900, so
		// (1000, 200) becomes (900, 200).

		if (velocity.x > maxvelocity) {																		// Ball velocity x is too high
			velocity.x = maxvelocity;																		// Set to velocity max
		}
		if (velocity.x < maxvelocity * -1) {																// Ball velocity x is too low
			velocity.x = maxvelocity * -1;																	// Set to velocity max reverse
		}
		if (velocity.y > maxvelocity) {																		// Ball velocity y is too high
			velocity.y = maxvelocity;																		// Set to velocity max
		}
		if (velocity.y < maxvelocity * -1) {																// Ball velocity y is too low
			velocity.y = maxvelocity * -1;																	// Set to velocity max reverse
		}

		if (velocity.x > maxvelocity || velocity.x < maxvelocity * -1 || velocity.y > maxvelocity || velocity.y < maxvelocity * -1) {
			if (!lowspeed) {																			// No energy decrease while boosting
				transform.GetComponent<Rigidbody2D>().drag = 0.05f;										// Attempt to lower speed
			}
		} else {
			if (!lowspeed) {																			// No energy decrease while boosting
				transform.GetComponent<Rigidbody2D>().drag = 0;											// Save drag
			}
		}

		if (Mathf.Abs(velocity.x) > Mathf.Abs(velocity.y)){												// Velocity x is primary
			// The trail density is one third of the dominant axis speed. Example: 300 gives 150 at
			// 0 becomes a rate of 100. Below 60 the trail is switched off.
			particles.emissionRate = Mathf.Abs(velocity.x / 3);											// Set emission rate on particles
			if (Mathf.Abs (velocity.x) < 60) {															// Velocity x is low
				particles.emissionRate = 0;																// No emission
			}
		} else {																						// Velocity y is primary
			particles.emissionRate = Mathf.Abs(velocity.y / 3);											// Set emission rate on particles
			if (Mathf.Abs (velocity.y) < 60) {															// Velocity y is low
				particles.emissionRate = 0;																// No emission
			}
		}

		transform.GetComponent<Rigidbody2D> ().velocity = velocity;										// Set the velocity of the ball

		// This runs every physics step while energy is out, so drag keeps climbing by 0.003 per
		// step and the colour flips between red and white each step.
		if (activated && playscript.energy <= 0 && playscript.specialtimer <= 0 ) {						// The ball is dead, it needs a boost, special timer is off
			transform.GetComponent<Rigidbody2D>().drag += 0.003f;										// Start lowering abilities
			if (gameObject.GetComponent<tk2dSprite>().color == Color.red) {								// Blink while waiting
				gameObject.GetComponent<tk2dSprite>().color = Color.white;								// White
			} else {																					// Blink while waiting
				gameObject.GetComponent<tk2dSprite>().color = Color.red;								// Red
			}																							// Blink while waiting
			lowspeed = true;																			// There is little movement, and it requires a boost
		}

		if (lowspeed) {																					// The ball is low on energy

			// Both axes must be under 30 before the ball is stopped dead and the shadowball
			// removed.
			if (Mathf.Abs(transform.GetComponent<Rigidbody2D>().velocity.x) < 30) {						// The ball X velocity is very low!
				if (Mathf.Abs(transform.GetComponent<Rigidbody2D>().velocity.y) < 30) {					// The ball Y velocity is very low!
					transform.GetComponent<Rigidbody2D>().velocity = Vector2.zero;						// Dead stop
					gameObject.GetComponent<tk2dSprite>().color = Color.white;							// White ball
					playscript.deactivateshadow();														// Deactivate the shadowball
				}
			}

			// When energy returns, drag is cleared and the ball is pushed to at least 300 on its
			// dominant axis.
			if (playscript.energy > 0) {																// Energy has returned
				gameObject.GetComponent<tk2dSprite>().color = Color.white;								// Bright ball
				transform.GetComponent<Rigidbody2D>().drag = 0;											// Reset drag
				ballboost(300);																			// Thrust the ball
			}
			
		} else {
			// This sum is overwritten just below, so travel ends up being the larger of the two
			// axis speeds.
			float travel = Mathf.Abs(transform.GetComponent<Rigidbody2D>().velocity.x) + Mathf.Abs(transform.GetComponent<Rigidbody2D>().velocity.y);	// Total travel onscreen per frame
			if (Mathf.Abs(transform.GetComponent<Rigidbody2D>().velocity.x) > Mathf.Abs(transform.GetComponent<Rigidbody2D>().velocity.y)) {	// Moving horizontally		
				travel = Mathf.Abs(transform.GetComponent<Rigidbody2D>().velocity.x);					// Travel is sake of horizontal velocity
			} else {	
				travel = Mathf.Abs(transform.GetComponent<Rigidbody2D>().velocity.y);					// Travel is sake of vertical velocity
			}

			float travelx = Mathf.Abs(transform.GetComponent<Rigidbody2D>().velocity.x);				// Ball x travel
			float travely = Mathf.Abs(transform.GetComponent<Rigidbody2D>().velocity.y);				// Ball y travel
			// The ball is nudged only during normal play, while moving and under ultramax on both
			// axes, and when startingratio exceeds the current travel by more than 250.
			if (playscript.startingratio - travel > 250 && playscript.aimtimer <= 0 && travel != 0 && travelx <= ultramax && travely <= ultramax) {	// Ball is overaimed a bit, normal gameplay only

				Vector2 newvel = transform.GetComponent<Rigidbody2D>().velocity;						// Get ball velocity
				// Each moving axis gains 10 away from zero. An axis at exactly zero stays zero, so
				// the heading does not change direction.
				if (newvel.x > 0) {																		// The ball is moving positive
					newvel.x += 10;																		// Boost the ball
				}
				if (newvel.x < 0) {																		// The ball is moving negative
					newvel.x -= 10;																		// Boost the ball
				}
				if (newvel.y > 0) {																		// The ball is moving positive
					newvel.y += 10;																		// Boost the ball
				}
				if (newvel.y < 0) {																		// The ball is moving negative
					newvel.y -= 10;																		// Boost the ball
				}
				transform.GetComponent<Rigidbody2D>().velocity = newvel;								// Put in the boosted velocity
			}

		}

		// Move the ball closer or farther from camera for a sense of perspective
		transform.position = new Vector3 (transform.position.x, transform.position.y, ((3 - (Mathf.Floor (Mathf.RoundToInt(transform.position.y) / 4) * 0.001f)) * -1));

		// A zero y gives an infinite ratio and counts as "x". Both axes at zero give NaN, which
		// fails both comparisons and falls to "xy".
		float ratio = Mathf.Abs(transform.GetComponent<Rigidbody2D> ().velocity.x) / Mathf.Abs (transform.GetComponent<Rigidbody2D> ().velocity.y);	// Ball's velocity x over y

		string rd = string.Empty;									// Approved ball direction for animation frame				
		// The two borders are reciprocals, since 1 / 3.5 is about 0.285. That makes the horizontal
		// and vertical bands symmetric.
		if (ratio > 3.5) {											// Ratio is above x border
			rd = "x"; 
		} else if (ratio <  0.285f) {								// Ratio is below y border
			rd = "y";
		} else {													// Diagonal ratio
			rd = "xy";
		}

		// An unlaunched main ball keeps "null", so no case below matches and dir keeps its last
		// value.
		if (!activated &&!shadow) {									// The ball is not loaded and it's not the shadowball
			rd = "null"; 											// No direction
		}

		// Dividing the absolute value by the value gives the sign, +1 or -1.
		int dirx = Mathf.RoundToInt(Mathf.Abs(transform.GetComponent<Rigidbody2D> ().velocity.x) / transform.GetComponent<Rigidbody2D> ().velocity.x);			// Ball Velocity X direction
		int diry = Mathf.RoundToInt(Mathf.Abs(transform.GetComponent<Rigidbody2D> ().velocity.y) / transform.GetComponent<Rigidbody2D> ().velocity.y);			// Ball Velocity Y direction

		// When rd is "xy" but one axis is zero, no diagonal branch matches and dir is left as it
		// was.
		switch (rd) {												// Approved ball direction for animation frame
		case "x":													// Horizontal
			if (dirx > 0) {											// Ball is moving east
				dir = "e";												// East
			} else {												// Ball is moving west
				dir = "w";												// West
			}														// Pick Direction Left/right
			break;													// Horizontal
		case "y":													// Vertical
			if (diry > 0) {											// Ball is moving north
				dir = "n";												// North
			} else {												// Ball is moving south
				dir = "s";												// South
			}														// Pick Direction up/down
			break;													// Vertical
		case "xy":													// Diagonal									
			if (dirx > 0 && diry > 0) {								// Ball is north east
				dir = "ne";												// North East
			} else if (dirx > 0 && diry < 0) {						// Ball is south east
				dir = "se";												// South East
			} else if (dirx < 0 && diry < 0) {						// Ball is south west
				dir = "sw";												// South West
			} else if (dirx < 0 && diry > 0) {						// Ball is north west
				dir = "nw";												// North West
			}														// Pick Direction corner
			break;													// Diagonal
		}

		// The sum of both axis speeds is added each step, so the frame changes faster at higher
		// speeds. A collision sets this to 9999 to force a change on the next step.
		moved += Mathf.Abs(transform.GetComponent<Rigidbody2D>().velocity.x) + Mathf.Abs(transform.GetComponent<Rigidbody2D>().velocity.y);	// Keep track of how far the ball moved, relative to framerate
		if (moved > 2500) {											// Ball has moved far enough to legitimately/honestly change the frame

			switch (dir) {											// Ball is trying to animate

			case "w":												// Moving west
				// Horizontal movement does not change the sprite. The ball is rotated by 45
				// degrees per frame step instead.
				transform.Rotate(new Vector3(0f, 0f, 45f));				// Teeter
				break;												// Moving west
			case "e":												// Moving east
				transform.Rotate(new Vector3(0f, 0f, -45f));			// Teeter
				break;												// Moving east
			case "n":												// Moving north
				// Northward headings play the frames in reverse. Example: frame 1 shows sprite 8
				// and frame 8 shows sprite 1.
				GetComponent<tk2dSprite>().SetSprite(type + (9 - frame));	// Set animation frame
				transform.eulerAngles = new Vector3 (0f, 0f, 0.5f);		// Make sure we're straight
				break;												// Moving north
			case "s":												// Moving south
				GetComponent<tk2dSprite>().SetSprite(type + frame);		// Set animation frame
				transform.eulerAngles = new Vector3 (0f, 0f, 0.5f);		// Make sure we're straight
				break;												// Moving south
			case "ne":												// Moving north east
				GetComponent<tk2dSprite>().SetSprite(type + (9 - frame));	// Set animation frame
				transform.eulerAngles = new Vector3 (0f, 0f, -45.5f);	// Make sure we're diagnol
				break;												// Moving north east
			case "se":												// Moving south east
				GetComponent<tk2dSprite>().SetSprite(type + frame);		// Set animation frame
				transform.eulerAngles = new Vector3 (0f, 0f, 45.5f);		// Make sure we're diagnol
				break;												// Moving south east
			case "sw":												// Moving south west
				GetComponent<tk2dSprite>().SetSprite(type + frame);		// Set animation frame
				transform.eulerAngles = new Vector3 (0f, 0f, -45.5f);	// Make sure we're diagnol
				break;												// Moving south west
			case "nw":												// Moving north west
				GetComponent<tk2dSprite>().SetSprite(type + (9 - frame));	// Set animation frame
				transform.eulerAngles = new Vector3 (0f, 0f, 45.5f);		// Make sure we're diagnol
				break;												// Moving north west

			}														// Ball is trying to animate

			// Frames cycle from 1 to 8. The sprite names are type plus that number.
			frame ++;												// Advance animation frame
			if (frame > 8){											// Over eight?
				frame = 1;											// Go back to the first frame
			}														// Over eight?
			moved = 0;												// Reset animation counter
		}															// Ball has moved far enough to legitimately/honestly change the frame
	}

	void Update () {
		
	}

	/// <summary>
	/// Running the clamp here caps any velocity set by collision and trigger handlers during the
	/// step, before the next frame.
	/// </summary>
	void LateUpdate(){

		limittoultramax ();

	}

	/// <summary>
	/// This caps the larger axis at ultramax while keeping the direction, then records the
	/// resulting absolute axis speeds. It is called from LateUpdate and when a super-flipper is
	/// hit.
	/// </summary>
	public void limittoultramax(){
		
		Rigidbody2D rb = transform.GetComponent<Rigidbody2D> ();						// Ball rigidbody2D

		velocity = transform.GetComponent<Rigidbody2D> ().velocity;						// Ball velocity is BV

		float minorratio;																		// Smaller axis speed over the larger
		float velxpos = 1;																// X is positive
		float velypos = 1;																// Y is positive

		minorratio = 0;																		// Reset the ratio

		if (velocity.x < 0) {															// X is negative
			velxpos = -1;																// X is negative
		}
		if (velocity.y < 0) {															// Y is negative
			velypos = -1;																// Y is negative
		}

		if (Mathf.Abs(velocity.x) > Mathf.Abs(velocity.y)){								// The ball's movement path is predominantly left/right
			if (Mathf.Abs(velocity.x) > ultramax){										// The ball's movement is impossibly fast horizontally
				minorratio = Mathf.Abs(velocity.y) / Mathf.Abs(velocity.x);					// Smaller axis over larger
				velocity.x = ultramax * velxpos;										// Set velocity x at a happy place
				velocity.y = ultramax * minorratio * velypos;									// Set velocity y at a happy place
				slowcooldown = 300;														// Protect the ball from ultramax for a while		
			}
		}
		if (Mathf.Abs(velocity.x) <= Mathf.Abs(velocity.y)){							// The ball's movement path is predominantly up/down
			if (Mathf.Abs(velocity.y) > ultramax){										// The ball's movement is impossibly fast vertically
				minorratio = Mathf.Abs(velocity.x) / Mathf.Abs(velocity.y);					// Smaller axis over larger
				velocity.y = ultramax * velypos;										// Set velocity y at a happy place
				velocity.x = ultramax * minorratio * velxpos;									// Set velocity x at a happy place
				slowcooldown = 300;														// Protect the ball from ultramax for a while		
			}
		}

		rb.velocity = velocity;										// Set the limited velocity

		lastvelx = Mathf.Abs (rb.velocity.x);						// Save X, indicating passing safeguard
		lastvely = Mathf.Abs (rb.velocity.y);						// Save Y, indicating passing safeguard
	}

	/// <summary>
	/// Handles solid hits: boss parts, angle tracking to break repeating bounces, damage and payout
	/// for destroyable objects, flipper and bumper rebounds, and an energy drain for the main ball.
	/// </summary>
	void OnCollisionEnter2D(Collision2D obj){						// Ball hit physical object

		ScriptCollider col = obj.transform.GetComponent<ScriptCollider> ();					// Located connected collider script
		Rigidbody2D rb = transform.GetComponent<Rigidbody2D> ();							// Ball rigidbody2D

		// Only objects without a collider script can be boss parts or other balls.
		if (col == null) {																	// This collider does not have this script
			ScriptBall otherball = obj.transform.GetComponent <ScriptBall>();				// Get the other ball's script, if it exists
			ScriptFluff otherfluff = obj.transform.GetComponent<ScriptFluff>();				// Get the other fluff's script, if it exists
			if (otherfluff != null) {														// It's a fluff object
				if (otherfluff.type == "bossserpent"){										// It's the boss
					if (activated || shadow) {												// This ball is active
						// Serpent hits count only once aztectemple has been set, which happens
						// when a temple piece is destroyed further down.
						if (playscript.aztectemple){										// We're doing boss for real
							ScriptBoss bosscode = GameObject.Find ("/ScriptHolder").GetComponent <ScriptBoss>();	// Pull the boss script
							bosscode.hp --;													// Lose HP
							bosscode.setbar();												// Set HP bar
							Debug.Log ("hit register ");
							if (bosscode.hp <= 0){											// Boss is now dead
								initscript.playsound ("boss-death-scream1", false, true);	// Boss dies, indicator sound
								playscript.bossstate = 2;									// Boss state is over
							}
						}
					}
				}
				if (otherfluff.type == "bossshadow"){										// It's the boss
					if (activated || shadow) {												// This ball is active
						ScriptBoss bosscode = GameObject.Find ("/ScriptHolder").GetComponent <ScriptBoss>();	// Pull the boss script
						// decollide is set to 15 after a hit, so one contact cannot take several
						// HP from the shadow or thunder boss.
						if (bosscode.decollide <= 0) {										// Only activate despawn if no hit ongoing
							bosscode.unshadow = true;										// Rob it of it's shadow state
							bosscode.hp --;													// Lose HP
							bosscode.setbar();												// Set HP bar
							if (bosscode.hp <= 0){											// Boss is now dead
								initscript.playsound ("boss-death-scream3", false, true);	// Boss dies, indicator sound
								playscript.bossstate = 2;									// Boss state is over
								bosscode.state = "prefall";									// Fall to the ground
							}
							bosscode.decollide = 15;										// Do not collide too much
							Debug.Log ("despawn shadow hit ");

						}
					}
				}												
				if (otherfluff.type == "bossthunder"){										// It's the boss
					if (activated || shadow) {												// This ball is active
						ScriptBoss bosscode = GameObject.Find ("/ScriptHolder").GetComponent <ScriptBoss>();	// Pull the boss script
						if (bosscode.decollide <= 0) {										// Only activate despawn if no hit ongoing
							bosscode.unthunder = true;										// Rob it of it's thunder state
							bosscode.hp --;													// Lose HP
							bosscode.setbar();												// Set HP bar
							if (bosscode.hp <= 0){											// Boss is now dead
								initscript.playsound ("boss-death-scream2", false, true);	// Boss dies, indicator sound
								playscript.bossstate = 2;									// Boss state is over
								bosscode.state = "prefall";									// Fall to the ground
							}
							bosscode.decollide = 15;										// Do not collide too much
							Debug.Log ("despawn thunder hit ");
						}
					}
				}												
			}
			// A ball-to-ball contact leaves before the angle buffer, the energy drain and the
			// animation reset.
			if (otherball != null) {														// You just crashed into another ball
				return;
			}
		}

		float changex = Mathf.Abs (rb.velocity.x);						// Initial Velocity X
		float changey = Mathf.Abs (rb.velocity.y);						// Initial Velocity Y
		int vx = 1;														// Direction X
		int vy = 1;														// Direction Y
		if (rb.velocity.x < 0) {										// Going left
			vx = -1;													// Going left
		}
		if (rb.velocity.y < 0) {										// Going down
			vy = -1;													// Going down
		}
		// This builds a heading from 0 to 360 degrees. Within the quadrant the angle comes from
		// the axis ratio, then the quadrant is added below. Example: velocity (100, 50) gives 50 /
		// 100 * 90 = 45.
		float toangle = 45f;											// Angle to impact, drumroll please
		if (changex == 0) {												// Direct impact against y
			toangle = 90;												// Perpendicular to y
		} else if (changey == 0 ){										// Direct impact against x
			toangle = 0;												// Perpendicular to x
		} else if (changex > changey) {									// Predominantly rising/falling action
			toangle = 0;												// Straight to x...
			toangle += (changey / changex) * 90;						// ...angle adjusted by y velocity
		} else {														// Predominantly right/left action
			toangle = 90;												// Straight to y...
			toangle -= (changex / changey) * 90;						// ...angle adjusted by x velocity
		}
		// The quadrant offsets are +90 for right and down, +180 for left and down, and +270 for
		// left and up. Right and up keeps the base angle. A zero x counts as right and a zero y
		// counts as up.
		if (rb.velocity.x >= 0) {										// Going right (conversion time starts)
			if (rb.velocity.y < 0) {									// Going down
				toangle += 90;											// So make it adjusted
			}				
		}

		if (rb.velocity.x < 0) {										// Going left (conversion time starts)
			if (rb.velocity.y < 0) {									// Going down
				toangle += 180;											// So make it adjusted (end of conversion)
			}
		}

		if (rb.velocity.x < 0) {										// Going left (conversion time starts)
			if (rb.velocity.y >= 0) {									// Going up
				toangle += 270;											// So make it adjusted (end of conversion)
			}
		}

		// Rounding before storing keeps two nearly equal float headings from landing on different
		// stored values.
		int intangle = Mathf.RoundToInt (toangle);						// This is to avoid symmetric problems from floating point to integer mathematic

		// The five recent impact angles form a ring buffer written at anglenum. The check below
		// always compares slots 0, 2 and 4, whichever slot was written last.
		last5angles [anglenum] = intangle;								// Save the most recently flown angle
		anglenum++;														// Move the most recent angle
		if (anglenum > 4) {												// Over four?
			anglenum = 0;												// Reset recent angle index
		}


		// This fires only when slots 2 and 4 are both strictly within 5 degrees of slot 0. That
		// signals a back-and-forth bounce, and the dominant axis is then halved and the half added
		// to the other axis. Example: changex 400, changey 100 gives changex 200 and changey 300.
		if (last5angles [2] > last5angles [0] - 5 && last5angles [2] < last5angles [0] + 5) {			// Center yo-yo action
			if (last5angles [4] > last5angles [0] - 5 && last5angles [4] < last5angles [0] + 5) {		// Center yo-yo action

				if (changex > changey) {								// Original X is higher
					changex /= 2;										// Yo-yo action X
					changey += changex;									// Yo-yo action Y
					rb.velocity = new Vector2 (changex * vx, changey * vy);	// Set value
				} else {												// Original Y is higher
					changey /= 2;										// Yo-yo action Y
					changex += changey;									// Yo-yo action X
					rb.velocity = new Vector2 (changex * vx, changey * vy);	// Set value
				}
				

			}
		}


		if (col != null) {												// Hit destroyable object, not wall

			// Objects with a negative id or the invincible flag take no damage, give no score and
			// spawn no person.
			if (col.id >= 0 && !col.invincible) {						// Don't hit anything if no target
				col.hp -= attackpower;									// Destroy the object

				playscript.addscore(5);																									// Pay score for hit
				playscript.lastimpact = new Vector2 (transform.position.x, transform.position.y);										// Set a lightning target
				playscript.spawnpersonat(new Vector2(playscript.lastimpact.x, playscript.lastimpact.y + 34), null);						// The person appears above

				// Each hit uses one instant-kill charge while any remain, even when the hit alone
				// would have been enough.
				if (playscript.powerupinstantkill > 0) {												// The instakiller powerup is up
					col.hp = 0;																			// No health for the targeted
					playscript.powerupinstantkill --;													// Lower the counter of this thing
				}				

				// Destruction and the shake effect both wait until collidercooldown has run out.
				// Autoactivating objects set it to 2 when they fire.
				if (col.hp <= 0 && col.collidercooldown <= 0) {											// Object should be destroyed

					if (col.type.IndexOf("aztectemple") >= 0){											// This is part of the aztec temple
						playscript.aztectemple = true;													// Bump count
					}

					initscript.playsound("destroy", false, false);														// Play destroy sound
					if (!shadow) {																		// This is the local ball
						// The main ball is paid with a default position. The shadowball passes its
						// own position so the money effect appears there.
						playscript.adddollars(col.dvalue, default(Vector2));							// Pay out money for destruction
					} else {																			// This is the shadowball
						playscript.adddollars(col.dvalue, new Vector2 (transform.position.x, transform.position.y));							// Make it dance around
					}

					playscript.addscore(col.xblox * col.yblox);											// Pay scoreboard for destruction
					col.countdestruction();																// Count this object's destruction

					col.specialfx(string.Empty);										// Set this object's special state
					col.cframe = 0;														// Reset fx counter
					col.shiftx = 0;														// Reset shifting animation state	
					if (!col.stopallfx) {												// Place text and fx into the game
						// These sizes always explode. Every other object explodes with a chance of
						// 1 in 7, since Random.Range with ints returns 0 to 6, and otherwise
						// crumbles with dust and particles.
						switch (col.colid) {											// For specific object
						case "4x24":													// Hoover
						case "28x28":													// Cow
						case "8x16":													// Launchpad
						case "8x12":													// Skybox
						case "6x60":													// Billboard
						case "6x40":													// Platform
						case "8x52":													// Casio
							col.explode = true;											// Set fx counter
							break;														// End of for specific object
						default:														// Non-special object
							if (Random.Range(0,7) == 0) {								// Chance for explosion
								col.explode = true;										// The object explodes
							} else{														// Scatter the object
								playscript.dustsetter(obj.gameObject, null);			// Put dust over the destroyed objdct
								col.collapse = true;									// All objects currently break apart
								playscript.particletopoint (new Vector2 (col.basepos.x, col.basepos.y + (col.height / 4)), new Color(0.31f,0.15f,0f), 500, col.id);	// Emit particles
							}
							break;														// End of non-special object
						}

					}

				} else if (col.collidercooldown <= 0) {									// Object should not be destroyed	
					playscript.particletopoint (new Vector2 (col.basepos.x, col.basepos.y + (col.height / 4)), new Color(0.31f,0.15f,0f), 60, -1);	// Emit particles
					col.cframe = 0;														// Reset fx counter
					col.shake = true;													// Shaking them up

				}

			}		
		
			if (col.reboundlevel == 1) {                                                                // And bounce!
				// A super-flipper is one whose name contains "flipper" and whose frame is above
				// zero.
				if (col.name.IndexOf ("flipper") >= 0 && col.frame > 0) {               // Is a super-flipper
					limittoultramax ();                                                 // Limit the super ball
				}
				// The rebound drag comes off the dominant axis only, and both axes are floored at
				// zero.
				if (changex > changey) {                                                    // Predominantly X direction
					changex -= playscript.rebounddrag;                                      // Slow the ball X a little
				} else {                                                                    // Predominantly Y direction
					changey -= playscript.rebounddrag;                                      // Slow the ball Y a little
				}
				if (changex < 0) {                                                          // Broke past zero
					changex = 0;                                                            // Don't be in reverse please
				}
				if (changey < 0) {                                                          // Broke past zero
					changey = 0;                                                            // Don't be in reverse please
				}
				if (col.autoactivate) {                                                     // This object fires when this object hits it
					col.collidercooldown = 2;                                               // Give it a hit
					col.frame = 1;                                                          // Animate it
				}
				initscript.playsound("hit", false, false);                                  // Play an impact sound
			}
			if (col.reboundlevel == 2) {                                                    // And bounce harder!!
				initscript.playsound ("bumper", false, false);								// This is a bumper sound
				if (lowspeed) {																// The ball is in lowspeed mode
					lowspeedbounces ++;														// Keep track of how many boosts have been done
				}
				// Each bumper hit while the ball is in low speed lowers the boost by 50. Example:
				// 3 such bounces give 450. At 12 or more the result drops to zero or below and is
				// raised to 50.
				int high = 600 - (lowspeedbounces * 50);									// Lower boost on consecutive hits
				if (high <= 0) {															// Waaay too many hits
					high = 50;																// Minimum bound
				}
				// Zero axes are raised to 1 so both ratios are finite.
				if (changey == 0) {                                                         // Direct impact against x
					changey = 1;                                                            // Avoid dividing by zero
				}
				if (changex == 0) {                                                         // Direct impact against y
					changex = 1;                                                            // Avoid dividing by zero
				}
				// The minor axis is raised so the ratio is kept when the dominant axis is raised
				// to high. Example: (200, 100) with high 600 gives yratio 0.5, so the result is
				// (600, 300).
				float xratio = changex / changey;                                           // X velocity to Y velocity
				float yratio = changey / changex;                                           // Y velocity to X velocity
				if (changex > changey) {                                                    // Predominantly X direction
					if (changey < yratio * high) {                                          // Adjustment: Y velocity is low
						changey = yratio * high;                                            // Increase Y velocity
					}
					if (changex < high) {                                                   // Adjustment: X velocity is low
						changex = high;                                                     // Increase X velocity
					}
				} else {                                                                    // Predominantly Y direction
					if (changex < xratio * high) {                                          // Adjustment: X velocity is low
						changex = xratio * high;                                            // Increase X velocity
					}
					if (changey < high) {                                                   // Adjustment: Y velocity is low
						changey = high;                                                     // Increase Y velocity
					}
				}
				if (col.autoactivate) {                                                     // This object fires when this object hits it
					col.frame = 1;                                                          // Animate it
				}
				if (col.name.IndexOf ("flipper") >= 0 && col.frame > 0) {               // Is a super-flipper
					limittoultramax ();                                                 // Limit the super ball
				}
				// vx and vy were taken from the velocity before the hit, so the bumper result
				// keeps the incoming signs.
				rb.velocity = new Vector2 (changex * vx, changey * vy);                     // Set the impact value to the ball
			}                                                                               // Do bumper code

		}else {																				// Hit a wall, etc.
			initscript.playsound("hit", false, false); 										// Play an impact sound
		}

		// This restores the signs from the current velocity. An axis that is now zero gives 0/0,
		// and the NaN checks below reset it to zero.
		if (changex != 0) {																	// Avoid dividing by zero
			changex *= rb.velocity.x / Mathf.Abs (rb.velocity.x);							// Keep direction consistent with velocity direction
		}
		if (changey != 0) {																	// Avoid dividing by zero
			changey *= rb.velocity.y / Mathf.Abs (rb.velocity.y);							// Keep direction consistent with velocity direction
		}

		if (float.IsNaN (changex)) {
			changex = 0;
		}
		if (float.IsNaN (changey)) {
			changey = 0;
		}
		rb.velocity = new Vector2 (changex, changey);									// Hand the slowed rebound to the ball

		// Every solid contact by the main ball costs rebounddrag energy. The shadowball never
		// drains energy.
		if (!shadow && dragcooldown <= 0) {														// The ball is local
			playscript.energy -= playscript.rebounddrag;											// Drain drag off the backs of abilities
		}
		moved = 9999;																	// But just take care of the animation frame now
	}

	/// <summary>
	/// Raises the ball to at least boosty on its dominant axis and scales the minor axis to keep
	/// the direction. Example: (-50, 20) with 300 gives (-300, 120).
	/// </summary>
	private void ballboost(int boosty){

		Rigidbody2D rb = transform.GetComponent<Rigidbody2D> ();			// Ball rigidbody2D
		float changex = Mathf.Abs (rb.velocity.x);							// Initial Velocity X
		float changey = Mathf.Abs (rb.velocity.y);							// Initial Velocity Y
		int vx = 1;															// Direction X
		int vy = 1;															// Direction Y
		if (rb.velocity.x < 0) {											// Going left
			vx = -1;														// Going left
		}
		if (rb.velocity.y < 0) {											// Going down
			vy = -1;														// Going down
		}		
		// Zero axes are raised to 1 to avoid dividing by zero. A ball at rest is therefore boosted
		// diagonally up and right.
		if (changey == 0) {													// Direct boost against x
			changey = 1;													// Perpendicular to x
		} 
		if (changex == 0 ){													// Direct boost against y
			changex = 1;													// Perpendicular to y
		}
		float xratio = changex / changey;									// X velocity to Y velocity
		float yratio = changey / changex;									// Y velocity to X velocity
		if (changex > changey) {											// Predominantly rising/falling action
			if (changey < yratio * boosty) {								// To the x... Y is low
				changey = yratio * boosty;								// ...avoid that	
			}
			if (changex < boosty) {										// To the y.... X is low
				changex = boosty;											// ...avoid that										
			}
		} else {															// Predominantly right/left action
			if (changex < xratio * boosty) {								// To the y... X is low
				changex = xratio * boosty;								// ...avoid that
			}
			if (changey < boosty) {										// To the x.... Y is low
				changey = boosty;											// ...avoid that
			}
		}
		rb.velocity = new Vector2 (changex * vx, changey * vy);				// Set ball velocity
	}

	/// <summary>
	/// Handles pass-through contacts: plowing through destroyable objects, collecting powerups with
	/// the main ball, and deflections by boss shots.
	/// </summary>
	void OnTriggerEnter2D (Collider2D obj){								// Ball touched non-physical object

		ScriptCollider col = obj.transform.GetComponent<ScriptCollider> ();					// Pull the script from this collider
		int vx = 1;															// Direction X
		int vy = 1;															// Direction Y
		Rigidbody2D rb = transform.GetComponent<Rigidbody2D> ();			// Ball rigidbody2D
		if (rb.velocity.x < 0) {											// Going left
			vx = -1;														// Going left
		}
		if (rb.velocity.y < 0) {											// Going down
			vy = -1;														// Going down
		}

		if (col != null) {													// This is a destroyable object
			
			// destroyed is set below along with disabling the box collider, so each object pays
			// out only once.
			if (col.id >= 0 && !col.destroyed && !col.invincible) {			// This object is destroyable and vincible

				if (col.type.IndexOf ("powerup") < 0) {						// Not a powerup
						
					initscript.playsound ("destroy", false, false);					// Play destroy sound
					col.hp = 0;														// Set the object for destruction
					col.countdestruction();											// Count this object's destruction

					col.destroyed = true;											// Count that it has been destroyed
					obj.transform.GetComponent <BoxCollider2D>().enabled = false;	// No more collision						
					if (!col.explosionexempt) {										// This thing will normally explode
						if (col.name.IndexOf ("1x1") >= 0) {						// This is a small object
							playscript.fxtopoint (obj.gameObject, "explosion1", null);		// Special explosion
						} else if (col.name.IndexOf("stadiumpark") >= 0){			// Stadium or park
							playscript.fxtopoint (obj.gameObject, "explosion", null);	// Average explosion
						} else {													// Anything else
							playscript.fxtopoint (obj.gameObject, "explosion2", null);		// Normal explosion
						}
					}
					col.randomfirecheck ();											// A fire may or may not spawn here
					// Objects exempt from ruins are hidden through objpool by their id, so id must
					// index that pool.
					if (!col.ruinexempt) {											// The object has a visble ruin object
						playscript.objtoruin (col.basepos, col.id, col.colid, col.scalex, col.xblox);	// Spawn ruin object
					} else {														// The object doesnt' have a visible ruin object
						playscript.objpool[col.id].obj.gameObject.SetActive(false);	// Turn off this object
					}

					// Payouts are matched by name in this order. A name containing both "cashpile"
					// and "money" is paid as a cash pile.
					if (col.name.IndexOf ("cashpile") >= 0) {						// This is a cash pile
						playscript.addscore (33);									// Reward the player
						playscript.adddollars(33, default(Vector2));				// Pay out money for destruction
					} else if (col.name.IndexOf ("coinpile") >= 0) {				// This is a coin pile
						playscript.addscore (10);									// Reward the player 
						playscript.adddollars(10, default(Vector2));				// Pay out money for destruction
					} else if (col.name.IndexOf ("money") >= 0) {					// This is a single pile of money
						// Only money objects whose name contains "2x2" pay 20. Every other money
						// object pays 100.
						if (col.name.IndexOf ("2x2") >= 0) {						// This is a small pile of money
							playscript.addscore (20);								// Reward the player
							playscript.adddollars(20, default(Vector2));			// Pay out money for destruction
						} else {													// This is the big pile
							playscript.addscore (100);								// Reward the player
							playscript.adddollars(100, default(Vector2));			// Pay out money for destruction
						}
					} else {														// This is a ruin
						playscript.addscore (1);									// Reward the player
						playscript.adddollars(1, default(Vector2));					// Pay out money for destruction
					}

					// Plowing reduces each axis by plowdrag, floored at zero, and then restores
					// the original sign.
					float changex = Mathf.Abs(rb.velocity.x) - playscript.plowdrag;	// Positive x attempt
					float changey = Mathf.Abs(rb.velocity.y)  - playscript.plowdrag;	// Positive y attempt
					if (changex < 0) {												// X went lower than zero
						changex = 0;												// Just stop
					}
					if (changey < 0) {												// Y went lower than zero
						changey = 0;												// Just stop
					}
					if (changex != 0){												// Not dividing by zero
						changex *= rb.velocity.x / Mathf.Abs(rb.velocity.x);		// Advance to original X direction
					}
					if (changey != 0){												// Not dividing by zero
						changey *= rb.velocity.y / Mathf.Abs(rb.velocity.y);		// Advance to original Y direction
					}
					rb.velocity = new Vector2 (changex, changey);					// Plow on at the slowed speed

					if (!shadow) {													// The ball is local
						// Plowing costs the main ball half of plowdrag in energy.
						playscript.energy -= playscript.plowdrag / 2f;				// Drain drag off the backs of abilities
					}
				} else if (!shadow) {												// The ball is local
					// Pickups are taken only by the launched main ball, and only while bossstate
					// is below 2.
					if (activated && playscript.bossstate < 2) {					// The entire game is on and the boss prefight is over
						if (col.collectcooldown <= 0) {								// This item can be picked up
							// Returning here leaves the powerup in place, so it can still be
							// collected once the rhino special ends.
							if (type == "rhinoball" && playscript.specialtimer > 0) {	// The rhino special is active
								return;												// No powerup
							}

							if (col.type.IndexOf("dollar") >= 0){					// It is a dollar bag
								initscript.playsound("dollar-bag-pickup", true, false); 			// Play an impact sound
							} else{													// It is a normal powerup
								initscript.playsound("powerup", false, false); 		// Play an impact sound
							}

							if (col.type == "powerupenergy") {						// This powerup is energy
								playscript.energy += 100;							// Power up!
							}
							if (col.type == "powerupinstantkill") {					// This powerup is instant kill
								playscript.powerupinstantkill += 20;				// Twenty uses of this powerup
							}
							if (col.type == "powerupstats") {						// This powerup is power stats
								// The stats level stops at 3, but changeball is still called on
								// every pickup.
								if (playscript.powerupstats < 3) {					// Maximum powerup
									playscript.powerupstats ++;						// Increase this powerup
								}
								playscript.changeball(string.Empty);				// Faster ball
							}	
							if (col.type == "powerupmultiplier") {					// This powerup is multiplier
								playscript.multiplier ++;							// Increase the multiplier
								// The multiplier is capped at 4, and each pickup resets its timer
								// to 100.
								if (playscript.multiplier > 4) {					// Maximum abilities
									playscript.multiplier = 4;						// Don't let get over 4x background
								}
								playscript.powerupmultiplier = 100;					// Activate the multiplier timer
							}
							if (col.type == "powerupspeed") {						// This powerup is speed
								// During aiming this returns before the note and the collected
								// marking, so the speed powerup stays on the field.
								if (playscript.aimtimer > 0) {						// Normal gameplay only
									return;											// Boost only if playing
								}
								playscript.powerupspeed = 600;						// Set the powerup timer
								int boosty = 1200;									// The boost for the ball
								// The speed pickup takes plowdrag off each axis first, then raises
								// the ball to at least 1200 on its dominant axis with the
								// direction kept. An axis that was exactly plowdrag becomes 1 to
								// avoid dividing by zero.
								float changex = Mathf.Abs(rb.velocity.x) - playscript.plowdrag;		// Positive x attempt
								float changey = Mathf.Abs(rb.velocity.y)  - playscript.plowdrag;	// Positive y attempt
								if (changey == 0) {												// Direct boost against x
									changey = 1;												// Perpendicular to x
								} 
								if (changex == 0 ){												// Direct boost against y
									changex = 1;												// Perpendicular to y
								}
								float xratio = changex / changey;								// X velocity to Y velocity
								float yratio = changey / changex;								// Y velocity to X velocity
								if (changex > changey) {										// Predominantly rising/falling action
									if (changey < yratio * boosty) {							// To the x... Y is low
										changey = yratio * boosty;								// ...avoid that	
									}
									if (changex < boosty) {										// To the y.... X is low
										changex = boosty;										// ...avoid that										
									}
								} else {														// Predominantly right/left action
									if (changex < xratio * boosty) {							// To the y... X is low
										changex = xratio * boosty;								// ...avoid that
									}
									if (changey < boosty) {										// To the x.... Y is low
										changey = boosty;										// ...avoid that
									}
								}
								rb.velocity = new Vector2 (changex * vx, changey * vy);			// Set ball velocity
							}
							if (col.type == "powerupshadow") {						// This powerup is shadowball
								// A shadow pickup while the shadowball is already active is still
								// used up, but it has no effect.
								if (playscript.powerupshadow <= 0) {				// Shadowball is not already up
									playscript.activateshadow ();					// Reset the shadowball
									playscript.powerupshadow = 100;					// Hundred seconds of shadowball


								}
							}
							if (col.type == "powerupdollars1"){						// A dollar bag	
								playscript.adddollars(10, default(Vector2));		// Pay out money for dollar bag collection
							}
							if (col.type == "powerupdollars2"){						// A dollar bag
								playscript.adddollars(20, default(Vector2));		// Pay out money for dollar bag collection
							}
							if (col.type == "powerupdollars3"){						// A dollar bag
								playscript.adddollars(33, default(Vector2));		// Pay out money for dollar bag collection
							}
							if (col.type == "powerupdollars4"){						// A dollar bag
								playscript.adddollars(100, default(Vector2));		// Pay out money for dollar bag collection
							}

							playscript.powerupnote (col.type);						// Put a note on the playfield about this powerup like it shows what it is
							Debug.Log ("powerup collected " + col.type);			// Mark the powerup taken
							// Renaming the type means no later trigger matches this pickup again.
							col.type = "powerupcollected";							// Set the type as collected powerup
							obj.transform.parent.gameObject.SetActive (false);			// Disable the powerup, it's been collected
						}
					}
				}
			
			}

		} else {																// Not an object we destroy

			ScriptFluff fluff = obj.transform.GetComponent<ScriptFluff> ();					// Pull the fluff script from this collider
			if (fluff != null) {												// This is some sort of visual effect

				if (fluff.type == "serpentshot") {								// The serpent shot collided with the paddle
					Vector2 velo = transform.GetComponent <Rigidbody2D>().velocity;			// Get velocity
					Vector2 ballpos = new Vector2(transform.position.x, transform.position.y);	// Pull positions
					Vector2 boss = GameObject.Find("/ScriptHolder").GetComponent<ScriptBoss>().bosspos;	// Pull positions
					initscript.playsound ("hit", false, false); 									// Play an impact sound
		
					// Each axis is flipped only if it points toward the boss, so the ball always
					// leaves moving away from bosspos.
					if (boss.x > ballpos.x && velo.x > 0) {							// Ball is moving left
						velo.x *= -1;												// Ball is moving right
					}
					if (boss.x < ballpos.x && velo.x < 0) {							// Ball is moving right
						velo.x *= -1;												// Ball is moving left
					}
					if (boss.y > ballpos.y && velo.y > 0) {							// Ball is moving down
						velo.y *= -1;												// Ball is moving up
					}
					if (boss.y < ballpos.y && velo.y < 0) {							// Ball is moving up
						velo.y *= -1;												// Ball is moving down
					}
					transform.GetComponent <Rigidbody2D>().velocity = velo;			// Set the velocity

					playscript.fxtov3(new Vector3(obj.transform.position.x, obj.transform.position.y - 15, obj.transform.position.z), "colorexplosion", 0);	// Hit effect
					fluff.deactivate();												// Kill this serpent soon
				}

				if (fluff.type == "lightning") {								// The serpent threw lightning

					Vector2 velo = transform.GetComponent <Rigidbody2D>().velocity;			// Get velocity
					Vector2 ballpos = new Vector2(transform.position.x, transform.position.y);	// Pull positions
					Vector2 boss = GameObject.Find("/ScriptHolder").GetComponent<ScriptBoss>().bosspos;	// Pull positions
					if (boss.x > ballpos.x && velo.x > 0) {							// Ball is moving left
						velo.x *= -1;												// Ball is moving right
					}
					if (boss.x < ballpos.x && velo.x < 0) {							// Ball is moving right
						velo.x *= -1;												// Ball is moving left
					}
					if (boss.y > ballpos.y && velo.y > 0) {							// Ball is moving down
						velo.y *= -1;												// Ball is moving up
					}
					if (boss.y < ballpos.y && velo.y < 0) {							// Ball is moving up
						velo.y *= -1;												// Ball is moving down
					}
					// Lightning is disabled after one deflection so it cannot flip the ball back
					// on the next contact.
					obj.transform.GetComponent <BoxCollider2D>().enabled = false;	// No more collision							
					transform.GetComponent <Rigidbody2D>().velocity = velo;			// Set the velocity
				}

				if (fluff.type == "bossserpent") {                              // Hit the boss!?
                    Debug.Log("hit register " + playscript.aztectemple);
                    // Trigger hits on the serpent take HP only once aztectemple is set. They do
                    // not update the bar or check for a kill.
                    if (playscript.aztectemple) {								// Bossfight is active
						ScriptBoss bosscode = GameObject.Find ("/ScriptHolder").GetComponent <ScriptBoss>();	// Pull the boss script

						bosscode.hp -- ;										// Lose HP
					}
				}

			}

		}
			
	}
		
}
