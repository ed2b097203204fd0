/*
 * Runs the online match scene from the local player's side. Each frame it polls the Photon player
 * list, and once every player's Network_Synchronization object has been found it refreshes the
 * colour names and piece sets. It also shows the waiting screen until enough players have joined
 * and picked colours, and detects the end of the match. Results go into the PlayerPrefs counters
 * PL_Wins, PL_Loss and PL_Money, once per match, guarded by tookWinningAmt. UI buttons call the
 * public methods, which forward to the local player's Network_Synchronization or
 * Turn_Synchronization components. OnEnable must run before a match to reset the flags.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Game_Manager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts reach whichever Game_Manager awoke last.
    /// </summary>
    public static Game_Manager instance;
    public bool waitingForPlayers;

    public GameObject redPieces;
    public GameObject bluePieces;
    public GameObject greenPieces;
    public GameObject yellowPieces;
    public GameObject colorChoosingInterface;
    public GameObject ourPlayer;

    public int noOfPlayers;
    /// <summary>
    /// The player count the UI was last built for; it only catches up with noOfPlayers once all
    /// sync objects are found, so a mismatch makes Update retry on later frames.
    /// </summary>
    private int tempPlayers;

    public Button redBTN;
    public Button blueBTN;
    public Button greenBTN;
    public Button yellowBTN;

    public Text redName;
    public Text blueName;
    public Text greenName;
    public Text yellowName;

    /// <summary>
    /// Keeps the wins, losses and money from being recorded more than once, even though Update
    /// repeats the result branches every frame while the result is showing.
    /// </summary>
    bool tookWinningAmt;
    bool winningoff;

    public gameType currentGameType;

    PhotonPlayer[] allPs;
    /// <summary>
    /// Filled by scene search, so its order need not match allPs; UpdateUI takes names from each
    /// object's own photonView owner for that reason.
    /// </summary>
    public Network_Synchronization[] allNS;
    /// <summary>
    /// Chooses which branch Update runs: Players2 waits for two players and Players4 waits for
    /// four.
    /// </summary>
    public enum gameType { Players2, Players4 }

    public bool redTaken, blueTaken, greenTaken, yellowTaken;
    public GameObject waitingScr;      
    public Turn_Manager tm;

    public Turn_Synchronization redPlayer;
    public Turn_Synchronization bluePlayer;
    public Turn_Synchronization greenPlayer;
    public Turn_Synchronization yellowPlayer;

    public bool calledOnce;
    public GameObject winningUI;

    /// <summary>
    /// Set once a won status has been shown, which freezes the result screen and also blocks the
    /// last-player-standing branch.
    /// </summary>
    bool stopCheckingForWinner;
    
    public Sprite[] allAvatars;

    public int bettingAmt;

    Text greetText;

    Text winText, loseText;

    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void OnEnable()
    {
        // Everything is hidden and cleared so a re-enabled manager starts a fresh match, with
        // pieces shown again only by UpdateUI for colours that are taken.
        colorChoosingInterface.SetActive(false);
        redTaken = false;
        blueTaken = false;
        yellowTaken = false;
        greenTaken = false;
        redPieces.SetActive(false);
        bluePieces.SetActive(false);
        greenPieces.SetActive(false);
        yellowPieces.SetActive(false);

        winningUI.SetActive(false);

        // winningUI must have children with exactly these names, otherwise Find returns null and
        // GetComponent throws.
        greetText = winningUI.transform.Find("Text_Greeting").GetComponent<Text>();
        winText = winningUI.transform.Find("Text_Wins").GetComponent<Text>();
        loseText = winningUI.transform.Find("Text_Losses").GetComponent<Text>();

        tookWinningAmt = false;

        tm.gameStarted = false;
        stopCheckingForWinner = false;
        waitingForPlayers = false;
        calledOnce = false;
        // A four-slot array of nulls until Update replaces it; the loops that skip null entries
        // rely on this.
        allNS = new Network_Synchronization[4];

        // Starting at 0 means the first frame with any players counts as a change and builds the
        // UI.
        tempPlayers = 0;
    }

    // Update is called once per frame
    void Update()
    {

        allPs = PhotonNetwork.playerList;
        noOfPlayers = allPs.Length;
        if (tempPlayers != noOfPlayers)//if the number of players has changed...
        {
            allNS = FindObjectsOfType<Network_Synchronization>();
            Debug.Log("Since number of players has changed " + noOfPlayers + ", we shall update UI");
            Debug.Log("\n By here ns length is " + allNS.Length + " and ps length " + allPs.Length);
            //if we can be certain that we have fetched all player's data
            if (allNS.Length == noOfPlayers)
            {
                tempPlayers = noOfPlayers;
                UpdateUI();
            }
        }

        //handling 2-player game mode
        if (currentGameType == gameType.Players2)
        {
            //display waiting screen for less than two players
            if (allPs.Length < 2 && tm.gameStarted == false)
            {
                waitingScr.transform.Find("Text").GetComponent<Text>().text = "Waiting For other players";
                waitingForPlayers = true;
            }

            //speciall win condition for less than two players
            else if (tm.gameStarted && allPs.Length <2 && PhotonNetwork.connected && !stopCheckingForWinner)
            {
                winningUI.SetActive(true);
                greetText.text = "Congratulations!";


                Debug.Log("winnning amount 3421");
                if (tookWinningAmt == false)
                {
                    Debug.Log("winnning amount ");
                    int curr_w = PlayerPrefs.GetInt("PL_Wins");
                    curr_w += 1;
                    PlayerPrefs.SetInt("PL_Wins", curr_w);

                    int curr_amt = PlayerPrefs.GetInt("PL_Money");
                    curr_amt += (bettingAmt * 2); //Double as both players must join
                    Debug.Log("We won " + bettingAmt * 2);
                    tookWinningAmt = true;

                    PlayerPrefs.SetInt("PL_Money", curr_amt);

                }

                
            }

            else if (tm.gameStarted && allPs.Length == 2 && calledOnce == false)
            {
                if (ourPlayer.GetComponent<Network_Synchronization>().isMaster)
                {
                    ourPlayer.GetComponent<Network_Synchronization>().MakeRoomVisible(false);
                }
                calledOnce = true;
            }

            //display waiting screen for waiting for players to pick color
            else if (allPs.Length == 2 && waitingForPlayers == true)
            {
                // Counts objects whose colour is taken and clears the waiting flag only when the
                // count reaches noOfPlayers; with 2 players both taken, that happens on the second
                // object.
                int colsTaken = 0;
                if (allNS.Length == noOfPlayers)
                {
                    foreach (Network_Synchronization allObj in allNS)
                    {
                        if (allObj.syncColorTaken == true)
                        {
                            colsTaken++;
                        }
                        else
                        {
                            Debug.Log("Can't start game because some players are still picking color");
                        }

                        if (colsTaken == noOfPlayers)
                        {
                            Debug.Log("Now all players have picked colors , so game must begin!");
                            waitingForPlayers = false;
                        }
                    }
                }
            }

            ///win condition for two players
			if (!stopCheckingForWinner && allNS.Length > 0)
			{
				foreach (Network_Synchronization allObj in allNS)
				{
					// Entries can still be null from the initial four-slot array.
					if (allObj != null)
                    {
						if (allObj.GetComponent<Turn_Synchronization>().currentStatus == Turn_Synchronization.typeOfTurns.won)
						{
							Debug.Log("wonconditioncheck");
							winningUI.SetActive(true);

							if (allObj.syncColor == ourPlayer.GetComponent<Network_Synchronization>().syncColor)
							{
								greetText.text = "Congratulations!";

								if (tookWinningAmt == false)
								{
									int curr_w = PlayerPrefs.GetInt("PL_Wins");
									curr_w += 1;
									PlayerPrefs.SetInt("PL_Wins", curr_w);

									int curr_amt = PlayerPrefs.GetInt("PL_Money");
									curr_amt += (bettingAmt * 2); //Double as both players must join
									Debug.Log("We won " + bettingAmt * 2);
									tookWinningAmt = true;

									PlayerPrefs.SetInt("PL_Money", curr_amt);

								}

							}
							else
							{
								greetText.text = "Sorry!";

								if (tookWinningAmt == false)
								{
									// A loss only raises PL_Loss; money is left unchanged.
									int curr_l = PlayerPrefs.GetInt("PL_Loss");
									curr_l += 1;
									PlayerPrefs.SetInt("PL_Loss", curr_l);
									tookWinningAmt = true;
								}
							}

							// Shows the stored totals after this match's update has been written.
							winText.text = PlayerPrefs.GetInt("PL_Wins").ToString();
							loseText.text = PlayerPrefs.GetInt("PL_Loss").ToString();

							// The result is applied once; later frames skip the whole check.
							stopCheckingForWinner = true;

						}
					}
				}
			}
        }


        //game mode for 4 players
        else if (currentGameType == gameType.Players4)
        {
            // The four-player mode waits until four players have joined.
            if (allPs.Length < 4 && tm.gameStarted == false)
            {
                waitingScr.transform.Find("Text").GetComponent<Text>().text = "Waiting For other players";
                waitingForPlayers = true;
            }

            //speciall win condition for less than two players
            else if (tm.gameStarted && allPs.Length < 2 && PhotonNetwork.connected && !stopCheckingForWinner)
            {
                Debug.Log("last 2 player");
                winningUI.SetActive(true);
                greetText.text = "Congratulations!";


                if (tookWinningAmt == false)
                {
                    Debug.Log("amount increase");
                    int curr_w = PlayerPrefs.GetInt("PL_Wins");
                    curr_w += 1;
                    PlayerPrefs.SetInt("PL_Wins", curr_w);

                    int curr_amt = PlayerPrefs.GetInt("PL_Money");
                    curr_amt += (bettingAmt * 2); //Double as both players must join
                    Debug.Log("We won " + bettingAmt * 2);
                    tookWinningAmt = true;

                    PlayerPrefs.SetInt("PL_Money", curr_amt);

                }

            }

            //display waiting screen for waiting for players to pick color
            else if (allPs.Length == 4 && waitingForPlayers == true)
            {
                int colsTaken = 0;
                if (allNS.Length == noOfPlayers)
                {
                    foreach (Network_Synchronization allObj in allNS)
                    {
                        if (allObj.syncColorTaken == true)
                        {
                            colsTaken++;
                        }
                        else
                        {
                            Debug.Log("Can't start game because some players are still picking color");
                        }

                        if (colsTaken == noOfPlayers)
                        {
                            Debug.Log("Now all players have picked colors , so game must begin!");
                            waitingForPlayers = false;
                        }
                    }
                }
            }

            ///win condition for four players
            if (!stopCheckingForWinner)
            {
                Debug.Log("stopchecking6767");
                foreach (Network_Synchronization allObj in allNS)
                {
                    Debug.Log("stopchecking7878");
                    if (allObj != null && allObj.GetComponent<Turn_Synchronization>().currentStatus == Turn_Synchronization.typeOfTurns.won)
                    {
                        Debug.Log("stopchecking");
                        winningUI.SetActive(true);

                        if (allObj.syncColor == ourPlayer.GetComponent<Network_Synchronization>().syncColor)
                        {
                            greetText.text = "Congratulations!";

                            if (tookWinningAmt == false)
                            {
                                int curr_w = PlayerPrefs.GetInt("PL_Wins");
                                curr_w += 1;
                                PlayerPrefs.SetInt("PL_Wins", curr_w);

                                int curr_amt = PlayerPrefs.GetInt("PL_Money");
                                curr_amt += (bettingAmt * 2); //Double as both players must join
                                Debug.Log("We won " + bettingAmt * 2);
                                tookWinningAmt = true;

                                PlayerPrefs.SetInt("PL_Money", curr_amt);

                            }

                        }
                        else
                        {
                            greetText.text = "Sorry!";

                            if (tookWinningAmt == false)
                            {
                                int curr_l = PlayerPrefs.GetInt("PL_Loss");
                                curr_l += 1;
                                PlayerPrefs.SetInt("PL_Loss", curr_l);
                                tookWinningAmt = true;
                            }
                        }

                        winText.text = PlayerPrefs.GetInt("PL_Wins").ToString();
                        loseText.text = PlayerPrefs.GetInt("PL_Loss").ToString();

                        stopCheckingForWinner = true;

                    }
                }
            }

        }
            // Waiting screen visibility follows the flag that the branches above set on this
            // frame.
            if (waitingForPlayers)
        {
            waitingScr.SetActive(true);
        }
        else
        {
            waitingScr.SetActive(false);
        }
    }

    public void ShowColorChoose()
    {
        // Resets every button to enabled, then disables those whose colour code (1 red, 2 blue, 3
        // green, 4 yellow) is already held by some synced object.
        redName.gameObject.SetActive(false);
        blueName.gameObject.SetActive(false);
        greenName.gameObject.SetActive(false);
        yellowName.gameObject.SetActive(false);
        redBTN.interactable = true;
        blueBTN.interactable = true;
        greenBTN.interactable = true;
        yellowBTN.interactable = true;

        colorChoosingInterface.SetActive(true);

        foreach (Network_Synchronization allObj in allNS)
        {
            if (allObj.syncColor == 1)
            {
                redBTN.interactable = false;
            }
            else if (allObj.syncColor == 2)
            {
                blueBTN.interactable = false;
            }
            else if (allObj.syncColor == 3)
            {
                greenBTN.interactable = false;
            }
            else if (allObj.syncColor == 4)
            {
                yellowBTN.interactable = false;
            }
        }
    }

    public void UI_ChooseColorForOurPlayer(string c)
    {
        // syncColorTaken is set locally at once because Update's colour-count check reads it.
        // Every object is then told to run Update_UI_RPC on all clients, and StartRPCAfter repeats
        // that after one second.
        ourPlayer.GetComponent<Network_Synchronization>().ApplyColor(c);
        colorChoosingInterface.SetActive(false);
        ourPlayer.GetComponent<Network_Synchronization>().syncColorTaken = true; //sync manually update for our player
        foreach (Network_Synchronization allObj in allNS)
        {
            if (allObj != null)
            {
                allObj.GetComponent<PhotonView>().RPC("Update_UI_RPC", PhotonTargets.All, new object[0]);
            }
        }
        StartCoroutine(StartRPCAfter(1));
    }

    public void RollDiceForOurPlayer()
    {
        ourPlayer.GetComponent<Network_Synchronization>().StartRollingDice();
    }

    public void MovePieceForOurPlayer(string s)
    {
        ourPlayer.GetComponent<Turn_Synchronization>().MovePiece(s);
    }

    public void MainMenuForOurPlayer()
    {
        // Disconnects first, then calls OnEnable on piece_Script.instance directly.
        ourPlayer.GetComponent<Network_Synchronization>().DisconnectFromNetwork();
        Debug.Log("Player pressed main menu so he should disconnect");
        
        piece_Script.instance.OnEnable();
    }

	/// <summary>
	/// Records a loss only: no money change, and tookWinningAmt is left untouched.
	/// </summary>
	public void MakeOurPlayerLose()
	{
		int curr_l = PlayerPrefs.GetInt("PL_Loss");
		curr_l += 1;
		PlayerPrefs.SetInt("PL_Loss", curr_l);
	}

	public void ReplayForOurPlayer()
	{
        ourPlayer.GetComponent<Network_Synchronization>().ReplayOnNetwork();
        Debug.Log("Player Pressed replay so he should not disconnect");
    }

    /// <summary>
    /// Each colour shows the name of the player who owns that Network_Synchronization.
    /// </summary>
    public void UpdateUI()
    {
        // Walks allPs and allNS by the same index, so it relies on allNS.Length equalling
        // noOfPlayers, which Update checks before calling. It only turns names and pieces on;
        // hiding happens in OnEnable and ShowColorChoose.
        for (int i = 0; i < noOfPlayers; i++)
        {
            // allPs[i] appears here only in the log, and its name may belong to a different object
            // than allNS[i].
            Debug.Log("Checking syncColor on " + (i + 1) + ":" + allPs[i].NickName);
            if (allNS[i].syncColor == 1)
            {
                Debug.Log("color found = " + 1);
                redName.gameObject.SetActive(true);
                redName.text = allNS[i].photonView.owner.NickName;
                redPieces.SetActive(true);
                redTaken = true;
            }
            else if (allNS[i].syncColor == 2)
            {
                Debug.Log("color found = " + 2);
                blueName.gameObject.SetActive(true);
                blueName.text = allNS[i].photonView.owner.NickName;
                bluePieces.SetActive(true);
                blueTaken = true;
            }
            else if (allNS[i].syncColor == 3)
            {
                Debug.Log("color found = " + 3);
                greenName.gameObject.SetActive(true);
                greenName.text = allNS[i].photonView.owner.NickName;
                greenPieces.SetActive(true);
                greenTaken = true;
            }
            else if (allNS[i].syncColor == 4)
            {
                Debug.Log("color found = " + 4);
                yellowName.gameObject.SetActive(true);
                yellowName.text = allNS[i].photonView.owner.NickName;
                yellowPieces.SetActive(true);
                yellowTaken = true;
            }
            else
            {
                Debug.Log("No text update because syncColor was 0");
            }
        }
    }

    /// <summary>
    /// After f seconds it calls MakeRoomVisible(true) and repeats the Update_UI_RPC broadcast to
    /// every non-null sync object.
    /// </summary>
    IEnumerator StartRPCAfter(float f)
    {
        yield return new WaitForSeconds(f);
        ourPlayer.GetComponent<Network_Synchronization>().MakeRoomVisible(true);
        foreach (Network_Synchronization allObj in allNS)
        {
            if (allObj != null)
            {
                allObj.GetComponent<PhotonView>().RPC("Update_UI_RPC", PhotonTargets.All, new object[0]);
            }
        }
    }




    /// <summary>
    /// Waits f seconds, then rebuilds the colour UI locally.
    /// </summary>
    IEnumerator Update_UI_After(float f)
    {
        Debug.Log("Update of UI delayed");
        yield return new WaitForSeconds(f);
        UpdateUI();
    }

    /// <summary>
    /// Passes mode straight to Main_Menu_Manager.OnOnlineDisconnect.
    /// </summary>
    public void DisconnectMe(int mode)
    {
        Debug.Log("Disconnecting the local player");
        Main_Menu_Manager.instance.OnOnlineDisconnect(mode);
    }
}
