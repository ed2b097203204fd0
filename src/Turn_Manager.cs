using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps whose turn it is on this phone. Every phone has its own, and each one moves the turn on
/// when the player on turn asks to end it or leaves the game, or gives the same player another roll
/// on a repeat.
/// </summary>
public class Turn_Manager : MonoBehaviour
{
    public static Turn_Manager instance;
    public bool gameStarted;
    //red : 1, blue : 2, green : 3, yellow : 4
    public byte currentTurn;
    public float timer;
    public bool calledOnce;

    public Text announcementText;
    public Text diceOutputText;
    public Button rollDiceBTN;
    public GameObject raycastManager;

    bool repeatTurn;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        //the first turn goes to the first colour that a player holds
        if (gameStarted && !calledOnce)
        {
            for (byte c = 1; c <= 4; c++)
            {
                if (IsColorInPlay(c))
                {
                    currentTurn = c;
                    calledOnce = true;
                    break;
                }
            }
        }

        //a colour that no player holds any more passes its turn on, unless an end or repeat is pending
        if (gameStarted && calledOnce && timer == 0 && !IsColorInPlay(currentTurn))
        {
            NextTurn();
        }

        if (timer > 0)
        {
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                timer = 0;
                if (repeatTurn)
                {
                    foreach (Turn_Synchronization ts in FindObjectsOfType<Turn_Synchronization>())
                    {
                        if (ts.photonView.isMine)
                        {
                            ts.MinorReset();
                        }
                    }
                }
                else
                {
                    NextTurn();
                }
                //the raycast manager turns itself off after each move
                raycastManager.SetActive(true);
            }
        }
    }

    //the next colour in play, after yellow comes red again
    void NextTurn()
    {
        for (int i = 1; i <= 4; i++)
        {
            byte next = (byte)((currentTurn + i - 1) % 4 + 1);
            if (IsColorInPlay(next))
            {
                currentTurn = next;
                break;
            }
        }
    }

    bool IsColorInPlay(byte c)
    {
        foreach (Network_Synchronization ns in FindObjectsOfType<Network_Synchronization>())
        {
            if (ns.syncColor == c)
            {
                return true;
            }
        }
        return false;
    }

    public void GiveAnnouncement(string s)
    {
        announcementText.text = s;
    }

    public void GiveDiceOutput(string s)
    {
        diceOutputText.text = s;
    }

    public void AllowRollDice(bool flag)
    {
        rollDiceBTN.interactable = flag;
    }

    public void TakeMeOnTopOfOthers(Transform t)
    {
        t.SetAsLastSibling();
    }

    public void CallEndTurn(float f)
    {
        timer = f;
        repeatTurn = false;
    }

    public void CallRepeatTurn(float f)
    {
        timer = f;
        repeatTurn = true;
    }
}
