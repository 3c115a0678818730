/*
 * Forwards trigger stay and exit events from this child collider to the ScriptLevelEditItem on its
 * parent, which Start looks up.
 */
using UnityEngine;

public class ScriptColliderPass : MonoBehaviour 
{
		ScriptLevelEditItem scriptparent;

		void Start () 
		{
				scriptparent = transform.parent.GetComponent<ScriptLevelEditItem>();
		}
		void Update () 
		{
		}
		void OnTriggerEnter2D (Collider2D obj)
		{
		}
		void OnTriggerStay2D (Collider2D obj)
		{
				scriptparent.Stay2D(obj);
		}
		void OnTriggerExit2D (Collider2D obj)
		{
				scriptparent.Exit2D(obj);
		}
}
