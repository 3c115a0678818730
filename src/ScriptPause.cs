/*
 * Pauses and resumes play when ScriptInit.buttonpause is pressed, but only once ScriptPlayfield
 * reports fullyloaded, and keeps the pause state in playscript.paused. Pausing saves the ball's
 * and shadow ball's velocities and which specials, aim timer and particle emission were active. It
 * then deactivates them and scriptholder and shows the options panel over the camera. Resuming
 * restores those saved values, calls ScriptInit.savedata and hides the panel; unpause does the
 * same and also refreshes the special text and power meter. setvars must run before the first
 * pause, since it alone fills the special object fields.
 */
using UnityEngine;

public class ScriptPause : MonoBehaviour {
	
	public GameObject ball;
	public GameObject shadowball;
	public GameObject scriptholder;
    public GameObject options;
    GameObject sharkspecial, cheetahspecial, dinospecial, rhinospecial;
	ScriptPlayfield playscript;
	bool paused;
	Vector2 ballvel;
	Vector2 shadowvel;
	bool activemode;
	bool reshadow,recheetah,rerhino,reaim,reparticle;
	GameObject cursor;
	int cursoranidir = -1;


	void Start(){
		cursor = GameObject.Find("/cursor");
		playscript = GameObject.Find("/ScriptHolder").GetComponent<ScriptPlayfield>();
        options.SetActive(false);
        
	}

    /// <summary>
    /// GameObject.Find returns only active objects, so this must be called while the four special
    /// objects are active.
    /// </summary>
    public void setvars() {
        sharkspecial = GameObject.Find("/sharkspecial");
        cheetahspecial = GameObject.Find("/cheetahspecial");
        rhinospecial = GameObject.Find("/rhinospecial");
        dinospecial = GameObject.Find("/dinospecial");
    }

	void Update() {
			

		if(Input.GetKeyDown(ScriptInit.buttonpause)){
            if (!playscript.fullyloaded) { return; }
			if(!playscript.paused){

				if(ball.GetComponent<ScriptBall>().activated){
					// The velocity is stored before SetActive(false) so it can be put back on the
					// Rigidbody2D on resume.
					ballvel=ball.GetComponent<Rigidbody2D>().velocity;
					ball.SetActive(false);
					if(playscript.shadowactive){
						shadowvel=shadowball.GetComponent<Rigidbody2D>().velocity;
						shadowball.SetActive(false);
						reshadow=true;
					}else{reshadow=false;}

					activemode=true;
				}else{activemode=false;}

				recheetah=false;
				rerhino=false;
				reaim=false;
				
				reparticle = playscript.ballparticles.enableEmission;
				playscript.ballparticles.enableEmission= false;


            // The cheetah and rhino specials are reactivated only when their timer was running for
            // the matching ball; the shark and dino specials always come back.
            if (playscript.specialtimer > 0 && ScriptInit.ball=="cheetah"){recheetah=true;}
				if(playscript.specialtimer > 0 && ScriptInit.ball=="rhinoball"){rerhino=true;}
				if(playscript.aimtimer > 0){reaim=true;}

                sharkspecial.SetActive(false);
                cheetahspecial.SetActive(false);
                rhinospecial.SetActive(false);
                dinospecial.SetActive(false);
                scriptholder.SetActive(false);

                playscript.centerhud();
                options.SetActive(true);
                Vector3 pos = GameObject.Find("tk2dCamera").transform.position;
                // The camera position is rounded to whole units before the panel is placed
                // relative to it.
                pos.x = Mathf.RoundToInt(pos.x);
                pos.y = Mathf.RoundToInt(pos.y);

                options.transform.position = new Vector3(pos.x + 640f, pos.y + 358f, -9.6f);
				playscript.paused = true;
			}else{

				if(activemode){
					ball.SetActive(true);
					ball.GetComponent<Rigidbody2D>().velocity=ballvel;
					if(reshadow){
						shadowball.SetActive(true);
						shadowball.GetComponent<Rigidbody2D>().velocity=shadowvel;
						playscript.reupshadowexemption();
						}
				}

                sharkspecial.SetActive(true);
                if (recheetah) {
                    cheetahspecial.SetActive(true);
                }
                if (rerhino) {
                    rhinospecial.SetActive(true);
                }
                dinospecial.SetActive(true);
                scriptholder.SetActive(true);

                GameObject.Find("/Main").GetComponent<ScriptInit>().savedata();
                GameObject.Find("/Main").GetComponent<ScriptInit>().animatecredit = false;
                options.SetActive(false);
               
				// A running aim timer resumes at 1 rather than at its earlier value.
				if(reaim){playscript.aimtimer=1;}
				playscript.ballparticles.enableEmission= reparticle;
				playscript.paused=false;


            }
		}

	}


    /// <summary>
    /// Performs the same resume steps as the key path in Update, plus the special text and power
    /// meter refreshes; it does not check fullyloaded or paused.
    /// </summary>
    public void unpause() {




        if (activemode) {
            ball.SetActive(true);
            ball.GetComponent<Rigidbody2D>().velocity = ballvel;
            if (reshadow) {
                shadowball.SetActive(true);
                shadowball.GetComponent<Rigidbody2D>().velocity = shadowvel;
                playscript.reupshadowexemption();
            }
        }

        sharkspecial.SetActive(true);
        if (recheetah) {
            cheetahspecial.SetActive(true);
        }
        if (rerhino) {
            rhinospecial.SetActive(true);
        }
        dinospecial.SetActive(true);
        scriptholder.SetActive(true);

        GameObject.Find("/Main").GetComponent<ScriptInit>().savedata();
        GameObject.Find("/Main").GetComponent<ScriptInit>().animatecredit = false;
        options.SetActive(false);

        if (reaim) { playscript.aimtimer = 1; }
        playscript.ballparticles.enableEmission = reparticle;
        playscript.paused = false;

        playscript.specialtxtupdate();
        playscript.powermeterupdate();

   



    }




    public void updateoptionscreen(string vtxt, string vnum) {
        // The panel is briefly activated because GameObject.Find cannot reach the text objects
        // inside it while it is inactive.
        options.SetActive(true);
        GameObject.Find("/options/txtobjectives").GetComponent<TextMesh>().text = vtxt;
        GameObject.Find("/options/txtobjectivesnum").GetComponent<TextMesh>().text = vnum;
        options.SetActive(false);
    }



}
