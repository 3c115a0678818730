/*
 * Per-frame input handling and animation for the playfield. Update first steps a frame counter
 * (partialload) that finishes loading, places the camera and ball, and then picks the music. Until
 * fullyloaded is set it only shows a loading string. After that it reads keys and the mouse:
 * prompt dismissal, each ball type's special ability, ball change, fire (the first flick or an aim
 * in flight), start-position cycling, camera panning, flippers and ending the turn. Update sets
 * flickmode and aimtimer, and flickani and lineani use them. flickani launches the ball on its
 * first frame and fades the hand until it clears flickmode. lineani counts aimtimer down and
 * applies the release velocity when it reaches zero.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public partial class ScriptPlayfield : MonoBehaviour {

	/// <summary>
	/// Several branches below return early (prompt mode on fire, comma or period after the first
	/// activation, the flipper prompt, summary mode), and that skips every later input check in the
	/// same frame.
	/// </summary>
	void Update () {
		var c = 0;
		// Once partialload is set above zero it rises by one each frame, so the branch at 10 runs
		// a single time and the next frame (11) picks the music and resets the counter to 0,
		// ending the sequence.
		if (partialload > 0) {
			partialload++;
			if (partialload == 10) {
				finalloading();
				c = 0;
				while (c < 8) {
					// Each of the eight objects bg0 through bg7 must exist under /bgholder, since
					// Find's result is used directly.
					GameObject.Find("/bgholder/bg" + c).GetComponent<MeshRenderer>().enabled=true;
					c++;
				}
				cam.transform.position = new Vector3(ballstart.x-640.001f,ballstart.y-360.001f,-10);
				// camsprite keeps the camera position plus the fixed bgoffset pair, and every
				// camera move in this class updates the two together.
				camsprite.transform.position = new Vector3(cam.transform.position.x+bgoffsetx,cam.transform.position.y+bgoffsety,0);
				ball.transform.position = new Vector3(ballstart.x,ballstart.y,ball.transform.position.z);
				// The prompt is shown only when popup tips are on and shotpowertip is not already
				// set.
				if (ScriptInit.popuptips && !initscript.shotpowertip) {
					promptnormal.SetActive(true);
				}
				fullyloaded=true;
			}
			else if (partialload > 10) {
				// A boss stage overrides the stage-based choice, and otherwise stages below 30 and
				// stages 30 or above get different tracks.
				if (bossstate>0) {
					initscript.musicset("godball-random13");
				}
				else if (ScriptInit.stage<30)
				{
					initscript.musicset("godball-random8");
				}
				else
				{
					initscript.musicset("godball-random12");
				}
				partialload=0;
			}
		}
		// While loading, a percentage of 0 shows the tilemap-building label instead, and the
		// return keeps all input out until loading finishes.
		if (!fullyloaded) {
			if (percentloaded==0)
			{
				uistring="BUILDING TILEMAP";
			}
			else
			{
				uistring="LOADING\n"+percentloaded+"%";
			}
			return;
		}
		if (Input.GetMouseButtonDown(0)) {
			// Setting clickdelay to 15 makes the clickdelay==0 checks for the special and fire
			// keys reject input until it is back to zero.
			if (promptmode&&clickdelay==0) {
				removeprompt();
				clickdelay=15;
			}
		}
		if (Input.GetKeyDown(ScriptInit.buttonspecial)) {
			// A special needs an activated ball, a meter of at least 1499 and no click delay. The
			// meter and ball colour are reset before the switch, so a type with no case below just
			// spends the meter.
			if (ball.GetComponent<ScriptBall>().activated&&specialmeter>=1499&&clickdelay==0) {
				Debug.Log("special activation");
				specialmeter=0;
				ball.GetComponent<tk2dSprite>().color = Color.white;
				switch(ball.GetComponent<ScriptBall>().type) {
					case "cheetah":
					cheetahspecial.SetActive(true);
					cheetahspecialsprite.SetActive(true);
					c = 0;
					while (c<8) {
						cheetahslashes[c].GetComponent<MeshRenderer>().enabled = false;
						c++;
					}
					// The cheetah effect starts with radius 5 and scale 0.14 and ignores the
					// ball's own collider. Its timer grows by 3 per upgrade, so 2 upgrades give
					// 1005.
					cheetahspecial.GetComponent<CircleCollider2D>().radius = 5;
					GameObject.Find("/cheetahspecial/cheetahspecialsprite").transform.localScale = new Vector3(0.14f,0.14f,1);
					Physics2D.IgnoreCollision(ball.GetComponent<CircleCollider2D>(), cheetahspecial.GetComponent<CircleCollider2D>());
					cheetahspecial.transform.position = ball.transform.position;
					specialtimer = 999 + ((spabilityupgrades*3));
					initscript.playsound("sfx_cheetahball-special-attack1",true,false);
					initscript.playsound("sfx_cheetahball-special-roar2",true,false);
					break;

					case "rhinoball":
					// Aiming left the ball at the ±30 scaled velocity, so cancelling the aim
					// multiplies it by 20: (30,-10) becomes (600,-200). This velocity and the
					// current energy are then stored before the ball is stopped and hidden.
					if (aimtimer>0) {
						arrowline.GetComponent<MeshRenderer>().enabled = false;
						arrowlineend.GetComponent<MeshRenderer>().enabled = false;
						aimtimer = 0;
						ball.GetComponent<Rigidbody2D>().velocity = new Vector2(ball.GetComponent<Rigidbody2D>().velocity.x*20,ball.GetComponent<Rigidbody2D>().velocity.y*20);
					}
					rhinospecial.SetActive(true);
					rhinospecialsprite.GetComponent<tk2dSprite>().SetSprite("rhinoball4");
					rhinospecialsprite.transform.localScale = new Vector3(1,1,1);
					rhinospecial.GetComponent<CircleCollider2D>().radius = 75;
					rhinospecial.GetComponent<CircleCollider2D>().enabled = true;
					Physics2D.IgnoreCollision(ball.GetComponent<CircleCollider2D>(), rhinospecial.GetComponent<CircleCollider2D>());
					rhinospecial.transform.position = ball.transform.position;
					specialtimer = 141;
					rhinospecialvel = ball.GetComponent<Rigidbody2D>().velocity;
					rhinospecialenergy = energy;
					ball.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
					ball.GetComponent<MeshRenderer>().enabled = false;
					initscript.playsound("sfx_rhinoball-special-rise",true,false);
					break;

					case "sharkball":
					// The spawn count is 2 plus half the upgrades, rounded down: 3 upgrades give
					// 3.
					specialtimer = 300;
					sharkspecialspawntimer = 0;
					sharkspecialspawns = 2 + Mathf.FloorToInt(spabilityupgrades/2);
					spawnsharkspecial();
					initscript.playsound("sfx_sharkball-special-roar",true,false);
					break;

					case "dinoball4-":
					initscript.playsound("sfx_dinoball-special-roar",true,false);
					initscript.playsound("sfx_dinoball-special-shoots-out-fireballs",true,false);
					specialtimer = 240;	
					var fireballspeed = 200.0f;
					// The loop runs from dinospecialspawns down to 0 inclusive, so it activates
					// count+1 fireballs, and the dinospecials array must have that many entries.
					// With no upgrades the count is 2 and three fireballs are used.
					dinospecialspawns = 2 + Mathf.FloorToInt(spabilityupgrades/2);
					c = dinospecialspawns;
					while(c>=0) {
						dinospecials[c].SetActive(true);
						dinospecials[c].transform.position = ball.transform.position;
						dinospecials[c].transform.localScale = new Vector3(1,1,1);
						dinospecials[c].GetComponent<CircleCollider2D>().radius = 20;
						dinospecials[c].GetComponent<ScriptSpecial>().tmr = 1;
						c--;
					}
					// Only counts 2 through 7 have a velocity table, each setting every index from
					// 0 to the count. 2 gives up plus the two lower diagonals. 3 gives all four
					// diagonals, 4 adds up, 5 swaps up for left and right, 6 adds up back and 7
					// adds down. Diagonals use ±200 on both axes, so they travel about 283 per
					// second against 200 for straight ones.
					switch(dinospecialspawns) {
						case 2:
						dinospecials[2].GetComponent<ScriptSpecial>().vel = new Vector2(0,fireballspeed);
						dinospecials[1].GetComponent<ScriptSpecial>().vel = new Vector2(fireballspeed,-fireballspeed);
						dinospecials[0].GetComponent<ScriptSpecial>().vel = new Vector2(-fireballspeed,-fireballspeed);
						break;
						case 3:
						dinospecials[3].GetComponent<ScriptSpecial>().vel = new Vector2(fireballspeed,fireballspeed);
						dinospecials[2].GetComponent<ScriptSpecial>().vel = new Vector2(-fireballspeed,fireballspeed);
						dinospecials[1].GetComponent<ScriptSpecial>().vel = new Vector2(fireballspeed,-fireballspeed);
						dinospecials[0].GetComponent<ScriptSpecial>().vel = new Vector2(-fireballspeed,-fireballspeed);
						break;
						case 4:
						dinospecials[4].GetComponent<ScriptSpecial>().vel = new Vector2(0,fireballspeed);
						dinospecials[3].GetComponent<ScriptSpecial>().vel = new Vector2(fireballspeed,fireballspeed);
						dinospecials[2].GetComponent<ScriptSpecial>().vel = new Vector2(-fireballspeed,fireballspeed);
						dinospecials[1].GetComponent<ScriptSpecial>().vel = new Vector2(fireballspeed,-fireballspeed);
						dinospecials[0].GetComponent<ScriptSpecial>().vel = new Vector2(-fireballspeed,-fireballspeed);
						break;
						case 5:
						dinospecials[5].GetComponent<ScriptSpecial>().vel = new Vector2(fireballspeed,0);
						dinospecials[4].GetComponent<ScriptSpecial>().vel = new Vector2(-fireballspeed,0);
						dinospecials[3].GetComponent<ScriptSpecial>().vel = new Vector2(fireballspeed,fireballspeed);
						dinospecials[2].GetComponent<ScriptSpecial>().vel = new Vector2(-fireballspeed,fireballspeed);
						dinospecials[1].GetComponent<ScriptSpecial>().vel = new Vector2(fireballspeed,-fireballspeed);
						dinospecials[0].GetComponent<ScriptSpecial>().vel = new Vector2(-fireballspeed,-fireballspeed);
						break;
						case 6:
						dinospecials[6].GetComponent<ScriptSpecial>().vel = new Vector2(0,fireballspeed);
						dinospecials[5].GetComponent<ScriptSpecial>().vel = new Vector2(fireballspeed,0);
						dinospecials[4].GetComponent<ScriptSpecial>().vel = new Vector2(-fireballspeed,0);
						dinospecials[3].GetComponent<ScriptSpecial>().vel = new Vector2(fireballspeed,fireballspeed);
						dinospecials[2].GetComponent<ScriptSpecial>().vel = new Vector2(-fireballspeed,fireballspeed);
						dinospecials[1].GetComponent<ScriptSpecial>().vel = new Vector2(fireballspeed,-fireballspeed);
						dinospecials[0].GetComponent<ScriptSpecial>().vel = new Vector2(-fireballspeed,-fireballspeed);
						break;
						case 7:
						dinospecials[7].GetComponent<ScriptSpecial>().vel = new Vector2(0,-fireballspeed);
						dinospecials[6].GetComponent<ScriptSpecial>().vel = new Vector2(0,fireballspeed);
						dinospecials[5].GetComponent<ScriptSpecial>().vel = new Vector2(fireballspeed,0);
						dinospecials[4].GetComponent<ScriptSpecial>().vel = new Vector2(-fireballspeed,0);
						dinospecials[3].GetComponent<ScriptSpecial>().vel = new Vector2(fireballspeed,fireballspeed);
						dinospecials[2].GetComponent<ScriptSpecial>().vel = new Vector2(-fireballspeed,fireballspeed);
						dinospecials[1].GetComponent<ScriptSpecial>().vel = new Vector2(fireballspeed,-fireballspeed);
						dinospecials[0].GetComponent<ScriptSpecial>().vel = new Vector2(-fireballspeed,-fireballspeed);
						break;
					}
					break;
				}
			}
		}
		if (Input.GetKeyDown(ScriptInit.buttonchange)) {
			changeball("right");
		}
		if (Input.GetKeyDown(ScriptInit.buttonpause)) {
		}
		if (Input.GetKeyDown(KeyCode.Backspace)) {
		}
		// The fire key has three cases in order: start a flick when the ball is idle, start an aim
		// in flight, or else show the energy warning when energy is under a fifth of its maximum.
		if (Input.GetKeyDown(ScriptInit.buttonfire)&&clickdelay==0) {
			if (promptmode) {
				return;
			}
			if (!flickmode&&!ball.GetComponent<ScriptBall>().activated) {
				// This block runs once, on the first flick. It records the launch point, turns on
				// the ball collider, hides the start tiles, strips the shots-available line from
				// the victory label and its four shadows, and fills the percent label. Setting
				// firstactivation also ends start-position cycling.
				if (!firstactivation) {
					lastimpact = new Vector2(ball.transform.position.x,ball.transform.position.y);
					firstactivation = true;
					ball.GetComponent<CircleCollider2D>().enabled = true;
					foreach (tk2dClippedSprite starttile in starttiles) {
						starttile.gameObject.GetComponent<MeshRenderer>().enabled=false;
					}
					var s = GameObject.Find("/hudholder/victoryconditionholder/maintxt").GetComponent<TextMesh>().text.Replace("\nshots available:",string.Empty);
					GameObject.Find("/hudholder/victoryconditionholder/maintxt").GetComponent<TextMesh>().text=s;
					GameObject.Find("/hudholder/victoryconditionholder/shadowtxt (0)").GetComponent<TextMesh>().text=s;
					GameObject.Find("/hudholder/victoryconditionholder/shadowtxt (1)").GetComponent<TextMesh>().text=s;
					GameObject.Find("/hudholder/victoryconditionholder/shadowtxt (2)").GetComponent<TextMesh>().text=s;
					GameObject.Find("/hudholder/victoryconditionholder/shadowtxt (3)").GetComponent<TextMesh>().text=s;
					if (bossstate==0) {
						// The percent is padded with nine spaces, and boss stages get an empty
						// label.
						s = "         "+mindestruction+"%";
					}
					else {
						s = string.Empty;
					}
					GameObject.Find("/hudholder/victoryconditionpercentholder/maintxt").GetComponent<TextMesh>().text=s;
					GameObject.Find("/hudholder/victoryconditionpercentholder/shadowtxt (0)").GetComponent<TextMesh>().text=s;
					GameObject.Find("/hudholder/victoryconditionpercentholder/shadowtxt (1)").GetComponent<TextMesh>().text=s;
					GameObject.Find("/hudholder/victoryconditionpercentholder/shadowtxt (2)").GetComponent<TextMesh>().text=s;
					GameObject.Find("/hudholder/victoryconditionpercentholder/shadowtxt (3)").GetComponent<TextMesh>().text=s;
				}
				
				// The holders are hidden only when a shot was left before the decrement below.
				if (remainingshots>0) {
					victoryconditionholder.SetActive(false);
					victoryconditionpercentholder.SetActive(false);
				}
				buyball.SetActive(false);
				remainingshots--;
				// flickframe 0 makes flickani's next call run its launch frame. noturns blocks
				// aiming until the hand fades below 0.8 alpha.
				flickmode = true;
				removetxt = true;
				noturns = true;
				flickframe=0;
				aimtimer=0;
				Debug.Log("flickmode started");
			}
			else if (!noturns&&energy>0&&aimtimer==0) {
				// No aiming while a rhino special is running.
				if (!(ball.GetComponent<ScriptBall>().type=="rhinoball" && specialtimer>0)) {
					// lineani counts aimtimer down from 300. preaimmax keeps the larger axis speed
					// for the release, and drag is cleared so the slowed ball keeps drifting.
					aimtimer = 300;
					var v2 = ball.GetComponent<Rigidbody2D>().velocity;
					preaimvel = v2;
					ball.GetComponent<Rigidbody2D>().drag = 0;
					var ratio = 0.0f;
					// The velocity is scaled so the larger axis becomes ±30 and the other keeps
					// its ratio, with a nonzero small axis held at a magnitude of at least 1. For
					// example, (300,-100) becomes (30,-10), and a ball at rest gets (0,30).
					if (Mathf.Abs(v2.x)>Mathf.Abs(v2.y)) {
						preaimmax = Mathf.Abs(v2.x);
						ratio=Mathf.Abs(v2.y)/Mathf.Abs(v2.x);
						if (v2.x<0) {
							v2.x=-30;
						}
						else {
							v2.x=30;
						}
						if (v2.y<0) {
							v2.y=-30*ratio;
							if (v2.y>-1&&v2.y<0) {
								v2.y=-1;
							}
						}
						else {
							v2.y=30*ratio;
							if (v2.y<1&&v2.y>0) {
								v2.y=1;
							}
						}
					}
					else {
						preaimmax = Mathf.Abs(v2.y);
						// In this branch |x| is at most |y|, so y is zero only for a ball at rest.
						// The guard then gives ratio 0 and the result (0,30). The x branch needs
						// no guard because |x| > |y| means x is nonzero.
						ratio=v2.y==0?0:Mathf.Abs(v2.x)/Mathf.Abs(v2.y);
						if (v2.y<0) {
							v2.y=-30;
						}
						else {
							v2.y=30;
						}
						if (v2.x<0) {
							v2.x=-30*ratio;
							if (v2.x>-1&&v2.x<0) {
								v2.x=-1;
							}
						}
						else {
							v2.x=30*ratio;
							if (v2.x<1&&v2.x>0) {
								v2.x=1;
							}
						}
					}
					ball.GetComponent<Rigidbody2D>().velocity = v2;
					Debug.Log("vel set to "+ball.GetComponent<Rigidbody2D>().velocity);
				}
			}
			else if (!flickmode&&ball.GetComponent<ScriptBall>().activated&&energy<maxenergy*0.2f) {
				energytimer=100;
				energywarning.SetActive(true);
			}
		}
		if (Input.GetKeyUp(ScriptInit.buttonfire)) {
			if (aimtimer>0){
				// Setting 1 makes lineani's next decrement reach 0, so letting go of the key
				// releases the aim on the following step.
				aimtimer=1;
			}
		}
		if (Input.GetKeyDown(KeyCode.R)) {
		}
		if (Input.GetKeyDown (KeyCode.U)) {
		}
		// Comma and period step through start positions with wraparound, so from index 0 with 3
		// positions comma goes to 2. This works only before the first flick and when at least one
		// position exists. The camera offset of 640 and 360 is divided by the zoom factor, and the
		// background sprite is snapped to whole units.
		if (Input.GetKeyDown(KeyCode.Comma)) {
			if (startpositions.Count<1 || firstactivation) {
				return;
			}
			currentposition--;
			if (currentposition<0) {
				currentposition = startpositions.Count-1;
			}
			ball.transform.position=new Vector3(startpositions[currentposition].x,startpositions[currentposition].y,ball.transform.position.z);
			cam.transform.position = new Vector3(ball.transform.position.x-640/cam.ZoomFactor,ball.transform.position.y-360/cam.ZoomFactor,cam.transform.position.z);
			camsprite.transform.position = new Vector3(Mathf.RoundToInt(cam.transform.position.x)+bgoffsetx,Mathf.RoundToInt(cam.transform.position.y)+bgoffsety,0);
		}
		if (Input.GetKeyDown(KeyCode.Period)) {
			if (startpositions.Count<1 || firstactivation) {
				return;
			}
			currentposition++;
			if (currentposition>startpositions.Count-1) {
				currentposition = 0;
			}
			ball.transform.position=new Vector3(startpositions[currentposition].x,startpositions[currentposition].y,ball.transform.position.z);
			cam.transform.position = new Vector3(ball.transform.position.x-640/cam.ZoomFactor,ball.transform.position.y-360/cam.ZoomFactor,cam.transform.position.z);
			camsprite.transform.position = new Vector3(Mathf.RoundToInt(cam.transform.position.x)+bgoffsetx,Mathf.RoundToInt(cam.transform.position.y)+bgoffsety,0);
		}
		// Held keys pan 16 units per frame, only while the ball is idle and the summary is not
		// showing. Two keys combine into a diagonal, and opposite keys cancel.
		if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(ScriptInit.buttonup)) {
			if (!ball.GetComponent<ScriptBall>().activated && !summarymode) {
				cam.transform.position = new Vector3(cam.transform.position.x,cam.transform.position.y+16,cam.transform.position.z);
				camsprite.transform.position = new Vector3(Mathf.RoundToInt(cam.transform.position.x)+bgoffsetx,Mathf.RoundToInt(cam.transform.position.y)+bgoffsety,0);
			}
		}
		if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(ScriptInit.buttondown)) {
			if (!ball.GetComponent<ScriptBall>().activated && !summarymode) {
				cam.transform.position = new Vector3(cam.transform.position.x,cam.transform.position.y-16,cam.transform.position.z);
				camsprite.transform.position = new Vector3(Mathf.RoundToInt(cam.transform.position.x)+bgoffsetx,Mathf.RoundToInt(cam.transform.position.y)+bgoffsety,0);
			}
		}
		if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(ScriptInit.buttonleft)) {
			if (!ball.GetComponent<ScriptBall>().activated && !summarymode) {
				cam.transform.position = new Vector3(cam.transform.position.x-16,cam.transform.position.y,cam.transform.position.z);
				camsprite.transform.position = new Vector3(Mathf.RoundToInt(cam.transform.position.x)+bgoffsetx,Mathf.RoundToInt(cam.transform.position.y)+bgoffsety,0);
			}
		}
		if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(ScriptInit.buttonright)) {
			if (!ball.GetComponent<ScriptBall>().activated && !summarymode) {
				cam.transform.position = new Vector3(cam.transform.position.x+16,cam.transform.position.y,cam.transform.position.z);
				camsprite.transform.position = new Vector3(Mathf.RoundToInt(cam.transform.position.x)+bgoffsetx,Mathf.RoundToInt(cam.transform.position.y)+bgoffsety,0);
			}
		}
		if (Input.GetKeyDown (KeyCode.B)) {
		}
		if (Input.GetKeyDown (KeyCode.S)) {
		}
		if (Input.GetKeyDown (KeyCode.Equals)) {
		}
		if (Input.GetKeyDown (KeyCode.Minus)) {
		}
		if (Input.GetKeyDown (KeyCode.Z)) {
			foreach (ScriptCollider p2 in flipperpool) {
				if (p2.basepos.x<0) {
				}
			}
		}
		// With a prompt open and shots left, the flipper key closes both prompts and shows the
		// power meter instead of flipping. Otherwise setting frame to 1 starts every pooled
		// flipper.
		if (Input.GetKeyDown (ScriptInit.buttonflipper)) {
			if (promptmode&&remainingshots>0) {
				promptnormal.SetActive(false);
				promptunlock.SetActive(false);
				promptmode = false;
				powermeteractive(true);
				return;
			}
			if (summarymode) {
				return;
			}
			foreach (ScriptCollider p in flipperpool) {
				p.frame=1;
			}
		}
		if (Input.GetKeyDown (ScriptInit.buttonend)) {
			if (ball.GetComponent<ScriptBall>().activated) {
				// Zeroing energy is the only effect, and it applies only while the ball is
				// activated.
				energy = 0;
			}
		}
	}
	/// <summary>
	/// arrowframe cycles 0 to 26, and on even frames the sprite becomes "dot" plus half the frame,
	/// so dot0 through dot13.
	/// </summary>
	private void lineani() {
		if (!arrowline.GetComponent<MeshRenderer>().enabled) {
			arrowline.GetComponent<MeshRenderer>().enabled = true;
			arrowlineend.GetComponent<MeshRenderer>().enabled=true;
		}
		arrowframe++;
		if (arrowframe > 26) {
			arrowframe = 0;
		}
		if ((arrowframe%2)==0){
			arrowline.GetComponent<tk2dTiledSprite>().SetSprite("dot"+Mathf.RoundToInt(arrowframe/2));
		}
		// Energy at or below zero forces an immediate release. A release costs a tenth of
		// maxenergy, for example 100 of 1000. Its speed is the larger of maxspeed and preaimmax
		// plus 150, so maxspeed 500 and preaimmax 620 give 770, passed to ratiotopoint along with
		// the mouse and ball points.
		if (aimtimer>0) {
			aimtimer--;
			if (energy<=0) {
				aimtimer=0;
			}
			if (aimtimer==0) {
				energy-=((maxenergy)*0.1f);
				float releasespeed;
				if(maxspeed<preaimmax) {
					releasespeed=preaimmax+150;
				}
				else {
					releasespeed=maxspeed+150;
				}
				var mousepos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				ball.GetComponent<Rigidbody2D>().velocity = ratiotopoint(new Vector2(mousepos.x,mousepos.y),new Vector2(ball.transform.position.x,ball.transform.position.y),releasespeed);
				arrowline.GetComponent<MeshRenderer>().enabled = false;
				arrowlineend.GetComponent<MeshRenderer>().enabled=false;
				Debug.Log("released at "+ball.GetComponent<Rigidbody2D>().velocity);
				ball.GetComponent<ScriptBall>().limittoultramax();
			}
			else {
				// While aiming, the arrow sits on the ball at depth -9.2 and turns toward the
				// mouse's world point.
				arrowline.transform.position = new Vector3(ball.transform.position.x,ball.transform.position.y,-9.2f);
				arrowline.transform.eulerAngles = new Vector3(0,0,angleof(ball.transform.position,Camera.main.ScreenToWorldPoint(Input.mousePosition)));
			}
		}
	}
	/// <summary>
	/// Each call fades the hand's alpha by 0.01. Below 0.8 it clears noturns, and at zero it hides
	/// the hand, restores alpha 0.75 and ends flickmode. Starting from 0.75 that takes about 75
	/// calls, and aiming is allowed after the first.
	/// </summary>
	private void flickani() {
		flickframe++;
		switch (flickframe) {
			case 1:
			// Frame 1 is the launch. It resets the powerups, sets the multiplier to 3 and calls
			// changeball with an empty string.
			addedenergy = 0;
			powerupinstantkill = 0;
			powerupmultiplier = 0;
			multiplier = 3;
			powerupshadow = 0;
			powerupstats = 0;
			powerupspeed = 0;
			changeball(string.Empty);
			Debug.Log("shotpower: "+shotpower);
			// A shot power of 100 or more turns on the perfect-shot banner and recolours the shot
			// power text.
			if (shotpower>=100) {
				perfectshot.SetActive(true);
				perfectshotactive = true;
				perfectshot.transform.localPosition = new Vector3(624,-596,0.35f);
				perfectshottmr = 0;
				GameObject.Find("/hudholder/shotpowerholder/maintxt").GetComponent<TextMesh>().color = new Color(255,0,0,1);
				GameObject.Find("/hudholder/shotpowerholder/shadowtxt (0)").GetComponent<TextMesh>().color = new Color(0,0,0,1);
				GameObject.Find("/hudholder/shotpowerholder/shadowtxt (1)").GetComponent<TextMesh>().color = new Color(0,0,0,1);
				GameObject.Find("/hudholder/shotpowerholder/shadowtxt (2)").GetComponent<TextMesh>().color = new Color(0,0,0,1);
				GameObject.Find("/hudholder/shotpowerholder/shadowtxt (3)").GetComponent<TextMesh>().color = new Color(0,0,0,1);
				initscript.playsound("perfect-shot",true,false);
			}
			// Energy scales with shot power, so 80 power and maxenergy 1000 give 800.
			energy = maxenergy*(shotpower/100.0f);
			fxtov3(ball.transform.position,"flick",-0.0001f);
			var handsprite = handy.GetComponent<tk2dSprite>().GetCurrentSpriteDef().name;
			// Every "1" in the current sprite name is replaced with "2".
			handsprite=handsprite.Replace("1","2");
			handy.GetComponent<tk2dSprite>().SetSprite(handsprite);
			Vector3 mousepos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			var xdir = 1;
			var ydir = 1;
			// The larger axis toward the mouse gets the full launchspeed, and the other axis gets
			// launchspeed divided by the ratio. For example, with launchspeed 400 and a gap of
			// 200 by 100, the ratio is 2 and the velocity is (400,200), signs taken from the mouse.
			var launchspeed = maxspeed*(shotpower/100.0f);
			if (mousepos.x<ball.transform.position.x) {
				xdir=-1;
			}
			if (mousepos.y<ball.transform.position.y) {
				ydir=-1;
			}
			// When the gap is purely horizontal, the ratio divides by a zero y gap and becomes
			// infinite, so launchspeed/ratio gives 0 and the launch is straight sideways.
			if (Mathf.Abs(ball.transform.position.x-mousepos.x)>=Mathf.Abs(ball.transform.position.y-mousepos.y)) {
				var ratio = Mathf.Abs(ball.transform.position.x-mousepos.x)/Mathf.Abs(ball.transform.position.y-mousepos.y);
				ball.GetComponent<Rigidbody2D>().velocity = new Vector2(launchspeed*xdir,launchspeed/ratio*ydir);
			}
			else {
				var ratio = Mathf.Abs(ball.transform.position.y-mousepos.y)/Mathf.Abs(ball.transform.position.x-mousepos.x);
				ball.GetComponent<Rigidbody2D>().velocity = new Vector2(launchspeed/ratio*xdir,launchspeed*ydir);
			}
			// When shots is 1 before the increment below, the targets are checked, and an empty
			// targetreq ends round one.
			if (shots==1 && inroundone){
				checktargets();
				if (targetreq==string.Empty) {
					inroundone=false;
				}
			}
			shots++;
			startingratio = launchspeed;
			// buoyancyratio is recomputed from its own previous value: launchspeed 400 and a
			// previous 0.25 give 300.
			buoyancyratio = (startingratio * (1 - buoyancyratio));
			// Activating the ball and clearing the low-speed state and drag hand control to the
			// in-flight code, which checks the activated flag elsewhere in this class.
			ball.GetComponent<ScriptBall>().activated = true;
			ball.GetComponent<ScriptBall>().lowspeed = false;
			ball.GetComponent<ScriptBall>().lowspeedbounces = 0;
			ball.GetComponent<tk2dSprite>().color = Color.white;
			powermeter.SetActive(false);
			ball.GetComponent<Rigidbody2D>().drag = 0;
			break;
		}
		handy.GetComponent<tk2dSprite>().color = new Color(255,255,255,handy.GetComponent<tk2dSprite>().color.a-0.01f);
		if (handy.GetComponent<tk2dSprite>().color.a<0.8f) {
			noturns = false;
		}
		if (handy.GetComponent<tk2dSprite>().color.a<=0) {
			handy.GetComponent<MeshRenderer>().enabled=false;
			handy.GetComponent<tk2dSprite>().color = new Color(255,255,255,0.75f);
			flickmode = false;
		}
	}
	/// <summary>
	/// All eight background tiles get the same sprite, and currentbg records its name.
	/// </summary>
	void swapbg(string bgsprite) {
		bg0.SetSprite(bgsprite);
		bg1.SetSprite(bgsprite);
		bg2.SetSprite(bgsprite);
		bg3.SetSprite(bgsprite);
		bg4.SetSprite(bgsprite);
		bg5.SetSprite(bgsprite);
		bg6.SetSprite(bgsprite);
		bg7.SetSprite(bgsprite);
		currentbg=bgsprite;
	}
}
