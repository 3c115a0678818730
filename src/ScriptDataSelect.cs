/*
 * Shows one save slot on the data select screen, chosen by id. Start finds the slot's children
 * under /dataselect/dataholder{id}. If PlayerPrefs holds dataslot{id}, it fills in kills, unlocked
 * count and play time from the s{id} keys; otherwise it hides them. Hovering lights the slot.
 * Clicking stores id in ScriptInit.currentdata before the score data and stats are loaded and the
 * title screen is shown.
 */
using UnityEngine;

public class ScriptDataSelect : MonoBehaviour 
{
		public int id;
		ScriptInit initscript;
		GameObject highlight;
		GameObject txtkills;
		GameObject txttime;
		GameObject txtunlocked;
		GameObject empty;
		GameObject bg;
		bool isover;

		void Start () 
		{
				initscript = GameObject.Find("/Main").GetComponent<ScriptInit>();
				bg = GameObject.Find("/dataselect/dataholder"+id+"/bg");
				highlight = GameObject.Find("/dataselect/dataholder"+id+"/highlight");
				highlight.SetActive(false);
				empty = GameObject.Find("/dataselect/dataholder"+id+"/empty");
				txtkills = GameObject.Find("/dataselect/dataholder"+id+"/txtkills");
				txttime = GameObject.Find("/dataselect/dataholder"+id+"/txttime");
				txtunlocked = GameObject.Find("/dataselect/dataholder"+id+"/txtunlocked");

				if(PlayerPrefs.HasKey("dataslot" + id))
				{
						empty.SetActive(false);
	 					txtkills.GetComponent<TextMesh>().text = PlayerPrefs.GetInt("s"+id+"totalkills") + "";
	 					txtunlocked.GetComponent<TextMesh>().text = PlayerPrefs.GetInt("s"+id+"unlocked") + "";
						// Play time is stored as milliseconds in an int.
						System.TimeSpan t = System.TimeSpan.FromMilliseconds(PlayerPrefs.GetInt("s"+id+"totaltime"));
						// TotalHours is truncated, so hours can pass 23; for example, 3,900,000 ms
						// is 1 hour 5 minutes, first "1:5" and then padded below to "1:05".
						string timetext = (int)t.TotalHours + ":" + t.Minutes;
						if(t.Minutes < 10)
						timetext = (int)t.TotalHours + ":0" + t.Minutes;

						txttime.GetComponent<TextMesh>().text = timetext;
				}
				else
				{
						bg.SetActive(false);
						txtkills.SetActive(false);
						txttime.SetActive(false);
						txtunlocked.SetActive(false);
				}
		}
		void Update () 
		{
		}
		void OnMouseOver()
		{
				highlight.SetActive(true);
				// isover makes the hover sound play once per entry instead of every frame the
				// mouse stays over the slot.
				if(!isover) initscript.playsound("menuover",false,false);
				isover = true;
		}
		void OnMouseExit()
		{
				highlight.SetActive(false);
				isover = false;
		}
		void OnMouseDown()
		{
				highlight.SetActive(false);
				ScriptInit.currentdata = id;
				initscript.populatescoredata();
				initscript.populatestats();
				initscript.swaptotitle();
		}
}
