/*
 * Shows one on-screen prompt panel, chosen by `type`. `setsubs` finds the panel's child objects
 * under the camera's prompt holder, and it must run before the other methods, which use those
 * references without checking them. `settxt` writes the message, replacing the placeholder key
 * names with the player's current key bindings. `sethead` picks the face sprite, and `setupunlock`
 * fills the unlock panel with an item picture and a blurb. After `setupunlock` sets `active`,
 * `FixedUpdate` pulses and spins the sparkle and bobs the held item, but only on the "unlock"
 * prompt.
 */
using UnityEngine;

public class ScriptPrompt : MonoBehaviour
{
    private TextMesh txt; 
    private GameObject godhead; 
    private GameObject button; 

    public string type = ""; 
    private GameObject helditemball; 
    private GameObject helditembg; 
    private GameObject helditembgbg; 
    private GameObject sparkle; 
    private GameObject unlock; 
    private bool active = false; 
    /// <summary>
    /// Picks which held item `FixedUpdate` bobs: "ball" moves `helditemball`, and any other value
    /// moves `helditembg`.
    /// </summary>
    public string unlockmode = "ball"; //ball or bg
    /// <summary>
    /// `sparkledir` (±1) is the direction of the sparkle alpha step, `sparklea` is the current
    /// alpha, and `movedir` (±1) is the vertical direction of the bobbing item.
    /// </summary>
    private int sparkledir = -1; 
    private float sparklea = 1f; 
    private int movedir = 1; 

    // Use this for initialization
    void Start ()
    {
	
	}
	
    public void setsubs() 
    {
        // Every path is built from `type`; for example, type "unlock" looks under
        // "/tk2dCamera/promptholder/promptunlock/". The unlock-only children below are looked up
        // only for that type, so on other prompts they stay null.
        txt = GameObject.Find("/tk2dCamera/promptholder/prompt" + type + "/txt").GetComponent<TextMesh>(); 
        godhead = GameObject.Find("/tk2dCamera/promptholder/prompt" + type + "/godhead"); 
        button = GameObject.Find("/tk2dCamera/promptholder/prompt" + type + "/button"); 

        if (type == "unlock") 
        {
            helditemball = GameObject.Find("/tk2dCamera/promptholder/prompt" + type + "/helditemball"); 
            helditembg = GameObject.Find("/tk2dCamera/promptholder/prompt" + type + "/helditembg"); 
            helditembgbg = GameObject.Find("/tk2dCamera/promptholder/prompt" + type + "/helditembg/bg");
            sparkle = GameObject.Find("/tk2dCamera/promptholder/prompt" + type + "/sparkle"); 
            unlock = GameObject.Find("/tk2dCamera/promptholder/prompt" + type + "/unlock"); 
        }	
    }

    public void settxt(string intext) 
    {
        string keyname = ""; 
        // The test is `> 0`, so a placeholder at the very start of the text is not replaced.
        if (intext.IndexOf("\"X\" key") > 0) 
        {
            keyname = keystringadjust(ScriptInit.buttonflipper+""); 

            // A one-character name keeps the quotes and the word key (binding Z gives "z" key). A
            // spacebar binding replaces the whole placeholder with spacebar. A longer name such as
            // lctrl replaces `the "X" key` with "lctrl"; if the text lacks the leading "the ",
            // this branch changes nothing.
            if (keyname.Length == 1) 
            {
                intext = intext.Replace("\"X\" key", "\"" + keyname + "\" key"); 
            }
            else if (keyname == "spacebar")
            {
                intext = intext.Replace("\"X\" key", "spacebar"); 
            }
            else 
            {
                intext = intext.Replace("the \"X\" key", "\"" + keyname + "\""); 
            }
        }

        // Same three-way substitution as above, for the "C" placeholder and the `buttonchange`
        // binding.
        if (intext.IndexOf("\"C\" key") > 0) 
        {
            keyname = keystringadjust(ScriptInit.buttonchange+""); 

            if (keyname.Length == 1) 
            {
                intext = intext.Replace("\"C\" key", "\"" + keyname + "\" key"); 
            }
            else if (keyname == "spacebar")
            {
                intext = intext.Replace("\"C\" key", "spacebar"); 
            }
            else 
            {
                intext = intext.Replace("the \"C\" key", "\"" + keyname + "\""); 
            }
        }

        txt.text = intext; 
    }

    /// <summary>
    /// Lower-cases a key name and shortens it for display. Backslash must be replaced before slash,
    /// or "backslash" would become "back/". Examples: "LeftArrow" becomes "left", "Mouse0" becomes
    /// "lclick", and "Space" becomes "spacebar".
    /// </summary>
    private string keystringadjust(string instr) 
    {
        instr = instr.ToLower(); 
        instr = instr.Replace("arrow", ""); 
        instr = instr.Replace("backslash", "\\"); 
        instr = instr.Replace("slash", "/"); 
        instr = instr.Replace("mouse0","lclick"); 
        instr = instr.Replace("mouse1", "rclick"); 
        instr = instr.Replace("leftcontrol", "lctrl"); 
        instr = instr.Replace("rightcontrol", "rctrl"); 

        if (instr == "space") 
        {
            instr = "spacebar"; 
        }

        return instr; 
    }

    public void sethead(int headnum) 
    {
        if (headnum == 0) 
        {
            // `Random.Range` with ints excludes the upper bound, so 0 yields a random face from 1
            // to 3. A number outside 0–3 leaves the sprite unchanged.
            headnum = Random.Range(1, 4); 
        }

        switch(headnum) 
        {
            case 1:
                godhead.GetComponent<tk2dSprite>().SetSprite("prompts_god_normal"); 
                break; 
            case 2:
                godhead.GetComponent<tk2dSprite>().SetSprite("prompts_god_happy"); 
                break; 
            case 3: 
                godhead.GetComponent<tk2dSprite>().SetSprite("prompts_god_angry"); 
                break; 
        }
    }

    /// <summary>
    /// The `type` parameter hides the field of the same name; it is the unlock kind and is stored
    /// in `unlockmode`. Only the "ball" kind sets text and a sprite. Any other kind, or an unlisted
    /// item, leaves the panel text empty.
    /// </summary>
    public void setupunlock(string type, string item) 
    {
        string prompttext = ""; 
        if (type == "ball") 
        {
            // The background holder is hidden, so only the ball picture shows.
            helditembg.SetActive(false); 

            switch (item) 
            {
                case "rhino":
                    helditemball.GetComponent<tk2dSprite>().SetSprite("rhinoball1");
                    prompttext = "Congrats! You just unlocked the Rhinoball! \nIt may be a bit slower, but it's super strong and has a \npowerful pulse wave special ability!"; 
                    break; 
                case "dino":
                    helditemball.GetComponent<tk2dSprite>().SetSprite("dinoball4-1");
                    prompttext = "Congrats! You just unlocked the Dinoball! \nStrength and speed all in one, plus it packs a ferocious \nfireball special ability attack!";
                    break;
                
                case "shark":
                    helditemball.GetComponent<tk2dSprite>().SetSprite("sharkball1");
                    prompttext = "Congrats! You just unlocked the Sharkball! \nWater won't slow it down, and it sends out hungry \nsuper sharklings into the world as its special ability!";
                    break;
             
                case "cheetah":
                    helditemball.GetComponent<tk2dSprite>().SetSprite("cheetah1");
                    prompttext = "Congrats! You just unlocked the Cheetahball! It's the \nfastest of all the Godballs, but it's not too powerful. \nYou'll need to upgrade it between rounds! It also has a \nsuper slash attack special ability!";
                    break;
             
            }
        }

        txt.text = prompttext; 
        unlockmode = type; 
        // Set last, so that `FixedUpdate` starts animating only once the panel is filled.
        active = true; 
    }

    void FixedUpdate() 
    {
        if (active && type == "unlock") 
        {
            // Alpha moves 0.1 per step: from 1 it goes to 0.9, 0.8 and about 0.7, where the ≤0.75
            // test reverses it, then climbs back to 1. It therefore swings roughly between 0.7 and
            // 1.
            sparklea += (0.1f * sparkledir); 
            sparkle.GetComponent<tk2dSprite>().color = new Color(255f, 255f ,255f, sparklea); 
            if (sparkledir > 0) 
            {
                if (sparklea >= 1f) 
                {
                    sparkledir = -1; 
                }
            } 
            else 
            {
                if (sparklea <= 0.75f) 
                {
                    sparkledir = 1; 
                }
            }
            // The sparkle also turns 5 degrees per physics step.
            sparkle.GetComponent<tk2dSprite>().transform.Rotate(0, 0, 5); 
            GameObject movethis; 
            if (unlockmode == "ball") 
            {
                movethis = helditemball; 
            }
            else 
            {
                movethis = helditembg; 
            }
            // The item moves one unit per step. It rises until its local y passes 343, then falls
            // until it drops below 313, so it bobs between roughly 312 and 344.
            Vector3 hp = movethis.transform.localPosition; 
            if ( movedir > 0) 
            {
                hp.y += 1; 
                if (hp.y > 343f) 
                {
                    movedir = -1; 
                }
            }
            else 
            {
                hp.y -= 1; 
                if (hp.y < 313f) 
                {
                    movedir = 1; 
                }
            }
            movethis.transform.localPosition = hp; 
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
