/*
 * Sets up one stage tile on the stage-select screen from its object name and saved record. `Start`
 * parses the id from "stageblock (N)" and places the tile in a two-row, six-column grid within its
 * group of 12. It then labels the tile with world and stage numbers (in nines) and shows a lock,
 * medal, score or "new" badge from `ScriptInit.scoredata`. Tiles outside the shared
 * `ScriptInit.stagegroup` are shifted 3000 units right. `groupright` and `groupleft` swap the
 * whole visible group and write the new group back to the shared value. `FixedUpdate` loops the
 * "new" badge animation.
 */
using UnityEngine;

public class ScriptStageSelecter : MonoBehaviour
{
    private GameObject medal; 
    private GameObject locks; 
    private GameObject lock1; 
    private GameObject lock2; 
    private GameObject playbutton; 
    private GameObject newstage; 
    private TextMesh scoretxt; 
    private TextMesh percenttxt; 
    private TextMesh timetxt; 
    private GameObject bottomtext; 

    public string type; 
    public int id; 
    private ScriptInit initscript; 
    private ScriptInit.stagedata currentdata; 
    /// <summary>
    /// Each tile keeps its own copy, which is updated only on the tile whose group method is
    /// called; the shared value is `ScriptInit.stagegroup`.
    /// </summary>
    private int currentgroup; 
    private bool aninew = false;
    private int aniframe = 0;

    public int stagegroup = 0;
    private int subposition = 0; 

    /// <summary>
    /// The group methods look up tiles "/stageblock (0)" through "/stageblock (48)", so all of them
    /// must exist in the scene.
    /// </summary>
    private int maxlevels = 49;

    public bool fbactive = false; 

    private FileBrowser fb;

	// Use this for initialization
	void Start ()
    {
        fb = new FileBrowser(Application.dataPath);
        fb.searchPattern = "*.txt"; 

	    string tempid = gameObject.name.Replace("stageblock (",""); 
        int column = 0; 
        tempid = tempid.Replace(")", "");
        // "stageblock (14)" becomes "14" and then 14. A name of any other shape makes `int.Parse`
        // throw.
        id = int.Parse(tempid);

        // For example, id 14 gives slot 2 in group 1, and id 7 gives slot 7 in group 0.
        if (id < 12)
        {
            subposition = id;
            stagegroup = 0; 
        }
        else 
        {
            subposition = id % 12; 
            stagegroup = Mathf.FloorToInt(id / 12); 
        }

        if (subposition < 6) 
        {
            column = subposition; 
        }
        else
        {
            column = subposition - 6;
        }

        // Columns 0 to 5 put x at -433, -260, up to 432. Slots 0–5 form the top row at y 157, and
        // slots 6–11 the bottom row at -105.
        float posx = -433f + (173 * column);
        float posy = 157f; 
        if (subposition > 5)
        {
            posy = -105;
        }

        transform.position = new Vector3(posx, posy, 0f); 

        int world = 0; 
        int worldstage = 0; 
        // Ids are numbered in worlds of nine: id 14 gives world 2, stage 6, labelled "2-6:".
        if (id < 9) 
        {
            world = 1; 
            worldstage = id + 1; 
        }
        else 
        {
            world = Mathf.FloorToInt(id / 9) + 1; 
            worldstage = (id % 9) + 1; 
        }


        string stagetxt = world + "-" + worldstage + ":";
        GameObject.Find("/" + gameObject.name + "/toptext/stagenum").GetComponent<TextMesh>().text = stagetxt; 

        medal = GameObject.Find("/stageblock (" + id + ")/medal");
        locks = GameObject.Find("/stageblock (" + id + ")/lock");
        lock1 = GameObject.Find("/stageblock (" + id + ")/lock/lock1");
        lock2 = GameObject.Find("/stageblock (" + id + ")/lock/lock2");
        playbutton = GameObject.Find("/stageblock (" + id + ")/playbutton");
        newstage = GameObject.Find("/stageblock (" + id + ")/newstage");
        scoretxt = GameObject.Find("/stageblock (" + id + ")/bottomtext/scoretxt").GetComponent<TextMesh>();
        percenttxt = GameObject.Find("/stageblock (" + id + ")/bottomtext/percenttxt").GetComponent<TextMesh>();
        timetxt = GameObject.Find("/stageblock (" + id + ")/bottomtext/timetxt").GetComponent<TextMesh>();
        bottomtext = GameObject.Find("/stageblock (" + id + ")/bottomtext");

        try
        {
            initscript = GameObject.Find("/Main").GetComponent<ScriptInit>();
            // Throws past the end of scoredata or without /Main; the catch leaves the block's
            // data as laid out.
            currentdata = ScriptInit.scoredata[id];
            if (!currentdata.completed) 
            {
                bottomtext.SetActive(false);
                medal.SetActive(false);
            }
            else 
            {
                playbutton.transform.GetComponent<tk2dSprite>().SetSprite("stageselect_replay_up");
                newstage.SetActive(false);
                scoretxt.text = currentdata.score + "";
                percenttxt.text = currentdata.destruction + "%";
                timetxt.text = currentdata.time;
                // The medal string is used directly as a sprite name. "none" shows the fail sprite
                // instead, set slightly higher.
                if (currentdata.medal == "none") 
                {
                    medal.GetComponent<tk2dSprite>().SetSprite("stageselect_fail");
                    medal.transform.localPosition = new Vector3(50f, -62f, -0.021f); 
                }
                else 
                {
                    medal.GetComponent<tk2dSprite>().SetSprite(currentdata.medal);
                    medal.transform.localPosition = new Vector3(50f, -77f, -0.021f);
                }
            }

            // An unlocked stage at 100% destruction keeps the lock frame but hides `lock2` and
            // reskins `lock1`. Any other unlocked stage hides the whole lock group.
            if (!currentdata.locked)
            {
                if (currentdata.destruction == 100)
                {
                    lock2.SetActive(false); 
                    lock1.GetComponent<tk2dSprite>().SetSprite("stageselect_100frame");
                }
                else 
                {
                    locks.SetActive(false);
                }
            }
            else 
            {
                playbutton.SetActive(false);
                medal.SetActive(false);
                newstage.SetActive(false);
                bottomtext.SetActive(false);
            }

            // Only stages that are unlocked but not yet completed animate the "new" badge.
            if (!currentdata.completed && !currentdata.locked) 
            {
                aninew = true; 
            }

            bottomtext.transform.localPosition = new Vector3(0f, -6f, 0f); 
        }
        catch
        {
            Debug.Log("no init script :<");
        }

        // The group is read from the shared static, so the selected group carries over when this
        // screen is set up again.
        currentgroup = ScriptInit.stagegroup; 
        if (stagegroup != currentgroup)
        {
            transform.position = new Vector3(transform.position.x + 3000, transform.position.y, transform.position.z); 
        }

        // Only tile 0 sets the arrows, so this runs once. Group 0 hides the left arrow and group 4
        // hides the right; the group methods do not change them.
        if (id == 0)
        {
            if (ScriptInit.stagegroup < 1)
            {
                GameObject.Find("/arrowleft").GetComponent<MeshRenderer>().enabled = false;
            }
            else if (ScriptInit.stagegroup > 3)
            {
                GameObject.Find("/arrowright").GetComponent<MeshRenderer>().enabled = false;
            }
        }
	}
	
    void OnGUI()
    {
    }

    /// <summary>
    /// Stops at group 4, the last one, since id 48 is in group 4. Otherwise it moves the current
    /// group's tiles 3000 right and brings the next group's tiles 3000 left; for example, from
    /// group 1, ids 12–23 go out and 24–35 come in.
    /// </summary>
    public void groupright() 
    {
        if (currentgroup > 3) 
        {
            return; 
        }

        for (int i = 0; i < maxlevels; i++) 
        {
            ScriptStageSelecter sl = GameObject.Find("/stageblock (" + i + ")").GetComponent<ScriptStageSelecter>(); 
            if (sl.stagegroup == currentgroup) 
            {
                Vector3 oldpos = sl.transform.position; 
                oldpos.x += 3000f; 
                sl.transform.position = oldpos; 
            }
        }

        currentgroup ++; 

        for (int i = 0; i < maxlevels; i++)
        {
            ScriptStageSelecter sl = GameObject.Find("/stageblock (" + i + ")").GetComponent<ScriptStageSelecter>();
            if (sl.stagegroup == currentgroup)
            {
                Vector3 oldpos = sl.transform.position;
                oldpos.x -= 3000f;
                sl.transform.position = oldpos;
            }
        }

        ScriptInit.stagegroup = currentgroup; 
    }

    /// <summary>
    /// Mirror of `groupright`: it stops at group 0 and brings in the previous group.
    /// </summary>
    public void groupleft()
    {
        if (currentgroup < 1)
        {
            return;
        }

        for (int i = 0; i < maxlevels; i++)
        {
            ScriptStageSelecter sl = GameObject.Find("/stageblock (" + i + ")").GetComponent<ScriptStageSelecter>();
            if (sl.stagegroup == currentgroup)
            {
                Vector3 oldpos = sl.transform.position;
                oldpos.x += 3000f;
                sl.transform.position = oldpos;
            }
        }

        currentgroup--;

        for (int i = 0; i < maxlevels; i++)
        {
            ScriptStageSelecter sl = GameObject.Find("/stageblock (" + i + ")").GetComponent<ScriptStageSelecter>();
            if (sl.stagegroup == currentgroup)
            {
                Vector3 oldpos = sl.transform.position;
                oldpos.x -= 3000f;
                sl.transform.position = oldpos;
            }
        }

        ScriptInit.stagegroup = currentgroup;
    }

    // Update is called once per frame
    void Update ()
    {

	}

    void FixedUpdate() 
    {
        // `aniframe` cycles from 0 to 19, one sprite per physics step. Every fourth frame (0, 4,
        // 8, 12, 16) shows new9, and the frames between run out to new1, new6, new5, new3 and
        // new8.
        if (aninew)
        {
            switch (aniframe)
            {
                case 0:
                case 4:
                case 8:
                case 12:
                case 16:
                    newstage.GetComponent<tk2dSprite>().SetSprite("stageselect_new9");
                break;

                case 1:
                case 3:
                case 13:
                case 15:
                    newstage.GetComponent<tk2dSprite>().SetSprite("stageselect_new2");
                break;

                case 2:
                    newstage.GetComponent<tk2dSprite>().SetSprite("stageselect_new1");
                    break;

                case 14:
                    newstage.GetComponent<tk2dSprite>().SetSprite("stageselect_new3");
                    break;

                case 9:
                case 11:
                    newstage.GetComponent<tk2dSprite>().SetSprite("stageselect_new4");
                    break;

                case 10:
                    newstage.GetComponent<tk2dSprite>().SetSprite("stageselect_new5");
                    break;

                case 5:
                case 7:
                case 17:
                case 19:
                    newstage.GetComponent<tk2dSprite>().SetSprite("stageselect_new7");
                    break;

                case 6:
                    newstage.GetComponent<tk2dSprite>().SetSprite("stageselect_new6");
                    break;

                case 18:
                    newstage.GetComponent<tk2dSprite>().SetSprite("stageselect_new8");
                    break;

            }

            aniframe++;
            if (aniframe > 19)
            {
                aniframe = 0;
            }
        }
    }
}
