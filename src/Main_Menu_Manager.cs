/*
 * Runs the main menu: it restores the player's name, avatar, country and coin balance from
 * PlayerPrefs, then switches UI panels as the player moves between the menu, the lobby, a game
 * against the computer, a local game and an online game. Online play goes through Photon: Connect
 * leads to OnJoinedLobby, a join call to OnPhotonRandomJoinFailed and room creation when no room
 * matches, and then OnJoinedRoom, which spawns the networked player. The tried2P and
 * isPrivateMatch flags carry the chosen mode across these callbacks. The same Update loop drives
 * the lobby player count, the Escape key, the spin-wheel animation, its reward and its hourly
 * cooldown. Coins are kept in the PL_Money pref, which the daily bonus, spin rewards and bets all
 * change.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ExitGames.Client.Photon;
using System;

public class Main_Menu_Manager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; if a second instance wakes later, it replaces this reference.
    /// </summary>
    public static Main_Menu_Manager instance;
    //Offline && Online Reference
    public GameObject offsound, music;

    //All Profile Variables
    public myFBHolder fbSettings;
    public InputField name_IF;
    public Button continue_BTN;
    public string userName;
    public GameObject loadingScreen;
    public GameObject LobbyInterface;
    public GameObject mainGameInterface;
    public Image HUD_Image;
    public GameObject rulesScreen;

    //All Lobby Variables
    [Header("All Lobby Variables")]
    public Text playerCountText;
    public Text connectionStatusText;
    /// <summary>
    /// Seconds until the lobby player count is refreshed again; starting at 0 makes the first frame
    /// in the lobby refresh it at once.
    /// </summary>
    private float playerCountUpdateTime = 0;
    private bool joinedLobby = false;


    /// <summary>
    /// Read by OnPhotonRandomJoinFailed and OnJoinedRoom to choose between the 2-player and
    /// 4-player paths; every private-match path sets it true.
    /// </summary>
    private bool tried2P = false;
    public Game_Manager gm;
    public GameObject optionsScreen;
    [Header("All Profile Variables")]
    public GameObject profileSettingInterface;

    //Private && Normal variables
    private bool isSoundOn = true;
    private bool isMusicon = true;
    private string lastSettedName;
    public bool hasSettedProfile = false;

    public Button soundButton;
    public Sprite soundOn;
    public Sprite soundOff;

    public Button musicButton;
    public Sprite musicon;
    public Sprite musicoff;

    public Sprite[] allAvatars;
    public int currentAvatar;
    public Image playerProfile;

    public int lastCountrySetted;
    public Dropdown countryDropDown;
    public Text countryName;

    //Private Match Making Variables
    [Header("Private Match Making Variables")]
    public GameObject private_Interface_Lobby;
    public GameObject private_Lobby_Options;
    public GameObject private_Lobby_Create;
    public GameObject private_Lobby_Join;
    private bool isPrivateMatch = false;
    public Text privatePasswordText;
    public InputField passInput;

    public GameObject localMultiplayerInterface;
    public GameObject computerInterface;
    public bool doneFBLogin = false;
    /// <summary>
    /// Selects what the Escape key does in Update.
    /// </summary>
    public typeOfStages currentStage;
    public GameObject onlineQuittingScreen;

    //Private variables for spinner
    [Header("Spinner UI")]
    public GameObject spinnerUI;
    public Transform spinnerRotator;
    /// <summary>
    /// Degrees added to the wheel's z rotation each frame; any value above 0 means the wheel is
    /// turning.
    /// </summary>
    [SerializeField] private float spinSpeed = 0;
    public float initialSpinnerSpeed = 5f;
    /// <summary>
    /// Taken off spinSpeed per second once stopping starts; with the default values (5 and 0.1) the
    /// wheel needs 50 seconds to come to rest.
    /// </summary>
    public float spinnerStoppingSpeed = 0.1f;
    private bool startStoppingSpinner;
    /// <summary>
    /// Last z angle read from the wheel, used to pick the reward segment once the wheel stops.
    /// </summary>
    public float spinnerOutput = 0;
    public GameObject spinnerUnavailableUI;
    public Text spinnerUnavailableTime;
    /// <summary>
    /// Together with wasRewardCollected: spun but not collected means a reward is pending, and spun
    /// and collected means the cooldown countdown is running.
    /// </summary>
    private bool wasSpinnerSpun;
    private bool wasRewardCollected = false;
    /// <summary>
    /// Copies of the SP_* prefs written by RotateSpinner.
    /// </summary>
    public int lastSpinMin, lastSpinSec, lastSpinDay, lastSpinHour;
    /// <summary>
    /// Latches once a spin's reward is shown; each new spin resets it.
    /// </summary>
    private bool spinnerCalledOnce = false;
    public int spinReward;

    /// <summary>
    /// Remaining cooldown seconds and minutes, counted down in Update.
    /// </summary>
    [SerializeField] private float secDiff;
    [SerializeField] private float minDiff;
    public GameObject rewardWindow;

    [Header("In app purchases UI")]
    public GameObject IAP_UI;

    [Header("Daily bonus UI")]
    public GameObject dailyBonusUI;

    [Header("Betting UI")]
    public GameObject bettingUI;

    public enum typeOfStages
    {
        mainMenu = 0,
        inLobby = 1,
        onlineGame = 2,
        vsComputer = 3,
        localGame = 4,
    }

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Makes ConnectUsingSettings continue into the default lobby, so OnJoinedLobby fires
        // without an explicit join.
        PhotonNetwork.autoJoinLobby = true;

        //First Stage of Disabling stuff
        continue_BTN.interactable = false;
        // Kept disabled until OnJoinedRoom turns it on.
        gm.enabled = false;
        loadingScreen.SetActive(false);
        LobbyInterface.SetActive(false);
        mainGameInterface.SetActive(false);
        optionsScreen.SetActive(false);

        private_Interface_Lobby.SetActive(false);
        private_Lobby_Options.SetActive(false);
        private_Lobby_Create.SetActive(false);
        private_Lobby_Join.SetActive(false);
        //Username Player Prefs
        lastSettedName = PlayerPrefs.GetString("PL_Name");
        // A missing key reads back as an empty string, so the first launch stores a generated
        // guest name numbered 1 to 99999.
        if (lastSettedName == string.Empty)
        {
            lastSettedName = "Guest Player " + UnityEngine.Random.Range(1, 100000);
            PlayerPrefs.SetString("PL_Name", lastSettedName);
        }

        name_IF.text = lastSettedName;
        userName = lastSettedName;
        PhotonNetwork.playerName = lastSettedName;

        // A missing key gives 0, so new players start on the first avatar; a stored index must lie
        // inside allAvatars.
        currentAvatar = PlayerPrefs.GetInt("PL_Avatar");
        playerProfile.sprite = allAvatars[currentAvatar];
        ShowRules(false);

        //Country player Prefs
        lastCountrySetted = PlayerPrefs.GetInt("PL_Country");
        // A missing key gives 0, so dropdown index 0 and "no country" both end up as -1 and are
        // shown as "World".
        if (lastCountrySetted <= 0)
        {
            lastCountrySetted = -1;
            PlayerPrefs.SetInt("PL_Country", -1);
            countryName.text = "World";
            PlayerPrefs.SetString("PL_Country_Name", "World");
        }

        else if (lastCountrySetted > 0)
        {
            // Set before the listeners are added below, so restoring the saved value does not call
            // UpdateCountryName and write it back.
            countryDropDown.value = lastCountrySetted;
            countryName.text = countryDropDown.options[lastCountrySetted].text;
            PlayerPrefs.SetString("PL_Country_Name", countryDropDown.options[lastCountrySetted].text);
        }

        //Value Change Listeners
        name_IF.onEndEdit.AddListener(delegate { UpdateUserName(name_IF.text); });
        countryDropDown.onValueChanged.AddListener(UpdateCountryName);

        // PL_Prof stays 0 until ContinueSettingProfile stores 1.
        if (PlayerPrefs.GetInt("PL_Prof") == 0)
        {
            hasSettedProfile = false;
        }
        else
        {
            hasSettedProfile = true;
        }

        if (!hasSettedProfile)
        {
            profileSettingInterface.SetActive(true);
            // Every start before the profile is confirmed resets the balance to 10000.
            PlayerPrefs.SetInt("PL_Money", 10000);
        }
        else if (hasSettedProfile)
        {
            profileSettingInterface.SetActive(false);
        }

        spinnerUI.SetActive(false);
        dayCheck();
    }


    /// <summary>
    /// Saves the current time as text and parses it back with the current culture; the bonus opens
    /// when nothing is saved yet or when at least one whole day has passed. TimeSpan.Days counts
    /// only full days, so a save at 10:00 yesterday checked at 09:59 today gives 0 and no bonus.
    /// The saved time moves forward only when the bonus is shown.
    /// </summary>
    public void dayCheck()
    {
        string diff = PlayerPrefs.GetString("PlayDate");
        DateTime pc = DateTime.Now;

        if (string.IsNullOrEmpty(diff))
        {
            Debug.Log("New Reward!");
            string loading = System.Convert.ToString(pc);
            PlayerPrefs.SetString("PlayDate", loading);
            dailyBonusUI.SetActive(true);
        }

        else
        {
            Debug.Log(diff);
            DateTime oldDate = System.Convert.ToDateTime(diff);
            Debug.Log("LastDay: " + oldDate);
            Debug.Log("CurrDay: " + pc);

            TimeSpan difference = pc.Subtract(oldDate);

            if (difference.Days >= 1)
            {
                Debug.Log("New Reward!");
                string loading = System.Convert.ToString(pc);
                PlayerPrefs.SetString("PlayDate", loading);
                dailyBonusUI.SetActive(true);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // An empty name, for example after clearing the input field, disables Continue again.
        if (userName != string.Empty)
        {
            continue_BTN.interactable = true;
        }
        else if (userName == string.Empty)
        {
            continue_BTN.interactable = false;
        }

        // The refresh runs every 5 seconds: the timer counts down, is clamped at 0, and at exactly
        // 0 the count is shown and the timer is reset to 5. Because this is an else-if chain, the
        // HUD image is not updated while the player is in the lobby.
        if (joinedLobby)
        {
            if (playerCountUpdateTime > 0)
            {
                playerCountUpdateTime -= Time.deltaTime;
            }

            if (playerCountUpdateTime <= 0)
            {
                playerCountUpdateTime = 0f;
            }

            if (playerCountUpdateTime == 0)
            {
                playerCountText.text = "Players Online: " + PhotonNetwork.countOfPlayers;
                playerCountUpdateTime = 5f;
            }
        }
        else if (!fbSettings.loggedIn)
        {
            HUD_Image.sprite = allAvatars[currentAvatar];
        }
        else if (fbSettings.loggedIn)
        {
            if (fbSettings.imageData != null && (HUD_Image.sprite == null || HUD_Image.sprite.texture != fbSettings.imageData))
            {
                // A new sprite is created when the Facebook image changes, cropped to its
                // bottom-left 128x128 area.
                HUD_Image.sprite = Sprite.Create(fbSettings.imageData as Texture2D, new Rect(0, 0, 128, 128), Vector2.zero);
            }
        }

        // Leaving the lobby hides every lobby panel, disconnects and clears the private and lobby
        // flags, so the next Connect opens the public lobby. In an online game the key only opens
        // the quit prompt and the stage stays the same.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            switch (currentStage)
            {
                case typeOfStages.mainMenu:
                    {
                        Application.Quit();
                        break;
                    }
                case typeOfStages.inLobby:
                    {
                        loadingScreen.SetActive(false);
                        LobbyInterface.SetActive(false);
                        private_Interface_Lobby.SetActive(false);
                        private_Lobby_Options.SetActive(false);
                        private_Lobby_Create.SetActive(false);
                        private_Lobby_Join.SetActive(false);
                        PhotonNetwork.Disconnect();
                        currentStage = typeOfStages.mainMenu;
                        isPrivateMatch = false;
                        joinedLobby = false;
                        break;
                    }
                case typeOfStages.onlineGame:
                    {
                        onlineQuittingScreen.SetActive(true);
                        break;
                    }
                case typeOfStages.localGame:
                    {
                        localMultiplayerInterface.SetActive(false);
                        currentStage = typeOfStages.mainMenu;
                        break;
                    }
                case typeOfStages.vsComputer:
                    {
                        computerInterface.SetActive(false);
                        currentStage = typeOfStages.mainMenu;
                        break;
                    }
                default:
                    break;
            }
        }

        // Runs only after a reward is collected. Each time secDiff drops to 0, a minute is taken
        // off and the seconds restart at 60. The countdown ends once minDiff reaches 0: with
        // minDiff 1, the seconds running out drop it to 0, the panel is hidden, and clearing
        // wasSpinnerSpun stops this block.
        if (wasSpinnerSpun && wasRewardCollected)
        {
            DateTime nowDay = DateTime.Now;

            //Calculate Seconds
            secDiff -= Time.deltaTime;
            if (secDiff <= 0)
            {
                minDiff -= 1;
                secDiff = 60f;
            }

            if (minDiff > 0)
            {
                spinnerUnavailableUI.SetActive(true);
                spinnerUnavailableTime.text = ((int)minDiff) + " : " + ((int)secDiff);
            }
            else if (minDiff <= 0)
            {
                minDiff = 0;
            }

            if (minDiff == 0)
            {
                spinnerUnavailableUI.SetActive(false);
                wasSpinnerSpun = false;
            }
        }

        // Rotation is added per frame, so the turning rate depends on the frame rate. Slowing down
        // starts only after the StopSpinner coroutine sets startStoppingSpinner.
        if (spinSpeed > 0)
        {
            spinnerRotator.localEulerAngles += new Vector3(0, 0, spinSpeed);
            float roti = spinnerRotator.localEulerAngles.z;
            if (roti < 0)
            {
                roti += 360;
            }
            spinnerOutput = roti;
            if (startStoppingSpinner)
            {
                spinSpeed -= Time.deltaTime * spinnerStoppingSpeed;
            }
        }

        // The clamp makes the spinSpeed == 0 test below match exactly once the wheel has stopped.
        if (spinSpeed <= 0)
        {
            spinSpeed = 0;
        }

        if (!spinnerCalledOnce)
        {
            // The stop angle is sorted into one of 16 segments of about 22 degrees each. The wheel
            // snaps to that segment's fixed angle and its coin value is chosen. For example, 100
            // falls in 80–103, snaps to 83 and pays 200. Angles from 349 up to 360 and below 12
            // share the segment that snaps to 1.
            if (spinSpeed == 0 && wasSpinnerSpun)
            {

                //12
                if (spinnerOutput >= 349 && spinnerOutput < 360 || spinnerOutput >= 0 && spinnerOutput < 12)
                {
                    spinnerRotator.localEulerAngles = new Vector3(0, 0, 1);
                    spinReward = 100;
                }
                //24
                else if (spinnerOutput >= 12 && spinnerOutput < 34)
                {
                    spinnerRotator.localEulerAngles = new Vector3(0, 0, 24);
                    spinReward = 700;
                }
                //47
                else if (spinnerOutput >= 34 && spinnerOutput < 58)
                {
                    spinnerRotator.localEulerAngles = new Vector3(0, 0, 47);
                    spinReward = 500;
                }
                //69
                else if (spinnerOutput >= 58 && spinnerOutput < 80)
                {
                    spinnerRotator.localEulerAngles = new Vector3(0, 0, 69);
                    spinReward = 300;
                }
                //83
                else if (spinnerOutput >= 80 && spinnerOutput < 103)
                {
                    spinnerRotator.localEulerAngles = new Vector3(0, 0, 83);
                    spinReward = 200;
                }
                //115
                else if (spinnerOutput >= 103 && spinnerOutput < 124)
                {
                    spinnerRotator.localEulerAngles = new Vector3(0, 0, 115);
                    spinReward = 100;
                }
                //137
                else if (spinnerOutput >= 124 && spinnerOutput < 147)
                {
                    spinnerRotator.localEulerAngles = new Vector3(0, 0, 137);
                    spinReward = 600;
                }
                //159
                else if (spinnerOutput >= 147 && spinnerOutput < 170)
                {
                    spinnerRotator.localEulerAngles = new Vector3(0, 0, 159);
                    spinReward = 800;
                }
                //182
                else if (spinnerOutput >= 170 && spinnerOutput < 192)
                {
                    spinnerRotator.localEulerAngles = new Vector3(0, 0, 182);
                    spinReward = 400;
                }
                //204
                else if (spinnerOutput >= 192 && spinnerOutput < 215)
                {
                    spinnerRotator.localEulerAngles = new Vector3(0, 0, 204);
                    spinReward = 200;
                }
                //226
                else if (spinnerOutput >= 215 && spinnerOutput < 237)
                {
                    spinnerRotator.localEulerAngles = new Vector3(0, 0, 226);
                    spinReward = 1000;
                }
                //249
                else if (spinnerOutput >= 237 && spinnerOutput < 260)
                {
                    spinnerRotator.localEulerAngles = new Vector3(0, 0, 249);
                    spinReward = 100;
                }
                //273
                else if (spinnerOutput >= 260 && spinnerOutput < 282)
                {
                    spinnerRotator.localEulerAngles = new Vector3(0, 0, 273);
                    spinReward = 900;
                }
                //294
                else if (spinnerOutput >= 282 && spinnerOutput < 305)
                {
                    spinnerRotator.localEulerAngles = new Vector3(0, 0, 294);
                    spinReward = 500;
                }
                //317
                else if (spinnerOutput >= 305 && spinnerOutput < 327)
                {
                    spinnerRotator.localEulerAngles = new Vector3(0, 0, 317);
                    spinReward = 600;
                }
                else if (spinnerOutput >= 327 && spinnerOutput < 349)
                {
                    spinnerRotator.localEulerAngles = new Vector3(0, 0, 339);
                    spinReward = 400;
                }

                // The 59:59 countdown is set here, but it starts ticking only after CollectReward
                // marks the reward as collected.
                if (wasSpinnerSpun && !wasRewardCollected)
                {
                    ShowRewardWindow(spinReward);
                    secDiff = 59;
                    minDiff = 59;
                    spinnerCalledOnce = true;
                }
            }
        }
    }

    /// <summary>
    /// Saves the name and pushes it to Photon, so rooms created afterwards use the new name.
    /// </summary>
    private void UpdateUserName(string s)
    {
        Debug.Log("Name of player setted to " + s);
        lastSettedName = s;
        PlayerPrefs.SetString("PL_Name", s);
        userName = s;
        PhotonNetwork.playerName = s;
    }

    //Country Name
    void UpdateCountryName(int i)
    {
        lastCountrySetted = i;
        PlayerPrefs.SetInt("PL_Country", i);

        countryName.text = countryDropDown.options[lastCountrySetted].text;
    }

    #region PROFILE
    /// <summary>
    /// Storing PL_Prof = 1 makes later starts skip the profile screen and the 10000-coin reset.
    /// </summary>
    public void ContinueSettingProfile()
    {
        profileSettingInterface.SetActive(false);
        PlayerPrefs.SetInt("PL_Prof", 1);
        hasSettedProfile = true;
    }
    #endregion


    #region Connecting Functions
    /// <summary>
    /// The app version is passed as Photon's game version, so only clients reporting the same
    /// version are matched together.
    /// </summary>
    public void Connect()
    {
        loadingScreen.SetActive(true);
        onlineQuittingScreen.SetActive(false);
        PhotonNetwork.ConnectUsingSettings(Application.version);
    }

    /// <summary>
    /// Photon calls this after connecting. isPrivateMatch decides whether the public lobby or the
    /// private-match options appear, and the betting panel opens every time a lobby is joined.
    /// </summary>
    void OnJoinedLobby()
    {
        loadingScreen.SetActive(false);
        Debug.Log("We connected to the lobby");
        currentStage = typeOfStages.inLobby;
        bettingUI.SetActive(true);

        if (!isPrivateMatch)
        {
            private_Interface_Lobby.SetActive(false);
            LobbyInterface.SetActive(true);
        }
        else if (isPrivateMatch)
        {
            LobbyInterface.SetActive(false);
            private_Interface_Lobby.SetActive(true);
            private_Lobby_Options.SetActive(true);
        }

        joinedLobby = true;
    }

    /// <summary>
    /// The random join accepts only rooms whose listed "type" is 1 and whose size is 2; when none
    /// matches, OnPhotonRandomJoinFailed creates one.
    /// </summary>
    public void Join2Players()
    {
        Hashtable room = new Hashtable();
        room.Add("type", 1); // type 1 --> 2player room

        PhotonNetwork.JoinRandomRoom(room, 2); // join 2 players only.           

        connectionStatusText.text = "Trying to join a 2P room.";
        tried2P = true;
    }

    public void Join4Players()
    {
        Hashtable room = new Hashtable();
        room.Add("type", 2); // type 2 --> 4player room

        PhotonNetwork.JoinRandomRoom(room, 4);

        connectionStatusText.text = "Trying to join a 4P room.";
        tried2P = false;
    }

    /// <summary>
    /// Uses tried2P to create the same kind of room that the failed join was looking for.
    /// </summary>
    void OnPhotonRandomJoinFailed()
    {
        Debug.Log("Join Failed");
        if (tried2P)
        {
            connectionStatusText.text = "No 2P room found on server.";
            Create2PlayersRoom();
        }
        else
        {
            connectionStatusText.text = "No 4P room found on server.";
            Create4PlayersRoom();
        }
    }

    public void Create2PlayersRoom()
    {
        connectionStatusText.text = "Trying to create a 2P room.";
        RoomOptions options = new RoomOptions();
        // Listing "type" in the lobby lets the property filters in Join2Players and Join4Players
        // find this room.
        options.CustomRoomPropertiesForLobby = new string[] { "type" };
        options.CustomRoomProperties = new Hashtable { { "type", 1 } };
        options.MaxPlayers = 2;

        PhotonNetwork.CreateRoom(userName + " 2P Room", options, TypedLobby.Default);
    }
    public void Create4PlayersRoom()
    {
        connectionStatusText.text = "Trying to create a 4P room.";
        RoomOptions options = new RoomOptions();
        options.CustomRoomPropertiesForLobby = new string[] { "type" };
        options.CustomRoomProperties = new Hashtable { { "type", 2 } };
        options.MaxPlayers = 4;

        PhotonNetwork.CreateRoom(userName + " 4P Room", options, TypedLobby.Default);
    }

    /// <summary>
    /// Runs both after joining an existing room and after creating one. Private rooms always get
    /// the 2-player type because every private path sets tried2P.
    /// </summary>
    public void OnJoinedRoom()
    {
        gm.enabled = true;

        if (tried2P)
        {
            gm.currentGameType = Game_Manager.gameType.Players2;
        }
        else if (!tried2P)
        {
            gm.currentGameType = Game_Manager.gameType.Players4;
        }


        connectionStatusText.text = "We joined room: " + PhotonNetwork.room.Name;
        currentStage = typeOfStages.onlineGame;

        joinedLobby = false;
        LobbyInterface.SetActive(false);
        mainGameInterface.SetActive(true);
        Debug.Log("Joined a room: " + PhotonNetwork.room.Name);
        SpawnMyPlayer();
    }
    #endregion

    #region Private Matches
    /// <summary>
    /// The flag must be set before Connect so that OnJoinedLobby shows the private panels.
    /// </summary>
    public void PlayPrivateMatch()
    {
        isPrivateMatch = true;
        Connect();
    }

    public void CreatePrivateMatch()
    {
        tried2P = true;
        private_Lobby_Options.SetActive(false);
        private_Lobby_Create.SetActive(true);
        // Random.Range with ints excludes its upper bound, so 'Z' + 1 lets Z be drawn and 10
        // allows digits 0–9. The code is six capital letters followed by two digits, such as
        // "QWERTY42".
        privatePasswordText.text = ((char)(UnityEngine.Random.Range('A', 'Z' + 1))).ToString() + ((char)(UnityEngine.Random.Range('A', 'Z' + 1))).ToString() + ((char)(UnityEngine.Random.Range('A', 'Z' + 1))).ToString() + ((char)(UnityEngine.Random.Range('A', 'Z' + 1))).ToString() + ((char)(UnityEngine.Random.Range('A', 'Z' + 1))).ToString() + ((char)(UnityEngine.Random.Range('A', 'Z' + 1))).ToString() + UnityEngine.Random.Range(0, 10).ToString() + UnityEngine.Random.Range(0, 10).ToString();
    }

    public void JoinPrivateMatch()
    {
        tried2P = true;
        private_Lobby_Options.SetActive(false);
        private_Lobby_Join.SetActive(true);
    }

    /// <summary>
    /// The room is named after the shown code and hidden from lobby listings, so it can be entered
    /// only by typing that exact name into JoinMMAfterPass.
    /// </summary>
    public void CreateMMAfterPass()
    {
        connectionStatusText.text = "Trying to create a 2P private room: " + privatePasswordText.text;
        RoomOptions options = new RoomOptions();
        options.CustomRoomPropertiesForLobby = new string[] { "type" };
        options.CustomRoomProperties = new Hashtable { { "type", 3 } };
        options.MaxPlayers = 2;
        options.IsVisible = false;

        PhotonNetwork.CreateRoom(privatePasswordText.text, options, TypedLobby.Default);
    }

    public void JoinMMAfterPass()
    {
        // Joins purely by the typed name.
        PhotonNetwork.JoinRoom(passInput.text);
        connectionStatusText.text = "Trying to join private room: " + passInput.text;
        tried2P = true;
    }
    #endregion

    /// <summary>
    /// PhotonNetwork.Instantiate creates the "Ludo_Player" prefab for everyone in the room. Invoke
    /// calls the colour chooser by method name one second later, so renaming ShowColorInterface
    /// would break that call.
    /// </summary>
    private void SpawnMyPlayer()
    {
        GameObject m = PhotonNetwork.Instantiate("Ludo_Player", Vector3.zero, Quaternion.identity, 0);
        Debug.Log("Spawned Player!");
        gm.ourPlayer = m;
        Invoke("ShowColorInterface", 1);
    }

    private void ShowColorInterface()
    {
        gm.ShowColorChoose();
    }

    #region Show Setting/Profile Functions

    public void ShowOptions(bool flag)
    {
        optionsScreen.SetActive(flag);
    }

    public void ShowRules(bool flag)
    {
        rulesScreen.SetActive(flag);
    }

    /// <summary>
    /// i comes from the UI and must be a valid index into allAvatars.
    /// </summary>
    public void SelectAvatar(int i)
    {
        currentAvatar = i;
        PlayerPrefs.SetInt("PL_Avatar", currentAvatar);
        playerProfile.sprite = allAvatars[i];
    }

    public void OpenProfileWindow()
    {
        profileSettingInterface.SetActive(true);
    }
    #endregion

    public void StartLocalMP()
    {
        localMultiplayerInterface.SetActive(true);
        currentStage = typeOfStages.localGame;
    }

    public void StartComputer()
    {
        computerInterface.SetActive(true);
        currentStage = typeOfStages.vsComputer;
    }

    //Spinner

    public void ShowSpinnerInterface(bool flag)
    {
        spinnerUI.SetActive(flag);
        rewardWindow.SetActive(false);

        // On opening, an active cooldown is restored from the saved spin time, while less than an
        // hour has passed since it (counted on from the hour before, or from the day before).
        if (!wasRewardCollected)
        {
            DateTime nowDay = DateTime.Now;
            int min = PlayerPrefs.GetInt("SP_Min");
            int sec = PlayerPrefs.GetInt("SP_Sec");
            int hour = PlayerPrefs.GetInt("SP_Hour");
            int day = PlayerPrefs.GetInt("SP_Day");
            int passed = (nowDay.Hour - hour) * 60 + nowDay.Minute - min + (day == nowDay.Day ? 0 : 24 * 60);

            //Different day, not the day before
            if (day != nowDay.Day && day != nowDay.AddDays(-1).Day)
            {

                spinnerUnavailableUI.SetActive(false);
                Debug.Log("Different days!");
            }
            else
            {
                //An hour passed
                if (passed >= 60)
                {

                    spinnerUnavailableUI.SetActive(false);
                    Debug.Log("An hour passed");

                }//Within the hour
                else if (passed >= 0)
                {
                    spinnerUnavailableUI.SetActive(true);

                    wasSpinnerSpun = true;
                    wasRewardCollected = true;
                    Debug.Log("Same hour !");

                    //Calculate Seconds
                    secDiff = 59 - (nowDay.Second - sec);

                    //Calculate Minute difference
                    minDiff = 59 - passed;
                }
            }
        }


    }

    /// <summary>
    /// Clears the reward flags and stores the spin time in prefs, so ShowSpinnerInterface can
    /// restore the cooldown after a restart. The coroutine starts the slowdown after a random 1 to
    /// 2 seconds.
    /// </summary>
    public void RotateSpinner()
    {
        startStoppingSpinner = false;
        spinSpeed = initialSpinnerSpeed;
        wasRewardCollected = false;
        wasSpinnerSpun = true;
        spinnerCalledOnce = false;

        StartCoroutine(StopSpinner(1f, 2f));

        DateTime nowDay = DateTime.Now;

        lastSpinMin = nowDay.Minute;
        lastSpinSec = nowDay.Second;
        lastSpinDay = nowDay.Day;
        lastSpinHour = nowDay.Hour;
        PlayerPrefs.SetInt("SP_Min", lastSpinMin);
        PlayerPrefs.SetInt("SP_Sec", lastSpinSec);
        PlayerPrefs.SetInt("SP_Day", lastSpinDay);
        PlayerPrefs.SetInt("SP_Hour", lastSpinHour);

        Debug.Log("Noted time was " + lastSpinMin + ":" + lastSpinSec);
    }

    System.Collections.IEnumerator StopSpinner(float minTime, float maxTime)
    {
        float wait = UnityEngine.Random.Range(minTime, maxTime);
        yield return new WaitForSeconds(wait);
        startStoppingSpinner = true;
    }

    //Betting
    public void SelectBettingAmt(int i)
    {
        int t = PlayerPrefs.GetInt("PL_Money");

        if (t >= i)
        {
            Debug.Log("You betted " + i);
            gm.bettingAmt = i;
            bettingUI.SetActive(false);
            t -= i;
            PlayerPrefs.SetInt("PL_Money", t);
        }
        else
        {
            Debug.Log("Not enough money");
        }
    }

    //Functions
    public void OnOnlineDisconnect(int mode)
    {
        gm.enabled = false;
        if (mode == 1)
        {
            LobbyInterface.SetActive(false);
        }
        else if (mode == 2)
        {
            LobbyInterface.SetActive(true);
        }

        mainGameInterface.SetActive(false);
        currentStage = typeOfStages.inLobby;
    }

    public void CancelOnlineQuit()
    {
        onlineQuittingScreen.SetActive(false);
    }

    /// <summary>
    /// Setting wasRewardCollected while wasSpinnerSpun is still true starts the cooldown countdown
    /// in Update.
    /// </summary>
    public void CollectReward()
    {
        int t = PlayerPrefs.GetInt("PL_Money");
        t += spinReward;
        PlayerPrefs.SetInt("PL_Money", t);
        wasRewardCollected = true;
        rewardWindow.SetActive(false);
    }

    /// <summary>
    /// Needs a child object named exactly "Reward Text" with a Text component on the reward window.
    /// </summary>
    public void ShowRewardWindow(int i)
    {
        Debug.Log("Reward window is getting active here!");
        rewardWindow.SetActive(true);
        Text rewardText = rewardWindow.transform.Find("Reward Text").GetComponent<Text>();
        rewardText.text = "Congratulations! You have won " + i + " coins. Come back after an hour!";
    }

    //IAP Stuff

    public void ShowIAPWindow(bool flag)
    {
        IAP_UI.SetActive(flag);
    }

    //Daily Bonus stuff
    public void HideDailyBonusWindow()
    {
        int t = PlayerPrefs.GetInt("PL_Money");
        t += 600;
        PlayerPrefs.SetInt("PL_Money", t);
        dailyBonusUI.SetActive(false);
    }

    //Setting functions

    public void ToggleSound()
    {

        // The offsound object is active while sound is on.
        isSoundOn = !isSoundOn;
        if (isSoundOn)
        {
            Debug.Log("1");
            soundButton.image.sprite = soundOn;
            offsound.SetActive(true);
        }
        else if (!isSoundOn)
        {
            Debug.Log("2");
            soundButton.image.sprite = soundOff;
            offsound.SetActive(false);
        }

    }
    public void Togglemusic()
    {
        // The music object is active while music is on.
        isMusicon = !isMusicon;
        if (isMusicon)
        {
            musicButton.image.sprite = musicon;
            music.SetActive(true);
        }
        else if (!isMusicon)
        {
            musicButton.image.sprite = musicoff;
            music.SetActive(false);
        }
    }
}
