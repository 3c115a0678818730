using System.IO;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>sceneplayfield: a stage in play.</summary>
    static void Playfield()
    {
        // The stamp and effect template (a prefab, so not reached by path): its collider and its
        // special are off until an effect turns them on.
        var sc3fab = new GameObject("sc3fab");
        sc3fab.AddComponent<tk2dClippedSprite>();
        CircleCollider2D fxcircle = sc3fab.AddComponent<CircleCollider2D>();
        fxcircle.isTrigger = true;
        fxcircle.enabled = false;
        sc3fab.AddComponent<ScriptSpecial>().enabled = false;

        Engine.Place<ScriptPlayfield>("/ScriptHolder", p =>
        {
            p.sc3fab = sc3fab;
            p.spriteCollection1 = Tiles1();
            p.spriteCollection2 = new tk2dSpriteCollectionData("stamps");
            p.spriteCollection3 = new tk2dSpriteCollectionData("fx");
            p.spriteCollectionHud = new tk2dSpriteCollectionData("hud");
            for (int i = 1; i <= 49; i++)
            {
                string file = DataFile("levels/demostage" + i + ".txt");
                if (File.Exists(file)) typeof(ScriptPlayfield).GetField("demostage" + i).SetValue(p, new TextAsset(File.ReadAllText(file)));
            }
        });
        Engine.Place<ScriptBoss>("/ScriptHolder");
        Ball("/ball", false);
        Ball("/shadowball", true);
        // The pause panel's buttons start before ScriptPause's Start hides the panel, while they can
        // still find the playfield.
        Buttons("/options", "playmodeunpause", "exittotitle", "optioncreditsplay", "optiondataselect");
        Engine.Place<ScriptPause>("/Pause", p =>
        {
            p.ball = GameObject.Find("/ball");
            p.shadowball = GameObject.Find("/shadowball");
            p.scriptholder = GameObject.Find("/ScriptHolder");
            p.options = GameObject.Find("/options");
        });
        Engine.Place<ScriptPrompt>("/tk2dCamera/promptholder/promptnormal", p => p.type = "normal");
        Engine.Place<ScriptPrompt>("/tk2dCamera/promptholder/promptunlock", p => p.type = "unlock");
        Buttons("/tk2dCamera/promptholder/promptnormal", "prompt");
        Buttons("/tk2dCamera/promptholder/promptunlock", "prompt");
        // Sprites the code reads back before it first sets them.
        GameObject.Find("/hudholder/specialmeter/barspecial").GetComponent<tk2dClippedSprite>().SetSprite("specialbar_special1");
        // The power meter's ball starts at the middle of the screen, where the hud's x is the camera's.
        GameObject.Find("/hudholder/powermeter/layer3/powermeterball").transform.localPosition = new Vector3(640, 0, 0);

        // Specials: trigger circles on bodies, so their contacts reach ScriptSpecial.
        for (int i = 1; i <= 8; i++)
        {
            Special("/sharkspecial/sharkspecial (" + i + ")", "shark", false);
            Special("/dinospecial/dinospecial (" + i + ")", "dino", false);
        }
        Special("/cheetahspecial", "cheetah", true);
        Special("/rhinospecial", "rhino", true);

        // Pooled fluff: people (two children: splash and fire) and the dollar texts.
        Fluff("/person", "person").AddComponent<BoxCollider2D>().isTrigger = true;
        Fluff("/dollartext", "dollar");

        // Bosses: the bodies the ball bounces off, their shots and the pieces that animate.
        Fluff("/bossserpent", "bossserpent").AddComponent<BoxCollider2D>().size = new Vector2(96, 96);
        for (int i = 0; i < 15; i++) Fluff("/bossserpent/splashy (" + i + ")", "splashy");
        Fluff("/bossserpent/eyes/left", "serpenteye");
        Fluff("/bossserpent/eyes/right", "serpenteye");
        for (int i = 0; i < 3; i++)
        {
            CircleCollider2D shot = Fluff("/bossserpentshot (" + i + ")", "serpentshot").AddComponent<CircleCollider2D>();
            shot.isTrigger = true;
            shot.radius = 12;
            Fluff("/lightning (" + i + ")", "lightning").AddComponent<BoxCollider2D>().isTrigger = true;
        }
        Fluff("/bossshadow", "bossshadow").AddComponent<CircleCollider2D>().radius = 48;
        for (int i = 0; i < 10; i++) GameObject.Find("/bossshadow/blackfire (" + i + ")").GetComponent<tk2dClippedSprite>().SetSprite("blackfire1");
        for (int i = 0; i < 9; i++)
        {
            Fluff("/bossshadow/swordholder/sword (" + i + ")", "blacksword");
            GameObject.Find("/bossshadow/swordholder/sword (" + i + ")").transform.GetChild(1).GetComponent<tk2dClippedSprite>().SetSprite("blackfire1");
        }
        Fluff("/bossthunder", "bossthunder").AddComponent<CircleCollider2D>().radius = 48;

        Engine.Place<ScriptBorder>("/borderedge");
        // The footprint colliders stamps copy, as the editor holds them, and the flippers'.
        FootprintColliders();
        foreach (string id in new[] { "flipperbottom1", "flippertop1" }) GameObject.Find("/colliderpool/colliderbox" + id).GetComponent<BoxCollider2D>().size = new Vector2(64, 16);

        Buttons("/tk2dCamera/summaryholder", "summaryreplay", "summarycontinue");
        Buttons("/hudholder/buyballholder", "buyball");
        Buttons("/hudholder/topbar", "leftballselect", "rightballselect");
        Buttons("/hudholder/returntoeditorholder", "returntoeditor");
    }

    static void Ball(string path, bool shadow)
    {
        Engine.Place<ScriptBall>(path, b => b.shadow = shadow);
        GameObject.Find(path).AddComponent<Rigidbody2D>();
        GameObject.Find(path).AddComponent<CircleCollider2D>().radius = 16;
    }

    static void Special(string path, string type, bool kinematic)
    {
        Engine.Place<ScriptSpecial>(path, s => s.type = type);
        GameObject.Find(path).AddComponent<Rigidbody2D>().isKinematic = kinematic;
        GameObject.Find(path).AddComponent<CircleCollider2D>().isTrigger = true;
    }

    static GameObject Fluff(string path, string type)
    {
        Engine.Place<ScriptFluff>(path, f => f.type = type);
        return GameObject.Find(path);
    }
}
