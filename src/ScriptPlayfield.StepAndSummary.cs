/*
 * Runs the per-tick playfield loop, builds the end-of-round summary, and keeps the ball, camera
 * and HUD aligned to whole units. FixedUpdate advances the loading and intro animations, then,
 * until summary mode starts, it ticks cooldowns, checks destruction, moves the camera, reads the
 * ground tile under the ball and drives the special-ability timers. LateUpdate stops the ball in
 * summary mode, detects when a shot has come to rest, and drains energy by terrain. Both
 * FixedUpdate and LateUpdate can call setupsummary. It sets summarymode, which halts both loops,
 * grades the result, records it in ScriptInit.scoredata and saves.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public partial class ScriptPlayfield : MonoBehaviour {

	void FixedUpdate () {
		if(!fullyloaded){
			loadingani();
		}else{
			if(!txtover){ //stagename is moving onscreen
				stagenameani();
			}
			if(perfectshotactive){perfectshotani();}
			if(!summarymode){
				if(promptcooldown>0){promptcooldown--;}
				if(powerupcooldown>0){powerupcooldown--;}
				if(clickdelay>0){clickdelay--;}
				powerupnoteani();
				dollarbagani();
				// The two lists always hold the same number of samples, at most the 10 most recent
				// ticks, with the oldest at index 0.
				last10positions.Add(ball.transform.position);last10velocities.Add(ball.GetComponent<Rigidbody2D>().velocity);
				if(last10positions.Count>10){last10positions.RemoveAt(0);last10velocities.RemoveAt(0);}
				float xvel = ball.GetComponent<Rigidbody2D>().velocity.x,yvel = ball.GetComponent<Rigidbody2D>().velocity.y;
				if(totalobjects>0){
					// Integer percent of countable objects destroyed, for example 37 of 50 gives
					// 74.
					destruction = Mathf.RoundToInt((float)destroyedobjects/totalobjects*100);
					// A full clear ends the round at once only on a stage without a boss; a boss
					// stage ends when the boss is dead and has paid its reward.
					if(destruction>=100 && bossstate==0){
						energy = 0;
						ball.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
						remainingshots = 0;
						setupsummary();
					}
				}else{
					// With no countable objects the stage counts as 100% straight away; a boss
					// stage is still held open until the boss is dead and has paid.
					if(bossstate==0){
						// Unlike the full-clear branch, remainingshots is left as it is here.
						destruction = 100;
						energy = 0;
						ball.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
						setupsummary();
					}
				}
				uistring = "Score: "+score+"\nDestruction: "+destruction+"%\nHForce: "+xvel+"\nVForce: "+yvel+"\nAmerican Dollars: $"+dollars+"\nAttempts: "+shots+"\nTilename:"+currenttile;
				uistring+="\nspeed: "+maxspeed+"\npower: "+power+"\nstamina: "+stamina+"\nwaterdrag: "+waterdrag+"\nfriction: "+gravitydrag;
				uistring+="\nenergy: "+energy+"\npulldown:"+ball.GetComponent<Rigidbody2D>().drag;
				energymeterani();
				updatetexts();
				if(arrowmode){
					powermeterani();
				}
				if(powerupinstantkill>0){
					uistring+="\ninstantkills";
				}
				if(powerupmultiplier>0){
					uistring+="\nmultiplier: "+multiplier;
				}
				if(powerupstats>0){
					uistring+="\nbonus stats";
				}
				if(powerupshadow>0){
					uistring+="\nshadowmode";
				}
				// A piggy scaled above 1 shrinks by 0.01 per tick on x and y until it is back near
				// its normal size.
				if(piggy.transform.localScale.x>1){
					piggy.transform.localScale = new Vector3(piggy.transform.localScale.x-0.01f,piggy.transform.localScale.y-0.01f,1);
				}
				int newcampositionx = Mathf.RoundToInt(cam.transform.position.x),newcampositiony = Mathf.RoundToInt(cam.transform.position.y);
				// When the ball is fully at rest and no special is running, the camera is snapped
				// to the grid and the shot is marked inactive, so LateUpdate can treat it as
				// ended.
				if(ball.GetComponent<Rigidbody2D>().velocity.x==0 && ball.GetComponent<Rigidbody2D>().velocity.y==0 && specialtimer<=0){
						// At zoom 0.5, y is forced odd and x even, so y 100 becomes 99 and x 101
						// becomes 100. At zoom 0.25 the int division truncates before RoundToInt,
						// so 103 becomes 25*4 = 100.
						if(cam.ZoomFactor==0.5f){//Every 2x zoom, position should be divisible by 2, to keep pixelaccurate on the zoom levels.
							if(newcampositiony%2==0){
								newcampositiony--;
							}
							if(newcampositionx%2!=0){
								newcampositionx--;
							}
						}else if(cam.ZoomFactor==0.25f){
							newcampositionx = Mathf.RoundToInt(newcampositionx/4)*4;
							newcampositiony = Mathf.RoundToInt(newcampositiony/4)*4;
						}
						// The small negative offset keeps the camera just below each whole
						// coordinate.
						cam.transform.position = new Vector3(newcampositionx-0.001f,newcampositiony-0.001f,-10);
						
							ball.GetComponent<ScriptBall>().activated = false;
				}
				
							// Each axis below 1 unit per second is zeroed separately, so a slow
							// drift stops the ball, and the check above can then see it at rest on
							// a later tick.
							if(Mathf.Abs(ball.GetComponent<Rigidbody2D>().velocity.x)<1){
								ball.GetComponent<Rigidbody2D>().velocity = new Vector2(0,ball.GetComponent<Rigidbody2D>().velocity.y);
							}
							if(Mathf.Abs(ball.GetComponent<Rigidbody2D>().velocity.y)<1){
								ball.GetComponent<Rigidbody2D>().velocity = new Vector2(ball.GetComponent<Rigidbody2D>().velocity.x,0);
							}
				if(ball.GetComponent<ScriptBall>().activated){
					// Aiming is cancelled only once the launched ball is no longer flagged
					// lowspeed.
					if(arrowmode && !ball.GetComponent<ScriptBall>().lowspeed){
						arrowmode = false;
						arrowline.GetComponent<MeshRenderer>().enabled = false;
						arrowlineend.GetComponent<MeshRenderer>().enabled = false;
					}
					ballparticles.transform.position = new Vector2(ball.transform.position.x,ball.transform.position.y-25);
					// The camera origin is the followed point minus 640 and 360 divided by the
					// zoom factor. At zoom 0.5 the offset is 1280 by 720.
					newcampositionx = Mathf.RoundToInt(ball.transform.position.x - (640/cam.ZoomFactor));
					newcampositiony = Mathf.RoundToInt(ball.transform.position.y - (360/cam.ZoomFactor));
					// During boss state 2 the camera follows the boss position instead of the
					// ball.
					if(bossstate==2){
						newcampositionx = Mathf.RoundToInt(GameObject.Find("/ScriptHolder").GetComponent<ScriptBoss>().bosspos.x - (640/cam.ZoomFactor));
						newcampositiony = Mathf.RoundToInt(GameObject.Find("/ScriptHolder").GetComponent<ScriptBoss>().bosspos.y - (360/cam.ZoomFactor));
					}
					if(cam.ZoomFactor==0.5f){//Every 2x zoom, position should be divisible by 2, to keep pixelaccurate on the zoom levels.
							if(newcampositiony%2==0){
								newcampositiony--;
							}
							if(newcampositionx%2!=0){
								newcampositionx--;
							}
						}else if(cam.ZoomFactor==0.25f){
							newcampositionx = Mathf.RoundToInt(newcampositionx/4)*4;
							newcampositiony = Mathf.RoundToInt(newcampositiony/4)*4;
						}
					cam.transform.position = new Vector3(newcampositionx-0.001f,newcampositiony-0.001f,-10);
				}else if(ball.GetComponent<Rigidbody2D>().velocity!=Vector2.zero){
					ball.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
				}
				
				// x is rounded to the nearest multiple of 8 and y floored to a multiple of 4. A
				// point is kept only when exactly one of x%16 and y%8 is zero. Otherwise it moves
				// one step toward the nearer neighbour, using half the x offset against the y
				// offset. Ball at (98,50) gives (96,48), both zero, raddistxf = -0.25, raddistyf =
				// 12-13.5 = -1.5, so y becomes 52, then 36 after the -16 below.
				Vector2 pixelpos = new Vector2(Mathf.RoundToInt(ball.transform.position.x/8)*8,Mathf.FloorToInt(ball.transform.position.y/4)*4);
				if((pixelpos.x%16==0 && pixelpos.y%8==0) || (pixelpos.x%16!=0 && pixelpos.y%8!=0)){
					float raddistxf = (((pixelpos.x/8)-(ball.transform.position.x/8)));
					float raddistyf = (((pixelpos.y/4)-((ball.transform.position.y+4)/4)));
					if(Mathf.Abs(raddistxf/2)<Mathf.Abs(raddistyf)){
						if(raddistyf<0){
							pixelpos.y+=4;
						}else{
							pixelpos.y-=4;
						}
					}else{
						if(raddistxf>0){
							pixelpos.x-=8;
						}else{
							pixelpos.x+=8;
						}
					}
					
				}
				
				pixelpos.y-=16;
				// findtileat returns a batcher index in x and a sprite index within that batcher
				// in y.
				Vector2 xyr = findtileat(pixelpos);
				string spritename = "";
				
				spritename = batchers[Mathf.RoundToInt(xyr.x)].batchedSprites[Mathf.RoundToInt(xyr.y)].GetSpriteDefinition().name;
				ballparticles.enableEmission = false;
				// Only the water names turn particle emission on. The other ground types only
				// recolour particles that stay disabled.
				if(spritename.IndexOf("grass")>=0){
					ballparticles.startColor = Color.green;
				}else if(spritename.IndexOf("darkwater")>=0){
					ballparticles.enableEmission = true;
					ballparticles.startColor = Color.white;
				}else if(spritename.IndexOf("water")>=0){
					ballparticles.enableEmission = true;
					ballparticles.startColor = Color.white;
				}else if(spritename.IndexOf("asphalt")>=0){
					ballparticles.startColor = Color.black;
				}else if(spritename.IndexOf("soil")>=0){
					ballparticles.startColor = new Color32(81,40,0,255);
				}else if(spritename.IndexOf("sand")>=0){
					ballparticles.startColor = Color.yellow;
				}
				// The test needs "water" after the first character of the name. A splash starts
				// only on a step from a non-water or edge tile onto a non-edge water tile.
				// currenttile still holds the previous tick's tile here.
				if(spritename.IndexOf("water")>0){
						if(currenttile.IndexOf("water")<0 || currenttile.IndexOf("edge")>0){
							if(spritename.IndexOf("edge")<0){
								balloverlay.GetComponent<tk2dSprite>().SetSprite("shallowsplash1");
								balloverlay.GetComponent<tk2dSprite>().color = Color.white;
								watermode = true;
								balloverlay.GetComponent<MeshRenderer>().enabled = true;
								// Restarts the splash animation that LateUpdate advances while
								// watermode is set.
								overlayframe = 1;overlaysubframe = 0;
							}
						}
				}
				currenttile = spritename;		

					// On a puke background, the frames cycle 1 to 7, one step every 4 ticks. The
					// offsets scroll diagonally, and each wraps within a band of 260*zoomlevel.
					if(currentbg.IndexOf("puke")>0){
						bgsubframe++;
						if(bgsubframe>3){
							bgframe++;
							if(bgframe>7){bgframe = 1;}
							swapbg("tile_puke"+bgframe);
							bgsubframe = 0;
						}
						bgoffsetx++;
						bgoffsety--;
						if(bgoffsetx>0){bgoffsetx = Mathf.RoundToInt(-260*zoomlevel);}
						if(bgoffsety<Mathf.RoundToInt(-260*zoomlevel)){bgoffsety = 0;}
					}

					// Uses whichever camera origin was computed this tick. If the ball neither
					// rested nor was activated, that is the rounded current camera position.
					camsprite.transform.position = new Vector3(newcampositionx+bgoffsetx,newcampositiony+bgoffsety,0);
					if(flickmode){
						flickani();
					}
					if(arrowmode || aimtimer>0){
						lineani();
					}
					
					fxanimate();

		// Until the first activation, the start tiles cycle frames 1 to 11 at one per tick. Frame
		// 1 uses the unnumbered sprite name.
		if(!firstactivation){
			tileframe++;
			if(tileframe>11){tileframe = 1;}
			if(tileframe == 1){
				foreach(tk2dClippedSprite ta in starttiles){
					ta.SetSprite("8x8_starttile");
				}
			}else{
				foreach(tk2dClippedSprite ta in starttiles){
					ta.SetSprite("8x8_starttile"+tileframe);
				}
			}
		}

					//Special animation
					if(specialtimer>0){
						specialtimer--;
						// The tick the timer reaches zero is spent on cleanup for the ball type,
						// not on animation.
						if(specialtimer<=0){
							switch(ball.GetComponent<ScriptBall>().type){
								case "cheetah":
									cheetahspecial.SetActive(false);
								break;
								case "rhinoball":
									rhinospecial.SetActive(false);
									ball.GetComponent<MeshRenderer>().enabled = true;
								break;
							}
						}else{
							switch(ball.GetComponent<ScriptBall>().type){
								case "cheetah":
									// Random.Range with ints excludes the upper bound, so this
									// picks a slash slot from 0 to 7.
									int randomslash = UnityEngine.Random.Range(0,8);
									int csid = 1;
									if(randomslash>7){randomslash = 7;}
									for(int i=0;i<8;i++){
										if(cheetahslashes[i].GetComponent<MeshRenderer>().enabled){
											// The character at index 15 is the one right after
											// "slashball_slash", the current frame digit. A slash
											// past frame 8 is hidden and its slot becomes free for
											// reuse.
											csid = int.Parse(cheetahslashes[i].GetComponent<tk2dSprite>().GetCurrentSpriteDef().name.Substring(15,1));
											csid++;
											if(csid>8){
												cheetahslashes[i].GetComponent<MeshRenderer>().enabled = false;
											}else{
												cheetahslashes[i].GetComponent<tk2dSprite>().SetSprite("slashball_slash"+csid);
											}
										}
									}
									if(!cheetahslashes[randomslash].GetComponent<MeshRenderer>().enabled){
										cheetahslashes[randomslash].GetComponent<tk2dSprite>().SetSprite("slashball_slash1");
										cheetahslashes[randomslash].GetComponent<MeshRenderer>().enabled = true;
									}
									// The radius grows toward 70+10 per upgrade in steps of that
									// target divided by 70, so it takes about 70 ticks at any
									// upgrade level. With 2 upgrades the target is 90 and the step
									// about 1.29. The sprite scale is radius*0.016, so a radius of
									// 70 gives 1.12.
									if(cheetahspecial.GetComponent<CircleCollider2D>().radius<(70+(spabilityupgrades*10))){
										cheetahspecial.GetComponent<CircleCollider2D>().radius+=((70+(spabilityupgrades*10))/70.0f);
										float cssc = (cheetahspecial.GetComponent<CircleCollider2D>().radius*0.016f);
										cheetahspecialsprite.transform.localScale = new Vector3(cssc,cssc,1f);
									}else{
										// Once the full radius is reached, setting 1 makes the
										// next tick end the special.
										specialtimer = 1;
									}
									cheetahspecial.transform.position = ball.transform.position;
								break;
								case "rhinoball":
									// Energy is pinned to the stored value for the whole rhino
									// special.
									energy = rhinospecialenergy;
									if(specialtimer<140){
										rhinospecial.GetComponent<CircleCollider2D>().enabled = false;
									}
									// The timer counts down, and the sprite moves by phase. Above
									// 101 it rises 5 per tick, 82 to 101 it rises 1, 62 to 81 it
									// drops 1, and 22 to 61 it drops 5. The collider is off from
									// 139 down until tick 22.
									if(specialtimer>101){
										rhinospecial.transform.position = new Vector3(rhinospecial.transform.position.x,rhinospecial.transform.position.y+5.0f,rhinospecial.transform.position.z);
									}else if(specialtimer>81){
										rhinospecial.transform.position = new Vector3(rhinospecial.transform.position.x,rhinospecial.transform.position.y+1.0f,rhinospecial.transform.position.z);
									}else if(specialtimer>61){
										rhinospecial.transform.position = new Vector3(rhinospecial.transform.position.x,rhinospecial.transform.position.y-1.0f,rhinospecial.transform.position.z);
									}else if(specialtimer>21){
										rhinospecial.transform.position = new Vector3(rhinospecial.transform.position.x,rhinospecial.transform.position.y-5.0f,rhinospecial.transform.position.z);
									}
										if(specialtimer>22){
											ball.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
										}
										// At tick 22 the ball reappears and the explosion collider
										// turns on with radius 150+15 per upgrade. The stored
										// launch velocity is doubled in place and applied. After
										// that the wave sprite advances every 3 ticks, down to
										// tick 4.
										if(specialtimer==22){
												rhinospecialsprite.transform.localScale = new Vector3(1f+(0.1f*ScriptInit.spabilityups),1f+(0.1f*ScriptInit.spabilityups),1f);
											rhinospecialsprite.GetComponent<tk2dSprite>().SetSprite("rhinowave1");
											ball.GetComponent<MeshRenderer>().enabled = true;
											initscript.playsound("sfx_rhinoball-special-explode",true,false);
											rhinospecial.GetComponent<CircleCollider2D>().radius = (150+spabilityupgrades*15);
											rhinospecial.GetComponent<CircleCollider2D>().enabled = true;
											rhinospecialvel.x*=2;rhinospecialvel.y*=2;
											ball.GetComponent<Rigidbody2D>().velocity = rhinospecialvel;
											ball.GetComponent<ScriptBall>().lowspeed = false;
										}else if(specialtimer==19){
											rhinospecialsprite.GetComponent<tk2dSprite>().SetSprite("rhinowave2");
										}else if(specialtimer==16){
											rhinospecialsprite.GetComponent<tk2dSprite>().SetSprite("rhinowave3");
										}else if(specialtimer==13){
											rhinospecialsprite.GetComponent<tk2dSprite>().SetSprite("rhinowave4");
										}else if(specialtimer==10){
											rhinospecialsprite.GetComponent<tk2dSprite>().SetSprite("rhinowave5");
										}else if(specialtimer==7){
											rhinospecialsprite.GetComponent<tk2dSprite>().SetSprite("rhinowave6");
										}else if(specialtimer==4){
											rhinospecialsprite.GetComponent<tk2dSprite>().SetSprite("rhinowave7");
										}
		
								break;
								case "sharkball":
									sharkspecialspawntimer++;
									if(specialtimer<=0){specialtimer = 1;}
									// While sharkspecialspawns is not negative, spawnsharkspecial
									// runs once every 7 ticks, and the spawn counter resets each
									// time.
									if(sharkspecialspawntimer>=7 && sharkspecialspawns>=0){
										spawnsharkspecial();
										sharkspecialspawntimer = 0;
									}else if(sharkspecialspawns<0 && sharkspecialspawntimer==300){
										//Disable special
										specialtimer = 0;
									}else if(sharkspecialspawns<0 && sharkspecialspawntimer==900){
										//Finally turn them off
										for(int i=0;i<sharkspecials.Count;i++){
											// Each shark special has its timer reset before being
											// deactivated.
											sharkspecials[i].GetComponent<ScriptSpecial>().tmr = 0;
											sharkspecials[i].SetActive(false);
										}
										specialtimer = 0;
									}
									
								break;
							}
						}
					}
					// dollarimmunity and energytimer count down only outside summary mode, and the
					// energy warning hides when energytimer runs out.
					if(dollarimmunity>0){dollarimmunity--;}
					if(energytimer>0){
						energytimer--;
						if(energytimer<=0){energywarning.SetActive(false);}
					}
			}
		}
	}

	/// <summary>
	/// Must run once per round. The summarymode flag it sets stops FixedUpdate's round logic, and
	/// LateUpdate then only holds the ball still.
	/// </summary>
	void setupsummary(){
		summarymode = true;
		summaryholder.SetActive(true);
		energywarning.SetActive(false);
		// Elapsed milliseconds since starttick. The figure is added to the running totals before
		// any formatting.
		int ticks = System.Environment.TickCount-starttick;
		ScriptInit.totaltime+=ticks;ScriptInit.totalkills+=smooshed;

		System.TimeSpan span = TimeSpan.FromMilliseconds(ticks);
        int seconds = span.Seconds;
        int minutes = (int)span.TotalMinutes;
        // At 100 minutes or more the time shows as 99:99. For example, 125000 ms shows as 2:05.
        if (minutes > 99) { minutes = 99; seconds = 99; }

		string timere = minutes+":"+seconds;
		if(seconds<10){
			timere = minutes+":0"+seconds;
		}
		string smash = smooshed+"";
		string dollar = (dollars-startingdollars)+"";
		// Stage 0 always reports 0 dollars earned, and money is not written back to ScriptInit for
		// it (see below).
		if(ScriptInit.stage==0){dollar="0";}
		string build = buildings+"";
		string nature = natures+"";
		string destr = destruction+"%";
		int medalnum = 0;
		summarytxt.GetComponent<TextMesh>().text = ""+timere+"\n$"+dollar+"\n"+build+"\n"+smash+"\n"+nature+"\n"+destr;
		// The failure check comes first, so a mindestruction above 65 overrides the
		// bronze-to-platinum bands. Otherwise 0-64 earns bronze, 65-79 silver, 80-89 gold, 90-99
		// platinum and 100 platinum100.
		if(destruction<mindestruction){
			summarymedal.GetComponent<tk2dSprite>().SetSprite("stagefailed");
		}else if(destruction<65){
			summarymedal.GetComponent<tk2dSprite>().SetSprite("medal_bronze");
			medalnum = 1;
		}else if(destruction<80){
			summarymedal.GetComponent<tk2dSprite>().SetSprite("medal_silver");
			medalnum = 2;
		}else if(destruction<90){
			summarymedal.GetComponent<tk2dSprite>().SetSprite("medal_gold");
			medalnum = 3;
		}else if(destruction<=99){
			summarymedal.GetComponent<tk2dSprite>().SetSprite("medal_platinum");
			medalnum = 4;
		}else{
			summarymedal.GetComponent<tk2dSprite>().SetSprite("medal_platinum100");
			medalnum = 5;
		}
		// Boss state 1 always fails the stage. Boss state 2 lifts a failed grade to at least
		// bronze.
		if(bossstate==1){
			medalnum = 0;
			summarymedal.GetComponent<tk2dSprite>().SetSprite("stagefailed");
		}else if(bossstate == 2 && medalnum<1){
			summarymedal.GetComponent<tk2dSprite>().SetSprite("medal_bronze");
			medalnum = 1;
		}
		// Only results below a 100% medal face the target checks, so a full clear cannot fail on
		// targets. checktargets is skipped in round one, but the targetreq check below still
		// applies.
		if(medalnum<5){
			if(!inroundone){checktargets();}
			if(targetreq!=string.Empty){
				medalnum = 0;
				summarymedal.GetComponent<tk2dSprite>().SetSprite("stagefailed");
			}
			if(droptargetreq && !alldroptargetsdown){
				medalnum = 0;
				summarymedal.GetComponent<tk2dSprite>().SetSprite("stagefailed");
			}else{
				// Clearing droptargetreq keeps "hit all drop targets" out of the failure text when
				// that requirement is met.
				droptargetreq = false;
			}
		}
		string failtxt = string.Empty;
		if(medalnum==0){
			if(mindestruction>destruction){failtxt+="below min destruction\n";}
			if(targetreq!=string.Empty){failtxt+=targetreq+"\n";}
			if(droptargetreq){failtxt+="hit all drop targets\n";}
			// A boss failure replaces every other reason with one message.
			if(bossstate==1){
				failtxt="defeat the boss";
			}
			victoryconditionholder.SetActive(true);
			// The same text goes to the main label and four shadow copies, and only the main label
			// is coloured red.
			GameObject.Find("/hudholder/victoryconditionholder/maintxt").GetComponent<TextMesh>().text = failtxt;
			GameObject.Find("/hudholder/victoryconditionholder/shadowtxt (0)").GetComponent<TextMesh>().text = failtxt;
			GameObject.Find("/hudholder/victoryconditionholder/shadowtxt (1)").GetComponent<TextMesh>().text = failtxt;
			GameObject.Find("/hudholder/victoryconditionholder/shadowtxt (2)").GetComponent<TextMesh>().text = failtxt;
			GameObject.Find("/hudholder/victoryconditionholder/shadowtxt (3)").GetComponent<TextMesh>().text = failtxt;
			GameObject.Find("/hudholder/victoryconditionholder/maintxt").GetComponent<TextMesh>().color = Color.red;
		}
		if(ScriptInit.stage>0){ScriptInit.money = dollars;ScriptInit.specialmeter = specialmeter;}
		
		if(ScriptInit.stage>0){
			// The record for a stage sits at index stage-1.
			ScriptInit.stagedata sd = ScriptInit.scoredata[ScriptInit.stage-1];
			// A negative tickcount means no time is recorded yet. The time is also overwritten
			// whenever destruction or score improves, even if this run was slower.
			if(sd.tickcount<0 || ticks<sd.tickcount){
				sd.tickcount = ticks;sd.time = timere;
			}
			if(destruction>sd.destruction){
				sd.destruction = Mathf.RoundToInt(destruction);
				sd.tickcount = ticks;sd.time = timere;
			}
			if(score>sd.score){
				sd.score = score;
				sd.tickcount = ticks;sd.time = timere;
			}
			// A stored medal is only ever raised, never lowered.
			if(medalnum>sd.medalnum){
				sd.medalnum = medalnum;
				switch(medalnum){
					case 1:
						sd.medal = "stageselect_newmedal_bronze";
					break;
					case 2:
						sd.medal = "stageselect_newmedal_silver";
					break;
					case 3:
						sd.medal = "stageselect_newmedal_gold";
					break;
					case 4:
						sd.medal = "stageselect_newmedal_plat";
					break;
					case 5:
						sd.medal = "stageselect_newmedal_100";
					break;
				}
			}
			sd.completed = true;
			//Unlock next stage...
			if(sd.medalnum>0){
				// The entry at index stage belongs to the next stage. It unlocks once any medal is
				// held.
				ScriptInit.scoredata[ScriptInit.stage].locked = false;
			}
		}
		hudholder.transform.position = new Vector3(Mathf.RoundToInt(cam.transform.position.x),Mathf.RoundToInt(cam.transform.position.y),cam.transform.position.z+1);
		shadowball.SetActive(false);
		summarymode = true;
		// Runs after every scoredata update above, so the save includes this round.
		initscript.savedata();
		// The ball unlock at stages 18, 30 and 49 happens once per flag. The unlock prompt hides
		// the summary panel and sets promptmode.
		if(bossstate==2){
			if(ScriptInit.stage == 18 && ! ScriptInit.rhinounlocked){
				promptunlock.SetActive(true);promptunlock.GetComponent<ScriptPrompt>().setupunlock("ball","rhino");
				promptmode = true;
				summaryholder.SetActive(false);
				ScriptInit.rhinounlocked = true;
			}else if(ScriptInit.stage == 30 && ! ScriptInit.dinounlocked){
				promptunlock.SetActive(true);promptunlock.GetComponent<ScriptPrompt>().setupunlock("ball","dino");
				promptmode = true;
				summaryholder.SetActive(false);
				ScriptInit.dinounlocked = true;
			}else if(ScriptInit.stage == 49 && ! ScriptInit.sharkunlocked){
				promptunlock.SetActive(true);promptunlock.GetComponent<ScriptPrompt>().setupunlock("ball","shark");
				promptmode = true;
				summaryholder.SetActive(false);
				ScriptInit.sharkunlocked = true;
			}
			if(ScriptInit.stage == 49){
				initscript.killedfinalboss = true;
			}
		}
	}

	void LateUpdate () {
		if(fullyloaded){
			if(summarymode){
				// In summary mode the ball is held still every frame, and nothing else runs.
				ball.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			}else{
				if(ball.GetComponent<ScriptBall>().type == "cheetah" && specialtimer>0){
				cheetahspecial.transform.position = ball.transform.position;
			}

				// A shot counts as finished when the ball is not activated, no special is running
				// and its velocity is exactly zero.
				if(!ball.GetComponent<ScriptBall>().activated && specialtimer<=0 && ball.GetComponent<Rigidbody2D>().velocity==Vector2.zero){
									handposition();
					if(!arrowmode  && !promptmode ){
						// Colour alpha 0 makes the flash invisible, whatever the RGB values are.
						pmeterflash.GetComponent<tk2dSprite>().color = new Color(255,255,255,0);
						if(remainingshots <= 0){
							//setup summary screen
							setupsummary();
						}else{
							powermeteractive(false);
							victoryconditionholder.SetActive(true);victoryconditionpercentholder.SetActive(true);
							if(ScriptInit.stage>0){ScriptInit.money = dollars;}
							// The buy option shows only when money, after this sync, covers
							// initscript.ballcost.
							if(ScriptInit.money>=initscript.ballcost){
								buyball.SetActive(true);
							}
						}
					}else if(!arrowmode){
						if(remainingshots <= 0){
							//setup summary screen
							setupsummary();
						}
					}
				}

				
				int heightoffset = 2, framespeed = 5;

				if(watermode){
					// On leaving water, the overlay switches back to a half-transparent shadow 40
					// units under the ball.
					if(currenttile.IndexOf("water")<0){
						balloverlay.GetComponent<tk2dSprite>().SetSprite("ballshadow");
						balloverlay.transform.position = new Vector3(ball.transform.position.x,ball.transform.position.y-40,ball.transform.position.z+0.001f);
						balloverlay.GetComponent<tk2dSprite>().color = new Color(255,255,255,0.5f);
						watermode = false;
					}else if(currenttile.IndexOf("edge")<0){
						balloverlay.transform.position = new Vector3(ball.transform.position.x,ball.transform.position.y-overlaysub,ball.transform.position.z-0.001f);
						overlaysubframe++;
						// Every other subframe, a splash effect spawns if either velocity axis is
						// above 99.
						if(overlaysubframe%2==0){
							if(Mathf.Abs(ball.GetComponent<Rigidbody2D>().velocity.x)>99 || Mathf.Abs(ball.GetComponent<Rigidbody2D>().velocity.y)>99){
								fxtov3(ball.transform.position,"vsplash",0.101f);
							}
						}
						// A moving ball cycles frames 1 to 5, advancing every 3 subframes. A ball
						// at rest advances every 9 subframes, and the frame 2 to 5 jump makes it
						// alternate between frames 1 and 5.
						if(!ball.GetComponent<ScriptBall>().activated){heightoffset = 8;framespeed = 2;}
						if(overlaysubframe>heightoffset){
							overlayframe++;overlaysubframe = 0;
							if(overlayframe>framespeed){
								overlayframe = 1;
							}
							
							if(!ball.GetComponent<ScriptBall>().activated && overlayframe==2){overlayframe = 5;}
							balloverlay.GetComponent<tk2dSprite>().SetSprite("shallowsplash"+overlayframe);
						}
					}
				}else{
					balloverlay.transform.position = new Vector3(ball.transform.position.x,ball.transform.position.y-40,ball.transform.position.z+0.001f);
				}

				if(ball.GetComponent<ScriptBall>().activated){
					// In water and not aiming, energy drops by waterdrag each frame. maxspeed
					// falls 2 at a time while above buoyancymaxreduction, and startingratio falls
					// 4 at a time while above buoyancyratio. An extra 2*waterdrag is taken only
					// when startingratio has reached buoyancyratio and maxspeed is below both
					// buoyancymaxreduction and 250.
					if(watermode && aimtimer<=0){
						energy-=waterdrag;
						if(maxspeed>buoyancymaxreduction){maxspeed-=2;}
						if(startingratio>buoyancyratio){startingratio-=4;}
						if(startingratio<=buoyancyratio && maxspeed<buoyancymaxreduction && maxspeed<250){energy-=waterdrag*2;}
					}else{
							// Out of water, or while aiming, the drain is gravitydrag instead.
							energy-=gravitydrag;
					}
				}

				// The ball and HUD are snapped to whole units after physics and Update have run
				// this frame. The HUD sits at the camera's depth here.
				ball.transform.position = new Vector3(Mathf.RoundToInt(ball.transform.position.x),Mathf.RoundToInt(ball.transform.position.y),ball.transform.position.z);
				hudholder.transform.position = new Vector3(Mathf.RoundToInt(cam.transform.position.x),Mathf.RoundToInt(cam.transform.position.y),cam.transform.position.z);
			}
		}
	}

			/// <summary>
			/// Same snap as LateUpdate's HUD line, but one unit further along z, matching the
			/// position set in setupsummary.
			/// </summary>
			public void centerhud(){
					hudholder.transform.position = new Vector3(Mathf.RoundToInt(cam.transform.position.x),Mathf.RoundToInt(cam.transform.position.y),cam.transform.position.z+1);
			}

	public void respeed(){
	}
}
