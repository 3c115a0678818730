/*
 * Serializable record of one undo entry: a background value and change flag, an add/delete marker,
 * ids, a location, x scale, a layer, and per-tile lists of scale, location and id.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ScriptUndoClass{
	public string bg="0";
	public bool bgchange=false;
	public string adddel=string.Empty;
	public string id=string.Empty;
	public string colid=string.Empty;
	public Vector2 loc=new Vector2(0,0);
	public int scalex=0;

	public List<int> tilescalex=new List<int>();
	public List<Vector2> tileloc=new List<Vector2>();
	public List<int> tileid=new List<int>();
	public int layer;
}
