/*
 * Tracks one placed level-editor item and resolves overlaps with other items through its child
 * collider's callbacks. Start marks the item whose id is "l1main" as the main item and finds the
 * ScriptLevelEdit on /ScriptHolder, which every other method uses. Update ages a "new" id into an
 * "old" one after countdown frames and reports overlaps to that shared script. Stay2D removes or
 * tints touching items, recording each removal through undolevel first, and Exit2D clears the
 * tint.
 */
using UnityEngine;
using tk2dRuntime.TileMap;

public class ScriptLevelEditItem : MonoBehaviour {

    /// <summary>
    /// Ids are read as a two-character prefix followed by "new" or "old"; Substring(2,3) throws for
    /// ids shorter than five characters.
    /// </summary>
    public string id = "new", colliderid;
    public bool truemain = false;
    public int countdown, layer=1, killcounter=0;
    ScriptLevelEdit script;
    public bool overlap = false, passfail = false;
    public string idname;
   


   void Start() {

        if (id == "l1main") {
            truemain = true;
        }

        script = GameObject.Find("/ScriptHolder").GetComponent<ScriptLevelEdit>();
    }

    void Update() {
        
        // For example, "abnew" with countdown 1 becomes "abold" on the next frame; the main item
        // never ages.
        if (countdown > 0 && !truemain) {
            countdown--;
            if(countdown <= 0) { 
            id = id.Substring(0, 2) + "old";
            }
        }

        if(killcounter > 0) { 
        killcounter--;
        }

        // While flagged, this item is added to script.overlaps and counted in numoverlap again on
        // every frame.
        if (overlap) {
            script.numoverlap ++;
            script.overlaps.Add(gameObject);
        }
        
    }



    public void Enter2D(Collider2D obj) {
    }

    public void Stay2D(Collider2D obj) { 


        // The collider sits on a child object, so the item data is read from its parent.
        ScriptLevelEditItem objinfo = obj.transform.parent.GetComponent<ScriptLevelEditItem>();
        if (!truemain && objinfo != null && !objinfo.truemain) {
            // A freshly placed item replaces an older item with the same prefix, unless
            // script.ignore is set.
            if (id.Substring(0, 2) == objinfo.id.Substring(0, 2) && id.Substring(2,3) == "new" && objinfo.id.Substring(2, 3) == "old" && !script.ignore) {
                // The removed item's layer, position, sprite name, collider id and x scale are
                // passed to undolevel before Destroy so the removal can be recorded.
                script.undolevel(false, "0", "add", objinfo.layer, obj.transform.parent.transform.position, obj.transform.parent.GetComponent<tk2dSprite>().CurrentSprite.name, objinfo.colliderid, obj.transform.parent.localScale.x);
                Destroy(obj.transform.parent.gameObject);
                Debug.Log("old item removed");
            }
        }else if(truemain && objinfo!= null && script.erasermode && script.holdingb0){
            script.undolevel(false, "0", "add", objinfo.layer, obj.transform.parent.transform.position, obj.transform.parent.GetComponent<tk2dSprite>().CurrentSprite.name, objinfo.colliderid, obj.transform.parent.localScale.x);
            Destroy(obj.transform.parent.gameObject);
        } else if (truemain && killcounter>0 && objinfo != null && id.Substring(0, 2) == objinfo.id.Substring(0, 2)) {
            script.undolevel(false, "0", "add", objinfo.layer, obj.transform.parent.transform.position, obj.transform.parent.GetComponent<tk2dSprite>().CurrentSprite.name, objinfo.colliderid, obj.transform.parent.localScale.x);
            Destroy(obj.transform.parent.gameObject);
        } else if (truemain && objinfo != null && script.layer!=1){
            obj.transform.parent.GetComponent<tk2dSprite>().color = new Color(255,0,0,obj.transform.parent.GetComponent<tk2dSprite>().color.a);
            objinfo.overlap = true;
        }

    }

    public void Exit2D(Collider2D obj) {
        ScriptLevelEditItem objinfo = obj.transform.parent.GetComponent<ScriptLevelEditItem>();

        if (truemain && objinfo != null && script.layer!=1) {
            obj.transform.parent.GetComponent<tk2dSprite>().color = new Color(255,255,255,obj.transform.parent.GetComponent<tk2dSprite>().color.a);
            objinfo.overlap = false;
        }


    }


}
