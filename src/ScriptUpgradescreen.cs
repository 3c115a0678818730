/*
 * Prepares the upgrade screen from the static levels and money in ScriptInit. It sizes each
 * category bar at 59 units per level, shows the money, removes locks from unlocked balls, hides
 * the ball store and fills the cost column. updatecosts is public so ScriptUpgradeClickable can
 * refresh prices and max buttons after each purchase.
 */
using UnityEngine;

public class ScriptUpgradescreen : MonoBehaviour {

	ScriptInit initscript;
	/// <summary>
	/// Found in Start, then shown or hidden by ScriptUpgradeClickable's store and upgrade buttons.
	/// </summary>
	public GameObject ballholder;
	
	// Use this for initialization
	void Start () {
		// Everything runs inside one try, so the first missing object or component stops the rest
		// of the setup and leaves initscript null.
		try{
			initscript = GameObject.Find("/Main").GetComponent<ScriptInit>();
			GameObject.Find("/barholder/barspeed").GetComponent<tk2dTiledSprite>().dimensions = new Vector2(ScriptInit.speedups*59,28);
			GameObject.Find("/barholder/barstamina").GetComponent<tk2dTiledSprite>().dimensions = new Vector2(ScriptInit.staminaups*59,28);
			GameObject.Find("/barholder/barpower").GetComponent<tk2dTiledSprite>().dimensions = new Vector2(ScriptInit.powerups*59,28);
			GameObject.Find("/barholder/barbuoyancy").GetComponent<tk2dTiledSprite>().dimensions = new Vector2(ScriptInit.buoyancyups*59,28);
			GameObject.Find("/barholder/barluck").GetComponent<tk2dTiledSprite>().dimensions = new Vector2(ScriptInit.luckups*59,28);
			GameObject.Find("/barholder/barspability").GetComponent<tk2dTiledSprite>().dimensions = new Vector2(ScriptInit.spabilityups*59,28);
			GameObject.Find("/barholder/barspmeter").GetComponent<tk2dTiledSprite>().dimensions = new Vector2(ScriptInit.spmeterups*59,28);
			GameObject.Find("/dollartext").GetComponent<TextMesh>().text = "$"+ScriptInit.money;
			ballholder = GameObject.Find("/ballholder");
			
			if(ScriptInit.rhinounlocked){
				GameObject.Find("/ballholder/rhinoballholder/rhinolock").SetActive(false);
			}
			if(ScriptInit.dinounlocked){
				GameObject.Find("/ballholder/dinoballholder/dinoballlock").SetActive(false);
			}
			if(ScriptInit.sharkunlocked){
				GameObject.Find("/ballholder/sharkballholder/sharkballlock").SetActive(false);
			}
			
			// Hidden only after the lock objects have been found, because GameObject.Find skips
			// inactive objects.
			ballholder.SetActive(false);
			updatecosts();
			initscript.musicset("godball-random11");
		}catch{
			initscript = null;
		}
	}
	/// <summary>
	/// Formats the price of reaching level ups with a trailing newline, using the same rule as
	/// ScriptUpgradeClickable.reqdollar; e.g. 3 gives "$1500\n" and 10 gives "$10000\n".
	/// </summary>
	string dollarstring(int ups){
		ups*=500;
		if(ups>4000){ups*=2;}
		string st = "$"+ups+"\n";
		return(st);
	}
	
	/// <summary>
	/// Builds one line per category in button order 0 to 6. A category at level 10 gets an empty
	/// line so later prices stay on their rows, and its button gets the max sprite, which
	/// ScriptUpgradeClickable checks before changing sprites.
	/// </summary>
	public void updatecosts(){
		string st = dollarstring(ScriptInit.speedups+1);
		if(ScriptInit.speedups == 10){st = "\n";
		GameObject.Find("/buttonholder/buybutton 0").GetComponent<tk2dSprite>().SetSprite("upgradescreen_maxbutton");}
		string str = st;
		st = dollarstring(ScriptInit.staminaups+1);
		if(ScriptInit.staminaups == 10){st = "\n";
		GameObject.Find("/buttonholder/buybutton 1").GetComponent<tk2dSprite>().SetSprite("upgradescreen_maxbutton");}
		str += st;
		st = dollarstring(ScriptInit.powerups+1);
		if(ScriptInit.powerups == 10){st = "\n";
		GameObject.Find("/buttonholder/buybutton 2").GetComponent<tk2dSprite>().SetSprite("upgradescreen_maxbutton");}
		str += st;
		st = dollarstring(ScriptInit.buoyancyups+1);
		if(ScriptInit.buoyancyups == 10){st = "\n";
		GameObject.Find("/buttonholder/buybutton 3").GetComponent<tk2dSprite>().SetSprite("upgradescreen_maxbutton");}
		str += st;
		st = dollarstring(ScriptInit.luckups+1);
		if(ScriptInit.luckups == 10){st = "\n";
		GameObject.Find("/buttonholder/buybutton 4").GetComponent<tk2dSprite>().SetSprite("upgradescreen_maxbutton");}
		str += st;
		st = dollarstring(ScriptInit.spabilityups+1);
		if(ScriptInit.spabilityups == 10){st = "\n";
		GameObject.Find("/buttonholder/buybutton 5").GetComponent<tk2dSprite>().SetSprite("upgradescreen_maxbutton");}
		str += st;
		st = dollarstring(ScriptInit.spmeterups+1);
		if(ScriptInit.spmeterups == 10){st = "\n";
		GameObject.Find("/buttonholder/buybutton 6").GetComponent<tk2dSprite>().SetSprite("upgradescreen_maxbutton");}
		str += st;
		GameObject.Find("/costtext").GetComponent<TextMesh>().text = str;
	}
	
	void Update () {
	}
}
