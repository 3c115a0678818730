/*
 * Builds the level editor scene. A ScriptLevelEdit on /ScriptHolder gets the layer-1 tile
 * collection and two collections made by name only. The placer object shares that tile collection
 * and also gets a body and a child trigger box, and then the footprint collider templates are
 * sized. Every clickable control goes through EditControl, which places a ScriptLevelEditClickable
 * under a folder path and sets its local position. That covers the top menu row, the right tool
 * column, the disclaimer buttons, the 21 layer-2 category tabs and every palette entry EditPalette
 * splits from the id strings. The four layer holders are sealed only after all their groups exist.
 */
using UnityEngine;

public static partial class Scenes
{
    // The palette, as the scene holds it: layer-0 and layer-3 entries, layer-1 pages and the 21 layer-2
    // categories (l2roads .. l2sydney), each entry's id without its "l<layer>" prefix.
    static readonly string EditL0 = "grass asphalt lightwater darkwater sand darkasphalt";
    /// <summary>
    /// Each string is one layer-1 page. LevelEdit turns string i (counting from 0) into group i+1,
    /// so these six strings fill group1 to group6. Ids are separated by spaces, so "grass" in the
    /// first string becomes the control l1grass under /uiholder/uilayer1holder/group1.
    /// </summary>
    static readonly string[] EditL1 = {
        "emptyparking2x2 emptyparking3x3 emptyparking4x4 landingpad2x2 smallrunwayturn12x2 smallrunwayturn22x2 smallrunwayturn32x2 smallrunwaymiddle2x2 smallrunwaycenter2x2 smallrunwaystart2x2 smallrunwayend2x2 grass asphalt darkasphalt lightwater darkwater sand border borderh borderv border2 border2h border2v road roadturn roadturn2 roadturn2-2 bigroad1x2 bigroad2x1 asphaltsandedge1 asphaltsandedge2 asphaltsandedge3 asphaltsandedge4 asphaltsandedge5 grasssandedge1 grasssandedge2",
        "grasssandedge3 grasssandedge4 grasssandedge5 darkwatersandedge1 darkwatersandedge2 darkwatersandedge3 darkwatersandedge4 darkwatersandedge5 watersandedge1 watersandedge2 watersandedge3 watersandedge4 watersandedge5 grassdarkwateredge1 grassdarkwateredge2 grassdarkwateredge3 grassdarkwateredge4 grassdarkwateredge5 waterdarkwateredge1 waterdarkwateredge2 waterdarkwateredge3 waterdarkwateredge4 waterdarkwateredge5 asphaltdarkwateredge1 asphaltdarkwateredge2 asphaltdarkwateredge3 asphaltdarkwateredge4 asphaltdarkwateredge5 asphaltdarkwateredge8 sanddarkwateredge1 sanddarkwateredge2 sanddarkwateredge3 sanddarkwateredge4 sanddarkwateredge5 sandwateredge1 sandwateredge2",
        "sandwateredge3 sandwateredge4 sandwateredge5 grasswateredge1 grasswateredge2 grasswateredge3 grasswateredge4 grasswateredge5 darkwaterwateredge1 darkwaterwateredge2 darkwaterwateredge3 darkwaterwateredge4 darkwaterwateredge5 asphaltwateredge1 asphaltwateredge2 asphaltwateredge3 asphaltwateredge4 asphaltwateredge5 asphaltwateredge8 darkwatergrassedge1 darkwatergrassedge2 darkwatergrassedge3 darkwatergrassedge4 darkwatergrassedge5 watergrassedge1 watergrassedge2 watergrassedge3 watergrassedge4 watergrassedge5 asphaltgrassedge1 asphaltgrassedge2 asphaltgrassedge3 asphaltgrassedge4 asphaltgrassedge5 sandgrassedge1 sandgrassedge2",
        "sandgrassedge3 sandgrassedge4 sandgrassedge5 grassasphaltedge1 grassasphaltedge2 grassasphaltedge3 grassasphaltedge4 grassasphaltedge5 darkwaterasphaltedge4 darkwaterasphaltedge5 darkwaterasphaltedge6 waterasphaltedge4 waterasphaltedge5 waterasphaltedge6 bigroadturn2 bigroadintersection bigroad2to11 bigroad2to12 bigroad2to13 bigroad2to14 bigroadbridgestart2x4 bigroadbridgeopen6x6 bigroadbridgesegment1x4 bigroadbridgeend1x4 bigroadrampentrance3x4 bigroadrampsegment1x4 bigroadrampexit3x4 intersection intersection2 bridgestart bridgesegment bridgeend bigroadbigbridgestart bigroadbigbridgemiddle bigroadbigbridgeend bigrunwaystart4x4",
        "bigrunwaymiddle4x4 bigrunwayend4x4 airportgrassstart2x2 airportgrassmiddle2x2 pad2x2 pavementcenter2x2 pavementcorner12x2 pavementcorner22x2 pavementcorner32x2 pavementside12x2 pavementside22x2 airportgrassend2x2 tarmac4x4 tarmac24x4 park34x4 park44x4 park54x4 park4x8 park12x2 dirtroad railroad railroadcross dirtroadcorner1 dirtroadcorner2 tilledsoil dirtroadcorner3 soil chikin pigs1 cow1 sheep1 highway1x4 highwaybridgestart2x6 highwaybridgeend2x6 highwayrampmiddle highwayrampstart6x5",
        "highwaybridgesuspended highwayrampend highwayintersect4x4 highwayturn 4to2one 4to2two bigasphalt biggrass bigsand bigwater bigdeepwater bigasphalt1 bigasphalt2 bigasphalt3 bigasphalt4 bigasphalt5 bigasphalt6 bigasphalt7 bigasphaltdeep bigasphaltgrass bigasphaltsand bigasphaltwater bigasphaltwater1 bigasphaltwater2 bigasphaltwater3 bigasphaltwater4 biggrasssand1 biggrasssand2 biggrasssand3 biggrasssand4 roadcurve2x2 roadcurve22x2 highwaytopcurve4x4 highwaytopcurve24x4",
    };
    /// <summary>
    /// Layer 2 uses the same layout: the first string is group1 and the last is group21. The
    /// strings follow the order of the cats list in LevelEdit, from roads to sydney, so the twelfth
    /// string, the docks and boats, is group12, in the port/boats position. Ids are used as they
    /// stand, so "7114x4" becomes l27114x4.
    /// </summary>
    static readonly string[] EditL2 = {
        "busstop1x1 smalllines11x1 smalllines21x1 smalllines31x1 smalllines41x1 smalllines51x1 smalllines61x1 parking2x2 parking3x3 parking12x4 parking4x4 parking1x4 roundabout24x4 overpass14x11 overpass24x12 roundabout18x8 freewayexit18x8 freewayexit28x8 freewayexit38x8 freewayexit48x8 freewayexit112x8 freewayexit212x8 freewayexit312x8 freewayexit412x8",
        "blockbuster4x4 7114x4 walmart12x12 museum12x16 castle12x12 stadium16x8 billboard2x2 billboard22x2 billboard32x2 church4x4 dennys4x4 hospital4x4 kfc4x4 mcdo4x4 pizzahut4x4 policestation4x4 shellstation4x4 tvstation4x4 underconstruction4x4 firedept4x8 cathedral8x10 newcommerce8x10 aztectemple8x8 school4x7 shelldepaneur2x4 shellgarage2x4 ngoffice2x4 garage4x4 stripclub14x4 bank14x4 stadiumpark16x8 newcommerce12x2 newcommerce22x2 newcommerce32x2 newcommerce42x2 newcommerce14x4 newcommerce24x4 newcommerce34x4 newcommerce44x4 newcommerce6x6 newcommerce8x8",
        "nuclearpower16x8 pipeline1x1 pipelinecorner1x1 pylon2x2 factory4x4 oiltank4x4 warehouse4x8 powerplant8x16 factory8x8 refinerie8x8 storage6x18 methanetank4x4 highvoltagelines2x4 warehouse2x4 gastank2x2 storage8x16 armystorage2x4 warehouse8x10 factory24x4 storage4x4 oilwell12x2 factory6x6 storage6x6 oldfactory4x8",
        "skyscraper054x4 skyscraper064x4 skyscraper024x8 skyscrapper14x4 skyscrapper24x4 skyscrapper034x4 skyscrapper044x4 skyscrapper074x4 skyscrapper014x5 skyscrapper044x5 skyscrapper044x8 skyscrapper054x8 corporateoffice8x8 skyscrapper034x8 skyscrapper014x8 skyscrapper064x8 skyscrapper18x8",
        "moneybag4x4 cashpile sarlaac2x2 impossible4x4 specialescher4x4 coinpile moneybag2x2 casino18x8 observatory18x8 starttile8x8 set14x4 set18x8 set28x8 set38x8 set48x8 set58x8 set116x16 set216x16 megahole32x32",
        "statue11x1 statue21x1 statue31x1 statue41x1 pool2x2 pool2x4 pool4x8 fountain12x2 fountain11x1 pool1x1 rubble11x1 rubble21x1 rubble31x1 rubble41x1 rubble12x2 rubble22x2 rubble32x2 rubble42x2 rubble14x4 rubble24x4 rubble34x4",
        "silo2x2 shed2x2 fence11x1 fence21x1 fence31x1 fence41x1 fence51x1 greyfence11x1 greyfence21x1 greyfence31x1 greyfence41x1 greyfence51x1 greyfencegate1x3 hedge1x4 hayroll1x1 outhouse1x1 propane1x1 shed1x1 treeapple1x1 treeorange1x1 treelemon1x1 barn4x4 greysilo2x2 redbarn2x4 oldbarn2x2 manure2x2 haystack2x2 barn34x8 barn24x8 barn4x8",
        "house12x2 house22x2 house32x2 house42x2 greenhouse4x8 trailer2x4 trailer12x2 house4x4 house012x4 nicehouse24x4 nicehouse14x4 cutehouse2x2 cabin2x2 house032x2 house022x2 house2x2 appartment014x8 houserow14x4 apartment024x4 apartment014x4 house13x3 house23x3 house33x3 house43x3 backyard14x4 backyard24x4 backyard34x4 backyard44x4",
        "combine1x1 truck1x2 tractor1x1 hotdogtruck1x2 copcarsidequarterfront11x1 firetruckquarterfront1x2 fueltruck1x1",
        "airportpiece8x8 airportcenter16x16 hangar4x4 emptygate2x4 bighangar8x8 controltower4x8 jumbojet8x8 dc86x8 jetblue4x5 7778x10 beechcraft4x4 cesna2x2 helicopter1x1 helicopter12x2",
        "missiletruck1x3 turret2x2 armyhangar8x8 armyhangar4x4 barracks2x8 guardtower4x4 armyoffice2x4 bunker4x4 radartower2x2 armybuildings8x8 giantdish4x4 radartower22x2 tankquarterfront11x2 stealthbomber4x4 apachefrontparked2x2 f15landed2x2 b528x8",
        "dockend12x3 dockend22x4 dockmiddle2x4 longemptydock4x12 lighthouse8x8 oilplatform8x8 cargoshipcrane8x12 tankershipcrane8x12 ferryfrontdocked2x8 container11x3 container21x3 container31x3 yacht1x3 tugboat2x4 pirateship2x4 sailboat1x1 supertanker4x16 carrier4x16 liner4x12 cargoship4x16 destroyer2x12",
        "bigtree12x2 bigtree22x2 bigtree32x2 shrub1x1 shrub21x1 shrub31x1 mountain16x16 mountain216x16 mountain24x4 mountain14x4 rock22x2 rock12x2 rock11x1 rock21x1 rock31x1 trees11x1 trees21x1 trees31x1 trees41x1 trees51x1 trees61x1 trees71x1 forest2x2 forest22x2 forest32x2 mountain2x2 lake4x4 mountain34x4 lake8x8 mountain8x8 mountain28x8 mountain38x8 burnedtree11x1 burnedtree21x1 burnedtrees2x2 tree11x1 tree21x1 tree31x1 tree41x1 tree51x1",
        "minaret1x1 dune11x1 dune21x1 dune31x1 obelisk2x2 ruin32x2 ruin42x2 slum32x2 slum42x2 slum52x2 dune42x2 dune52x2 dune62x2 egypthole2x2 slum14x4 slum24x4 ruin24x4 sphynx4x8 ruin4x8 mosque28x8 pyramid8x8 mosque10x10 greatpyramid28x28",
        "londoncleopatrasneedle1x1 londonnelsoncolumn2x2 londonnelsoncolumnpool3x3 londonpalaceleftroad12x4 londonpalacegates4x31 londoneye6x9 londonpalacerightroad8x16 londonbridge8x52 londonwestminster11x20 londonbigben12x27 londonpalace18x31 londonpalacepark20x28",
        "nygiantflag1x1 nyshed1x1 nybuilding31x2 nybuilding11x3 nylibertyislandtent1x4 nybuilding42x2 nybuilding52x3 nybuilding24x5 nygrandcentralstation5x5 nychryslerbuilding6x7 ny30rock6x16 nylibertyislanddock6x16 nylibertyislanddock27x8 nywtc18x8 nywtc28x8 nyempirestate8x12 nystatue10x10 nylibertyisland31x49",
        "parislouvrepyramidbase12x12 pariseiffeltower14x15 parisgrandearche9x11 parislouvrepiece1611x45 parishouse31x3 parishouse41x3 parishouse51x3 parishouse12x2 parishouse22x2 parislouvresmallpyramid2x2 parishouse62x4 parishouse72x4 parishouse82x6 parishouse92x6 parislouvrepiece14x4 parislouvrepiece24x4 parislouvrepiece34x4 parislouvrepiece44x4 parislouvrepiece64x4 parislouvrepyramid4x4 parisarchdetriomphe4x8 parislouvrepiece54x8 parislouvrepiece74x8 parislouvrepiece84x8 parislouvrepiece94x8 parislouvrepiece104x8 parislouvrepiece154x12 parislouvrepiece134x21 parislouvrepiece114x21 parislouvrepiece144x24 parislouvrepiece126x8 parismontparnasse6x10 parisnotredame7x20 parisarcheroundabout32x32",
        "bumperstraight12x4 bumperstraight22x8 bumperround4x4 bumperdroptarget4x6 bumperround28x8 bumpertopwedge18x8 bumpertriangle18x8 bumperwedge18x8 bumperflipper112x16 bumperflipper212x16",
        "subway3x3 trainstation4x4 railroadend1 railroadend2 railroadturn1 railroadturn2 railroadturn3 railroadbridgestart railroadbridgecenter railroadbridgeend traincar1 traincar2 traincar3 traincar4 traincar5 traincar6 traincar7 traincar8 traincar9 traincar10 traincar11 trainlocomotive1 trainlocomotive2 trainlocomotive3 trainlocomotive4 railcrossing3x3 railcrossing3x4 railturn14x4 railturn24x4 railturn34x4",
        "washingtonwashingtonmonument8x8 washingtonjeffmemorial8x8 washingtonww2memorial10x12 washingtonlincolnmemorial10x14 washingtonarchives12x15 washingtoncapitol18x40 washingtonpool1x2 washingtonwhitehousewing1x5 washingtonwhitehousebuildinga4x5 washingtonwhitehousebuildingb4x5 washingtonwhitehouse4x7 washingtoncapitolstairs6x18 washingtonarlingtonpiece4x4 washingtonjmemorialisland26x29",
        "sydneysydneytower4x7 sydneyharborbridgeroad6x40 sydneyharborbridgeroad26x40 sydneyharborbridge6x60 sydneyoperahouse8x17 sydneyoperahousebase8x17",
    };
    /// <summary>
    /// Layer 3 has no groups, so each entry lands directly under the layer holder. For example,
    /// "borderwest" becomes /uiholder/uilayer3holder/l3borderwest, and ids with "_" or "-" keep
    /// them.
    /// </summary>
    static readonly string EditL3 = "borderwest bordereast border1_1 border1_11 border1_12 border1_6 border1_7 border1_5 border2_12 border2_10 border2_9 border2_9-2 border2_8";

    /// <summary>sceneleveledit: the level editor.</summary>
    static void LevelEdit()
    {
        // The collection is read once, so the editor script and the placer's sprite below hold the
        // same collection object.
        tk2dSpriteCollectionData tiles = Tiles1();
        // Only the first collection comes from a data file. The other two are built from a name
        // alone.
        Engine.Place<ScriptLevelEdit>("/ScriptHolder", s =>
        {
            s.scollection1 = tiles;
            s.scollection2 = new tk2dSpriteCollectionData("scollection2");
            s.scollection3 = new tk2dSpriteCollectionData("scollection3");
        });
        // The placer: its sprite starts in the layer-1 collection, which the tile map is built from;
        // its trigger box takes the footprint of the stamp picked.
        ScriptLevelEditItem placer = Engine.Place<ScriptLevelEditItem>("/leveleditl1placer", i => i.id = "l1main");
        placer.gameObject.AddComponent<tk2dSprite>().Collection = tiles;
        placer.gameObject.AddComponent<Rigidbody2D>();
        // The trigger box is not on the placer. It sits on the child
        // /leveleditl1placer/boxcollider, which carries ScriptColliderPass.
        Engine.Place<ScriptColliderPass>("/leveleditl1placer/boxcollider").gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        // Sizes the /colliderpool templates. For id 2x3 (l 2, w 3), the box is 19 by 9, from
        // (l+w)*4-1 and (l+w)*2-1, and sits at (4, 6), from (w-l)*4 and (l+w-2)*2.
        FootprintColliders();
        // Controls: the menu along the top and the tools down the right, outside the map area of the
        // screen (x < 1046, y < 629), as the editor tells them apart.
        string[] top = { "uinew", "uiload", "uisave", "uisaveas", "uigame", "uiquit", "uifaq", "uix0", "uix1", "uix2", "uix4", "minimapblue" };
        // Twelve controls run from x 40 to x 920 in steps of 80, all at y 680. Every x is below
        // 1046, but y 680 is not below 629, so the row stays outside the map area.
        for (int i = 0; i < top.Length; i++) EditControl("/uiholder", top[i], 40 + 80 * i, 680);
        string[] right = { "l0", "l1", "l2", "l3", "groupleft", "groupright", "arrowselect", "arrowdelete", "arrowignore", "tileflip", "hidel2", "es", "em", "el" };
        // Fourteen tools sit at x 1100, with y stepping down by 20 from 600 to 340. The x alone
        // keeps them outside the map area.
        for (int i = 0; i < right.Length; i++) EditControl("/uiholder", right[i], 1100, 600 - 20 * i);
        // The three disclaimer buttons share one spot, 1100, 660, under /uiholder/uidisclaimer.
        foreach (string id in new[] { "txtbuttonleft", "txtbuttonright", "txtbuttonok" }) EditControl("/uiholder/uidisclaimer", id, 1100, 660);
        string[] cats = { "roads", "commerce", "industrial", "towers", "services", "terrain", "farm", "houses", "vehicles", "airport", "military",
            "port/boats", "nature", "egypt", "london", "newyork", "paris", "bumpers", "railroad", "washington", "sydney" };
        // Each tab's id is l2 plus the name, such as l2nature. l2port/boats keeps its slash in the
        // id, while EditControl strips /boats from the path. All 21 tabs are stacked at 1100, 660.
        foreach (string c in cats) EditControl("/uiholder/l2subgroups", "l2" + c, 1100, 660);
        // Palette entries sit 850 right of their group: the editor shows a group 250 right of the
        // camera, so they come on screen at x 1100.
        EditPalette(0, EditL0);
        // g counts from 0 but groups count from 1, so EditL1[0] fills group1.
        for (int g = 0; g < EditL1.Length; g++) EditPalette(1, EditL1[g], g + 1);
        // One group per string, group1 to group21, in the same order as the category tabs above.
        for (int g = 0; g < EditL2.Length; g++) EditPalette(2, EditL2[g], g + 1);
        // Layer 3 takes the default group argument, which EditPalette leaves out of the path for
        // that layer.
        EditPalette(3, EditL3);
        // The editor tells which groups a layer has by asking for them: one not there is null.
        for (int n = 0; n < 4; n++) Engine.Seal(GameObject.Find("/uiholder/uilayer" + n + "holder"));
    }

    /// <summary>A ScriptLevelEditClickable control named after its id (but for the "/" in l2port/boats).</summary>
    static void EditControl(string folder, string id, float x, float y) =>
        Engine.Place<ScriptLevelEditClickable>(folder + "/" + id.Replace("/boats", string.Empty), c => c.id = id).transform.localPosition = new Vector3(x, y, 0);

    /// <summary>A layer's palette entries: in group N, or with no group right under the layer's holder (layer 3).</summary>
    static void EditPalette(int layer, string entries, int group = 1)
    {
        // Layer 2 with group 12 gives /uiholder/uilayer2holder/group12. Layer 3 gives
        // /uiholder/uilayer3holder for any group.
        string folder = "/uiholder/uilayer" + layer + "holder" + (layer == 3 ? string.Empty : "/group" + group);
        // Each entry gets the prefix l plus its layer number and the same local spot, (850, 0), in
        // its folder. The strings are split on single spaces, so no id can contain a space.
        foreach (string e in entries.Split(' ')) EditControl(folder, "l" + layer + e, 850, 0);
    }
}
