using UnityEngine;
using System;

public partial class ScriptInit : MonoBehaviour
{
		/// <summary>
		/// The KeyCode whose key or mouse button went down this frame; KeyCode.Plus, the caller's
		/// "nothing pressed" sentinel, when none did.
		/// </summary>
		KeyCode detectPressedKeyOrButton ()
		{
				foreach (KeyCode k in Enum.GetValues (typeof(KeyCode))) {
						if (Input.GetKeyDown (k))
								return k;
				}
				return KeyCode.Plus;
		}
}
