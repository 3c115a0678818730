/*
 * Sets up the playfield HUD and moves its indicators. Start copies money and upgrade counts from
 * the static ScriptInit fields. It finds each HUD and effect object by its scene path and hides
 * most of them. It then starts the loadlevel coroutine and sets the shot count for the stage. The
 * other methods change state shared through fields: adddollars feeds spawndollartxt, which shows
 * pooled floating dollar texts; addscore fills specialmeter, which updatetexts turns into a
 * percent. The *ani methods move the energy needle, power meter, loading screen, stage name and
 * perfect-shot text one step per call, keeping their counters in fields.
 */
using System;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

public partial class ScriptPlayfield : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Only the first 25 slots are reset, so batcherupdates must hold at least 25 entries or
        // this loop throws.
        for (int i = 0; i < 25; i++)
        {
            batcherupdates[i] = false;
        }

        Cursor.visible = false;

        // The return-to-editor button survives only when stage is 0 or less and returntoeditor is
        // true; either condition failing hides it.
        if (ScriptInit.stage > 0 || ScriptInit.returntoeditor == false)
        {
            GameObject.Find("/hudholder/returntoeditorholder").SetActive(false);
        }

        // displaydollars is the amount updatetexts draws and dollars is the real balance. Both
        // start at the carried-over money, so the counter shows no jump at the start of the level.
        startingdollars = ScriptInit.money;
        displaydollars = ScriptInit.money;

        cursor = GameObject.Find("/cursor");
        cursor.GetComponent<MeshRenderer>().enabled = false;

        // If the Main object or its ScriptInit component is missing, the exception is swallowed
        // and initscript stays null. The upgrade counts then keep whatever values they already
        // had.
        try
        {
            initscript = GameObject.Find("/Main").GetComponent<ScriptInit>();
            speedupgrades = ScriptInit.speedups;
            staminaupgrades = ScriptInit.staminaups;
            powerupgrades = ScriptInit.powerups;
            buoyancyupgrades = ScriptInit.buoyancyups;
            luckupgrades = ScriptInit.luckups;
            spabilityupgrades = ScriptInit.spabilityups;
            spmeterupgrades = ScriptInit.spmeterups;
            initscript.stopmusic();
        }
        catch (Exception)
        {
            initscript = null;
        }

        GameObject.Find("/Pause").GetComponent<ScriptPause>().setvars();

        dollars = ScriptInit.money;

        victoryconditionholder = GameObject.Find("/hudholder/victoryconditionholder");
        victoryconditionpercentholder = GameObject.Find("/hudholder/victoryconditionpercentholder");

        buyball = GameObject.Find("/hudholder/buyballholder");

        // The buy-ball HUD is shown only if the carried money reaches ballcost.
        if (ScriptInit.money < initscript.ballcost) {
            buyball.SetActive(false);
        }

        camsprite = GameObject.Find("/bgholder");
        

        shadowball = GameObject.Find("/shadowball");
        shadowball.SetActive(false);

        ball = GameObject.Find("/ball");

        ball.GetComponent<CircleCollider2D>().enabled = false;
        balloverlay = GameObject.Find("/balloverlay");

        handy = GameObject.Find("/handy");
        // Only the alpha of 0.75 matters for the look here; it makes the hand sprite partly
        // see-through.
        handy.GetComponent<tk2dSprite>().color = new Color(255, 255, 255, 0.75f);

        arrowline = GameObject.Find("/arrowline");
        arrowlineend = GameObject.Find("/arrowline/arrowlineend");

        cam = GameObject.Find("tk2dCamera").GetComponent<tk2dCamera>();
        // The camera starts at (-10000, -10000), away from anything placed near the origin. z is
        // -10 so it stays in front of the 2D scene.
        cam.transform.position = new Vector3(-10000, -10000, -10f);
        

        // GameObject.Find returns only active objects. This holder and its text children are
        // therefore looked up before perfectshot is deactivated.
        perfectshot = GameObject.Find("/hudholder/shotpowerholder");

        stagenamemain = GameObject.Find("/hudholder/stagenameholder/maintxt").GetComponent<TextMesh>();
        stagenameshadow0 = GameObject.Find("/hudholder/stagenameholder/shadowtxt (0)").GetComponent<TextMesh>();
        stagenameshadow1 = GameObject.Find("/hudholder/stagenameholder/shadowtxt (1)").GetComponent<TextMesh>();
        stagenameshadow2 = GameObject.Find("/hudholder/stagenameholder/shadowtxt (2)").GetComponent<TextMesh>();
        stagenameshadow3 = GameObject.Find("/hudholder/stagenameholder/shadowtxt (3)").GetComponent<TextMesh>();

        perfectshotmain = GameObject.Find("/hudholder/shotpowerholder/maintxt").GetComponent<TextMesh>();
        perfectshotshadow0 = GameObject.Find("/hudholder/shotpowerholder/shadowtxt (0)").GetComponent<TextMesh>();
        perfectshotshadow1 = GameObject.Find("/hudholder/shotpowerholder/shadowtxt (1)").GetComponent<TextMesh>();
        perfectshotshadow2 = GameObject.Find("/hudholder/shotpowerholder/shadowtxt (2)").GetComponent<TextMesh>();
        perfectshotshadow3 = GameObject.Find("/hudholder/shotpowerholder/shadowtxt (3)").GetComponent<TextMesh>();

        perfectshot.SetActive(false);

        // Hides the eight background layers bg0 to bg7; their tiled-sprite components are cached
        // below under the same paths.
        for (int i = 0; i < 8; i++)
        {
            GameObject.Find("/bgholder/bg" + i).GetComponent<MeshRenderer>().enabled = false;
        }

        // Indices run from 1 to 8, matching the " (1)" to " (8)" suffixes. Each shark and dino
        // object is stored before SetActive(false), because Find could not reach it afterwards.
        // The cheetah slashes only lose their renderer, so they stay active.
        for (int i = 1; i <= 8; i++)
        {
            sharkspecials.Add(GameObject.Find("/sharkspecial/sharkspecial (" + i + ")"));
            GameObject.Find("/sharkspecial/sharkspecial (" + i + ")").SetActive(false);
            dinospecials.Add(GameObject.Find("/dinospecial/dinospecial (" + i + ")"));
            GameObject.Find("/dinospecial/dinospecial (" + i + ")").SetActive(false);
            cheetahslashes.Add(GameObject.Find("/cheetahspecial/cheetahspecialsprite/slash" + i));
            GameObject.Find("/cheetahspecial/cheetahspecialsprite/slash" + i).GetComponent<MeshRenderer>().enabled = false;
        }

        ball.GetComponent<MeshRenderer>().enabled = false;
        handy.GetComponent<MeshRenderer>().enabled = false;
        arrowline.GetComponent<MeshRenderer>().enabled = false;
        arrowlineend.GetComponent<MeshRenderer>().enabled = false;

        ballparticles = GameObject.Find("/particles").GetComponent<ParticleSystem>(); 

        edge = GameObject.Find("borderedge").GetComponent<EdgeCollider2D>();

        bg0 = GameObject.Find("/bgholder/bg0").GetComponent<tk2dTiledSprite>();
        bg1 = GameObject.Find("/bgholder/bg1").GetComponent<tk2dTiledSprite>();
        bg2 = GameObject.Find("/bgholder/bg2").GetComponent<tk2dTiledSprite>();
        bg3 = GameObject.Find("/bgholder/bg3").GetComponent<tk2dTiledSprite>();
        bg4 = GameObject.Find("/bgholder/bg4").GetComponent<tk2dTiledSprite>();
        bg5 = GameObject.Find("/bgholder/bg5").GetComponent<tk2dTiledSprite>();
        bg6 = GameObject.Find("/bgholder/bg6").GetComponent<tk2dTiledSprite>();
        bg7 = GameObject.Find("/bgholder/bg7").GetComponent<tk2dTiledSprite>();

        // ScriptBoss.setuphud runs while hudholder is still active, before it is hidden below.
        GameObject.Find("/ScriptHolder").GetComponent<ScriptBoss>().setuphud();

        energybar = GameObject.Find("/hudholder/topbar/energybar");
        specialbar = GameObject.Find("/hudholder/topbar/specialbar");
        piggy = GameObject.Find("/hudholder/topbar/piggy");
        speciallightning = GameObject.Find("/hudholder/topbar/speciallightning");
        specialready = GameObject.Find("/hudholder/topbar/specialready");

        // specialtxtupdate runs once here; updatetexts calls it again only when the special-ready
        // marker first switches on.
        specialtxtupdate();

        speciallightning.GetComponent<MeshRenderer>().enabled = false;
        specialready.SetActive(false);
        
        pmeterneedle = GameObject.Find("/hudholder/energymeter/layer2/pmeterneedle");
        pmeterflash = GameObject.Find("/hudholder/energymeter/layer2/pmeterflash");

        smeter = GameObject.Find("/hudholder/specialmeter");
        smeterbar = GameObject.Find("/hudholder/specialmeter/bar");
        smeterhighight = GameObject.Find("/hudholder/specialmeter/barhighlight");
        smeterturn = GameObject.Find("/hudholder/specialmeter/barturn");
        smeterspecial = GameObject.Find("/hudholder/specialmeter/barspecial");

        hudholder = GameObject.Find("/hudholder");

        energywarning = GameObject.Find("/hudholder/energywarning");
        energywarning.SetActive(false);

        scoretxt = GameObject.Find("/hudholder/topbar/scoretxt");
        dollartxt = GameObject.Find("/hudholder/topbar/dollartxt");
        destructiontxt = GameObject.Find("/hudholder/topbar/destructiontxt");
        shottxt = GameObject.Find("/hudholder/topbar/shottxt");

        powermeter = GameObject.Find("/hudholder/powermeter");
        powermetercircleflash = GameObject.Find("/hudholder/powermeter/layer1/powermetercirclelight");
        powermeterball = GameObject.Find("/hudholder/powermeter/layer3/powermeterball");
        powertxt = GameObject.Find("/hudholder/powermeter/layer4/powertxt");

        // The power meter's children were cached first, so they stay usable while the meter is
        // inactive.
        powermeter.SetActive(false);

        ballselect1 = GameObject.Find("/hudholder/topbar/ballselect1");
        ballselect2 = GameObject.Find("/hudholder/topbar/ballselect2");
        ballselect3 = GameObject.Find("/hudholder/topbar/ballselect3");

        loadingscreen = GameObject.Find("/loadingscreen");
        loadingtxt = GameObject.Find("/loadingscreen/loadingtxt");
        loadingshark = GameObject.Find("/loadingscreen/loadingshark");


        summaryholder = GameObject.Find("/tk2dCamera/summaryholder");
        summarymedal = GameObject.Find("/tk2dCamera/summaryholder/summarymedal");
        summarytxt = GameObject.Find("/tk2dCamera/summaryholder/summarytxt");

        specialtxt = GameObject.Find("/hudholder/specialtxt");
        specialtxt.GetComponent<MeshRenderer>().enabled = false;

        cheetahspecial = GameObject.Find("/cheetahspecial");
        cheetahspecialsprite = GameObject.Find("/cheetahspecial/cheetahspecialsprite");

        // Collisions between the ball and the cheetah and rhino special colliders are turned off
        // before those objects are deactivated. Both lookups need the objects to be active.
        Physics2D.IgnoreCollision(ball.GetComponent<CircleCollider2D>(), cheetahspecial.GetComponent<CircleCollider2D>());

        cheetahspecial.SetActive(false);

        rhinospecial = GameObject.Find("/rhinospecial");
        Physics2D.IgnoreCollision(ball.GetComponent<CircleCollider2D>(), rhinospecial.GetComponent<CircleCollider2D>());
        rhinospecialsprite = GameObject.Find("/rhinospecial/Sprite");
        rhinospecial.SetActive(false);

        smooshtxt = GameObject.Find("/hudholder/smooshholder/smooshtxt").GetComponent<TextMesh>();

        // The stage-name texts start empty. stagenameani reveals the name one more character at a
        // time, based on the current text length.
        GameObject.Find("/hudholder/stagenameholder/maintxt").GetComponent<TextMesh>().text = "";
        GameObject.Find("/hudholder/stagenameholder/shadowtxt (0)").GetComponent<TextMesh>().text = "";
        GameObject.Find("/hudholder/stagenameholder/shadowtxt (1)").GetComponent<TextMesh>().text = "";
        GameObject.Find("/hudholder/stagenameholder/shadowtxt (2)").GetComponent<TextMesh>().text = "";
        GameObject.Find("/hudholder/stagenameholder/shadowtxt (3)").GetComponent<TextMesh>().text = "";

        // Every path under hudholder has been resolved above, so hiding the whole HUD here does
        // not break later access through the cached fields.
        summaryholder.SetActive(false);
        hudholder.SetActive(false);

        promptnormal = GameObject.Find("/tk2dCamera/promptholder/promptnormal");
        promptunlock = GameObject.Find("/tk2dCamera/promptholder/promptunlock");

        // Each prompt gets setsubs while still active, then both prompts are hidden until needed.
        promptnormal.GetComponent<ScriptPrompt>().setsubs();
        promptunlock.GetComponent<ScriptPrompt>().setsubs();

        promptnormal.SetActive(false);
        promptunlock.SetActive(false);

        seedtextpool();
        
        if (initscript != null)
        {
            // The literal name "load*.txt" is replaced by bordertest3.txt, the same file used when
            // initscript is null. StartCoroutine only starts the load, so chosen and filename are
            // cleared while loading is still in progress.
            if (initscript.filenameout == "load*.txt")
            {
                initscript.filenameout = "bordertest3.txt";
            }
            filename = initscript.filenameout;
            StartCoroutine(loadlevel(initscript.filenameout));
            initscript.chosen = string.Empty;
            initscript.filename = string.Empty;
        }
        else
        {
            StartCoroutine(loadlevel("bordertest3.txt"));
        }

        // Stages 19, 20, 26, 27 and 41 allow a single shot; every other stage, including 0, gets
        // three.
        switch (ScriptInit.stage)
        {
            case 19:
                remainingshots = 1;
                break;
            case 20:
                remainingshots = 1;
                break;
            case 26:
                remainingshots = 1;
                break;
            case 27:
                remainingshots = 1;
                break;
            case 41:
                remainingshots = 1;
                break;
            default:
                remainingshots = 3;
                break;
        }
    }

    void OnGUI()
    {
    }

    /// <summary>
    /// The splatter sound plays on every call. Random.Range with int bounds excludes 10, so a
    /// scream plays on about 1 call in 10. The smoosh counter is then shown as plain text.
    /// </summary>
    public void smooshperson()
    {
        initscript.playsound("sfx_person-splatter", false, false);
        if (UnityEngine.Random.Range(0, 10) == 0) {
            initscript.playsound("sfx_short-scream", true, false);
        }

        smooshed++;
        smooshtxt.text = smooshed + "";
    }

    /// <summary>
    /// Spawns one pooled floating "$" text per call at most. After each text, dollarimmunity is set
    /// to 1, so the next call skips the effect and adds its amount straight to displaydollars;
    /// texts alternate with silent updates. If the current pool slot is still animating
    /// (ScriptFluff.active), the amount also goes straight to displaydollars and currentdollar does
    /// not advance. On the spawn path this method does not add num to displaydollars.
    /// </summary>
    private void spawndollartxt(int num, Vector2 spawnat = new Vector2())
    {
        if (dollarimmunity > 0)
        {
            dollarimmunity--;
            displaydollars += num;
            return;
        }

        txtpool[currentdollar].SetActive(true);

        ScriptFluff activescript = txtpool[currentdollar].GetComponent<ScriptFluff>();

        if (activescript.active)
        {
            displaydollars += num;
            return;
        }

        // Picks one of eight starting points on a ring around (640, 360). The points are 100 units
        // out on the axes and offset 75 on the diagonals; case 0 is (540, 360), directly left of
        // centre.
        int rand = UnityEngine.Random.Range(0, 8);

        Vector2 center = new Vector2(640, 360);
        Vector2 dest = new Vector2(1118, 690);

        switch (rand)
        {
            case 0:
                txtpool[currentdollar].transform.localPosition = new Vector3(540, 360, 0);
                break;
            case 1:
                txtpool[currentdollar].transform.localPosition = new Vector3(565, 435, 0);
                break;
            case 2:
                txtpool[currentdollar].transform.localPosition = new Vector3(640, 460, 0);
                break;
            case 3:
                txtpool[currentdollar].transform.localPosition = new Vector3(715, 435, 0);
                break;
            case 4:
                txtpool[currentdollar].transform.localPosition = new Vector3(740, 360, 0);
                break;
            case 5:
                txtpool[currentdollar].transform.localPosition = new Vector3(715, 285, 0);
                break;
            case 6:
                txtpool[currentdollar].transform.localPosition = new Vector3(640, 260, 0);
                break;
            case 7:
                txtpool[currentdollar].transform.localPosition = new Vector3(565, 285, 0);
                break;
        }

        // The default argument is (0, 0), so a caller asking for exactly the origin gets the ring
        // position instead. A real spawn point is set in world space, not local space.
        if (spawnat != new Vector2())
        {
            txtpool[currentdollar].transform.position = new Vector3(spawnat.x, spawnat.y, 0);
        }

        switch (UnityEngine.Random.Range(0, 6))
        {
            case 0:
                txtpool[currentdollar].GetComponent<TextMesh>().color = Color.red;
                break;
            case 1:
                txtpool[currentdollar].GetComponent<TextMesh>().color = Color.green;
                break;
            case 2:
                txtpool[currentdollar].GetComponent<TextMesh>().color = Color.blue;
                break;
            case 3:
                txtpool[currentdollar].GetComponent<TextMesh>().color = Color.cyan;
                break;
            case 4:
                txtpool[currentdollar].GetComponent<TextMesh>().color = Color.magenta;
                break;
            case 5:
                txtpool[currentdollar].GetComponent<TextMesh>().color = Color.yellow;
                break;
        }

        // The start point is read back from localPosition, so it covers both the ring point and a
        // world-space spawnat. It goes to ratiotopoint with the fixed HUD point (1118, 690) and 10
        // to give the text's destination.
        center.x = txtpool[currentdollar].transform.localPosition.x;
        center.y = txtpool[currentdollar].transform.localPosition.y;

        activescript.dest = ratiotopoint(dest, center, 10);

        txtpool[currentdollar].GetComponent<TextMesh>().text = "$" + num;
        activescript.num = num;
        activescript.activate("");

        // Advances round-robin through txtpool, wrapping to slot 0 after the last one.
        currentdollar++;
        if (currentdollar >= txtpool.Count)
        {
            currentdollar = 0;
        }
        dollarimmunity = 1;
    }

    /// <summary>
    /// Enlarges the pig icon to 110%; nothing in this method sets it back.
    /// </summary>
    public void pulsepig()
    {
        piggy.transform.localScale = new Vector3(1.1f, 1.1f, 1);
    }

    /// <summary>
    /// Single-dollar gains are counted in triggerdollar and paid only on every fourth call. The
    /// counter goes 1, 2, 3, then 4 &gt; 3, resets to 0 and adds 1 dollar, without the multiplier.
    /// Any other amount is scaled by multiplier; for example, adder 5 with multiplier 2 adds 10 to
    /// dollars and spawns "$10".
    /// </summary>
    public void adddollars(int adder, Vector2 spawnat = new Vector2()) {
        if (adder == 1)
        {
            triggerdollar++;
            if (triggerdollar > 3)
            {
                triggerdollar = 0;
                dollars += adder;
                spawndollartxt(adder, spawnat);
            }
        }
        else
        {
            dollars += adder * multiplier;
            spawndollartxt(adder * multiplier, spawnat);
        }
    }


    public void addscore(int adder) {
        // The meter gain grows with the special-meter upgrades; for example, spmeterupgrades 4
        // gives 1 + 2 = 3 points per call.
        int smeteradd = 1 + Mathf.RoundToInt(spmeterupgrades / 2);
        // A 1-point score gives no meter while triggerdollar, the counter kept by adddollars, is
        // odd.
        if (adder == 1 && triggerdollar % 2 != 0) {
            smeteradd = 0;
        }
        
        score += adder * multiplier;
        // With no special running, the full gain is added. While specialtimer is positive, at most
        // 1 point is added per call, and only if the ball is not flagged lowspeed.
        if (specialtimer <= 0)
        {
            specialmeter += smeteradd;
        }
        else
        {
            if (!ball.GetComponent<ScriptBall>().lowspeed)
            {
                if (smeteradd != 0)
                {
                    specialmeter += 1;
                }
            }
        }
        // The cap of 1500 is what updatetexts divides by 15 to reach 100 percent.
        if (specialmeter > 1500)
        {
            specialmeter = 1500;
        }
    }

    /// <summary>
    /// Negative energy is clamped to 0. If energy exceeds maxenergy, maxenergy is raised to match,
    /// so ratio stays between 0 and 1. The needle angle maps ratio 0 to 1 onto -90 to 90 and is
    /// then negated. For example, energy 50 of 100 gives ratio 0.5, angle 0 and the needle upright;
    /// full energy gives -90.
    /// </summary>
    void energymeterani()
    {
        if (energy < 0)
        {
            energy = 0;
        }
        if (energy > maxenergy)
        {
            maxenergy = energy;
        }
        float ratio = energy / maxenergy;
        float angle = (180 * ratio) - 90;

        energybar.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 0, ratio, 1);

        angle *= -1;

        // Below 20% of maxenergy, the bar turns red and the flash overlay pulses. pmeterframe
        // cycles 0 to 14, and the alpha climbs from 0.3 with it before dropping back when it
        // wraps.
        if (energy < maxenergy * 0.2f)
        {
            //flash this
            pmeterframe++;
            if (pmeterframe > 14)
            {
                pmeterframe = 0;
            }
            pmeterflash.GetComponent<tk2dSprite>().color = new Color(255, 255, 255, 0.3f + ((pmeterframe / 2) * 0.1f));
            energybar.GetComponent<tk2dClippedSprite>().SetSprite("gamehud2_bar_red");

        }
        else if (ratio <= 0.50f)
        {
            energybar.GetComponent<tk2dClippedSprite>().SetSprite("gamehud2_bar_yellow");
        }
        else
        {
            energybar.GetComponent<tk2dClippedSprite>().SetSprite("gamehud2_bar_green");
            pmeterflash.GetComponent<tk2dSprite>().color = new Color(255, 255, 255, 0f);
        }


        pmeterneedle.transform.eulerAngles = new Vector3(0, 0, angle);
    }

    void updatetexts()
    {
        scoretxt.GetComponent<TextMesh>().text = score + "";
        dollartxt.GetComponent<TextMesh>().text = "$" + displaydollars;
        shottxt.GetComponent<TextMesh>().text = remainingshots + "";
        destructiontxt.GetComponent<TextMesh>().text = destruction + "%";
        // Destruction shows red while it is still under the stage's minimum, mindestruction.
        if (mindestruction > destruction)
        {
            destructiontxt.GetComponent<TextMesh>().color = Color.red;
        }
        else
        {
            destructiontxt.GetComponent<TextMesh>().color = Color.white;
        }

        // 1500 meter points map to 100 percent. For example, specialmeter 750 gives 50, and the
        // top bar is clipped to half its width.
        int percent = Mathf.RoundToInt(specialmeter / 15);


        // The vertical meter fills to at most 0.74 of its height: 1500 gives 0.74 and 750 gives
        // 0.37.
        float ratio = 0.74f * ((specialmeter / 15.0f) / 100);

        specialbar.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 0, percent / 100.0f, 1);

        // The turn marker is hidden below 50 percent; nothing in this method shows it again.
        if (percent < 50)
        {
            smeterturn.GetComponent<MeshRenderer>().enabled = false;
        }

        if (percent >= 100)
        {
            speciallightning.GetComponent<MeshRenderer>().enabled = true;
            // The activeSelf check means specialtxtupdate runs only on the call where the meter
            // first reaches 100.
            if (!specialready.activeSelf)
            {
                specialready.SetActive(true);
                specialtxtupdate();
            }

            // slit cycles 0 to 7, and the switch maps it to frames 0, 1, 2, 3, 4, 3, 2, 1. The
            // lightning therefore plays forward and back.
            slit++;
            if (slit > 7)
            {
                slit = 0;
            }

            switch (slit)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                    speciallightning.GetComponent<tk2dSprite>().SetSprite("gamehud2_lit" + slit);
                    break;
                case 5:
                    speciallightning.GetComponent<tk2dSprite>().SetSprite("gamehud2_lit3");
                    break;
                case 6:
                    speciallightning.GetComponent<tk2dSprite>().SetSprite("gamehud2_lit2");
                    break;
                case 7:
                    speciallightning.GetComponent<tk2dSprite>().SetSprite("gamehud2_lit1");
                    break;
            }

            // "specialbar_special" is 18 characters long, so index 18 is the digit appended below.
            // The frame number is read back from the current sprite name and cycles 1, 2, 3, 4.
            // Any sprite name without a digit at that index makes Substring or Parse throw.
            int snum = Int32.Parse(smeterspecial.GetComponent<tk2dClippedSprite>().GetCurrentSpriteDef().name.Substring(18, 1));
            snum++;
            if (snum > 4)
            {
                snum = 1;
            }

            smeterspecial.GetComponent<tk2dClippedSprite>().SetSprite("specialbar_special" + snum);

            // The highlight alpha steps by 0.1 each call between about 0 and 0.5. The direction
            // flips once a bound is reached or passed.
            Color col = smeterhighight.GetComponent<tk2dClippedSprite>().color;
            if (smeterinc)
            {
                col.a += 0.1f;
                smeterhighight.GetComponent<tk2dClippedSprite>().color = col;
                if (col.a >= 0.5f)
                {
                    smeterinc = false;
                }
            }
            else
            {
                col.a -= 0.1f;
                smeterhighight.GetComponent<tk2dClippedSprite>().color = col;
                if (col.a <= 0)
                {
                    smeterinc = true;
                }
            }
        }
        else
        {
            speciallightning.GetComponent<MeshRenderer>().enabled = false;
            specialready.SetActive(false);
            // The special sprite and its highlight alpha are reset only if that renderer is
            // currently enabled.
            if (smeterspecial.GetComponent<MeshRenderer>().enabled == true)
            {
                smeterspecial.GetComponent<MeshRenderer>().enabled = false;
                smeterhighight.GetComponent<tk2dClippedSprite>().color = new Color(255, 255, 255, 0);
            }
        }

        smeterbar.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 0, 1, ratio);

        specialtxt.GetComponent<TextMesh>().text = Mathf.RoundToInt(specialmeter / 15) + "";
    }

    void powermeterani()
    {
        // dist is the ball's offset from the screen centre, taken as the camera x plus 640. moveby
        // is 5 at the centre and shrinks toward the edges. For example, at dist 130 it is (1 -
        // 130/150) * 5, about 0.67.
        float dist = powermeterball.transform.position.x - cam.transform.position.x - 640;
        float moveby = (1 - (Mathf.Abs(dist) / 150.0f)) * 5;

        // Direction flips only when the ball is past ±130 and still moving outward. This keeps the
        // flip from repeating on later calls while it is moving back in.
        if (dist >= 130 && powermeterdir > 0)
        {
            powermeterdir = -1;
        }
        else if (dist <= -130 && powermeterdir < 0)
        {
            powermeterdir = 1;
        }

        moveby *= powermeterdir;

        powermeterball.transform.position = new Vector3(powermeterball.transform.position.x + moveby, powermeterball.transform.position.y, powermeterball.transform.position.z);

        // Power drops half a point per unit of distance from the centre: dist 130 gives 105 - 65 =
        // 40. Within about 9 units, 105 minus the rounded half-distance exceeds 100. It is then
        // clamped to 100 and the ring flash restarts at full strength.
        shotpower = 105 - Mathf.RoundToInt(Mathf.Abs(dist) / 2.0f);
        if (shotpower > 100)
        {
            shotpower = 100;
            powermeterflashframe = 10;
        }

        // The flash fades from alpha 1.0 by 0.1 per call after the last perfect reading.
        if (powermeterflashframe >= 0)
        {
            powermetercircleflash.GetComponent<tk2dSprite>().color = new Color(255, 255, 255, powermeterflashframe / 10.0f);
            powermeterflashframe--;
        }
        // The rich-text color tag makes the number render red.
        powertxt.GetComponent<TextMesh>().text = "<color=red>" + shotpower + "</color>";
    }

    void loadingani()
    {
        // The animation advances one frame every third call. Frames run 1 to 10 as sprites
        // loading1 to loading10. The shark switches sprite at frame 5 and switches back when the
        // count wraps to 1.
        loadingsubframe++;
        if (loadingsubframe > 2)
        {
            loadingsubframe = 0;
            loadingframe++;
            if (loadingframe > 10)
            {
                loadingframe = 1;
                loadingshark.GetComponent<tk2dSprite>().SetSprite("loadingsharky");
            }
            if (loadingframe == 5)
            {
                loadingshark.GetComponent<tk2dSprite>().SetSprite("loadingsharky2");
            }

            loadingtxt.GetComponent<tk2dSprite>().SetSprite("loading" + loadingframe);
        }
    }

    void stagenameani()
    {
        // The next reveal length is one more than the text currently shown. A new character is
        // added only on every sixth call, when tmrstagename passes 5, so a 4-letter name takes
        // about 24 calls to appear in full.
        int numchars = stagenamemain.text.Length + 1;
        string txt = "";

        if (numchars <= initscript.stagename.Length)
        {
            tmrstagename++;
            if (tmrstagename > 5)
            {
                txt = initscript.stagename.Substring(0, numchars);
                tmrstagename = 0;
                stagenamemain.text = txt;
                stagenameshadow0.text = txt;
                stagenameshadow1.text = txt;
                stagenameshadow2.text = txt;
                stagenameshadow3.text = txt;
            }
        }

        // The fade can run while the name is still being typed. Alpha drops 0.01 per call, about
        // 100 calls from full. At 0 it sets txtover and deactivates the holder, which Find could
        // not return again later.
        if (removetxt)
        {
            float newalpha = stagenamemain.color.a - 0.01f;
            stagenamemain.color = new Color(255,255,255,newalpha);
            stagenameshadow0.color = new Color(0,0,0,newalpha);
            stagenameshadow1.color = new Color(0,0,0,newalpha);
            stagenameshadow2.color = new Color(0,0,0,newalpha);
            stagenameshadow3.color = new Color(0,0,0,newalpha);

            if (newalpha <= 0)
            {
                txtover = true;
                GameObject.Find("/hudholder/stagenameholder").SetActive(false);
            }
        }
    }

    void perfectshotani()
    {
        // Each call lowers the alpha by 0.01 and moves the text up 1 unit. At alpha 0 the holder
        // is deactivated and perfectshotactive is cleared, so the fade ends by itself.
        float newalpha = perfectshotmain.color.a - 0.01f;
        Vector3 v3 = perfectshot.transform.localPosition;
        v3.y += 1;

        perfectshotmain.color = new Color(255, 0, 0, newalpha);

        perfectshotshadow0.GetComponent<TextMesh>().color = new Color(0, 0, 0, newalpha);
        perfectshotshadow1.GetComponent<TextMesh>().color = new Color(0, 0, 0, newalpha);
        perfectshotshadow2.GetComponent<TextMesh>().color = new Color(0, 0, 0, newalpha);
        perfectshotshadow3.GetComponent<TextMesh>().color = new Color(0, 0, 0, newalpha);

        perfectshot.transform.localPosition = v3;
        if (newalpha <= 0)
        {
            perfectshot.SetActive(false);
            perfectshotactive = false;
        }
    }
}
