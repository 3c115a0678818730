using UnityEngine;

/// <summary>
/// Marks the playfield's border edge, so specials can tell the border from other colliders.
/// </summary>
public class ScriptBorder : MonoBehaviour {
}
