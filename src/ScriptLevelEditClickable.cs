/*
 * Turns mouse clicks and hovers on editor scene objects into commands for the ScriptLevelEdit
 * component on /ScriptHolder, and picks the command by the string in id. Start caches that
 * component and, when /Main exists, the ScriptInit on it. OnMouseDown runs the info-page buttons,
 * then a guard on infomode and fbactive, a name-based color swap, an offset reset, and one large
 * switch. That switch selects a stamp and collider, changes layer, group, mode or zoom, saves, or
 * loads another scene. OnMouseOver writes hover text into the shared tooltip and highlights menu
 * labels, and OnMouseExit restores their colors. Red label colors also serve as state: the red
 * layer label tells the tooltip code which layer is active.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Unity raises the OnMouse callbacks only for objects that have a collider, so every button or
/// palette entry using this component needs one. A single component type serves all of them, and
/// only the id string tells them apart.
/// </summary>
public class ScriptLevelEditClickable : MonoBehaviour
{
	/// <summary>
	/// Every handler switches on this value. Matching is exact and case-sensitive, so an id that
	/// matches no label makes a click do only the shared steps around the main switch. The public
	/// field can be set per object in the inspector. An id that reaches the tooltip default branch
	/// needs at least two characters, because that branch drops the first two.
	/// </summary>
	public string id;

	/// <summary>
	/// Shared editor state that every handler reads and writes. It is assigned once in Start and
	/// never looked up again, so later scene changes to /ScriptHolder are not picked up.
	/// </summary>
	private ScriptLevelEdit script;

	/// <summary>
	/// Stays null when /Main is absent. The uigame and uiquit branches check for that.
	/// </summary>
	private ScriptInit initscript;

	/// <summary>
	/// Both lookups use absolute paths; with a leading slash, GameObject.Find matches only a root
	/// object of that name, so renaming or reparenting /ScriptHolder or /Main breaks them.
	/// </summary>
	private void Start()
	{
		// Nothing guards this lookup. If /ScriptHolder or its ScriptLevelEdit is absent, the
		// exception leaves Start, script stays null, and every later mouse callback throws on its
		// first use of script.
		this.script = GameObject.Find("/ScriptHolder").GetComponent<ScriptLevelEdit>();
		try
		{
			// When /Main is absent, Find returns null and GetComponent on that null throws a
			// NullReferenceException. The catch below takes any exception and leaves the field
			// null, so the editor scene still starts without the init object.
			this.initscript = GameObject.Find("/Main").GetComponent<ScriptInit>();
		}
		catch
		{
			this.initscript = null;
		}
	}

	private void OnGUI()
	{
	}

	/// <summary>
	/// Unity calls this when the mouse is pressed over this object's collider. The order of steps
	/// matters. The page buttons come first so they still work during info mode. The guard then
	/// stops everything else. After it come the color swap for layer objects, the offset reset, the
	/// main command switch, and a final xoffset override that depends on currentcid.
	/// </summary>
	private void OnMouseDown()
	{
		switch (this.id)
		{
			// The two page buttons differ only in their first argument, -1 for left and +1 for
			// right. Both pass -1 as the second argument, and infopage decides what those values
			// mean.
			case "txtbuttonleft":
			{
				this.script.infopage(-1, -1);
				break;
			}
			case "txtbuttonright":
			{
				this.script.infopage(1, -1);
				break;
			}
			// Closes info mode. It clears infomode, sets its own label back to green so the red
			// hover color is not left behind, hides the disclaimer, and deactivates this object.
			// Because infomode is now false, the call goes on past the guard unless fbactive is
			// set. It then resets offsets, finds no matching label in the main switch, and still
			// applies the currentcid check at the end.
			case "txtbuttonok":
			{
				this.script.infomode = false;
				base.transform.GetComponent<TextMesh>().color = Color.green;
				this.script.disclaimer.SetActive(false);
				// Deactivating this object does not end the method; the rest of OnMouseDown still
				// runs in this call.
				base.gameObject.SetActive(false);
				break;
			}
		}
		// While either flag is true, only the three page buttons above respond. Layer swaps,
		// offset changes and every command below are skipped. OnMouseOver applies the same rule to
		// tooltips, so hovering shows nothing new either.
		if (this.script.infomode || this.script.fbactive)
		{
			return;
		}
		// Any click on an object whose name starts with layer1, layer2 or layer3 and has at least
		// one more character gets stampcolorswap, before and apart from the id switch. For
		// example, layer2_15 gives the prefix layer2 and qualifies, while a name of exactly layer1
		// fails the length test. The length check also keeps Substring(0, 6) from throwing on
		// short names.
		if (base.gameObject.name.Length > 6)
		{
			string prefix = base.gameObject.name.Substring(0, 6);
			if (prefix == "layer1" || prefix == "layer2" || prefix == "layer3")
			{
				this.script.stampcolorswap(base.gameObject);
			}
		}
		// Both offsets are cleared before every command, so a stamp picked earlier cannot leave
		// its offset behind. Cases that need an offset set it after this point, and all other
		// cases keep zero. The check after the switch can still replace xoffset.
		this.script.yoffset = 0f;
		this.script.xoffset = 0f;
		// Case labels are exact strings, and C# refuses duplicate labels at compile time, so each
		// new id must be unique here. Most cases below follow one pattern. stampset receives a
		// stamp name, a number and false, and stampcollider then receives a collider key. Several
		// stamps share one collider key.
		switch (this.id)
		{
			// Enters info mode and shows both disclaimer objects. From then on the guard above
			// blocks every click except the three page buttons, and OnMouseOver stops changing the
			// tooltip, until txtbuttonok clears the flag.
			case "uifaq":
			{
				this.script.infomode = true;
				this.script.disclaimer.SetActive(true);
				this.script.disclaimerold.SetActive(true);
				break;
			}
			// Layer 3 border cases pass 3 as the stampset number. Their offsets are written after
			// the reset, so this case ends with xoffset 2 and yoffset 0, and the east case below
			// ends with xoffset -7 and yoffset 0.
			case "l3borderwest":
			{
				this.script.stampset("borderwestcorner", 3, false);
				this.script.stampcollider("borderwest");
				this.script.xoffset = 2f;
				break;
			}
			case "l3bordereast":
			{
				this.script.stampset("bordereastcorner", 3, false);
				this.script.stampcollider("bordereast");
				this.script.xoffset = -7f;
				break;
			}
			// The explicit zero offsets match what the reset already produced. The stamp name adds
			// an oclock suffix to the id without its l3 prefix, while the collider key is the bare
			// suffix, for example border1_1.
			case "l3border1_1":
			{
				this.script.stampset("border1_1oclock", 3, false);
				this.script.stampcollider("border1_1");
				this.script.yoffset = 0f;
				this.script.xoffset = 0f;
				break;
			}
			case "l3border1_11":
			{
				this.script.stampset("border1_11oclock", 3, false);
				this.script.stampcollider("border1_11");
				this.script.yoffset = 3f;
				this.script.xoffset = 0f;
				break;
			}
			// Only yoffset is set here, to 3; xoffset keeps the 0 from the reset. The result is
			// the same pair as l3border1_11 above, with a different stamp and collider.
			case "l3border1_12":
			{
				this.script.stampset("border1_12oclock", 3, false);
				this.script.stampcollider("border1_12");
				this.script.yoffset = 3f;
				break;
			}
			case "l3border1_6":
			{
				this.script.stampset("border1_6oclock", 3, false);
				this.script.stampcollider("border1_6");
				this.script.yoffset = 0f;
				break;
			}
			// Reuses the stamp and collider of l3border1_1 and differs from it only by yoffset -1.
			// In the same way, l3border1_5 reuses the l3border1_11 pair with yoffset 4 instead of
			// 3. Renaming either shared stamp affects two ids at once.
			case "l3border1_7":
			{
				this.script.stampset("border1_1oclock", 3, false);
				this.script.stampcollider("border1_1");
				this.script.yoffset = -1f;
				this.script.xoffset = 0f;
				break;
			}
			case "l3border1_5":
			{
				this.script.stampset("border1_11oclock", 3, false);
				this.script.stampcollider("border1_11");
				this.script.yoffset = 4f;
				this.script.xoffset = 0f;
				break;
			}
			// The border2 cases set no offset, so they place with both offsets at zero. Their
			// stamp name and collider key are both the id without its l3 prefix; for example,
			// l3border2_9-2 gives border2_9-2 twice.
			case "l3border2_12":
			{
				this.script.stampset("border2_12", 3, false);
				this.script.stampcollider("border2_12");
				break;
			}
			case "l3border2_10":
			{
				this.script.stampset("border2_10", 3, false);
				this.script.stampcollider("border2_10");
				break;
			}
			case "l3border2_9":
			{
				this.script.stampset("border2_9", 3, false);
				this.script.stampcollider("border2_9");
				break;
			}
			case "l3border2_9-2":
			{
				this.script.stampset("border2_9-2", 3, false);
				this.script.stampcollider("border2_9-2");
				break;
			}
			case "l3border2_8":
			{
				this.script.stampset("border2_8", 3, false);
				this.script.stampcollider("border2_8");
				break;
			}
			// From this point the structure ids pass 2 as the stampset number. Hovering an id like
			// this one shows the id minus its first two characters, here subway3x3, through the
			// default tooltip branch of OnMouseOver.
			case "l2subway3x3":
			{
				this.script.stampset("3x3_subway", 2, false);
				this.script.stampcollider("building3x3");
				break;
			}
			case "l2blockbuster4x4":
			{
				this.script.stampset("4x4_blockbuster", 2, false);
				this.script.stampcollider("building4x4");
				break;
			}
			case "l2skyscraper054x4":
			{
				this.script.stampset("4x4_skyscrapper05", 2, false);
				this.script.stampcollider("building4x4");
				break;
			}
			// Stamps of the same 4x4 size are split between the building4x4 and fatbuilding4x4
			// collider keys, and the choice is fixed per case. Changing the key in a case changes
			// the collider that stamp is placed with, but not the stamp itself.
			case "l2skyscraper064x4":
			{
				this.script.stampset("4x4_skyscrapper06", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l27114x4":
			{
				this.script.stampset("4x4_711", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2moneybag4x4":
			{
				this.script.stampset("moneybag1_4x4", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			// The size written in the id, the stamp name and the collider key are three separate
			// strings. Here all three say 4x8, but nothing in the code ties them together, so each
			// one has to be edited on its own.
			case "l2skyscraper024x8":
			{
				this.script.stampset("4x8_skyscrapper02", 2, false);
				this.script.stampcollider("building4x8");
				break;
			}
			// Large 12x12 stamps in several themes share the building12x12 key, so any change to
			// how that key is handled affects all of them together.
			case "l2walmart12x12":
			{
				this.script.stampset("12x12_wallmart", 2, false);
				this.script.stampcollider("building12x12");
				break;
			}
			case "l2parislouvrepyramidbase12x12":
			{
				this.script.stampset("12x12_Paris_louvrepyramidbase", 2, false);
				this.script.stampcollider("building12x12");
				break;
			}
			// The ids, stamp names and collider keys mix letter case freely. Stamp names keep
			// capitals such as Paris, while ids are all lower case, so each string has to be
			// copied exactly as written.
			case "l2pariseiffeltower14x15":
			{
				this.script.stampset("14x15_Paris_Eiffeltower", 2, false);
				this.script.stampcollider("building14x15");
				break;
			}
			case "l2museum12x16":
			{
				this.script.stampset("12x16_museum", 2, false);
				this.script.stampcollider("building12x16");
				break;
			}
			case "l2castle12x12":
			{
				this.script.stampset("12x12_castle", 2, false);
				this.script.stampcollider("building12x12");
				break;
			}
			// Two 16x8 stamps share building16x8. The same key also appears later for stamps whose
			// names read 8x16 and 8x12, so the key's size label is not bound to the stamp name's
			// order.
			case "l2nuclearpower16x8":
			{
				this.script.stampset("16x8_nuclearpower", 2, false);
				this.script.stampcollider("building16x8");
				break;
			}
			case "l2stadium16x8":
			{
				this.script.stampset("16x8_stadium", 2, false);
				this.script.stampcollider("building16x8");
				break;
			}
			// Single-tile props use the plain 1x1 key, which has no building prefix. The larger
			// keys from 2x4 up mostly carry that prefix, while 1x2, 1x3, 2x2 and 2x3 do not, and
			// that is part of the exact string.
			case "l2busstop1x1":
			{
				this.script.stampset("1x1_busstop", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2pipeline1x1":
			{
				this.script.stampset("1x1_pipeline", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2pipelinecorner1x1":
			{
				this.script.stampset("1x1_pipelinecorner", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			// The six smalllines ids differ only by a digit placed before the size. Hovering this
			// one shows smalllines11x1, because the tooltip only drops the l2 prefix and does not
			// separate the digit from the size.
			case "l2smalllines11x1":
			{
				this.script.stampset("1x1_smalllines1", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2smalllines21x1":
			{
				this.script.stampset("1x1_smalllines2", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2smalllines31x1":
			{
				this.script.stampset("1x1_smalllines3", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2smalllines41x1":
			{
				this.script.stampset("1x1_smalllines4", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2smalllines51x1":
			{
				this.script.stampset("1x1_smalllines5", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2smalllines61x1":
			{
				this.script.stampset("1x1_smalllines6", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2statue11x1":
			{
				this.script.stampset("1x1_statue1", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2statue21x1":
			{
				this.script.stampset("1x1_statue2", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2statue31x1":
			{
				this.script.stampset("1x1_statue3", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2statue41x1":
			{
				this.script.stampset("1x1_statue4", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2billboard2x2":
			{
				this.script.stampset("2x2_billboard", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2billboard22x2":
			{
				this.script.stampset("2x2_billboard2", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			// Two-by-two structures share the 2x2 key, again with no building prefix, unlike
			// building2x4 and building2x6 further down.
			case "l2parking2x2":
			{
				this.script.stampset("2x2_parking", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2billboard32x2":
			{
				this.script.stampset("2x2_billboard3", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2pylon2x2":
			{
				this.script.stampset("2x2_pylon", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			// The l1 prefix on this and the next two parking ids does not choose the stampset
			// number: the call passes 2, the same as the structures around it. The number is
			// written into each call and is not derived from the id prefix.
			case "l1emptyparking2x2":
			{
				this.script.stampset("2x2_emptyparking", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l1emptyparking3x3":
			{
				this.script.stampset("3x3_emptyparking", 2, false);
				this.script.stampcollider("building3x3");
				break;
			}
			// Three-by-three stamps use building3x3, the key also given to the l1 parking 3x3 id
			// above, so both place with the same collider key.
			case "l2parking3x3":
			{
				this.script.stampset("3x3_parking", 2, false);
				this.script.stampcollider("building3x3");
				break;
			}
			// Not every stamp name starts with its size. This one, cashpile1_3x3, ends with it, so
			// the stamp name cannot be built from the id and must be copied exactly.
			case "l2cashpile":
			{
				this.script.stampset("cashpile1_3x3", 2, false);
				this.script.stampcollider("building3x3");
				break;
			}
			case "l1emptyparking4x4":
			{
				this.script.stampset("4x4_emptyparking", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2sarlaac2x2":
			{
				this.script.stampset("2x2_sarlaac", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			// The tooltip for this id is church4x4, taken by the default branch of OnMouseOver
			// that drops the first two characters of the id.
			case "l2church4x4":
			{
				this.script.stampset("4x4_church", 2, false);
				this.script.stampcollider("building4x4");
				break;
			}
			case "l2dennys4x4":
			{
				this.script.stampset("4x4_dennys", 2, false);
				this.script.stampcollider("building4x4");
				break;
			}
			case "l2factory4x4":
			{
				this.script.stampset("4x4_factory", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2hospital4x4":
			{
				this.script.stampset("4x4_hospital", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2impossible4x4":
			{
				this.script.stampset("4x4_impossible", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2kfc4x4":
			{
				this.script.stampset("4x4_kfc", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2mcdo4x4":
			{
				this.script.stampset("4x4_mcdo", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2oiltank4x4":
			{
				this.script.stampset("4x4_oiltank", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2pizzahut4x4":
			{
				this.script.stampset("4x4_pizzahut", 2, false);
				this.script.stampcollider("building4x4");
				break;
			}
			case "l2policestation4x4":
			{
				this.script.stampset("4x4_policestation", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2shellstation4x4":
			{
				this.script.stampset("4x4_shellstation", 2, false);
				this.script.stampcollider("building4x4");
				break;
			}
			case "l2skyscrapper14x4":
			{
				this.script.stampset("4x4_skyscrapper1", 2, false);
				this.script.stampcollider("building4x4");
				break;
			}
			case "l2skyscrapper24x4":
			{
				this.script.stampset("4x4_skyscrapper2", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2skyscrapper034x4":
			{
				this.script.stampset("4x4_skyscrapper03", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2skyscrapper044x4":
			{
				this.script.stampset("4x4_skyscrapper04", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2skyscrapper074x4":
			{
				this.script.stampset("4x4_skyscrapper07", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2trainstation4x4":
			{
				this.script.stampset("4x4_trainstation", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2tvstation4x4":
			{
				this.script.stampset("4x4_tvstation1", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2underconstruction4x4":
			{
				this.script.stampset("4x4_underconstruction", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			// Stamps with a 4x5 footprint use building4x5, and the same key is given to several
			// 4x5 landmark and aircraft stamps and to a highway ramp stamp further on.
			case "l2skyscrapper014x5":
			{
				this.script.stampset("4x5_skyscrapper01", 2, false);
				this.script.stampcollider("building4x5");
				break;
			}
			case "l2skyscrapper044x5":
			{
				this.script.stampset("4x5_skyscrapper04", 2, false);
				this.script.stampcollider("building4x8");
				break;
			}
			case "l2skyscrapper044x8":
			{
				this.script.stampset("4x8_skyscrapper04", 2, false);
				this.script.stampcollider("building4x8");
				break;
			}
			case "l2skyscrapper054x8":
			{
				this.script.stampset("4x8_skyscrapper05", 2, false);
				this.script.stampcollider("building4x8");
				break;
			}
			case "l2warehouse4x8":
			{
				this.script.stampset("4x8_warehouse", 2, false);
				this.script.stampcollider("building4x8");
				break;
			}
			case "l2firedept4x8":
			{
				this.script.stampset("4x8_firedept", 2, false);
				this.script.stampcollider("building4x8");
				break;
			}
			case "l2cathedral8x10":
			{
				this.script.stampset("8x10_cathedral", 2, false);
				this.script.stampcollider("building8x12");
				break;
			}
			case "l2newcommerce8x10":
			{
				this.script.stampset("8x10_newcommerce", 2, false);
				this.script.stampcollider("building8x10");
				break;
			}
			// A stamp whose name starts with 8x16 uses the building16x8 key, so the order of the
			// numbers in a collider key does not have to follow the stamp name.
			case "l2powerplant8x16":
			{
				this.script.stampset("8x16_powerplant", 2, false);
				this.script.stampcollider("building16x8");
				break;
			}
			// Eight-by-eight stamps form the largest shared group on building8x8. They cover
			// buildings, landmarks, bumpers, aircraft and terrain sets alike.
			case "l2aztectemple8x8":
			{
				this.script.stampset("8x8_aztectemple", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			case "l2factory8x8":
			{
				this.script.stampset("8x8_factory", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			case "l2refinerie8x8":
			{
				this.script.stampset("8x8_refinerie", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			case "l2washingtonwashingtonmonument8x8":
			{
				this.script.stampset("8x8_washington_washingtonmonument", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			case "l2washingtonjeffmemorial8x8":
			{
				this.script.stampset("8x8_washington_jeffmemorial", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			// Stamps from 10x12 upward each tend to get a dedicated key named after their size,
			// such as building10x12 here. A new large stamp may therefore need a new key that
			// stampcollider recognises.
			case "l2washingtonww2memorial10x12":
			{
				this.script.stampset("10x12_washington_ww2memorial", 2, false);
				this.script.stampcollider("building10x12");
				break;
			}
			case "l2washingtonlincolnmemorial10x14":
			{
				this.script.stampset("10x14_washington_lincolnmemorial", 2, false);
				this.script.stampcollider("building10x14");
				break;
			}
			case "l2washingtonarchives12x15":
			{
				this.script.stampset("12x15_washington_archives", 2, false);
				this.script.stampcollider("building12x15");
				break;
			}
			// One of the largest stamps in the palette. Its 18x40 key is used only in this case,
			// so it lives or dies with this single stamp.
			case "l2washingtoncapitol18x40":
			{
				this.script.stampset("18x40_washington_capitol", 2, false);
				this.script.stampcollider("building18x40");
				break;
			}
			case "l2parisgrandearche9x11":
			{
				this.script.stampset("9x11_Paris_grandearche", 2, false);
				this.script.stampcollider("building9x11");
				break;
			}
			case "l2parislouvrepiece1611x45":
			{
				this.script.stampset("11x45_Paris_louvrepiece16", 2, false);
				this.script.stampcollider("building11x45");
				break;
			}
			// The stamp name here begins with special_ instead of a size and still uses the
			// fatbuilding4x4 key.
			case "l2specialescher4x4":
			{
				this.script.stampset("special_escher1_4x4", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2silo2x2":
			{
				this.script.stampset("2x2_bluesilo", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2shed2x2":
			{
				this.script.stampset("2x2_shed", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			// Stamp names use several conventions: size first, size last, or size joined without
			// an underscore. Each string is passed to stampset exactly as written.
			case "l2coinpile":
			{
				this.script.stampset("coinpile1_1x1", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2combine1x1":
			{
				this.script.stampset("1x1_combine", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			// The five fence ids map to stamp names with two-digit suffixes, 01 to 05, while the
			// ids carry single digits. The grey fence set further down keeps single digits in
			// both.
			case "l2fence11x1":
			{
				this.script.stampset("1x1_fence_01", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2fence21x1":
			{
				this.script.stampset("1x1_fence_02", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2fence31x1":
			{
				this.script.stampset("1x1_fence_03", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2fence41x1":
			{
				this.script.stampset("1x1_fence_04", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2fence51x1":
			{
				this.script.stampset("1x1_fence_05", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2greyfence11x1":
			{
				this.script.stampset("1x1_greyfence1", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2greyfence21x1":
			{
				this.script.stampset("1x1_greyfence2", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2greyfence31x1":
			{
				this.script.stampset("1x1_greyfence3", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2greyfence41x1":
			{
				this.script.stampset("1x1_greyfence4", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2greyfence51x1":
			{
				this.script.stampset("1x1_greyfence5", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			// Three-cell pieces use the 1x3 key. This key is shared with containers, trucks, boats
			// and row houses further down the switch.
			case "l2greyfencegate1x3":
			{
				this.script.stampset("1x3_fencegate", 2, false);
				this.script.stampcollider("1x3");
				break;
			}
			// Two-cell vehicles and pieces use the 1x2 key, which is also shared by train cars,
			// locomotives and several road and bridge pieces among the l1 ids below.
			case "l2truck1x2":
			{
				this.script.stampset("1x2_truck", 2, false);
				this.script.stampcollider("1x2");
				break;
			}
			case "l2washingtonpool1x2":
			{
				this.script.stampset("1x2_washington_pool", 2, false);
				this.script.stampcollider("1x2");
				break;
			}
			case "l2missiletruck1x3":
			{
				this.script.stampset("1x3_missiletruck", 2, false);
				this.script.stampcollider("1x3");
				break;
			}
			case "l2turret2x2":
			{
				this.script.stampset("2x2_turret1", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2moneybag2x2":
			{
				this.script.stampset("moneybag1_2x2", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			// A 2x3 stamp with its own 2x3 key; apart from this case only one other stamp uses
			// that key.
			case "l2dockend12x3":
			{
				this.script.stampset("2x3_dockend1", 2, false);
				this.script.stampcollider("2x3");
				break;
			}
			// This case and the next use building2x4. If currentcid then equals building2x4, the
			// check after the switch sets xoffset to 8, even though this case sets no offset
			// itself.
			case "l2dockend22x4":
			{
				this.script.stampset("2x4_dockend2", 2, false);
				this.script.stampcollider("building2x4");
				break;
			}
			case "l2dockmiddle2x4":
			{
				this.script.stampset("2x4_dockmiddle", 2, false);
				this.script.stampcollider("building2x4");
				break;
			}
			// A stamp named 4x12 uses the building4x16 key, which is shared with the 4x16 ships
			// further on.
			case "l2longemptydock4x12":
			{
				this.script.stampset("4x12_longemptydock", 2, false);
				this.script.stampcollider("building4x16");
				break;
			}
			case "l2lighthouse8x8":
			{
				this.script.stampset("8x8_lighthouse1", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			case "l2oilplatform8x8":
			{
				this.script.stampset("8x8_oilplatform", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			case "l2cargoshipcrane8x12":
			{
				this.script.stampset("8x12_cargoshipcrane", 2, false);
				this.script.stampcollider("building16x8");
				break;
			}
			case "l2tankershipcrane8x12":
			{
				this.script.stampset("8x12_tankershipcrane", 2, false);
				this.script.stampcollider("building16x8");
				break;
			}
			case "l2nygiantflag1x1":
			{
				this.script.stampset("1x1_NY_giantflag", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2nyshed1x1":
			{
				this.script.stampset("1x1_NY_shed", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2nybuilding31x2":
			{
				this.script.stampset("1x2_NY_building3", 2, false);
				this.script.stampcollider("1x2");
				break;
			}
			case "l2nybuilding11x3":
			{
				this.script.stampset("1x3_NY_building1", 2, false);
				this.script.stampcollider("1x3");
				break;
			}
			// A five-cell wing uses building1x5; no other case in this switch uses that key.
			case "l2washingtonwhitehousewing1x5":
			{
				this.script.stampset("1x5_washington_whitehousewing", 2, false);
				this.script.stampcollider("building1x5");
				break;
			}
			// Stamps named 1x4 use the 6x1 key throughout this switch, here and for the hedge, the
			// 1x4 parking, the highway and the 4to2 pieces. Searching for 6x1 finds them all.
			case "l2nylibertyislandtent1x4":
			{
				this.script.stampset("1x4_NY_libertyislandtent", 2, false);
				this.script.stampcollider("6x1");
				break;
			}
			case "l2hedge1x4":
			{
				this.script.stampset("1x4_hedge", 2, false);
				this.script.stampcollider("6x1");
				break;
			}
			// The numbered house ids only change the digit in the stamp name, and all of them
			// share the 2x2 key, so they can be swapped without collider changes.
			case "l2house12x2":
			{
				this.script.stampset("2x2_house1", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2house22x2":
			{
				this.script.stampset("2x2_house2", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2house32x2":
			{
				this.script.stampset("2x2_house3", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2house42x2":
			{
				this.script.stampset("2x2_house4", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2pool2x2":
			{
				this.script.stampset("2x2_pool", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2bigtree12x2":
			{
				this.script.stampset("2x2_bigtree1", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2bigtree22x2":
			{
				this.script.stampset("2x2_bigtree2", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2bigtree32x2":
			{
				this.script.stampset("2x2_bigtree3", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2nybuilding42x2":
			{
				this.script.stampset("2x2_NY_building4", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2nybuilding52x3":
			{
				this.script.stampset("2x3_NY_building5", 2, false);
				this.script.stampcollider("2x3");
				break;
			}
			// Hovering this id shows nybuilding24x5; the building number and the size run together
			// in the tooltip just as they do in the id.
			case "l2nybuilding24x5":
			{
				this.script.stampset("4x5_NY_building2", 2, false);
				this.script.stampcollider("building4x5");
				break;
			}
			case "l2washingtonwhitehousebuildinga4x5":
			{
				this.script.stampset("4x5_washington_whitehousebuilding_a", 2, false);
				this.script.stampcollider("building4x5");
				break;
			}
			case "l2washingtonwhitehousebuildingb4x5":
			{
				this.script.stampset("4x5_washington_whitehousebuilding_b", 2, false);
				this.script.stampcollider("building4x5");
				break;
			}
			// Seven-cell-tall stamps share building4x7, used by three cases in total.
			case "l2washingtonwhitehouse4x7":
			{
				this.script.stampset("4x7_washington_whitehouse", 2, false);
				this.script.stampcollider("building4x7");
				break;
			}
			case "l2sydneysydneytower4x7":
			{
				this.script.stampset("4x7_sydney_sydneytower", 2, false);
				this.script.stampcollider("building4x7");
				break;
			}
			case "l2school4x7":
			{
				this.script.stampset("4x7_school", 2, false);
				this.script.stampcollider("building4x7");
				break;
			}
			// The two 6x40 road pieces share building6x40, and the 6x60 piece below has its own
			// building6x60 key.
			case "l2sydneyharborbridgeroad6x40":
			{
				this.script.stampset("6x40_sydney_harborbridgeroad1", 2, false);
				this.script.stampcollider("building6x40");
				break;
			}
			case "l2sydneyharborbridgeroad26x40":
			{
				this.script.stampset("6x40_sydney_harborbridgeroad2", 2, false);
				this.script.stampcollider("building6x40");
				break;
			}
			case "l2sydneyharborbridge6x60":
			{
				this.script.stampset("6x60_sydney_harborbridge", 2, false);
				this.script.stampcollider("building6x60");
				break;
			}
			case "l2sydneyoperahouse8x17":
			{
				this.script.stampset("8x17_sydney_operahouse", 2, false);
				this.script.stampcollider("building8x17");
				break;
			}
			case "l2sydneyoperahousebase8x17":
			{
				this.script.stampset("8x17_sydney_operahousebase", 2, false);
				this.script.stampcollider("building8x17");
				break;
			}
			// Stamps named 6x18 use the building6x16 key, shared by the two cases here.
			case "l2washingtoncapitolstairs6x18":
			{
				this.script.stampset("6x18_washington_capitolstairs", 2, false);
				this.script.stampcollider("building6x16");
				break;
			}
			case "l2storage6x18":
			{
				this.script.stampset("6x18_storage", 2, false);
				this.script.stampcollider("building6x16");
				break;
			}
			// The building5x5 key is also used later by the 6x6 factory and 6x6 storage stamps,
			// while the 6x6 commerce stamp uses building6x6.
			case "l2nygrandcentralstation5x5":
			{
				this.script.stampset("5x5_NY_grandcentralstation", 2, false);
				this.script.stampcollider("building5x5");
				break;
			}
			case "l2nychryslerbuilding6x7":
			{
				this.script.stampset("6x7_NY_chryslerbuilding", 2, false);
				this.script.stampcollider("building6x7");
				break;
			}
			// Nearby cases pair 6x16 stamp names with the 6x15 and 6x17 keys. Each case names its
			// key directly, so the stamp name cannot be used to predict it.
			case "l2ny30rock6x16":
			{
				this.script.stampset("6x16_NY_30rock", 2, false);
				this.script.stampcollider("building6x15");
				break;
			}
			case "l2nylibertyislanddock6x16":
			{
				this.script.stampset("6x16_NY_libertyislanddock", 2, false);
				this.script.stampcollider("building6x17");
				break;
			}
			case "l2nylibertyislanddock27x8":
			{
				this.script.stampset("7x8_NY_libertyislanddock2", 2, false);
				this.script.stampcollider("building7x8");
				break;
			}
			case "l2corporateoffice8x8":
			{
				this.script.stampset("8x8_corporateoffice", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			case "l2nywtc18x8":
			{
				this.script.stampset("8x8_wtc1", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			case "l2nywtc28x8":
			{
				this.script.stampset("8x8_wtc2", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			// An 8x12 stamp name paired with the building12x8 key. The freeway exit pieces further
			// down also use building12x8.
			case "l2nyempirestate8x12":
			{
				this.script.stampset("8x12_NY_empirestate", 2, false);
				this.script.stampcollider("building12x8");
				break;
			}
			case "l2nystatue10x10":
			{
				this.script.stampset("10x10_NY_statue", 2, false);
				this.script.stampcollider("building10x10");
				break;
			}
			// Three 1x3 row-house stamps share the 1x3 key. Hovering shows parishouse31x3, where
			// the house number 3 runs into the size 1x3.
			case "l2parishouse31x3":
			{
				this.script.stampset("1x3_Paris_houses3", 2, false);
				this.script.stampcollider("1x3");
				break;
			}
			case "l2parishouse41x3":
			{
				this.script.stampset("1x3_Paris_houses4", 2, false);
				this.script.stampcollider("1x3");
				break;
			}
			case "l2parishouse51x3":
			{
				this.script.stampset("1x3_Paris_houses5", 2, false);
				this.script.stampcollider("1x3");
				break;
			}
			case "l2parishouse12x2":
			{
				this.script.stampset("2x2_Paris_houses1", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2parishouse22x2":
			{
				this.script.stampset("2x2_Paris_houses2", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2parislouvresmallpyramid2x2":
			{
				this.script.stampset("2x2_Paris_louvresmallpyramid", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			// Another building2x4 case. When currentcid holds building2x4 after the switch,
			// xoffset ends up as 8 for this stamp, the same as for every other case that leaves
			// that key in currentcid.
			case "l2parishouse62x4":
			{
				this.script.stampset("2x4_Paris_houses6", 2, false);
				this.script.stampcollider("building2x4");
				break;
			}
			case "l2parishouse72x4":
			{
				this.script.stampset("2x4_Paris_houses7", 2, false);
				this.script.stampcollider("building2x4");
				break;
			}
			case "l2pool2x4":
			{
				this.script.stampset("2x4_pool", 2, false);
				this.script.stampcollider("building2x4");
				break;
			}
			// Two-by-six stamps use building2x6. The same key is given later to the 4x6 drop
			// target bumper and to several bridge pieces with larger stamp names.
			case "l2parishouse82x6":
			{
				this.script.stampset("2x6_Paris_houses8", 2, false);
				this.script.stampcollider("building2x6");
				break;
			}
			case "l2parishouse92x6":
			{
				this.script.stampset("2x6_Paris_houses9", 2, false);
				this.script.stampcollider("building2x6");
				break;
			}
			// The louvre piece ids end in a piece number followed by the size. For example,
			// l2parislouvrepiece14x4 is piece 1 at 4x4, not piece 14.
			case "l2parislouvrepiece14x4":
			{
				this.script.stampset("4x4_Paris_louvrepiece1", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2washingtonarlingtonpiece4x4":
			{
				this.script.stampset("4x4_washington_arlingtonpiece", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2parislouvrepiece24x4":
			{
				this.script.stampset("4x4_Paris_louvrepiece2", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2parislouvrepiece34x4":
			{
				this.script.stampset("4x4_Paris_louvrepiece3", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2parislouvrepiece44x4":
			{
				this.script.stampset("4x4_Paris_louvrepiece4", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2parislouvrepiece64x4":
			{
				this.script.stampset("4x4_Paris_louvrepiece6", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2parislouvrepyramid4x4":
			{
				this.script.stampset("4x4_Paris_louvrepyramid", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2pool4x8":
			{
				this.script.stampset("4x8_pool", 2, false);
				this.script.stampcollider("building4x8");
				break;
			}
			case "l2parisarchdetriomphe4x8":
			{
				this.script.stampset("4x8_Paris_archedetriomphe", 2, false);
				this.script.stampcollider("building4x8");
				break;
			}
			case "l2parislouvrepiece54x8":
			{
				this.script.stampset("4x8_Paris_louvrepiece5", 2, false);
				this.script.stampcollider("building4x8");
				break;
			}
			case "l2parislouvrepiece74x8":
			{
				this.script.stampset("4x8_Paris_louvrepiece7", 2, false);
				this.script.stampcollider("building4x8");
				break;
			}
			case "l2parislouvrepiece84x8":
			{
				this.script.stampset("4x8_Paris_louvrepiece8", 2, false);
				this.script.stampcollider("building4x8");
				break;
			}
			case "l2parislouvrepiece94x8":
			{
				this.script.stampset("4x8_Paris_louvrepiece9", 2, false);
				this.script.stampcollider("building4x10");
				break;
			}
			case "l2parislouvrepiece104x8":
			{
				this.script.stampset("4x8_Paris_louvrepiece10", 2, false);
				this.script.stampcollider("building4x8");
				break;
			}
			// A 4x12 stamp name paired with building12x4; the 12x4 parking further down and two
			// road stamps use the same key.
			case "l2parislouvrepiece154x12":
			{
				this.script.stampset("4x12_Paris_louvrepiece15", 2, false);
				this.script.stampcollider("building12x4");
				break;
			}
			// The two 4x21 pieces share building4x21, and the 4x24 piece after them has its own
			// key.
			case "l2parislouvrepiece134x21":
			{
				this.script.stampset("4x21_Paris_louvrepiece13", 2, false);
				this.script.stampcollider("building4x21");
				break;
			}
			case "l2parislouvrepiece114x21":
			{
				this.script.stampset("4x21_Paris_louvrepiece11", 2, false);
				this.script.stampcollider("building4x21");
				break;
			}
			case "l2parislouvrepiece144x24":
			{
				this.script.stampset("4x24_Paris_louvrepiece14", 2, false);
				this.script.stampcollider("building4x24");
				break;
			}
			case "l2parislouvrepiece126x8":
			{
				this.script.stampset("6x8_Paris_louvrepiece12", 2, false);
				this.script.stampcollider("building6x8");
				break;
			}
			case "l2parismontparnasse6x10":
			{
				this.script.stampset("6x10_Paris_montparnasse", 2, false);
				this.script.stampcollider("building6x10");
				break;
			}
			case "l2parisnotredame7x20":
			{
				this.script.stampset("7x20_Paris_notredame", 2, false);
				this.script.stampcollider("building7x20");
				break;
			}
			// Bumper stamps start here. This straight piece uses building2x4, so the post-switch
			// check may give it xoffset 8. The 2x8 straight piece uses building2x8 and is not
			// affected.
			case "l2bumperstraight12x4":
			{
				this.script.stampset("2x4_straight1", 2, false);
				this.script.stampcollider("building2x4");
				break;
			}
			case "l2bumperstraight22x8":
			{
				this.script.stampset("2x8_straight1", 2, false);
				this.script.stampcollider("building2x8");
				break;
			}
			case "l2bumperround4x4":
			{
				this.script.stampset("4x4_round1", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2bumperdroptarget4x6":
			{
				this.script.stampset("4x6_droptarget1", 2, false);
				this.script.stampcollider("building2x6");
				break;
			}
			case "l2bumperround28x8":
			{
				this.script.stampset("8x8_round1", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			case "l2bumpertopwedge18x8":
			{
				this.script.stampset("8x8_topwedge1", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			case "l2bumpertriangle18x8":
			{
				this.script.stampset("8x8_triangle1", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			case "l2bumperwedge18x8":
			{
				this.script.stampset("8x8_wedge1", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			// The two flipper cases differ in key order: the first uses building12x16 and the
			// second building16x12. This is set per case in the calls, not derived from the stamp
			// name.
			case "l2bumperflipper112x16":
			{
				this.script.stampset("12x16_flipper1", 2, false);
				this.script.stampcollider("building12x16");
				break;
			}
			case "l2bumperflipper212x16":
			{
				this.script.stampset("12x16_flipper2-1", 2, false);
				this.script.stampcollider("building16x12");
				break;
			}
			// Farm props from here on use the 1x1 key and layer number 2 like the other small
			// structures.
			case "l2hayroll1x1":
			{
				this.script.stampset("1x1_hayroll", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2outhouse1x1":
			{
				this.script.stampset("1x1_outhouse", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2propane1x1":
			{
				this.script.stampset("1x1_propane", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2shed1x1":
			{
				this.script.stampset("1x1_shed", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2shrub1x1":
			{
				this.script.stampset("1x1_shrub", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2shrub21x1":
			{
				this.script.stampset("1x1_shrub2", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2shrub31x1":
			{
				this.script.stampset("1x1_shrub3", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2treeapple1x1":
			{
				this.script.stampset("1x1_appletree", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2treeorange1x1":
			{
				this.script.stampset("1x1_orangetree", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2treelemon1x1":
			{
				this.script.stampset("1x1_lemontree", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2tractor1x1":
			{
				this.script.stampset("1x1_tractor", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2barn4x4":
			{
				this.script.stampset("4x4_barn", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2methanetank4x4":
			{
				this.script.stampset("4x4_methanetank", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2greysilo2x2":
			{
				this.script.stampset("2x2_greysilo", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			// The explicit xoffset 8 equals what the check after the switch gives any case that
			// leaves building2x4 in currentcid. Both paths lead to the same 8 here.
			case "l2redbarn2x4":
			{
				this.script.stampset("2x4_redbarn", 2, false);
				this.script.stampcollider("building2x4");
				this.script.xoffset = 8f;
				break;
			}
			case "l2highvoltagelines2x4":
			{
				this.script.stampset("2x4_highvoltagelines", 2, false);
				this.script.stampcollider("building2x4");
				break;
			}
			case "l2shelldepaneur2x4":
			{
				this.script.stampset("2x4_shelldepaneur", 2, false);
				this.script.stampcollider("building2x4");
				break;
			}
			case "l2shellgarage2x4":
			{
				this.script.stampset("2x4_shellgarage", 2, false);
				this.script.stampcollider("building2x4");
				break;
			}
			case "l2warehouse2x4":
			{
				this.script.stampset("2x4_warehouse", 2, false);
				this.script.stampcollider("building2x4");
				break;
			}
			case "l2oldbarn2x2":
			{
				this.script.stampset("2x2_oldbarn", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2manure2x2":
			{
				this.script.stampset("2x2_manure", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2haystack2x2":
			{
				this.script.stampset("2x2_haystack", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2gastank2x2":
			{
				this.script.stampset("2x2_gastank", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			// Farm buildings of size 4x8 share building4x8. The three barn ids differ only in the
			// digit written before the size.
			case "l2greenhouse4x8":
			{
				this.script.stampset("4x8_greenhouse", 2, false);
				this.script.stampcollider("building4x8");
				break;
			}
			case "l2barn34x8":
			{
				this.script.stampset("4x8_barn3", 2, false);
				this.script.stampcollider("building4x8");
				break;
			}
			case "l2barn24x8":
			{
				this.script.stampset("4x8_barn2", 2, false);
				this.script.stampcollider("building4x8");
				break;
			}
			case "l2barn4x8":
			{
				this.script.stampset("4x8_barn", 2, false);
				this.script.stampcollider("building4x8");
				break;
			}
			// An 8x16 stamp name placed with the building16x8 key, like the power plant and two
			// harbour crane stamps earlier in the switch.
			case "l2storage8x16":
			{
				this.script.stampset("8x16_storage", 2, false);
				this.script.stampcollider("building16x8");
				break;
			}
			case "l2trailer2x4":
			{
				this.script.stampset("2x4_trailer", 2, false);
				this.script.stampcollider("building2x4");
				break;
			}
			case "l2trailer12x2":
			{
				this.script.stampset("2x2_trailer1", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			// Several house sizes follow: 4x4 houses use fatbuilding4x4, 2x4 houses use
			// building2x4 and may get xoffset 8 after the switch, and 2x2 houses use 2x2.
			case "l2house4x4":
			{
				this.script.stampset("4x4_house", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2house012x4":
			{
				this.script.stampset("2x4_house01", 2, false);
				this.script.stampcollider("building2x4");
				break;
			}
			case "l2nicehouse24x4":
			{
				this.script.stampset("4x4_nicehouse2", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2nicehouse14x4":
			{
				this.script.stampset("4x4_nicehouse1", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2cutehouse2x2":
			{
				this.script.stampset("2x2_cutehouse", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2cabin2x2":
			{
				this.script.stampset("2x2_cabin", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2ngoffice2x4":
			{
				this.script.stampset("2x4_NGoffice", 2, false);
				this.script.stampcollider("building2x4");
				break;
			}
			case "l2house032x2":
			{
				this.script.stampset("2x2_house03", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2house022x2":
			{
				this.script.stampset("2x2_house02", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2house2x2":
			{
				this.script.stampset("2x2_house", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2appartment014x8":
			{
				this.script.stampset("4x8_appartment01", 2, false);
				this.script.stampcollider("building4x8");
				break;
			}
			case "l2houserow14x4":
			{
				this.script.stampset("4x4_houserow1", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2apartment024x4":
			{
				this.script.stampset("4x4_apartment02", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2apartment014x4":
			{
				this.script.stampset("4x4_apartment01", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2skyscrapper034x8":
			{
				this.script.stampset("4x8_skyscrapper03", 2, false);
				this.script.stampcollider("building4x8");
				break;
			}
			case "l2skyscrapper014x8":
			{
				this.script.stampset("4x8_skyscrapper01", 2, false);
				this.script.stampcollider("building4x8");
				break;
			}
			case "l2skyscrapper064x8":
			{
				this.script.stampset("4x8_skyscrapper06", 2, false);
				this.script.stampcollider("building4x8");
				break;
			}
			case "l2skyscrapper18x8":
			{
				this.script.stampset("8x8_skyscrapper1", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			case "l2airportpiece8x8":
			{
				this.script.stampset("8x8_airportpiece", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			// Sixteen-by-sixteen stamps use building16x16, which is shared with the mountain and
			// terrain set stamps further down.
			case "l2airportcenter16x16":
			{
				this.script.stampset("16x16_airportcenter", 2, false);
				this.script.stampcollider("building16x16");
				break;
			}
			// Airport and military structures use the same three common keys as the rest of the
			// palette: fatbuilding4x4, building8x8 and building2x4.
			case "l2hangar4x4":
			{
				this.script.stampset("4x4_hangar", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2emptygate2x4":
			{
				this.script.stampset("2x4_emptygate", 2, false);
				this.script.stampcollider("building2x4");
				break;
			}
			case "l2bighangar8x8":
			{
				this.script.stampset("8x8_bighangar", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			case "l2controltower4x8":
			{
				this.script.stampset("4x8_controltower", 2, false);
				this.script.stampcollider("building4x8");
				break;
			}
			case "l2armyhangar8x8":
			{
				this.script.stampset("8x8_armyhangar", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			case "l2armyhangar4x4":
			{
				this.script.stampset("4x4_armyhangar", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			// Two-by-eight stamps use building2x8 and set no offset, so they keep the zero offsets
			// from the reset.
			case "l2barracks2x8":
			{
				this.script.stampset("2x8_barracks", 2, false);
				this.script.stampcollider("building2x8");
				break;
			}
			case "l2guardtower4x4":
			{
				this.script.stampset("4x4_guardtower", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2garage4x4":
			{
				this.script.stampset("4x4_garage", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2armyoffice2x4":
			{
				this.script.stampset("2x4_armyoffice", 2, false);
				this.script.stampcollider("building2x4");
				break;
			}
			case "l2bunker4x4":
			{
				this.script.stampset("4x4_bunker", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2armystorage2x4":
			{
				this.script.stampset("2x4_armystorage", 2, false);
				this.script.stampcollider("building2x4");
				break;
			}
			case "l2radartower2x2":
			{
				this.script.stampset("2x2_radartower", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2armybuildings8x8":
			{
				this.script.stampset("8x8_armybuildings", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			case "l2giantdish4x4":
			{
				this.script.stampset("4x4_giantdish", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2radartower22x2":
			{
				this.script.stampset("2x2_radartower2", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			// Large terrain features reuse the building keys, so mountains and lakes are placed
			// with the same collider keys as buildings of the same size.
			case "l2mountain16x16":
			{
				this.script.stampset("16x16_mountain", 2, false);
				this.script.stampcollider("building16x16");
				break;
			}
			case "l2mountain216x16":
			{
				this.script.stampset("16x16_mountain2", 2, false);
				this.script.stampcollider("building16x16");
				break;
			}
			case "l2mountain24x4":
			{
				this.script.stampset("4x4_mountain2", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2mountain14x4":
			{
				this.script.stampset("4x4_mountain1", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2rock22x2":
			{
				this.script.stampset("2x2_rock2", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2rock12x2":
			{
				this.script.stampset("2x2_rock1", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			// Vehicles from here on mostly use the 1x1, 1x2 and 2x2 keys; a few large aircraft use
			// building8x8 or building8x10.
			case "l2ferryfrontdocked2x8":
			{
				this.script.stampset("2x8_ferryfrontdocked", 2, false);
				this.script.stampcollider("building2x8");
				break;
			}
			case "l2tankquarterfront11x2":
			{
				this.script.stampset("1x2_tankquarterfront1", 2, false);
				this.script.stampcollider("1x2");
				break;
			}
			case "l2hotdogtruck1x2":
			{
				this.script.stampset("1x2_hotdogtruck", 2, false);
				this.script.stampcollider("1x2");
				break;
			}
			case "l2stealthbomber4x4":
			{
				this.script.stampset("4x4_stealthbomber", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2copcarsidequarterfront11x1":
			{
				this.script.stampset("1x1_copcarsidequarterfront1", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2firetruckquarterfront1x2":
			{
				this.script.stampset("1x2_firetruckquarterfront", 2, false);
				this.script.stampcollider("1x2");
				break;
			}
			case "l2jumbojet8x8":
			{
				this.script.stampset("8x8_jumbojet", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			case "l2dc86x8":
			{
				this.script.stampset("6x8_dc10", 2, false);
				this.script.stampcollider("building4x8");
				break;
			}
			case "l2jetblue4x5":
			{
				this.script.stampset("4x5_jetblue", 2, false);
				this.script.stampcollider("building4x5");
				break;
			}
			case "l2warehouse8x10":
			{
				this.script.stampset("8x10_warehouse", 2, false);
				this.script.stampcollider("building8x10");
				break;
			}
			// Hovering this id shows 7778x10. Dropping the first two characters leaves the model
			// number joined to the size, because the tooltip does not split ids.
			case "l27778x10":
			{
				this.script.stampset("8x10_777", 2, false);
				this.script.stampcollider("building8x10");
				break;
			}
			case "l2beechcraft4x4":
			{
				this.script.stampset("4x4_beechcraft", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2cesna2x2":
			{
				this.script.stampset("2x2_cesna", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2fueltruck1x1":
			{
				this.script.stampset("1x1_fueltruck", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2helicopter1x1":
			{
				this.script.stampset("1x1_helicopter", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2helicopter12x2":
			{
				this.script.stampset("2x2_helicopter1", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2apachefrontparked2x2":
			{
				this.script.stampset("2x2_apachefrontparked", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2f15landed2x2":
			{
				this.script.stampset("2x2_f15landed", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			// The three container ids share the 1x3 key and differ only in the stamp name's
			// trailing digit.
			case "l2container11x3":
			{
				this.script.stampset("1x3_container1", 2, false);
				this.script.stampcollider("1x3");
				break;
			}
			case "l2container21x3":
			{
				this.script.stampset("1x3_container2", 2, false);
				this.script.stampcollider("1x3");
				break;
			}
			case "l2container31x3":
			{
				this.script.stampset("1x3_container3", 2, false);
				this.script.stampcollider("1x3");
				break;
			}
			case "l2yacht1x3":
			{
				this.script.stampset("1x3_yacht", 2, false);
				this.script.stampcollider("1x3");
				break;
			}
			case "l2b528x8":
			{
				this.script.stampset("8x8_b52", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			case "l2tugboat2x4":
			{
				this.script.stampset("2x4_tugboat", 2, false);
				this.script.stampcollider("building2x4");
				break;
			}
			case "l2pirateship2x4":
			{
				this.script.stampset("2x4_pirateship", 2, false);
				this.script.stampcollider("building2x4");
				break;
			}
			case "l2sailboat1x1":
			{
				this.script.stampset("1x1_sailboat", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			// Ships of 4x16 share building4x16. The liner below is named 4x12 but uses
			// building2x12, the key of the 2x12 destroyer.
			case "l2supertanker4x16":
			{
				this.script.stampset("4x16_supertanker", 2, false);
				this.script.stampcollider("building4x16");
				break;
			}
			case "l2carrier4x16":
			{
				this.script.stampset("4x16_carrier", 2, false);
				this.script.stampcollider("building4x16");
				break;
			}
			case "l2liner4x12":
			{
				this.script.stampset("4x12_liner", 2, false);
				this.script.stampcollider("building2x12");
				break;
			}
			case "l2cargoship4x16":
			{
				this.script.stampset("4x16_cargoship", 2, false);
				this.script.stampcollider("building4x16");
				break;
			}
			case "l2destroyer2x12":
			{
				this.script.stampset("2x12_destroyer", 2, false);
				this.script.stampcollider("building2x12");
				break;
			}
			case "l2factory24x4":
			{
				this.script.stampset("4x4_factory2", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2storage4x4":
			{
				this.script.stampset("4x4_storage", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2stripclub14x4":
			{
				this.script.stampset("4x4_stripclub1", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2fountain12x2":
			{
				this.script.stampset("2x2_fountain1", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2fountain11x1":
			{
				this.script.stampset("1x1_fountain1", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2casino18x8":
			{
				this.script.stampset("8x8_casino1", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			case "l2oilwell12x2":
			{
				this.script.stampset("2x2_oilwell1", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2observatory18x8":
			{
				this.script.stampset("8x8_observatory1", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			case "l2starttile8x8":
			{
				this.script.stampset("8x8_starttile", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2bank14x4":
			{
				this.script.stampset("4x4_bank1", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2stadiumpark16x8":
			{
				this.script.stampset("16x8_stadiumpark", 2, false);
				this.script.stampcollider("building16x8");
				break;
			}
			// The 12x4 parking uses building12x4, and the 1x4 parking below uses the 6x1 key like
			// the other 1x4 stamps.
			case "l2parking12x4":
			{
				this.script.stampset("12x4_parking", 2, false);
				this.script.stampcollider("building12x4");
				break;
			}
			case "l2parking4x4":
			{
				this.script.stampset("4x4_parking", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2parking1x4":
			{
				this.script.stampset("1x4_parking", 2, false);
				this.script.stampcollider("6x1");
				break;
			}
			// Rock and tree props share the 1x1 key, and their stamp names follow the pattern
			// size, underscore, name and number.
			case "l2rock11x1":
			{
				this.script.stampset("1x1_rock1", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2rock21x1":
			{
				this.script.stampset("1x1_rock2", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2rock31x1":
			{
				this.script.stampset("1x1_rock3", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2trees11x1":
			{
				this.script.stampset("1x1_trees1", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2trees21x1":
			{
				this.script.stampset("1x1_trees2", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2trees31x1":
			{
				this.script.stampset("1x1_trees3", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2trees41x1":
			{
				this.script.stampset("1x1_trees4", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2trees51x1":
			{
				this.script.stampset("1x1_trees5", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2trees61x1":
			{
				this.script.stampset("1x1_trees6", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2trees71x1":
			{
				this.script.stampset("1x1_trees7", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			// The commerce sets come in 2x2, 4x4, 6x6 and 8x8 sizes, each using the common key of
			// its size band.
			case "l2newcommerce12x2":
			{
				this.script.stampset("2x2_newcommerce1", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2newcommerce22x2":
			{
				this.script.stampset("2x2_newcommerce2", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2newcommerce32x2":
			{
				this.script.stampset("2x2_newcommerce3", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2newcommerce42x2":
			{
				this.script.stampset("2x2_newcommerce4", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2forest2x2":
			{
				this.script.stampset("2x2_forest", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2forest22x2":
			{
				this.script.stampset("2x2_forest2", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2forest32x2":
			{
				this.script.stampset("2x2_forest3", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2mountain2x2":
			{
				this.script.stampset("2x2_mountain", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2lake4x4":
			{
				this.script.stampset("4x4_lake", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2mountain34x4":
			{
				this.script.stampset("4x4_mountain3", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2set14x4":
			{
				this.script.stampset("4x4_set1", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2newcommerce14x4":
			{
				this.script.stampset("4x4_newcommerce1", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2newcommerce24x4":
			{
				this.script.stampset("4x4_newcommerce2", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2newcommerce34x4":
			{
				this.script.stampset("4x4_newcommerce3", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2newcommerce44x4":
			{
				this.script.stampset("4x4_newcommerce4", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			// The only stamp on building6x6. The next two 6x6 stamps use building5x5 instead.
			case "l2newcommerce6x6":
			{
				this.script.stampset("6x6_newcommerce", 2, false);
				this.script.stampcollider("building6x6");
				break;
			}
			case "l2factory6x6":
			{
				this.script.stampset("6x6_factory", 2, false);
				this.script.stampcollider("building5x5");
				break;
			}
			case "l2storage6x6":
			{
				this.script.stampset("6x6_storage", 2, false);
				this.script.stampcollider("building5x5");
				break;
			}
			case "l2newcommerce8x8":
			{
				this.script.stampset("8x8_newcommerce", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			case "l2lake8x8":
			{
				this.script.stampset("8x8_lake", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			case "l2mountain8x8":
			{
				this.script.stampset("8x8_mountain", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			case "l2mountain28x8":
			{
				this.script.stampset("8x8_mountain2", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			case "l2mountain38x8":
			{
				this.script.stampset("8x8_mountain3", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			case "l2set18x8":
			{
				this.script.stampset("8x8_set1", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			case "l2set28x8":
			{
				this.script.stampset("8x8_set2", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			case "l2set38x8":
			{
				this.script.stampset("8x8_set3", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			case "l2set48x8":
			{
				this.script.stampset("8x8_set4", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			case "l2set58x8":
			{
				this.script.stampset("8x8_set5", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			// The two 16x16 set stamps share building16x16 with the airport center and the large
			// mountains.
			case "l2set116x16":
			{
				this.script.stampset("16x16_set1", 2, false);
				this.script.stampcollider("building16x16");
				break;
			}
			case "l2set216x16":
			{
				this.script.stampset("16x16_set2", 2, false);
				this.script.stampcollider("building16x16");
				break;
			}
			case "l2burnedtree11x1":
			{
				this.script.stampset("1x1_burnedtree1", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2pool1x1":
			{
				this.script.stampset("1x1_pool", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2burnedtree21x1":
			{
				this.script.stampset("1x1_burnedtree2", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2burnedtrees2x2":
			{
				this.script.stampset("2x2_burnedtrees", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			// The rubble stamp names have no underscore after 1x1, for example 1x1rubble1, while
			// the 2x2 and 4x4 rubble names do, so the strings must be kept exactly.
			case "l2rubble11x1":
			{
				this.script.stampset("1x1rubble1", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2rubble21x1":
			{
				this.script.stampset("1x1rubble2", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2rubble31x1":
			{
				this.script.stampset("1x1rubble3", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2rubble41x1":
			{
				this.script.stampset("1x1rubble4", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2rubble12x2":
			{
				this.script.stampset("2x2_rubble1", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2rubble22x2":
			{
				this.script.stampset("2x2_rubble2", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2rubble32x2":
			{
				this.script.stampset("2x2_rubble3", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2rubble42x2":
			{
				this.script.stampset("2x2_rubble4", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2rubble14x4":
			{
				this.script.stampset("4x4_rubble1", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2rubble24x4":
			{
				this.script.stampset("4x4_rubble2", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2rubble34x4":
			{
				this.script.stampset("4x4_rubble3", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			// A stamp whose name starts with terrain_ rather than its size, placed with the
			// building32x32 key that it shares with one other 32x32 stamp.
			case "l2megahole32x32":
			{
				this.script.stampset("terrain_megahole_32x32", 2, false);
				this.script.stampcollider("building32x32");
				break;
			}
			case "l2parisarcheroundabout32x32":
			{
				this.script.stampset("32x32_Paris_archeroundabout", 2, false);
				this.script.stampcollider("building32x32");
				break;
			}
			// The largest custom key in this switch, building31x49, used only by this case.
			case "l2nylibertyisland31x49":
			{
				this.script.stampset("31x49_NY_libertyisland", 2, false);
				this.script.stampcollider("building31x49");
				break;
			}
			case "l2washingtonjmemorialisland26x29":
			{
				this.script.stampset("26x29_washington_jmemorialisland", 2, false);
				this.script.stampcollider("building26x29");
				break;
			}
			case "l2roundabout24x4":
			{
				this.script.stampset("4x4_roundabout2", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			// Uses the 4x11 key, with no building prefix, unlike most keys of this size band.
			case "l2overpass14x11":
			{
				this.script.stampset("4x11_overpass1", 2, false);
				this.script.stampcollider("4x11");
				break;
			}
			case "l2overpass24x12":
			{
				this.script.stampset("4x12_overpass2", 2, false);
				this.script.stampcollider("building12x4");
				break;
			}
			case "l2roundabout18x8":
			{
				this.script.stampset("8x8_roundabout1", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			// The freeway exit pieces come in four 8x8 variants on building8x8 and four 12x8
			// variants on building12x8.
			case "l2freewayexit18x8":
			{
				this.script.stampset("8x8_freeway_exit1", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			case "l2freewayexit28x8":
			{
				this.script.stampset("8x8_freeway_exit2", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			case "l2freewayexit38x8":
			{
				this.script.stampset("8x8_freeway_exit3", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			case "l2freewayexit48x8":
			{
				this.script.stampset("8x8_freeway_exit4", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			case "l2freewayexit112x8":
			{
				this.script.stampset("12x8_freeway_exit1", 2, false);
				this.script.stampcollider("building12x8");
				break;
			}
			case "l2freewayexit212x8":
			{
				this.script.stampset("12x8_freeway_exit2", 2, false);
				this.script.stampcollider("building12x8");
				break;
			}
			case "l2freewayexit312x8":
			{
				this.script.stampset("12x8_freeway_exit3", 2, false);
				this.script.stampcollider("building12x8");
				break;
			}
			case "l2freewayexit412x8":
			{
				this.script.stampset("12x8_freeway_exit4", 2, false);
				this.script.stampcollider("building12x8");
				break;
			}
			// Ground tile cases start here and pass 1 as the stampset number, though not all of
			// them. Some l1 ids further down pass 2, so the number must be read from each call.
			case "l1landingpad2x2":
			{
				this.script.stampset("2x2_landingpad", 1, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l1smallrunwayturn12x2":
			{
				this.script.stampset("2x2_smallrunwayturn1", 1, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l1smallrunwayturn22x2":
			{
				this.script.stampset("2x2_smallrunwayturn2", 1, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l1smallrunwayturn32x2":
			{
				this.script.stampset("2x2_smallrunwayturn3", 1, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l1smallrunwaymiddle2x2":
			{
				this.script.stampset("2x2_smallrunwaymiddle", 1, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l1smallrunwaycenter2x2":
			{
				this.script.stampset("2x2_smallrunwaycenter", 1, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l1smallrunwaystart2x2":
			{
				this.script.stampset("2x2_smallrunwaystart", 1, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l1smallrunwayend2x2":
			{
				this.script.stampset("2x2_smallrunwayend", 1, false);
				this.script.stampcollider("2x2");
				break;
			}
			// Base ground tiles use the 1x1 key. Hovering l1grass shows grass through the default
			// tooltip branch.
			case "l1grass":
			{
				this.script.stampset("1x1_grass", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1asphalt":
			{
				this.script.stampset("1x1_asphalt", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1darkasphalt":
			{
				this.script.stampset("1x1_darkasphalt", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1lightwater":
			{
				this.script.stampset("1x1_water", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1darkwater":
			{
				this.script.stampset("1x1_darkwater", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1sand":
			{
				this.script.stampset("1x1_sand", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			// These six ids draw border tiles. Only l1border and l1border2 have their own tooltip
			// text in OnMouseOver; the h and v variants fall to the default branch and show
			// borderh, borderv, border2h and border2v.
			case "l1border":
			{
				this.script.stampset("1x1_borderpink", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1borderh":
			{
				this.script.stampset("1x1_borderpinkh", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1borderv":
			{
				this.script.stampset("1x1_borderpinkv", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1border2":
			{
				this.script.stampset("1x1_borderpink2", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1border2h":
			{
				this.script.stampset("1x1_borderpink2h", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1border2v":
			{
				this.script.stampset("1x1_borderpink2v", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1road":
			{
				this.script.stampset("1x1_road", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			// The three road turn ids pass 2, while the straight road above passes 1. The prefix
			// does not decide the number.
			case "l1roadturn":
			{
				this.script.stampset("1x1_roadturn", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1roadturn2":
			{
				this.script.stampset("1x1roadturn2", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1roadturn2-2":
			{
				this.script.stampset("1x1roadturn2-2", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			// The only l1 case that sets an offset: yoffset 4 after the reset, with xoffset left
			// at 0. The 2x1 version below sets none.
			case "l1bigroad1x2":
			{
				this.script.stampset("terrain_bigroad_1x2", 1, false);
				this.script.stampcollider("1x2");
				this.script.yoffset = 4f;
				break;
			}
			case "l1bigroad2x1":
			{
				this.script.stampset("terrain_bigroad_2x1", 1, false);
				this.script.stampcollider("2x1");
				break;
			}
			// The edge tiles come in numbered groups that pair two ground types. Every edge case
			// uses layer number 1 and the 1x1 key, and the stamp name repeats the id with a
			// two-digit suffix.
			case "l1asphaltsandedge1":
			{
				this.script.stampset("1x1_asphaltsandedge01", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1asphaltsandedge2":
			{
				this.script.stampset("1x1_asphaltsandedge02", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1asphaltsandedge3":
			{
				this.script.stampset("1x1_asphaltsandedge03", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1asphaltsandedge4":
			{
				this.script.stampset("1x1_asphaltsandedge04", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1asphaltsandedge5":
			{
				this.script.stampset("1x1_asphaltsandedge05", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1grasssandedge1":
			{
				this.script.stampset("1x1_grasssandedge01", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1grasssandedge2":
			{
				this.script.stampset("1x1_grasssandedge02", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1grasssandedge3":
			{
				this.script.stampset("1x1_grasssandedge03", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1grasssandedge4":
			{
				this.script.stampset("1x1_grasssandedge04", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1grasssandedge5":
			{
				this.script.stampset("1x1_grasssandedge05", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1darkwatersandedge1":
			{
				this.script.stampset("1x1_darkwatersandedge01", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1darkwatersandedge2":
			{
				this.script.stampset("1x1_darkwatersandedge02", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1darkwatersandedge3":
			{
				this.script.stampset("1x1_darkwatersandedge03", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1darkwatersandedge4":
			{
				this.script.stampset("1x1_darkwatersandedge04", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1darkwatersandedge5":
			{
				this.script.stampset("1x1_darkwatersandedge05", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1watersandedge1":
			{
				this.script.stampset("1x1_watersandedge01", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1watersandedge2":
			{
				this.script.stampset("1x1_watersandedge02", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1watersandedge3":
			{
				this.script.stampset("1x1_watersandedge03", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1watersandedge4":
			{
				this.script.stampset("1x1_watersandedge04", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1watersandedge5":
			{
				this.script.stampset("1x1_watersandedge05", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1grassdarkwateredge1":
			{
				this.script.stampset("1x1_grassdarkwateredge01", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1grassdarkwateredge2":
			{
				this.script.stampset("1x1_grassdarkwateredge02", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1grassdarkwateredge3":
			{
				this.script.stampset("1x1_grassdarkwateredge03", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1grassdarkwateredge4":
			{
				this.script.stampset("1x1_grassdarkwateredge04", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1grassdarkwateredge5":
			{
				this.script.stampset("1x1_grassdarkwateredge05", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1waterdarkwateredge1":
			{
				this.script.stampset("1x1_waterdarkwateredge01", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1waterdarkwateredge2":
			{
				this.script.stampset("1x1_waterdarkwateredge02", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1waterdarkwateredge3":
			{
				this.script.stampset("1x1_waterdarkwateredge03", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1waterdarkwateredge4":
			{
				this.script.stampset("1x1_waterdarkwateredge04", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1waterdarkwateredge5":
			{
				this.script.stampset("1x1_waterdarkwateredge05", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1asphaltdarkwateredge1":
			{
				this.script.stampset("1x1_asphaltdarkwateredge01", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1asphaltdarkwateredge2":
			{
				this.script.stampset("1x1_asphaltdarkwateredge02", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1asphaltdarkwateredge3":
			{
				this.script.stampset("1x1_asphaltdarkwateredge03", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1asphaltdarkwateredge4":
			{
				this.script.stampset("1x1_asphaltdarkwateredge04", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1asphaltdarkwateredge5":
			{
				this.script.stampset("1x1_asphaltdarkwateredge05", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			// Edge numbers within a group are not always contiguous; each case names its own
			// two-digit suffix, so a missing number in the ids means no case exists for it.
			case "l1asphaltdarkwateredge8":
			{
				this.script.stampset("1x1_asphaltdarkwateredge08", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1sanddarkwateredge1":
			{
				this.script.stampset("1x1_sanddarkwateredge01", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1sanddarkwateredge2":
			{
				this.script.stampset("1x1_sanddarkwateredge02", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1sanddarkwateredge3":
			{
				this.script.stampset("1x1_sanddarkwateredge03", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1sanddarkwateredge4":
			{
				this.script.stampset("1x1_sanddarkwateredge04", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1sanddarkwateredge5":
			{
				this.script.stampset("1x1_sanddarkwateredge05", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1sandwateredge1":
			{
				this.script.stampset("1x1_sandwateredge01", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1sandwateredge2":
			{
				this.script.stampset("1x1_sandwateredge02", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1sandwateredge3":
			{
				this.script.stampset("1x1_sandwateredge03", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1sandwateredge4":
			{
				this.script.stampset("1x1_sandwateredge04", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1sandwateredge5":
			{
				this.script.stampset("1x1_sandwateredge05", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1grasswateredge1":
			{
				this.script.stampset("1x1_grasswateredge01", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1grasswateredge2":
			{
				this.script.stampset("1x1_grasswateredge02", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1grasswateredge3":
			{
				this.script.stampset("1x1_grasswateredge03", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1grasswateredge4":
			{
				this.script.stampset("1x1_grasswateredge04", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1grasswateredge5":
			{
				this.script.stampset("1x1_grasswateredge05", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1darkwaterwateredge1":
			{
				this.script.stampset("1x1_darkwaterwateredge01", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1darkwaterwateredge2":
			{
				this.script.stampset("1x1_darkwaterwateredge02", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1darkwaterwateredge3":
			{
				this.script.stampset("1x1_darkwaterwateredge03", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1darkwaterwateredge4":
			{
				this.script.stampset("1x1_darkwaterwateredge04", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1darkwaterwateredge5":
			{
				this.script.stampset("1x1_darkwaterwateredge05", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1asphaltwateredge1":
			{
				this.script.stampset("1x1_asphaltwateredge01", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1asphaltwateredge2":
			{
				this.script.stampset("1x1_asphaltwateredge02", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1asphaltwateredge3":
			{
				this.script.stampset("1x1_asphaltwateredge03", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1asphaltwateredge4":
			{
				this.script.stampset("1x1_asphaltwateredge04", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1asphaltwateredge5":
			{
				this.script.stampset("1x1_asphaltwateredge05", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1asphaltwateredge8":
			{
				this.script.stampset("1x1_asphaltwateredge08", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1darkwatergrassedge1":
			{
				this.script.stampset("1x1_darkwatergrassedge01", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1darkwatergrassedge2":
			{
				this.script.stampset("1x1_darkwatergrassedge02", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1darkwatergrassedge3":
			{
				this.script.stampset("1x1_darkwatergrassedge03", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1darkwatergrassedge4":
			{
				this.script.stampset("1x1_darkwatergrassedge04", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1darkwatergrassedge5":
			{
				this.script.stampset("1x1_darkwatergrassedge05", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1watergrassedge1":
			{
				this.script.stampset("1x1_watergrassedge01", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1watergrassedge2":
			{
				this.script.stampset("1x1_watergrassedge02", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1watergrassedge3":
			{
				this.script.stampset("1x1_watergrassedge03", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1watergrassedge4":
			{
				this.script.stampset("1x1_watergrassedge04", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1watergrassedge5":
			{
				this.script.stampset("1x1_watergrassedge05", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1asphaltgrassedge1":
			{
				this.script.stampset("1x1_asphaltgrassedge01", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1asphaltgrassedge2":
			{
				this.script.stampset("1x1_asphaltgrassedge02", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1asphaltgrassedge3":
			{
				this.script.stampset("1x1_asphaltgrassedge03", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1asphaltgrassedge4":
			{
				this.script.stampset("1x1_asphaltgrassedge04", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1asphaltgrassedge5":
			{
				this.script.stampset("1x1_asphaltgrassedge05", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1sandgrassedge1":
			{
				this.script.stampset("1x1_sandgrassedge01", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1sandgrassedge2":
			{
				this.script.stampset("1x1_sandgrassedge02", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1sandgrassedge3":
			{
				this.script.stampset("1x1_sandgrassedge03", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1sandgrassedge4":
			{
				this.script.stampset("1x1_sandgrassedge04", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1sandgrassedge5":
			{
				this.script.stampset("1x1_sandgrassedge05", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1grassasphaltedge1":
			{
				this.script.stampset("1x1_grassasphaltedge01", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1grassasphaltedge2":
			{
				this.script.stampset("1x1_grassasphaltedge02", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1grassasphaltedge3":
			{
				this.script.stampset("1x1_grassasphaltedge03", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1grassasphaltedge4":
			{
				this.script.stampset("1x1_grassasphaltedge04", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1grassasphaltedge5":
			{
				this.script.stampset("1x1_grassasphaltedge05", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			// This group starts at 04 and runs to 06, unlike most groups, which run from 01 to 05.
			// The case label decides which stamp exists, not a numbering rule.
			case "l1darkwaterasphaltedge4":
			{
				this.script.stampset("1x1_darkwaterasphaltedge04", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1darkwaterasphaltedge5":
			{
				this.script.stampset("1x1_darkwaterasphaltedge05", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1darkwaterasphaltedge6":
			{
				this.script.stampset("1x1_darkwaterasphaltedge06", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1waterasphaltedge4":
			{
				this.script.stampset("1x1_waterasphaltedge04", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1waterasphaltedge5":
			{
				this.script.stampset("1x1_waterasphaltedge05", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1waterasphaltedge6":
			{
				this.script.stampset("1x1_waterasphaltedge06", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			// The big road turn passes 2 while the big road intersection below passes 1, although
			// both are l1 ids with the 2x2 key.
			case "l1bigroadturn2":
			{
				this.script.stampset("terrain_bigroadturn2_2x2", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l1bigroadintersection":
			{
				this.script.stampset("terrain_bigroadintersection_2x2", 1, false);
				this.script.stampcollider("2x2");
				break;
			}
			// The four road2to1 pieces pass 2 and use 1x2, and their stamp names spell the piece
			// number as a word, for example one and two.
			case "l1bigroad2to11":
			{
				this.script.stampset("terrain_road2to1one_1x2", 2, false);
				this.script.stampcollider("1x2");
				break;
			}
			case "l1bigroad2to12":
			{
				this.script.stampset("terrain_road2to1two_1x2", 2, false);
				this.script.stampcollider("1x2");
				break;
			}
			case "l1bigroad2to13":
			{
				this.script.stampset("terrain_road2to1three_1x2", 2, false);
				this.script.stampcollider("1x2");
				break;
			}
			case "l1bigroad2to14":
			{
				this.script.stampset("terrain_road2to1four_1x2", 2, false);
				this.script.stampcollider("1x2");
				break;
			}
			// Bridge and ramp pieces pass 2 and use smaller or shared keys such as 2x2, 1x2 and
			// building2x4, not keys named after their stamp size.
			case "l1bigroadbridgestart2x4":
			{
				this.script.stampset("terrain_bigroadbridgestart_2x4", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l1bigroadbridgeopen6x6":
			{
				this.script.stampset("terrain_bigroadbridgeopen_6x6", 2, false);
				this.script.stampcollider("building2x6");
				break;
			}
			case "l1bigroadbridgesegment1x4":
			{
				this.script.stampset("terrain_bigroadbridgesegment_1x4", 2, false);
				this.script.stampcollider("1x2");
				break;
			}
			case "l1bigroadbridgeend1x4":
			{
				this.script.stampset("terrain_bigroadbridgeend_1x4", 2, false);
				this.script.stampcollider("1x2");
				break;
			}
			case "l1bigroadrampentrance3x4":
			{
				this.script.stampset("terrain_bigroadrampentrance_3x4", 2, false);
				this.script.stampcollider("building2x4");
				break;
			}
			case "l1bigroadrampsegment1x4":
			{
				this.script.stampset("terrain_bigroadrampsegment_1x4", 2, false);
				this.script.stampcollider("1x2");
				break;
			}
			case "l1bigroadrampexit3x4":
			{
				this.script.stampset("terrain_bigroadrampexit_3x4", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			// The two intersection tiles pass layer number 1 and use the 1x1 key, like the other
			// base tiles.
			case "l1intersection":
			{
				this.script.stampset("1x1_intersection", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1intersection2":
			{
				this.script.stampset("1x1_intersection2", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			// The small bridge pieces pass 2. The end piece is named 1x2 but uses the 1x1 key, the
			// same as the segment.
			case "l1bridgestart":
			{
				this.script.stampset("1x2_bridgestart", 2, false);
				this.script.stampcollider("1x2");
				break;
			}
			case "l1bridgesegment":
			{
				this.script.stampset("1x1_bridgesegment", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1bridgeend":
			{
				this.script.stampset("1x2_bridgeend", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			// The big bridge start and end share building2x6, and the middle uses 2x2. None of
			// them sets an offset.
			case "l1bigroadbigbridgestart":
			{
				this.script.stampset("terrain_bigroadbigbridgestart_6x7", 2, false);
				this.script.stampcollider("building2x6");
				break;
			}
			case "l1bigroadbigbridgemiddle":
			{
				this.script.stampset("terrain_bigroadbigbridgemiddle_2x7", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l1bigroadbigbridgeend":
			{
				this.script.stampset("terrain_bigroadbigbridgeend_6x7", 2, false);
				this.script.stampcollider("building2x6");
				break;
			}
			// Runway pieces pass 1 and use fatbuilding4x4.
			case "l1bigrunwaystart4x4":
			{
				this.script.stampset("4x4_bigrunwaystart", 1, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l1bigrunwaymiddle4x4":
			{
				this.script.stampset("4x4_bigrunwaymiddle", 1, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l1bigrunwayend4x4":
			{
				this.script.stampset("4x4_bigrunwayend", 1, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l1airportgrassstart2x2":
			{
				this.script.stampset("2x2_airportgrassstart", 1, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l1airportgrassmiddle2x2":
			{
				this.script.stampset("2x2_airportgrassmiddle", 1, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l1pad2x2":
			{
				this.script.stampset("2x2_pad", 1, false);
				this.script.stampcollider("2x2");
				break;
			}
			// The pavement pieces are 2x2 ground tiles on layer number 1. The id digit names the
			// corner or side variant, for example corner1, corner2 and corner3.
			case "l1pavementcenter2x2":
			{
				this.script.stampset("2x2_pavementcenter", 1, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l1pavementcorner12x2":
			{
				this.script.stampset("2x2_pavementcorner1", 1, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l1pavementcorner22x2":
			{
				this.script.stampset("2x2_pavementcorner2", 1, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l1pavementcorner32x2":
			{
				this.script.stampset("2x2_pavementcorner3", 1, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l1pavementside12x2":
			{
				this.script.stampset("2x2_pavementside1", 1, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l1pavementside22x2":
			{
				this.script.stampset("2x2_pavementside2", 1, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l1airportgrassend2x2":
			{
				this.script.stampset("2x2_airportgrassend", 1, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l1tarmac4x4":
			{
				this.script.stampset("4x4_tarmac", 1, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l1tarmac24x4":
			{
				this.script.stampset("4x4_tarmac2", 1, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			// These park ids start with l1 but pass 2, the same as the 2x2 park and 4x8 park
			// below.
			case "l1park34x4":
			{
				this.script.stampset("4x4_park3", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l1park44x4":
			{
				this.script.stampset("4x4_park4", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l1park54x4":
			{
				this.script.stampset("4x4_park5", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			// An l2 id placed among the l1 cases. Order in the switch has no effect on matching,
			// so its position here changes nothing.
			case "l2oldfactory4x8":
			{
				this.script.stampset("4x8_oldfactory", 2, false);
				this.script.stampcollider("building4x8");
				break;
			}
			case "l1park4x8":
			{
				this.script.stampset("4x8_park", 2, false);
				this.script.stampcollider("building4x8");
				break;
			}
			case "l1park12x2":
			{
				this.script.stampset("2x2_park1", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			// Dirt road and railroad tiles pass 1. The railroad ends, turns and bridge pieces
			// after them carry l2 ids and pass 2.
			case "l1dirtroad":
			{
				this.script.stampset("1x1_dirtroad", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1railroad":
			{
				this.script.stampset("1x1_railroad", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1railroadcross":
			{
				this.script.stampset("1x1_railroadcross", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2railroadend1":
			{
				this.script.stampset("1x1_railroadend1", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2railroadend2":
			{
				this.script.stampset("1x1_railroadend2", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2railroadturn1":
			{
				this.script.stampset("1x1_railroadturn1", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2railroadturn2":
			{
				this.script.stampset("1x1_railroadturn2", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2railroadturn3":
			{
				this.script.stampset("1x1_railroadturn3", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2railroadbridgestart":
			{
				this.script.stampset("1x2_railroadbridgestart", 2, false);
				this.script.stampcollider("1x2");
				break;
			}
			// The bridge center and end pieces are named 1x2 but use the 1x1 key, while the bridge
			// start uses 1x2.
			case "l2railroadbridgecenter":
			{
				this.script.stampset("1x2_railroadbridgecenter", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2railroadbridgeend":
			{
				this.script.stampset("1x2_railroadbridgeend", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			// Train cars and locomotives are all 1x2 stamps on the 1x2 key. The id number maps one
			// to one to the stamp suffix, for example traincar10 to train_car10.
			case "l2traincar1":
			{
				this.script.stampset("1x2_train_car1", 2, false);
				this.script.stampcollider("1x2");
				break;
			}
			case "l2traincar2":
			{
				this.script.stampset("1x2_train_car2", 2, false);
				this.script.stampcollider("1x2");
				break;
			}
			case "l2traincar3":
			{
				this.script.stampset("1x2_train_car3", 2, false);
				this.script.stampcollider("1x2");
				break;
			}
			case "l2traincar4":
			{
				this.script.stampset("1x2_train_car4", 2, false);
				this.script.stampcollider("1x2");
				break;
			}
			case "l2traincar5":
			{
				this.script.stampset("1x2_train_car5", 2, false);
				this.script.stampcollider("1x2");
				break;
			}
			case "l2traincar6":
			{
				this.script.stampset("1x2_train_car6", 2, false);
				this.script.stampcollider("1x2");
				break;
			}
			case "l2traincar7":
			{
				this.script.stampset("1x2_train_car7", 2, false);
				this.script.stampcollider("1x2");
				break;
			}
			case "l2traincar8":
			{
				this.script.stampset("1x2_train_car8", 2, false);
				this.script.stampcollider("1x2");
				break;
			}
			case "l2traincar9":
			{
				this.script.stampset("1x2_train_car9", 2, false);
				this.script.stampcollider("1x2");
				break;
			}
			case "l2traincar10":
			{
				this.script.stampset("1x2_train_car10", 2, false);
				this.script.stampcollider("1x2");
				break;
			}
			case "l2traincar11":
			{
				this.script.stampset("1x2_train_car11", 2, false);
				this.script.stampcollider("1x2");
				break;
			}
			case "l2trainlocomotive1":
			{
				this.script.stampset("1x2_train_locomotive1", 2, false);
				this.script.stampcollider("1x2");
				break;
			}
			case "l2trainlocomotive2":
			{
				this.script.stampset("1x2_train_locomotive2", 2, false);
				this.script.stampcollider("1x2");
				break;
			}
			case "l2trainlocomotive3":
			{
				this.script.stampset("1x2_train_locomotive3", 2, false);
				this.script.stampcollider("1x2");
				break;
			}
			case "l2trainlocomotive4":
			{
				this.script.stampset("1x2_train_locomotive4", 2, false);
				this.script.stampcollider("1x2");
				break;
			}
			// Dirt road corners pass 2 even though they are l1 ids, unlike the straight dirt road
			// and the tilled soil, which pass 1.
			case "l1dirtroadcorner1":
			{
				this.script.stampset("1x1_dirtroadcorner1", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1dirtroadcorner2":
			{
				this.script.stampset("1x1_dirtroadcorner2", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1tilledsoil":
			{
				this.script.stampset("1x1_tilledsoil", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1dirtroadcorner3":
			{
				this.script.stampset("1x1_dirtroadcorner3", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1soil":
			{
				this.script.stampset("1x1_soil", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			// The animal tiles are handled as ground tiles: layer number 1 and the 1x1 key.
			case "l1chikin":
			{
				this.script.stampset("1x1_chikin", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1pigs1":
			{
				this.script.stampset("1x1_pigs1", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1cow1":
			{
				this.script.stampset("1x1_cow1", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l1sheep1":
			{
				this.script.stampset("1x1_sheep1", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			// Passes 1 and uses the 6x1 key shared by every stamp named 1x4.
			case "l1highway1x4":
			{
				this.script.stampset("terrain_highway_1x4", 1, false);
				this.script.stampcollider("6x1");
				break;
			}
			// Both highway bridge ends use building2x4, so when currentcid then holds that key the
			// check after the switch sets xoffset to 8.
			case "l1highwaybridgestart2x6":
			{
				this.script.stampset("terrain_highwaybridgestart_2x6", 2, false);
				this.script.stampcollider("building2x4");
				break;
			}
			case "l1highwaybridgeend2x6":
			{
				this.script.stampset("terrain_highwaybridgend_2x6", 2, false);
				this.script.stampcollider("building2x4");
				break;
			}
			// Uses building4x1, the only case with that key.
			case "l1highwayrampmiddle":
			{
				this.script.stampset("terrain_highwayrampmiddle_1x6", 2, false);
				this.script.stampcollider("building4x1");
				break;
			}
			case "l1highwayrampstart6x5":
			{
				this.script.stampset("terrain_highwayrampstart_6x5", 2, false);
				this.script.stampcollider("building4x5");
				break;
			}
			// A stamp named 25x27 placed with the 1x10 key; the key is set in this case alone.
			case "l1highwaybridgesuspended":
			{
				this.script.stampset("terrain_highwaybridgesuspended_25x27", 2, false);
				this.script.stampcollider("1x10");
				break;
			}
			case "l1highwayrampend":
			{
				this.script.stampset("terrain_highwayrampend_6x6", 2, false);
				this.script.stampcollider("building4x5");
				break;
			}
			case "l1highwayintersect4x4":
			{
				this.script.stampset("terrain_highwayintersection_4x4", 1, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l1highwayturn":
			{
				this.script.stampset("terrain_highwayturn_4x4", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			// Hovering this id shows 4to2one, since the default tooltip branch removes only the
			// leading l1.
			case "l14to2one":
			{
				this.script.stampset("terrain_4to2one_1x4", 2, false);
				this.script.stampcollider("6x1");
				break;
			}
			case "l14to2two":
			{
				this.script.stampset("terrain_4to2two_1x4", 2, false);
				this.script.stampcollider("6x1");
				break;
			}
			// The big base terrain stamps pass 1 and all share fatbuilding4x4. The numbered
			// variants only change the stamp name's suffix.
			case "l1bigasphalt":
			{
				this.script.stampset("bigbaseterrain_asphalt", 1, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l1biggrass":
			{
				this.script.stampset("bigbaseterrain_grass", 1, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l1bigsand":
			{
				this.script.stampset("bigbaseterrain_sand", 1, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l1bigwater":
			{
				this.script.stampset("bigbaseterrain_water", 1, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l1bigdeepwater":
			{
				this.script.stampset("bigbaseterrain_deepwater", 1, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l1bigasphalt1":
			{
				this.script.stampset("bigbaseterrain_asphalt1", 1, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l1bigasphalt2":
			{
				this.script.stampset("bigbaseterrain_asphalt2", 1, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l1bigasphalt3":
			{
				this.script.stampset("bigbaseterrain_asphalt3", 1, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l1bigasphalt4":
			{
				this.script.stampset("bigbaseterrain_asphalt4", 1, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l1bigasphalt5":
			{
				this.script.stampset("bigbaseterrain_asphalt5", 1, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l1bigasphalt6":
			{
				this.script.stampset("bigbaseterrain_asphalt6", 1, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l1bigasphalt7":
			{
				this.script.stampset("bigbaseterrain_asphalt7", 1, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l1bigasphaltdeep":
			{
				this.script.stampset("bigbaseterrain_asphaltdeep", 1, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l1bigasphaltgrass":
			{
				this.script.stampset("bigbaseterrain_asphaltgrass", 1, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l1bigasphaltsand":
			{
				this.script.stampset("bigbaseterrain_asphaltsand", 1, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l1bigasphaltwater":
			{
				this.script.stampset("bigbaseterrain_asphaltwater", 1, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l1bigasphaltwater1":
			{
				this.script.stampset("bigbaseterrain_asphaltwater1", 1, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l1bigasphaltwater2":
			{
				this.script.stampset("bigbaseterrain_asphaltwater2", 1, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l1bigasphaltwater3":
			{
				this.script.stampset("bigbaseterrain_asphaltwater3", 1, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l1bigasphaltwater4":
			{
				this.script.stampset("bigbaseterrain_asphaltwater4", 1, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l1biggrasssand1":
			{
				this.script.stampset("bigbaseterrain_grasssand1", 1, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l1biggrasssand2":
			{
				this.script.stampset("bigbaseterrain_grasssand2", 1, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l1biggrasssand3":
			{
				this.script.stampset("bigbaseterrain_grasssand3", 1, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l1biggrasssand4":
			{
				this.script.stampset("bigbaseterrain_grasssand4", 1, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			// The two road curves and the two highway top curves pass 2 even though they are l1
			// ids.
			case "l1roadcurve2x2":
			{
				this.script.stampset("2x2_roadcurve", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l1roadcurve22x2":
			{
				this.script.stampset("2x2_roadcurve2", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l1highwaytopcurve4x4":
			{
				this.script.stampset("4x4_highway_topcurve", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l1highwaytopcurve24x4":
			{
				this.script.stampset("4x4_highway_topcurve2", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			// The themed sets below use egypt or london inside the stamp name but not in the id,
			// for example l2minaret1x1 maps to 1x1_egypt_minaret.
			case "l2minaret1x1":
			{
				this.script.stampset("1x1_egypt_minaret", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2dune11x1":
			{
				this.script.stampset("1x1_egypt_terrain_dune1", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2dune21x1":
			{
				this.script.stampset("1x1_egypt_terrain_dune2", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2dune31x1":
			{
				this.script.stampset("1x1_egypt_terrain_dune3", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2tree11x1":
			{
				this.script.stampset("1x1_egypt_terrain_tree1", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2tree21x1":
			{
				this.script.stampset("1x1_egypt_terrain_tree2", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2tree31x1":
			{
				this.script.stampset("1x1_egypt_terrain_tree3", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2tree41x1":
			{
				this.script.stampset("1x1_egypt_terrain_tree4", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2tree51x1":
			{
				this.script.stampset("1x1_egypt_terrain_tree5", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2obelisk2x2":
			{
				this.script.stampset("2x2_egypt_obelisk", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2ruin32x2":
			{
				this.script.stampset("2x2_egypt_ruin3", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2ruin42x2":
			{
				this.script.stampset("2x2_egypt_ruin4", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2slum32x2":
			{
				this.script.stampset("2x2_egypt_slum3", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2slum42x2":
			{
				this.script.stampset("2x2_egypt_slum4", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2slum52x2":
			{
				this.script.stampset("2x2_egypt_slum5", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2dune42x2":
			{
				this.script.stampset("2x2_egypt_terrain_dune4", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2dune52x2":
			{
				this.script.stampset("2x2_egypt_terrain_dune5", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2dune62x2":
			{
				this.script.stampset("2x2_egypt_terrain_dune6", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2egypthole2x2":
			{
				this.script.stampset("2x2_egypt_terrain_hole", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "l2londoncleopatrasneedle1x1":
			{
				this.script.stampset("1x1_london_cleopatrasneedle", 2, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "l2londonnelsoncolumn2x2":
			{
				this.script.stampset("2x2_london_nelsoncolumn", 2, false);
				this.script.stampcollider("2x2");
				break;
			}
			// Three-by-three rail crossings and houses use building3x3, and the 3x4 crossing has
			// its own building3x4 key.
			case "l2railcrossing3x3":
			{
				this.script.stampset("3x3_railcrossing", 2, false);
				this.script.stampcollider("building3x3");
				break;
			}
			case "l2railcrossing3x4":
			{
				this.script.stampset("3x4_railcrossing", 2, false);
				this.script.stampcollider("building3x4");
				break;
			}
			case "l2house13x3":
			{
				this.script.stampset("3x3_house1", 2, false);
				this.script.stampcollider("building3x3");
				break;
			}
			case "l2house23x3":
			{
				this.script.stampset("3x3_house2", 2, false);
				this.script.stampcollider("building3x3");
				break;
			}
			case "l2house33x3":
			{
				this.script.stampset("3x3_house3", 2, false);
				this.script.stampcollider("building3x3");
				break;
			}
			case "l2house43x3":
			{
				this.script.stampset("3x3_house4", 2, false);
				this.script.stampcollider("building3x3");
				break;
			}
			case "l2londonnelsoncolumnpool3x3":
			{
				this.script.stampset("3x3_london_nelsoncolumnpool", 2, false);
				this.script.stampcollider("building3x3");
				break;
			}
			// A stamp named 4x12 with building12x4, matching the other 4x12 stamps that use that
			// key.
			case "l2londonpalaceleftroad12x4":
			{
				this.script.stampset("4x12_london_buckinghampalaceleftroad", 2, false);
				this.script.stampcollider("building12x4");
				break;
			}
			case "l2londonpalacegates4x31":
			{
				this.script.stampset("4x31_london_buckinghampalacegates", 2, false);
				this.script.stampcollider("building4x31");
				break;
			}
			case "l2londoneye6x9":
			{
				this.script.stampset("6x9_london_eye", 2, false);
				this.script.stampcollider("building6x9");
				break;
			}
			case "l2londonpalacerightroad8x16":
			{
				this.script.stampset("8x16_london_buckinghampalacerightroad", 2, false);
				this.script.stampcollider("building16x8");
				break;
			}
			// Long or large landmark stamps each get a dedicated key named after the size, for
			// example building8x52 here, which no other case uses.
			case "l2londonbridge8x52":
			{
				this.script.stampset("8x52_londonbridge", 2, false);
				this.script.stampcollider("building8x52");
				break;
			}
			case "l2londonwestminster11x20":
			{
				this.script.stampset("11x20_london_westminster", 2, false);
				this.script.stampcollider("building11x20");
				break;
			}
			case "l2londonbigben12x27":
			{
				this.script.stampset("12x27_london_bigben", 2, false);
				this.script.stampcollider("building12x27");
				break;
			}
			case "l2londonpalace18x31":
			{
				this.script.stampset("18x31_london_buckinghampalace", 2, false);
				this.script.stampcollider("building18x31");
				break;
			}
			case "l2londonpalacepark20x28":
			{
				this.script.stampset("20x28_london_buckinghampalacpark", 2, false);
				this.script.stampcollider("building20x28");
				break;
			}
			case "l2railturn14x4":
			{
				this.script.stampset("4x4_railturn1", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2railturn24x4":
			{
				this.script.stampset("4x4_railturn2", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2railturn34x4":
			{
				this.script.stampset("4x4_railturn3", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2backyard14x4":
			{
				this.script.stampset("4x4_backyard1", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2backyard24x4":
			{
				this.script.stampset("4x4_backyard2", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2backyard34x4":
			{
				this.script.stampset("4x4_backyard3", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2backyard44x4":
			{
				this.script.stampset("4x4_backyard4", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2slum14x4":
			{
				this.script.stampset("4x4_egypt_slum1", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2slum24x4":
			{
				this.script.stampset("4x4_egypt_slum2", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			// The stamp name omits the underscore after the size in 4x4egypt_ruin2, as does the
			// 4x8 ruin below.
			case "l2ruin24x4":
			{
				this.script.stampset("4x4egypt_ruin2", 2, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			case "l2sphynx4x8":
			{
				this.script.stampset("4x8_egypt_sphynx", 2, false);
				this.script.stampcollider("building4x8");
				break;
			}
			case "l2ruin4x8":
			{
				this.script.stampset("4x8egypt_ruin", 2, false);
				this.script.stampcollider("building4x8");
				break;
			}
			case "l2mosque28x8":
			{
				this.script.stampset("8x8_egypt_mosque2", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			case "l2pyramid8x8":
			{
				this.script.stampset("8x8egypt_pyramid", 2, false);
				this.script.stampcollider("building8x8");
				break;
			}
			case "l2mosque10x10":
			{
				this.script.stampset("10x10_egypt_mosque", 2, false);
				this.script.stampcollider("building10x10");
				break;
			}
			// The largest Egypt stamp, with its own building28x28 key.
			case "l2greatpyramid28x28":
			{
				this.script.stampset("28x28_egypt_greatpyramid", 2, false);
				this.script.stampcollider("building28x28");
				break;
			}
			// Background ids do not stamp anything: they call setbg with a string code, and no
			// collider key is set. Hovering shows the id without l0, for example grass.
			case "l0grass":
			{
				this.script.setbg("1");
				break;
			}
			case "l0asphalt":
			{
				this.script.setbg("2");
				break;
			}
			case "l0lightwater":
			{
				this.script.setbg("3");
				break;
			}
			case "l0darkwater":
			{
				this.script.setbg("4");
				break;
			}
			case "l0sand":
			{
				this.script.setbg("5");
				break;
			}
			case "l0darkasphalt":
			{
				this.script.setbg("6");
				break;
			}
			// The three eraser ids stamp plain tiles on layer number 1 in three sizes, with the
			// 1x1, 2x2 and fatbuilding4x4 keys. Their tooltips come from dedicated cases in
			// OnMouseOver.
			case "es":
			{
				this.script.stampset("tile_1x1", 1, false);
				this.script.stampcollider("1x1");
				break;
			}
			case "em":
			{
				this.script.stampset("tile_2x2", 1, false);
				this.script.stampcollider("2x2");
				break;
			}
			case "el":
			{
				this.script.stampset("tile_4x4", 1, false);
				this.script.stampcollider("fatbuilding4x4");
				break;
			}
			// Selects layer 0. The holder reset runs first and turns all four layer labels white,
			// and only then is this label set red. In the reverse order the highlight would be
			// lost. OnMouseOver later reads this red label to choose layer-specific tooltips.
			case "l0":
			{
				this.resetuilayerholders();
				GameObject.Find("/uiholder/uilayer0").GetComponent<TextMesh>().color = Color.red;
				// The chosen layer's holder goes to camera x plus 250 and camera y minus 10. The
				// others go to camera x plus 500 divided by zoom at a fixed y of -10. With the
				// camera at x 100 and zoom 1, that gives 350 for this holder and 600 for the rest.
				GameObject.Find("/uiholder/uilayer0holder").transform.position = new Vector3(this.script.cam.transform.position.x + 250f, this.script.cam.transform.position.y - 10f, -9f);
				// layer is set before resetgroups, so resetgroups works with the new value. Layer
				// 0 then deactivates all layers instead of activating one.
				this.script.layer = 0;
				this.script.resetgroups();
				this.script.deactivatealllayers();
				break;
			}
			case "l1":
			{
				this.resetuilayerholders();
				GameObject.Find("/uiholder/uilayer1").GetComponent<TextMesh>().color = Color.red;
				GameObject.Find("/uiholder/uilayer1holder").transform.position = new Vector3(this.script.cam.transform.position.x + 250f, this.script.cam.transform.position.y - 10f, -9f);
				// Same sequence as layer 0, except that activatelayer(1) replaces the deactivation
				// of all layers.
				this.script.layer = 1;
				this.script.resetgroups();
				this.script.activatelayer(1);
				break;
			}
			case "l2":
			{
				this.resetuilayerholders();
				GameObject.Find("/uiholder/uilayer2").GetComponent<TextMesh>().color = Color.red;
				GameObject.Find("/uiholder/uilayer2holder").transform.position = new Vector3(this.script.cam.transform.position.x + 250f, this.script.cam.transform.position.y - 10f, -9f);
				// Same sequence for layer 2, which then activates layer 2.
				this.script.layer = 2;
				this.script.resetgroups();
				this.script.activatelayer(2);
				break;
			}
			// Returns from OnMouseDown at once. The xoffset check after the switch is skipped and
			// both offsets keep the zero from the reset. The color swap above has already run if
			// the name qualified.
			case "l3":
			{
				return;
			}
			// Clears the static smallname and sets the static pendingload to new, then reloads the
			// editor scene. Static fields keep their values across the scene load, which lets the
			// reloaded editor read them.
			case "uinew":
			{
				ScriptLevelEdit.smallname = string.Empty;
				ScriptLevelEdit.pendingload = "new";
				Application.LoadLevel("sceneleveledit");
				break;
			}
			// The arrow buttons step the group by -1 or +1 with false, while the category buttons
			// further down pass a fixed group index with true.
			case "groupleft":
			{
				this.script.swapgroup(-1, false);
				break;
			}
			case "groupright":
			{
				this.script.swapgroup(1, false);
				break;
			}
			// With a file name already set, this saves straight to it. With an empty name, it
			// turns stamping off and sets guiactive to the same save as value that uisaveas uses.
			case "uisave":
			{
				if (this.script.filename != string.Empty)
				{
					this.script.savelevel(this.script.filename);
					break;
				}
				else
				{
					this.script.stampon = false;
					this.script.guiactive = "save as";
					break;
				}
			}
			case "uisaveas":
			{
				this.script.stampon = false;
				this.script.guiactive = "save as";
				break;
			}
			// The zoom digit is the fourth character of the id. For uix4, Substring(3, 1) gives 4
			// and zoomlevel(4) is called, and uix0 gives 0. All four labels are exactly four
			// characters long, so Substring never runs past the end.
			case "uix1":
			case "uix2":
			case "uix4":
			case "uix0":
			{
				this.script.zoomlevel(int.Parse(this.id.Substring(3, 1)));
				break;
			}
			// Play-test entry. It needs both the init component and a saved file name. With the
			// name empty, it shows the save-first error whatever initscript is. With a name set
			// but no init component, nothing happens.
			case "uigame":
			{
				if (this.initscript != null && this.script.filename != string.Empty)
				{
					// The level is saved before the border check, so a level without a border is
					// still written to its file before the error is shown.
					this.script.savelevel(this.script.filename);
					if (!this.script.hasborder)
					{
						this.script.showerror("no border found");
					}
					else
					{
						// Hands off to the play scene through ScriptInit statics and the init
						// component: it resets stage, passes the file name, and sets
						// returntoeditor and returnfile.
						ScriptInit.stage = 0;
						this.initscript.filenameout = this.script.filename;
						ScriptInit.returntoeditor = true;
						ScriptInit.returnfile = this.script.filename;
						GameObject.Find("/cursor").GetComponent<MeshRenderer>().enabled = true;
						Cursor.visible = false;
						// Restores the game's cursor object and resolution before leaving, using
						// the static xres and yres with the current full-screen flag. The /cursor
						// object must exist, or this throws before the scene loads.
						Screen.SetResolution(ScriptInit.xres, ScriptInit.yres, Screen.fullScreen);
						ScriptLevelEdit.smallname = string.Empty;
						Application.LoadLevel("sceneplayfield");
						break;
					}
				}
				else if (this.script.filename == string.Empty)
				{
					// This branch catches an empty file name. When the name is set but initscript
					// is null, neither branch runs and the click does nothing.
					this.script.showerror("save your level first!");
					break;
				}
				break;
			}
			// Leaves the editor for the init scene. The cursor and resolution steps run whether or
			// not /Main was found. The sound and reset calls use the null-conditional operator, so
			// they are skipped when initscript is null.
			case "uiquit":
			{
				GameObject.Find("/cursor").GetComponent<MeshRenderer>().enabled = true;
				Cursor.visible = false;
				Screen.SetResolution(ScriptInit.xres, ScriptInit.yres, Screen.fullScreen);
				ScriptLevelEdit.smallname = string.Empty;
				this.initscript?.playsound("menuselect", false, false);
				this.initscript?.reset();
				Application.LoadLevel("sceneinit");
				break;
			}
			// The three arrow modes set the overwrite and ignore flags as a pair. Select clears
			// both, delete sets only overwrite, and ignore sets only ignore. Exactly one of the
			// three labels is red, and OnMouseOver reads the layer labels, not these, to pick its
			// text.
			case "arrowselect":
			{
				GameObject.Find("/uiholder/uiarrowselect").GetComponent<TextMesh>().color = Color.red;
				GameObject.Find("/uiholder/uiarrowdelete").GetComponent<TextMesh>().color = Color.white;
				GameObject.Find("/uiholder/uiarrowignore").GetComponent<TextMesh>().color = Color.white;
				this.script.overwrite = false;
				this.script.ignore = false;
				break;
			}
			case "arrowdelete":
			{
				GameObject.Find("/uiholder/uiarrowselect").GetComponent<TextMesh>().color = Color.white;
				GameObject.Find("/uiholder/uiarrowdelete").GetComponent<TextMesh>().color = Color.red;
				GameObject.Find("/uiholder/uiarrowignore").GetComponent<TextMesh>().color = Color.white;
				this.script.overwrite = true;
				this.script.ignore = false;
				break;
			}
			case "arrowignore":
			{
				GameObject.Find("/uiholder/uiarrowselect").GetComponent<TextMesh>().color = Color.white;
				GameObject.Find("/uiholder/uiarrowdelete").GetComponent<TextMesh>().color = Color.white;
				GameObject.Find("/uiholder/uiarrowignore").GetComponent<TextMesh>().color = Color.red;
				this.script.overwrite = false;
				this.script.ignore = true;
				break;
			}
			// Setting fbactive makes the guard at the top of OnMouseDown and OnMouseOver block
			// every further command and tooltip from this component. Only the info page buttons
			// still respond until fbactive is cleared.
			case "uiload":
			{
				this.script.fbactive = true;
				this.script.stampon = false;
				break;
			}
			// Sets minimapmode to true. Nothing in this class sets it back to false.
			case "minimapblue":
			{
				this.script.minimapmode = true;
				break;
			}
			// The category buttons pass fixed group indexes from 1 to 21 with true. Each index is
			// tied to its id here, so the order of groups must match what swapgroup expects.
			case "l2roads":
			{
				this.script.swapgroup(1, true);
				break;
			}
			case "l2commerce":
			{
				this.script.swapgroup(2, true);
				break;
			}
			case "l2industrial":
			{
				this.script.swapgroup(3, true);
				break;
			}
			case "l2towers":
			{
				this.script.swapgroup(4, true);
				break;
			}
			case "l2services":
			{
				this.script.swapgroup(5, true);
				break;
			}
			case "l2terrain":
			{
				this.script.swapgroup(6, true);
				break;
			}
			case "l2farm":
			{
				this.script.swapgroup(7, true);
				break;
			}
			case "l2houses":
			{
				this.script.swapgroup(8, true);
				break;
			}
			case "l2vehicles":
			{
				this.script.swapgroup(9, true);
				break;
			}
			case "l2airport":
			{
				this.script.swapgroup(10, true);
				break;
			}
			case "l2military":
			{
				this.script.swapgroup(11, true);
				break;
			}
			case "l2port/boats":
			{
				this.script.swapgroup(12, true);
				break;
			}
			case "l2nature":
			{
				this.script.swapgroup(13, true);
				break;
			}
			case "l2egypt":
			{
				this.script.swapgroup(14, true);
				break;
			}
			case "l2london":
			{
				this.script.swapgroup(15, true);
				break;
			}
			case "l2newyork":
			{
				this.script.swapgroup(16, true);
				break;
			}
			case "l2paris":
			{
				this.script.swapgroup(17, true);
				break;
			}
			case "l2bumpers":
			{
				this.script.swapgroup(18, true);
				break;
			}
			case "l2railroad":
			{
				this.script.swapgroup(19, true);
				break;
			}
			case "l2washington":
			{
				this.script.swapgroup(20, true);
				break;
			}
			case "l2sydney":
			{
				this.script.swapgroup(21, true);
				break;
			}
			// Delegates the change to transparentl2flip; this class keeps no local state for it.
			case "hidel2":
			{
				this.script.transparentl2flip();
				break;
			}
			// The label color is set from the old value before the toggle. When tileflip was false
			// it becomes true and the label turns red, which matches the hover text saying red
			// means active.
			case "tileflip":
			{
				if (!this.script.tileflip)
				{
					GameObject.Find("/uiholder/uitileflip").GetComponent<TextMesh>().color = Color.red;
				}
				else
				{
					GameObject.Find("/uiholder/uitileflip").GetComponent<TextMesh>().color = Color.white;
				}
				this.script.tileflip = !this.script.tileflip;
				break;
			}
		}
		// Runs after every case except l3. If currentcid equals building2x4, xoffset becomes 8 and
		// replaces any offset the case set. Any other value leaves the offsets as the case set
		// them.
		if (this.script.currentcid == "building2x4")
		{
			this.script.xoffset = 8f;
		}
	}

	/// <summary>
	/// Restores colors that OnMouseOver changed. Info buttons go back to green and the six menu
	/// labels back to white, while other ids keep whatever color they have.
	/// </summary>
	private void OnMouseExit()
	{
		switch (this.id)
		{
			case "txtbuttonleft":
			case "txtbuttonright":
			case "txtbuttonok":
			{
				base.transform.GetComponent<TextMesh>().color = Color.green;
				break;
			}
			case "uiquit":
			case "uinew":
			case "uisave":
			case "uisaveas":
			case "uiload":
			case "uigame":
			{
				base.gameObject.GetComponent<TextMesh>().color = Color.white;
				break;
			}
		}
	}

	/// <summary>
	/// Unity calls this every frame while the pointer is over the collider, so the tooltip text and
	/// timer are rewritten on each frame of the hover.
	/// </summary>
	private void OnMouseOver()
	{
		// An empty result means nothing to show; the final check then leaves the current tooltip
		// untouched.
		string str = string.Empty;
		switch (this.id)
		{
			case "txtbuttonleft":
			case "txtbuttonright":
			case "txtbuttonok":
			{
				base.transform.GetComponent<TextMesh>().color = Color.red;
				break;
			}
		}
		// Same guard as in OnMouseDown. During info mode or while fbactive is set, only the red
		// hover on the info buttons happens here.
		if (this.script.infomode || this.script.fbactive)
		{
			return;
		}
		switch (this.id)
		{
			case "l0":
			{
				str = "change all tiles of current bg to a new bg tile";
				break;
			}
			case "l1":
			{
				str = "change bg level tiles to new tiles";
				break;
			}
			case "l2":
			{
				str = "place structures on top of the bg layer of tiles";
				break;
			}
			// The active layer is read from label colors: the first of the layer 0, 1 and 2 labels
			// found red picks the text. If none of them is red, str stays empty and no tooltip
			// appears. The same check repeats for delete, ignore and tileflip.
			case "arrowselect":
			{
				if (GameObject.Find("/uiholder/uilayer0").GetComponent<TextMesh>().color == Color.red)
				{
					str = "no effect on current selected layer";
				}
				else if (GameObject.Find("/uiholder/uilayer1").GetComponent<TextMesh>().color == Color.red)
				{
					str = "leftclick and drag to create a shape. pink border tiles and roads will not be overwritten";
				}
				else if (GameObject.Find("/uiholder/uilayer2").GetComponent<TextMesh>().color == Color.red)
				{
					str = "if colliders overlap, placement is not allowed";
				}
				break;
			}
			case "arrowdelete":
			{
				if (GameObject.Find("/uiholder/uilayer0").GetComponent<TextMesh>().color == Color.red)
				{
					str = "no effect on current selected layer";
				}
				else if (GameObject.Find("/uiholder/uilayer1").GetComponent<TextMesh>().color == Color.red)
				{
					str = "leftclick and drag to create a shape. all tiles within the selected area are replaced";
				}
				else if (GameObject.Find("/uiholder/uilayer2").GetComponent<TextMesh>().color == Color.red)
				{
					str = "if colliders overlap, all overlapped objects are removed";
				}
				break;
			}
			case "arrowignore":
			{
				if (GameObject.Find("/uiholder/uilayer0").GetComponent<TextMesh>().color == Color.red)
				{
					str = "no effect on current selected layer";
				}
				else if (GameObject.Find("/uiholder/uilayer1").GetComponent<TextMesh>().color == Color.red)
				{
					str = "leftclick and drag to draw tiles";
				}
				else if (GameObject.Find("/uiholder/uilayer2").GetComponent<TextMesh>().color == Color.red)
				{
					str = "collision is ignored, all new placements are permitted regardless of overlap";
				}
				break;
			}
			case "tileflip":
			{
				if (GameObject.Find("/uiholder/uilayer0").GetComponent<TextMesh>().color == Color.red)
				{
					str = "no effect on current selected layer";
				}
				else if (GameObject.Find("/uiholder/uilayer1").GetComponent<TextMesh>().color == Color.red)
				{
					str = "if active (red), automatically places transitionary tiles surrounding placed terrain tiles";
				}
				else if (GameObject.Find("/uiholder/uilayer2").GetComponent<TextMesh>().color == Color.red)
				{
					str = "no effect on current selected layer";
				}
				break;
			}
			// Builds a multi-line help string by appending two more lines, one of key bindings and
			// one for zoom and block selection.
			case "uifaq":
			{
				str = "CLICK TO REVIEW INSTRUCTIONS\n";
				str += "arrow keys - scroll camera\nR key - horizontal flip\nZ key - undo\nEnter key == Left Click\nWASD - L2 pixel adjustment\nESC - quit";
				str += "\n+- keys - zoom\nQWAS - L1 block selection adjustment";
				break;
			}
			case "l1border":
			{
				str = "border tile z-, borders drawn with this tile appear behind the ball";
				break;
			}
			case "l1border2":
			{
				str = "border tile z+, borders drawn with this tile appear in front of the ball";
				break;
			}
			// These group ids strip every l2 from the id, so l2port/boats shows port/boats. Group
			// ids left out of this list, such as l2railroad, reach the default branch and get the
			// same text by dropping the first two characters.
			case "l2commerce":
			case "l2industrial":
			case "l2towers":
			case "l2terrain":
			case "l2farm":
			case "l2houses":
			case "l2egypt":
			case "l2vehicles":
			case "l2airport":
			case "l2military":
			case "l2port/boats":
			case "l2nature":
			case "l2roads":
			case "l2london":
			case "l2newyork":
			case "l2paris":
			case "l2bumpers":
			{
				str = this.id.Replace("l2", string.Empty);
				break;
			}
			// The services button shows special instead of its stripped id.
			case "l2services":
			{
				str = "special";
				break;
			}
			case "minimapblue":
			{
				str = "minimap";
				break;
			}
			case "es":
			{
				str = "small eraser, deletes highlighted objects on the current layer";
				break;
			}
			case "em":
			{
				str = "medium eraser, deletes highlighted objects on the current layer";
				break;
			}
			case "el":
			{
				str = "large eraser, deletes highlighted objects on the current layer";
				break;
			}
			case "hidel2":
			{
				str = "make l2 items semitransparent";
				break;
			}
			// The arrow buttons show their full id as the tooltip, without removing any prefix.
			case "groupleft":
			case "groupright":
			{
				str = this.id;
				break;
			}
			// Also turns the label red; OnMouseExit sets it back to white.
			case "uiquit":
			{
				str = "exit editor and return to title";
				base.gameObject.GetComponent<TextMesh>().color = Color.red;
				break;
			}
			// Turns the label red and shows the id minus its first two characters: uinew gives
			// new, uisaveas gives saveas, uigame gives game.
			case "uinew":
			case "uisave":
			case "uisaveas":
			case "uiload":
			case "uigame":
			{
				base.gameObject.GetComponent<TextMesh>().color = Color.red;
				str = this.id.Substring(2);
				break;
			}
			// Catches every stamp and background id. For example, l2barn4x4 shows barn4x4. For l3,
			// whose length is 2, Substring(2) returns an empty string, so no tooltip is set. An id
			// shorter than two characters would throw here.
			default:
			{
				str = this.id.Substring(2);
				break;
			}
		}
		if (str != string.Empty)
		{
			// Each non-empty hover restarts the tooltip timer at 3 and replaces the text.
			this.script.tooltiptimer = 3;
			this.script.tooltip.text = str;
		}
	}

	/// <summary>
	/// Puts all four layer labels and their holders back in the unselected state. It also stops
	/// stamping, resets layergroup to 1 and shows the system cursor. Callers set the chosen layer's
	/// label and holder afterwards.
	/// </summary>
	private void resetuilayerholders()
	{
		// x is camera x plus 500 divided by zoom; with zoom 2 and camera x 100 this is 350. y is
		// fixed at -10 and z at -9. The division is done in float, so a zoom of 0 would give
		// infinity instead of throwing.
		Vector3 holderPosition = new Vector3(this.script.cam.transform.position.x + 500f / this.script.zoom, -10f, -9f);
		for (int layerIndex = 0; layerIndex < 4; layerIndex++)
		{
			// The path is built from the index, for example /uiholder/uilayer3holder for index 3.
			// All four, including layer 3, must exist, or Find returns null and the access throws.
			GameObject.Find("/uiholder/uilayer" + layerIndex + "holder").transform.position = holderPosition;
		}
		for (int layerIndex = 0; layerIndex < 4; layerIndex++)
		{
			GameObject.Find("/uiholder/uilayer" + layerIndex).GetComponent<TextMesh>().color = Color.white;
		}
		// Stamping is switched off and the group reset to 1 on every layer change, so a stamp
		// chosen on one layer does not carry over.
		this.script.stampon = false;
		this.script.layergroup = 1;
		Cursor.visible = true;
	}

	/// <summary>
	/// Reads six hex digits as red, green and blue bytes and always sets alpha to 255. For example,
	/// 1A2B3C gives 26, 43 and 60.
	/// </summary>
	private Color HexToColor(string hex)
	{
		string upper = hex.ToUpper();
		// Each channel is a two-character slice parsed as hexadecimal. A string shorter than six
		// characters throws on Substring, and a leading hash sign makes the first byte fail to
		// parse.
		byte red = byte.Parse(upper.Substring(0, 2), NumberStyles.HexNumber);
		byte green = byte.Parse(upper.Substring(2, 2), NumberStyles.HexNumber);
		byte blue = byte.Parse(upper.Substring(4, 2), NumberStyles.HexNumber);
		// The Color32 converts implicitly to Color, which divides each byte by 255, so 255 becomes
		// 1.0.
		return new Color32(red, green, blue, 255);
	}

	private void Update()
	{
	}
}
