// Scene 0 and the Ludo_Player prefab, as the host builds them (Unity scenes are not written): the
// plainest set of objects that the scripts' fields and Find calls need, named after the fields,
// with one Button for each public method a person triggers (named after it, `_ARG` where it takes
// one) under the screen that shows it. Sprites and textures are blank placeholders named after
// what they show.
using System.Collections.Generic;
using FENLANO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Build is static and makes the scene; an instance is only needed as the prefab pool.
/// </summary>
public class Scene : IPunPrefabPool
{
    /// <summary>
    /// The index c into this array picks each colour's names, tags, loop offset 13 * c, base corner
    /// and view IDs.
    /// </summary>
    static readonly string[] colors = { "Red", "Blue", "Green", "Yellow" };
    /// <summary>
    /// Loop indices marked isItSafe: each colour's start square (0, 13, 26, 39) and the square
    /// eight further on (8, 21, 34, 47).
    /// </summary>
    static readonly int[] safeSquares = { 0, 8, 13, 21, 26, 34, 39, 47 };

    /// <summary>
    /// The parent is set before SetActive, so activeInHierarchy already reflects the parent chain.
    /// </summary>
    static GameObject Make(string name, GameObject parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Every sprite is a 1 x 1 texture whose name carries what it stands for.
    /// </summary>
    static Sprite Art(string name)
    {
        Texture2D t = new Texture2D(1, 1) { name = name };
        return Sprite.Create(t, new Rect(0, 0, 1, 1), Vector2.zero);
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text t = Make(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// A null sprite leaves the Image empty, which is printed as "none".
    /// </summary>
    static Image Picture(string name, GameObject parent, string sprite)
    {
        Image i = Make(name, parent).AddComponent<Image>();
        i.sprite = sprite == null ? null : Art(sprite);
        return i;
    }

    /// <summary>
    /// Each button also gets an Image with the "button" sprite, and its listener is the one action
    /// that clicking it runs.
    /// </summary>
    static Button Press(string name, GameObject parent, UnityAction onClick)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<Image>().sprite = Art("button");
        Button b = go.AddComponent<Button>();
        b.onClick.AddListener(onClick);
        return b;
    }

    // The board lies flat (y = 0), seen from above: a loop of 52 squares one unit apart around a
    // 13 x 13 square, each colour's home column and centre within, its base outside a corner.
    static Vector3 Turn(Vector3 p, int quarters)
    {
        // Each quarter maps (x, z) to (-z, x), a right-angle turn about the y axis: (1, 0, 0)
        // becomes (0, 0, 1), and after two quarters (-1, 0, 0).
        for (int i = 0; i < quarters; i++) p = new Vector3(-p.z, 0, p.x);
        return p;
    }

    static Vector3 LoopSquare(int k)
    {
        // The offset of 6 puts square 0 in the middle of red's side: k = 0 gives s = 6, j = 6, so
        // (-0.5, 0, -6.5) with no turn. k = 7 gives s = 13, the first square of the next side,
        // turned once to (6.5, 0, -6.5). k = 46 gives s = 0, the corner (-6.5, 0, -6.5).
        int s = (k + 6) % 52, j = s % 13;
        Vector3 p = new Vector3(-6.5f + j, 0, -6.5f);
        return Turn(p, s / 13);
    }

    /// <summary>
    /// The index is stored as sbyte, which holds every path position from 0 to 56.
    /// </summary>
    static world_Pos Square(string name, GameObject parent, Vector3 position, int index, bool safe)
    {
        GameObject go = Make(name, parent);
        go.transform.position = position;
        world_Pos w = go.AddComponent<world_Pos>();
        w.worldPos = (sbyte)index;
        w.isItSafe = safe;
        return w;
    }

    public static void Build()
    {
        GameObject cam = Make("Main Camera", null);
        // The MainCamera tag is what lets Camera.main find this camera, and "tap" is refused
        // without it.
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 30, 0);
        Camera camera = cam.AddComponent<Camera>();

        Main_Menu_Manager mm = Make("Main_Menu_Manager", null).AddComponent<Main_Menu_Manager>();
        Game_Manager gm = Make("Game_Manager", null).AddComponent<Game_Manager>();
        Turn_Manager tm = Make("Turn_Manager", null).AddComponent<Turn_Manager>();
        Diceonline dice = Make("Diceonline", null).AddComponent<Diceonline>();
        GameObject raycastManager = Make("raycastManager", null);
        raycastManager.AddComponent<Raycast_Manager>();
        Game_Manageroffline offline = Make("Game_Manageroffline", null).AddComponent<Game_Manageroffline>();
        Main_Menu_Manageroffline mmOffline = Make("Main_Menu_Manageroffline", null).AddComponent<Main_Menu_Manageroffline>();
        // The ads and purchase managers share one object.
        GameObject adsObject = Make("Unity_Ads_Manager", null);
        Unity_Ads_Manager ads = adsObject.AddComponent<Unity_Ads_Manager>();
        In_App_Purchase_Manager iap = adsObject.AddComponent<In_App_Purchase_Manager>();
        playadson adsOn = Make("playadson", null).AddComponent<playadson>();
        Make("AdMob_Manager", null).AddComponent<AdMob_Manager>();

        // Main menu
        GameObject menu = Make("MainMenu", null);
        Press("Connect", menu, mm.Connect);
        Press("PlayPrivateMatch", menu, mm.PlayPrivateMatch);
        // Buttons whose method takes an argument wrap the call in a lambda, named with the
        // argument after an underscore.
        Press("ShowOptions_true", menu, () => mm.ShowOptions(true));
        Press("ShowRules_true", menu, () => mm.ShowRules(true));
        Press("OpenProfileWindow", menu, mm.OpenProfileWindow);
        Press("StartLocalMP", menu, mm.StartLocalMP);
        Press("StartComputer", menu, mm.StartComputer);
        Press("ShowSpinnerInterface_true", menu, () => mm.ShowSpinnerInterface(true));
        Press("ShowIAPWindow_true", menu, () => mm.ShowIAPWindow(true));
        mm.HUD_Image = Picture("HUD_Image", menu, null);
        mm.countryName = Label("countryName", menu);
        // Three labels bound to the int preferences PL_Money, PL_Wins and PL_Loss.
        foreach (string key in new[] { "PL_Money", "PL_Wins", "PL_Loss" })
        {
            PlayerPref_Value v = Label(key, menu).gameObject.AddComponent<PlayerPref_Value>();
            v.playerPrefName = key;
            v.dataType = PlayerPref_Value.typeOfData.Int;
        }
        mm.offsound = Make("offsound", menu);
        mm.music = Make("music", menu);
        // The status label has no parent, so it stays active whichever screen is hidden.
        mm.connectionStatusText = Label("connectionStatusText", null);

        mm.allAvatars = new Sprite[6];
        for (int i = 0; i < mm.allAvatars.Length; i++) mm.allAvatars[i] = Art("avatar_" + i);

        GameObject profile = mm.profileSettingInterface = Make("profileSettingInterface", null);
        mm.name_IF = Make("name_IF", profile).AddComponent<InputField>();
        mm.continue_BTN = Press("continue_BTN", profile, mm.ContinueSettingProfile);
        for (int i = 0; i < mm.allAvatars.Length; i++)
        {
            // A copy of i is taken because every lambda would otherwise share the one loop
            // variable and pass 6.
            int avatar = i;
            Press("SelectAvatar_" + i, profile, () => mm.SelectAvatar(avatar));
        }
        mm.playerProfile = Picture("playerProfile", profile, null);
        mm.countryDropDown = Make("countryDropDown", profile).AddComponent<Dropdown>();
        // The dropdown options keep this order, so index 0 is World and index 1 is India.
        foreach (string country in new[] { "World", "India", "Pakistan", "Bangladesh", "Nepal", "United Kingdom", "United States" })
        {
            mm.countryDropDown.options.Add(new Dropdown.OptionData(country));
        }

        // The daily bonus window starts inactive, so its button is refused until a script
        // activates it.
        mm.dailyBonusUI = Make("dailyBonusUI", null, false);
        Press("HideDailyBonusWindow", mm.dailyBonusUI, mm.HideDailyBonusWindow);

        mm.optionsScreen = Make("optionsScreen", null, false);
        mm.soundOn = Art("sound_on");
        mm.soundOff = Art("sound_off");
        mm.musicon = Art("music_on");
        mm.musicoff = Art("music_off");
        mm.soundButton = Press("soundButton", mm.optionsScreen, mm.ToggleSound);
        // The sound and music buttons start on the "on" sprites.
        mm.soundButton.image.sprite = mm.soundOn;
        mm.musicButton = Press("musicButton", mm.optionsScreen, mm.Togglemusic);
        mm.musicButton.image.sprite = mm.musicon;
        Press("ShowOptions_false", mm.optionsScreen, () => mm.ShowOptions(false));

        mm.rulesScreen = Make("rulesScreen", null);
        Press("ShowRules_false", mm.rulesScreen, () => mm.ShowRules(false));

        mm.spinnerUI = Make("spinnerUI", null);
        mm.spinnerRotator = Make("spinnerRotator", mm.spinnerUI).transform;
        Press("RotateSpinner", mm.spinnerUI, mm.RotateSpinner);
        Press("ShowSpinnerInterface_false", mm.spinnerUI, () => mm.ShowSpinnerInterface(false));
        // These two windows sit inside spinnerUI but start hidden even while the spinner is
        // active.
        mm.spinnerUnavailableUI = Make("spinnerUnavailableUI", mm.spinnerUI, false);
        mm.spinnerUnavailableTime = Label("spinnerUnavailableTime", mm.spinnerUnavailableUI);
        mm.rewardWindow = Make("rewardWindow", mm.spinnerUI, false);
        Label("Reward Text", mm.rewardWindow);
        Press("CollectReward", mm.rewardWindow, mm.CollectReward);

        mm.IAP_UI = Make("IAP_UI", null, false);
        iap.messageText = Label("messageText", mm.IAP_UI);
        // Product IDs and prices are parallel arrays matched by index.
        iap.productIDs = new[] { "coins_1000", "coins_5000" };
        iap.prices = new[] { "$0.99", "$3.99" };
        GetLocalPrice price = Label("GetLocalPrice", mm.IAP_UI).gameObject.AddComponent<GetLocalPrice>();
        price.iapM = iap;
        price.productID = "coins_1000";
        ads.gameIDAndroid = "1486550";
        Press("RewardedAd", mm.IAP_UI, ads.RewardedAd);
        Press("playonads", mm.IAP_UI, adsOn.playonads);
        Press("playreward", mm.IAP_UI, adsOn.playreward);
        Press("ShowIAPWindow_false", mm.IAP_UI, () => mm.ShowIAPWindow(false));

        // Lobby
        mm.loadingScreen = Make("loadingScreen", null);
        mm.LobbyInterface = Make("LobbyInterface", null);
        mm.playerCountText = Label("playerCountText", mm.LobbyInterface);
        Press("Join2Players", mm.LobbyInterface, mm.Join2Players);
        Press("Join4Players", mm.LobbyInterface, mm.Join4Players);
        Press("Create2PlayersRoom", mm.LobbyInterface, mm.Create2PlayersRoom);
        Press("Create4PlayersRoom", mm.LobbyInterface, mm.Create4PlayersRoom);
        mm.bettingUI = Make("bettingUI", null, false);
        foreach (int amount in new[] { 100, 500, 1000, 5000, 50000 })
        {
            // foreach gives each lambda its own amount, so buttons such as SelectBettingAmt_500
            // pass their own value.
            Press("SelectBettingAmt_" + amount, mm.bettingUI, () => mm.SelectBettingAmt(amount));
        }
        mm.private_Interface_Lobby = Make("private_Interface_Lobby", null);
        mm.private_Lobby_Options = Make("private_Lobby_Options", mm.private_Interface_Lobby);
        Press("CreatePrivateMatch", mm.private_Lobby_Options, mm.CreatePrivateMatch);
        Press("JoinPrivateMatch", mm.private_Lobby_Options, mm.JoinPrivateMatch);
        mm.private_Lobby_Create = Make("private_Lobby_Create", mm.private_Interface_Lobby);
        mm.privatePasswordText = Label("privatePasswordText", mm.private_Lobby_Create);
        Press("CreateMMAfterPass", mm.private_Lobby_Create, mm.CreateMMAfterPass);
        mm.private_Lobby_Join = Make("private_Lobby_Join", mm.private_Interface_Lobby);
        mm.passInput = Make("passInput", mm.private_Lobby_Join).AddComponent<InputField>();
        Press("JoinMMAfterPass", mm.private_Lobby_Join, mm.JoinMMAfterPass);

        // The online match
        mm.gm = gm;
        gm.tm = tm;
        GameObject game = mm.mainGameInterface = Make("mainGameInterface", null);
        tm.announcementText = Label("announcementText", game);
        tm.diceOutputText = Label("diceOutputText", game);
        tm.rollDiceBTN = Press("rollDiceBTN", game, gm.RollDiceForOurPlayer);
        // The roll button starts not interactable, so "click rollDiceBTN" is refused until the
        // scripts enable it.
        tm.rollDiceBTN.interactable = false;
        tm.raycastManager = raycastManager;
        // The dice image starts on dice_1, and diceFaces[i] is named dice_(i + 1), so face s sits
        // at index s - 1.
        dice.diceImage = Picture("diceImage", game, "dice_1");
        dice.diceFaces = new Sprite[6];
        for (int i = 0; i < 6; i++) dice.diceFaces[i] = Art("dice_" + (i + 1));
        gm.redName = Label("redName", game);
        gm.blueName = Label("blueName", game);
        gm.greenName = Label("greenName", game);
        gm.yellowName = Label("yellowName", game);
        gm.colorChoosingInterface = Make("colorChoosingInterface", game);
        gm.redBTN = Press("redBTN", gm.colorChoosingInterface, () => gm.UI_ChooseColorForOurPlayer("Red"));
        gm.blueBTN = Press("blueBTN", gm.colorChoosingInterface, () => gm.UI_ChooseColorForOurPlayer("Blue"));
        gm.greenBTN = Press("greenBTN", gm.colorChoosingInterface, () => gm.UI_ChooseColorForOurPlayer("Green"));
        gm.yellowBTN = Press("yellowBTN", gm.colorChoosingInterface, () => gm.UI_ChooseColorForOurPlayer("Yellow"));
        gm.waitingScr = Make("waitingScr", game, false);
        Label("Text", gm.waitingScr);
        gm.winningUI = Make("winningUI", game);
        Label("Text_Greeting", gm.winningUI);
        Label("Text_Wins", gm.winningUI);
        Label("Text_Losses", gm.winningUI);
        Press("MainMenuForOurPlayer", gm.winningUI, gm.MainMenuForOurPlayer);
        Press("ReplayForOurPlayer", gm.winningUI, gm.ReplayForOurPlayer);
        mm.onlineQuittingScreen = Make("onlineQuittingScreen", game, false);
        // The quit button first records the loss, then returns to the main menu, in that order.
        Press("MakeOurPlayerLose", mm.onlineQuittingScreen, () => { gm.MakeOurPlayerLose(); gm.MainMenuForOurPlayer(); });
        Press("CancelOnlineQuit", mm.onlineQuittingScreen, mm.CancelOnlineQuit);

        // Offline menu
        mm.localMultiplayerInterface = Make("localMultiplayerInterface", null, false);
        Press("NewGame", mm.localMultiplayerInterface, mmOffline.NewGame);
        Press("ToggleSound", mm.localMultiplayerInterface, mmOffline.ToggleSound);
        mmOffline.hgToggle = Make("hgToggle", mm.localMultiplayerInterface).AddComponent<Toggle>();
        Press("Exit", mm.localMultiplayerInterface, mmOffline.Exit);
        mmOffline.localSetupScreen = Make("localSetupScreen", mm.localMultiplayerInterface);
        Press("Local2P", mmOffline.localSetupScreen, mmOffline.Local2P);
        Press("Local3P", mmOffline.localSetupScreen, mmOffline.Local3P);
        Press("Local4P", mmOffline.localSetupScreen, mmOffline.Local4P);
        Press("BackToMainScreen", mmOffline.localSetupScreen, mmOffline.BackToMainScreen);
        mmOffline.soundOn = mm.soundOn;
        mmOffline.soundOff = mm.soundOff;
        // The computer-game screen belongs to the main menu manager but its button calls the
        // offline menu manager.
        mm.computerInterface = Make("computerInterface", null, false);
        Press("PACPU", mm.computerInterface, mmOffline.PACPU);

        // Facebook
        myFBHolder fb = mm.fbSettings = Make("myFBHolder", null).AddComponent<myFBHolder>();
        fb.FBUrl = "https://www.facebook.com/ludo.online.page";
        fb.UIFBLoggedIn = Make("UIFBLoggedIn", null);
        fb.UIFBName = Label("UIFBName", fb.UIFBLoggedIn);
        fb.profilePic = Picture("profilePic", fb.UIFBLoggedIn, null);
        Press("Share", fb.UIFBLoggedIn, fb.Share);
        Press("InviteFriends", fb.UIFBLoggedIn, fb.InviteFriends);
        Press("Challenge", fb.UIFBLoggedIn, fb.Challenge);
        Press("OpenFBPage", fb.UIFBLoggedIn, fb.OpenFBPage);
        fb.UIFBNotLoggedIn = Make("UIFBNotLoggedIn", null);
        Press("FBLogin", fb.UIFBNotLoggedIn, fb.FBLogin);

        onoff onOff = Make("onoff", null).AddComponent<onoff>();
        // The on/off script gets a 50 x 50 texture, and its object "a" is a root-level image with
        // the "banner" sprite.
        onOff.btnTexture = new Texture2D(50, 50) { name = "onoff" };
        onOff.a = Picture("a", null, "banner").gameObject;
        GameObject pow = Make("Pow", null);
        pow.transform.position = new Vector3(2, 0, 1);
        Pow_Script powScript = pow.AddComponent<Pow_Script>();
        // The effect object is placed off the origin and given the main camera and a destroy time
        // of 3.
        powScript.targetCam = camera;
        powScript.destroyTime = 3;

        // Board
        Path_Manager pm = Make("Path_Manager", null).AddComponent<Path_Manager>();
        pm.arenas = new GameObject[4];
        // Four arenas, children of Path_Manager, all start inactive.
        for (int i = 0; i < 4; i++) pm.arenas[i] = Make("Arena_" + i, pm.gameObject, false);
        GameObject board = Make("Board", pm.gameObject);
        Transform[] loop = new Transform[52];
        // Loop squares take worldPos = k, and a square is safe only if its index is listed in
        // safeSquares.
        for (int k = 0; k < 52; k++) loop[k] = Square("Square_" + k, board, LoopSquare(k), k, System.Array.IndexOf(safeSquares, k) >= 0).transform;
        GameObject[] parents = new GameObject[4];
        for (int c = 0; c < 4; c++)
        {
            Transform[] path = new Transform[57];
            // A colour's path starts at its own start square and wraps round the loop: for blue (c
            // = 1), p = 45 gives loop[(13 + 45) % 52] = loop[6]. It stops at p = 50, so the square
            // just before the start (51 for red) never joins that colour's path.
            for (int p = 0; p <= 50; p++) path[p] = loop[(13 * c + p) % 52];
            // Home squares 51 to 56, named like Red_51, are all safe; red's run along x = -0.5
            // from z = -5.5 to -0.5, and each other colour is that column turned c quarters.
            for (int p = 51; p <= 56; p++) path[p] = Square(colors[c] + "_" + p, board, Turn(new Vector3(-0.5f, 0, p - 56.5f), c), p, true).transform;
            // The piece parents start inactive, so their pieces are inactive in the hierarchy and
            // skipped by "show" and by active-only lookups until a parent is activated.
            parents[c] = Make(colors[c] + "Pieces", null, false);
            Transform[] pieces = new Transform[4];
            for (int n = 1; n <= 4; n++) pieces[n - 1] = Piece(parents[c], c, n).transform;
            // The path and pieces are stored under the field for colour c, in the order of the
            // colours array.
            if (c == 0) { pm.redPath = path; pm.redPieces = pieces; }
            if (c == 1) { pm.bluePath = path; pm.bluePieces = pieces; }
            if (c == 2) { pm.greenPath = path; pm.greenPieces = pieces; }
            if (c == 3) { pm.yellowPath = path; pm.yellowPieces = pieces; }
        }
        gm.redPieces = parents[0];
        gm.bluePieces = parents[1];
        gm.greenPieces = parents[2];
        gm.yellowPieces = parents[3];
    }

    static GameObject Piece(GameObject parent, int c, int n)
    {
        GameObject p = Make("Piece_" + n, parent);
        p.tag = "Goti" + colors[c];
        PhotonView view = p.AddComponent<PhotonView>();
        // The view IDs are 4 * c + n, giving 1 to 16 with no repeats: red 1 to 4, blue 5 to 8,
        // green 9 to 12, yellow 13 to 16.
        view.viewID = 4 * c + n;
        piece_Script ps = p.AddComponent<piece_Script>();
        ps.myColor = colors[c];
        // The offset is 13 * c, the same index as the colour's start square on the loop.
        ps.worldAbsoluteOffset = 13 * c;
        // The base is a 2 x 2 block outside the loop's corner: n = 1 to 4 give (-10.5, -10.5),
        // (-9.5, -10.5), (-10.5, -9.5) and (-9.5, -9.5) before the colour's turn.
        ps.awakePos = Turn(new Vector3(-10.5f + (n - 1) % 2, 0, -10.5f + (n - 1) / 2), c);
        ps.anime = p.AddComponent<Animator>();
        ps.image = Make("image", p, false);
        // The piece's view observes both the piece script and a transform view.
        view.ObservedComponents = new List<Component> { ps, p.AddComponent<PhotonTransformView>() };
        p.AddComponent<SphereCollider>().radius = 0.4f;
        p.AddComponent<AudioSource>();
        GameObject goti = Make("Goti", p);
        goti.tag = "Goti";
        // The child's trigger is larger than the piece's own collider, 0.6 against 0.4.
        SphereCollider click = goti.AddComponent<SphereCollider>();
        click.radius = 0.6f;
        click.isTrigger = true;
        // Goti_Status looks up piece_Script on its parent when it wakes, and that component was
        // added to p above.
        goti.AddComponent<Goti_Status>();
        return p;
    }

    // The prefab pool's one prefab.
    public GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation)
    {
        // The object is named after the prefab ID and starts inactive, and the rotation is not
        // used.
        GameObject go = new GameObject(prefabId);
        go.SetActive(false);
        go.transform.position = position;
        PhotonView view = go.AddComponent<PhotonView>();
        Network_Synchronization ns = go.AddComponent<Network_Synchronization>();
        Turn_Synchronization ts = go.AddComponent<Turn_Synchronization>();
        // The turn script is linked to the network script on the same object, and both are
        // observed by the view.
        ts.ns = ns;
        ts.myPieces = new GameObject[4];
        // The arrays are sized for the 4 pieces and 57 path squares that Build makes per colour,
        // but are left empty here.
        ts.myPath = new Transform[57];
        view.ObservedComponents = new List<Component> { ns, ts };
        return go;
    }
}
