/*
 * Drives one special-ability projectile each physics step and applies its hits. The playfield
 * script, found in `Start`, supplies the pause flag, tile lookups and steering. A "shark" minion
 * flies on `vel`, animates, re-aims when over a blank tile, and hides once its `tmr` runs out. A
 * "dino" fireball flies until it hits an object or a border, then grows and plays an explosion,
 * staged through `immunity`. The trigger handler damages or destroys `ScriptCollider` objects; the
 * "cheetah" type acts only there.
 */
using UnityEngine;

public class ScriptSpecial : MonoBehaviour
{
    private ScriptPlayfield playscript;

    public string type = "";
    public Vector2 vel = Vector2.zero;
    public int tmr = 0;
    public int power = 0;
    public int bounce = 0;
    /// <summary>
    /// For dino: 0 means still flying, a value of 2 or more counts down each step, 2 is the grow
    /// step, and 1 means the explosion is playing.
    /// </summary>
    private int immunity = 0;

    private int frame = 1;
    /// <summary>
    /// Starts high so the first step swaps the sprite at once.
    /// </summary>
    private int tmrframe = 999;

    // Use this for initialization
    void Start()
    {
        playscript = GameObject.Find("/ScriptHolder").GetComponent<ScriptPlayfield>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void FixedUpdate()
    {
        if (playscript.paused)
        {
            return;
        }

        string hittype = "";
        if (type == "shark" && tmr > 0)
        {
            gameObject.GetComponent<Rigidbody2D>().velocity = vel; 
            hittype = playscript.tilenameat(new Vector2(transform.position.x, transform.position.y));

            if (immunity > 0)
            {
                immunity--;
            }

            // The sprite advances once every four steps. A minion moving upward uses the 8-frame
            // sharkminion2- set; otherwise it uses the 4-frame sharkminion set.
            tmrframe ++; 
            if (tmrframe > 3) 
            {
                tmrframe = 0;
                frame++;
                if (vel.y > 0)
                {
                    if (frame > 8)
                    {
                        frame = 1;
                    }

                    gameObject.GetComponent<tk2dSprite>().SetSprite("sharkminion2-" + frame);
                }
                else
                {
                    if (frame > 4)
                    {
                        frame = 1;
                    }

                    gameObject.GetComponent<tk2dSprite>().SetSprite("sharkminion" + frame);
                }
            }

            if (hittype.IndexOf("blank") >= 0)
            {
                // Over any tile whose name contains blank, the velocity is recomputed by
                // `ratiotopoint` from `lastimpact` and the current position, with 600 as its third
                // argument.
                vel = playscript.ratiotopoint(playscript.lastimpact, new Vector2(transform.position.x, transform.position.y), 600f);
            }

            tmr--;
            if (tmr <= 0)
            {
                gameObject.SetActive(false);
            }
        }


        if (type == "dino" && tmr > 0)
        {
            gameObject.GetComponent<Rigidbody2D>().velocity = vel;
            tmrframe++;
            // Skipped while the explosion plays, so meteor frames do not overwrite explosion
            // frames.
            if (tmrframe > 3 && immunity != 1)
            {
                tmrframe = 0;
                frame++;
                if (frame > 4)
                {
                    frame = 1;
                }

                gameObject.GetComponent<tk2dSprite>().SetSprite("meteor" + frame);
            }

            // Worked trace with no upgrades: a hit sets immunity to 5, which counts down 4, 3, 2.
            // At 2, the fireball shrinks its collider, doubles its scale, nearly stops and plays
            // the hit sound. The next step takes it to 1 and starts the explosion in that same
            // step.
            if (immunity > 0)
            {
                if (immunity >= 2)
                {
                    immunity--;
                }

                if (immunity == 2)
                {
                    GetComponent<CircleCollider2D>().radius = 30f + ScriptInit.spabilityups * 1.25f;
                    gameObject.transform.localScale = new Vector3(2f, 2f, 1);
                    vel = new Vector2(1f, 1f);

                    GameObject.Find("/Main").GetComponent<ScriptInit>().playsound("sfx_dinoball-special-fireballs-hit-objects", false, false);
                }
                if (immunity == 1)
                {
                    // Explosion frames are indexed by `tmr`, starting from whatever value it held.
                    // The object hides after frame 32.
                    gameObject.GetComponent<tk2dSprite>().SetSprite("4x4explosion" + tmr);
                    tmr++;

                    if (tmr > 32)
                    {
                        gameObject.SetActive(false);
                        immunity = 0;
                        tmr = 0;
                    }
                }
            }

        }

    }


    void OnCollisionEnter2D(Collision2D obj)
    {
        Debug.Log("special enter 2d"); 
    }

    void OnTriggerEnter2D(Collider2D obj)
    {
        // If `Start` has not yet set `playscript`, the access throws and the contact is dropped.
        try 
        {
            if (playscript.paused) 
            {
                return; 
            }
        }
        catch 
        {
            return; 
        }

        ScriptCollider col = obj.transform.GetComponent<ScriptCollider>();
        if (col == null)
        {
            ScriptBorder border = obj.transform.GetComponent<ScriptBorder>();
            if (border != null) 
            {
                // A minion reaching a border ends at once unless `bounce` is positive.
                if (type == "shark") 
                {
                    if (bounce <= 0) 
                    {
                        tmr = 0;
                        gameObject.SetActive(false);
                    }
                }
                if (type == "dino" && immunity != 1) 
                {
                    vel = new Vector2(1f, 1f); 
                    // Hitting a border starts the explosion at once: immunity 3 counts to 2 in the
                    // next step. An explosion already playing (immunity 1) is not restarted.
                    GetComponent<CircleCollider2D>().radius = 120f + ScriptInit.spabilityups * 5;
                    immunity = 3; 
                }
            }
            return;
        }
        
        if (col.invincible) 
        {
            return; 
        }

        // A trigger-type collider with a valid id is destroyed outright by zeroing its hp, except
        // for the money piles.
        if (col.GetComponent<BoxCollider2D>().isTrigger && col.objectid > -1)
        {
            if (col.name.IndexOf("coinpile") >= 0 || col.name.IndexOf("cashpile") >= 0 || col.name.IndexOf("money") >= 0)
            {
                // piles of money are left untouched by specials
            }
            else 
            {
                col.hp = 0;
                col.triggerdestroy();
            }
        }
        else if (!col.invincible && col.objectid > -1)
        {
            if (type == "shark")
            {
                GameObject.Find("/Main").GetComponent<ScriptInit>().playsound("sfx_sharkball-special-chomping", true, false);

                // Sharks chip away `power` per contact; a target that survives is set to shake
                // instead of being destroyed.
                col.hp -= power; 
                if (col.hp <= 0) 
                {
                    col.enterdestroy(""); 
                }
                else 
                {
                    col.cframe = 0;
                    col.shake = true; 
                }
            }
            else 
            {
                // The countdown starts only from 0, so further hits during the countdown do not
                // restart it.
                if (type == "dino" && immunity == 0) 
                {
                    immunity = 5 + ScriptInit.spabilityups * 10; 
                }

                if (type == "cheetah") 
                {
                    // Disabling the target's box collider stops it from producing further contacts
                    // before `enterdestroy` runs.
                    col.transform.GetComponent<BoxCollider2D>().enabled = false; 
                }

                col.enterdestroy(type); 
            }
        }
    }
}
