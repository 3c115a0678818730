/*
 * Plays an intro story as five panels, each a scene-root object whose child sprites are animated
 * by hand. Start looks up every panel and child by scene path and hides panels 2 to 5, so panel 1
 * shows first. newpanel hides all panels, swaps the caption sprite and shows the requested panel,
 * or leaves the scene once past panel 5. The public field panel that newpanel sets chooses which
 * branch of FixedUpdate animates, and per-panel counters and direction flags carry the motion from
 * one fixed step to the next.
 */
using UnityEngine;

public class ScriptStory : MonoBehaviour {
	
	/// <summary>
	/// Current panel, 1 to 5 while the story shows; FixedUpdate switches on it and newpanel(0)
	/// advances from it.
	/// </summary>
	public int panel = 1;
	private GameObject storytext;
	
	private GameObject panel1;
	private GameObject panel1god;
	private GameObject panel1tv;
	/// <summary>
	/// Direction of the tv's vertical bob in panel 1: true while rising.
	/// </summary>
	private bool panel1tvinc = false;
	
	private GameObject panel2;
	private GameObject panel2bars;
	private GameObject panel2godglow;
	private int tmrpanel2 = 0;
	
	private ScriptInit initscript;
	
	private GameObject panel3;
	private GameObject panel3boat;
	private GameObject panel3lightning;
	private GameObject panel3water;
	private GameObject panel3shark;
	/// <summary>
	/// While true, the shark frame number wrapping past 4 is swallowed once instead of drawn.
	/// </summary>
	private bool panel3sharkskip = true;
	private int tmrp3shark = 0;
	private int tmrp3lightning = 0;
	private int tmrp3water = 0;
	
	private GameObject panel4;
	private GameObject panel4bottomhand;
	private GameObject panel4shark;
	private GameObject panel4tophand;
	private GameObject panel4shine;
	private int tmrp4hand = 0;
	
	private GameObject panel5;
	private GameObject panel5mushroom;
	private GameObject panel5smoke;
	private GameObject panel5shark;
	private GameObject panel5buildings1;
	private GameObject panel5buildings2;
	private GameObject panel5buildings3;
	private GameObject panel5hand;
	private GameObject panel5lines;
	/// <summary>
	/// Step index, 0 to 3, of panel 5's shark wiggle cycle.
	/// </summary>
	private int p5wiggle = 0;
	private int tmrp5mushroom = 0;
	private int tmrp5smoke = 0;
	private int tmrp5building = 0;
	private int tmrp5lines = 0;
	
	
	// Use this for initialization
	void Start () {
		
		storytext = GameObject.Find("/storysprite");
		
		panel1 = GameObject.Find("/panel1");
		panel1god = GameObject.Find("/panel1/god");
		panel1tv = GameObject.Find("/panel1/tv");
		
		panel2 = GameObject.Find("/panel2");
		panel2godglow = GameObject.Find("/panel2/godglow");
		panel2bars = GameObject.Find("/panel2/bars");
		// Each panel's children are found before the panel is deactivated, because GameObject.Find
		// does not return inactive objects.
		panel2.SetActive(false);
		
		panel3 = GameObject.Find("/panel3");
		panel3boat = GameObject.Find("/panel3/boat2");
		panel3lightning = GameObject.Find("/panel3/lightning");
		panel3water = GameObject.Find("/panel3/water");
		panel3shark = GameObject.Find("/panel3/shark");
		panel3.SetActive(false);
		
		panel4 = GameObject.Find("/panel4");
		panel4bottomhand = GameObject.Find("/panel4/bottomhand");
		panel4shark = GameObject.Find("/panel4/shark");
		panel4tophand = GameObject.Find("/panel4/tophand");
		panel4shine = GameObject.Find("/panel4/shine");
		panel4.SetActive(false);
		
		panel5 = GameObject.Find("/panel5");
		panel5mushroom = GameObject.Find("/panel5/mushroom");
		panel5smoke = GameObject.Find("/panel5/smoke");
		panel5shark = GameObject.Find("/panel5/shark");
		panel5buildings1 = GameObject.Find("/panel5/buildings1");
		panel5buildings2 = GameObject.Find("/panel5/buildings2");
		panel5buildings3 = GameObject.Find("/panel5/buildings3");
		panel5hand = GameObject.Find("/panel5/hand");
		panel5lines = GameObject.Find("/panel5/lines");
		panel5.SetActive(false);
		
		initscript = GameObject.Find("/Main").GetComponent<ScriptInit>();
	}
	
	/// <summary>
	/// Shows panel tpanel, or with 0 the panel after the current one. Example: panel is 3,
	/// newpanel(0) gives tpanel 4, caption "intro-story4", panel4 shown, panel set to 4; from 5 it
	/// gives 6 and the scene is left.
	/// </summary>
	public void newpanel(int tpanel){
		
		panel1.SetActive(false);
		panel2.SetActive(false);
		panel3.SetActive(false);
		panel4.SetActive(false);
		panel5.SetActive(false);
		
		if(tpanel==0){
			tpanel = panel+1;
		}
		
		// Only panels 1 to 5 have a caption sprite; larger values leave the caption as it was.
		if(tpanel<6){
			storytext.GetComponent<tk2dClippedSprite>().SetSprite("intro-story"+tpanel);
		}
		
		switch(tpanel){
				
				case 1:{
					panel1.SetActive(true);
					break;
				}
				
				case 2:{
					panel2.SetActive(true);
					break;
				}
				
				case 3:{
					panel3.SetActive(true);
					break;
				}
				
				case 4:{
					panel4.SetActive(true);
					break;
				}
				
				case 5:{
					panel5.SetActive(true);
					break;
				}
				
				// Past the last panel: stage select if level 2 is unlocked, otherwise stage 1
				// "starter-town" is set up with the shot power tip and the playfield loads
				// directly.
				case 6:{
					if(ScriptInit.lvl2unlocked==true){
						Application.LoadLevel("scenestageselect");
					}else{
						initscript.shotpowertip = true;
						initscript.stagename = "starter-town";
						ScriptInit.stage = 1;
						Application.LoadLevel("sceneplayfield");
					}
					break;
				}
			
		}
		
		// A value of 6 or more matches no FixedUpdate case, so nothing animates while the next
		// scene loads.
		panel = tpanel;
		
	}
	
	// FixedUpdate is called once per physics step
	void FixedUpdate () {
		
		Vector3 tpos;
		Color tc;
		int tnum = 0;
		
		switch(panel){
			
			case 1:{
				
				// The god slides left 2 units per step and stops once x is no longer above 231.
				tpos = panel1god.transform.position;
				if(tpos.x>231){
					tpos.x -= 2;
					panel1god.transform.position = tpos;
				}
				
				// The tv slides right 2 units per step until x reaches -324, while bobbing between
				// y 140 and 214 one unit per step, reversing at each bound.
				tpos = panel1tv.transform.position;
				if(tpos.x<-324){
					tpos.x += 2;
				}
				if(panel1tvinc==true){
					tpos.y++;
					if(tpos.y>=214){
						panel1tvinc = false;
					}
				}else{
					tpos.y--;
					if(tpos.y<=140){
						panel1tvinc = true;
					}
				}
				panel1tv.transform.position = tpos;
				
				break;
			}
			
			case 2:{
				
				// The glow loses 0.01 alpha per step, about 100 steps from fully opaque, and stops
				// once alpha is no longer above 0.
				tc = panel2godglow.GetComponent<tk2dSprite>().color;
				if(tc.a>0){
					tc.a-=0.01f;
					panel2godglow.GetComponent<tk2dSprite>().color = tc;
				}
				
				tmrpanel2++;
				
				// Every 3rd step: the frame digit sits at index 11, just after the 11 characters
				// of "panel2_bars"; it is incremented and wrapped, so "panel2_bars4" gives 5, then
				// 1.
				if(tmrpanel2>=3){
					tmrpanel2 = 0;
					tnum = int.Parse(panel2bars.GetComponent<tk2dSprite>().GetCurrentSpriteDef().name.Substring(11,1));
					tnum++;
					if(tnum>4){
						tnum = 1;
					}
					
					panel2bars.GetComponent<tk2dSprite>().SetSprite("panel2_bars"+tnum);
					
				}
				
				break;
			}
			
			case 3:{
				
				tmrp3lightning++;
				// Every 4th step the lightning cycles frames 1, 2, 3; its digit follows the 10
				// characters of "panel3_zap".
				if(tmrp3lightning>3){
					tmrp3lightning = 0;
					tnum = int.Parse(panel3lightning.GetComponent<tk2dSprite>().GetCurrentSpriteDef().name.Substring(10,1));
					tnum++;
					if(tnum>3){
						tnum = 1;
					}
					
					panel3lightning.GetComponent<tk2dSprite>().SetSprite("panel3_zap"+tnum);
				}
				
				tmrp3shark++;
				// Every 21st step the shark frame advances. After frame 4 the first tick only
				// clears panel3sharkskip and leaves frame 4 showing; the next reads 5 and wraps to
				// 2, so the loop runs 2, 3, 4, hold, 2.
				if(tmrp3shark>20){
					tmrp3shark = 0;
					tnum = int.Parse(panel3shark.GetComponent<tk2dSprite>().GetCurrentSpriteDef().name.Substring(11,1));
					tnum++;
					
					if(tnum>4 && panel3sharkskip==true){
						tnum = 1;
						panel3sharkskip = false;
					}else{
						
						if(tnum>4){
							tnum = 2;
						}
						
						// Frame 4 lifts the boat to y -15 upright; frame 2 drops it to y -63
						// turned -90 degrees.
						if(tnum==4){
							tpos = panel3boat.transform.position;
							tpos.y = -15;
							panel3boat.transform.position = tpos;
							panel3boat.transform.eulerAngles = new Vector3(0,0,0);
							panel3sharkskip = true;
						}else if(tnum==2){
							tpos = panel3boat.transform.position;
							tpos.y = -63;
							panel3boat.transform.position = tpos;
							panel3boat.transform.eulerAngles = new Vector3(0,0,-90);
						}
					
						panel3shark.GetComponent<tk2dSprite>().SetSprite("panel3_grow"+tnum);
					}
					
				}
				
				tmrp3water++;
				// Every 9th step the water toggles between y -90 and -92; any other starting y is
				// first snapped to -90.
				if(tmrp3water>8){
					tmrp3water = 0;
					
					tpos = panel3water.transform.position;
					if(tpos.y==-90){
						tpos.y = -92;
					}else{
						tpos.y = -90;
					}
					panel3water.transform.position = tpos;
				}
				
				break;
			}
			
			case 4:{
				
				// 0 means the hands are still closing in; once the top hand reaches y 0 the
				// counter starts at 1 and grows each step, spinning the shine 5 degrees per step
				// and, after 30, sending the top hand back up-right until y 600.
				if(tmrp4hand>0){
					tmrp4hand++;
					
					panel4shine.transform.Rotate(new Vector3(0,0,5));
					
					tpos = panel4tophand.transform.position;
					if(tmrp4hand>30 && tpos.y<600){
						tpos.y += 3;
						tpos.x += 3;
						
						panel4tophand.transform.position = tpos;
					}
					
				}
				
				if(tmrp4hand==0){
					
					tpos = panel4bottomhand.transform.position;
					// The top hand moves down-left 3 units per axis while the bottom hand is above
					// y -150.
					if(tpos.y>-150){
						
						Vector3 topos = panel4tophand.transform.position;
						topos.x -= 3;
						topos.y -= 3;
						
						panel4tophand.transform.position = topos;
						
						if(topos.y<=0){
							tmrp4hand = 1;
						}
					}
					
					// The bottom hand and the shark rise together 2 units per step until the hand
					// reaches y 21.
					if(tpos.y<21){
						tpos.y+=2;
						panel4bottomhand.transform.position = tpos;
						
						tpos = panel4shark.transform.position;
						tpos.y += 2;
						panel4shark.transform.position = tpos;
					}
					
				}else if(tmrp4hand==10){
					panel4shark.GetComponent<tk2dSprite>().SetSprite("panel4_shark2");
					panel4shine.GetComponent<MeshRenderer>().enabled = true;
				}
				
				
				break;
			}
			
			
			case 5:{
				
				// tmrp5mushroom acts as a direction flag: the mushroom bobs between y 145 and 170.
				if(tmrp5mushroom>0){
					tpos = panel5mushroom.transform.position;
					tpos.y++;
					if(tpos.y>=170){
						tmrp5mushroom = 0;
					}
					panel5mushroom.transform.position = tpos;
				}else{
					tpos = panel5mushroom.transform.position;
					tpos.y--;
					if(tpos.y<=145){
						tmrp5mushroom = 1;
					}
					panel5mushroom.transform.position = tpos;
				}
				
				tpos = panel5shark.transform.position;
				// The four offsets (-2,0), (+2,+2), (+2,-4), (-2,+2) sum to zero, so the shark
				// returns to its start every 4 steps.
				switch(p5wiggle){
					case 0:{
						tpos.x -= 2;
						break;
					}
					case 1:{
						tpos.x += 2;
						tpos.y += 2;
						break;
					}
					case 2:{
						tpos.x += 2;
						tpos.y -= 4;
						break;
					}
					case 3:{
						tpos.x -= 2;
						tpos.y += 2;
						break;
					}
				}
				p5wiggle++;
				if(p5wiggle>3){
					p5wiggle = 0;
				}
				panel5shark.transform.position = tpos;
				
				tpos = panel5smoke.transform.position;
				// tmrp5smoke is a direction flag; the smoke bobs between y -106 and -94.
				if(tmrp5smoke==0){
					
					tpos.y--;
					if(tpos.y<=-106){
						tmrp5smoke = 1;
					}
				}else{
					
					tpos.y++;
					if(tpos.y>=-94){
						tmrp5smoke = 0;
					}
				}
				panel5smoke.transform.position = tpos;
				
				// Buildings 1 and 2 flip between two positions 2 units apart every step, making a
				// shake.
				tpos = panel5buildings1.transform.position;
				if(tpos.x==-58){
					tpos.x = -60;
				}else{
					tpos.x = -58;
				}
				panel5buildings1.transform.position = tpos;
				
				tpos = panel5buildings2.transform.position;
				if(tpos.y==-58){
					tpos.y = -56;
				}else{
					tpos.y = -58;
				}
				panel5buildings2.transform.position = tpos;
				
				tpos = panel5buildings3.transform.position;
				// Buildings 3 drift between y -96 and -76, one unit per step.
				if(tmrp5building==0){
					
					tpos.y--;
					if(tpos.y<=-96){
						tmrp5building = 1;
					}
				}else{
					
					tpos.y++;
					if(tpos.y>=-76){
						tmrp5building = 0;
					}
				}
				panel5buildings3.transform.position = tpos;
				
				tpos = panel5hand.transform.position;
				// The hand jitters between x 358 and 354 every step.
				if(tpos.x==358){
					tpos.x = 354;
				}else{
					tpos.x = 358;
				}
				panel5hand.transform.position = tpos;
				
				tmrp5lines++;
				// Every 16th step the lines' renderer is flipped, so they blink.
				if(tmrp5lines>15){
					tmrp5lines = 0;
					panel5lines.GetComponent<MeshRenderer>().enabled = !panel5lines.GetComponent<MeshRenderer>().enabled;
				}
				
				break;
			}
		}
		
	}
}
