using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//this script is individual for each perfab
public class Network_Synchronization : Photon.MonoBehaviour
{
	public static Network_Synchronization instance;
	/// <summary>
	/// Dice face 1 to 6 as a byte, written to the stream for other clients.
	/// </summary>
	public byte syncDiceOutput;
	
	//red      : 1
	//blue      : 2
	//green      : 3
	//yellow      : 4
	[Tooltip("1 for Red, 2 for blue, 3 for green, 4 for yellow")]
	public byte syncColor; //for color ul
	public bool syncColorTaken;//to check whether the color is already taken by anyone
	public string syncCountry;
	public Sprite syncIMG;
	public int syncArena;
	private Transform thisTransform;
	public Game_Manager gmMine;//player1 object
	public Diceonline online;//player2 object
	Turn_Synchronization myTS;//instance of the turn synchronization script attached on players
	
	public float diceRollSpeed =10.0f;//speed of the dice, 1,2,3,4,5,6
	
	public bool rollingDice;
	[HideInInspector]
	public int diceOutput;
	public bool isMaster;
	Path_Manager myPM;
	
	public byte syncSpriteIndex; //this will pass on the index to the arrow in material in tank
	byte[] syncIMGData;
	Turn_Manager myTM;
	
	
	//this function is called when the script is enebled, just good to have control over functions amongst different scripts
	void Awake()
	{
		instance = this;
	}
	/// <summary>
	/// Only the local player's instance gathers references and sets the arena; remote copies get
	/// state through OnPhotonSerializeView.
	/// </summary>
	void OnEnable()
	{
		thisTransform = transform;
		
		//only having control over my instance becsause i am in master, other users are controlled by photon
		if (photonView.isMine)
		{
			syncColor = 0;
			syncColorTaken = false;
			
			syncCountry = PlayerPrefs.GetString("PL_Country_Name");
			gmMine = FindObjectOfType<Game_Manager>();
			online = FindObjectOfType<Diceonline>();
			myTS = GetComponent<Turn_Synchronization>();
			myPM = FindObjectOfType<Path_Manager>();
			myTM = FindObjectOfType<Turn_Manager>();

			syncCountry = PlayerPrefs.GetString("PL_Country_Name");
			if (PhotonNetwork.isMasterClient)
			{
				Debug.Log("master");
				isMaster = true;
			}
			if (isMaster)
			{
				Debug.Log("master34343343");
				// Hiding the room as soon as the master joins keeps new players from finding it in
				// the lobby.
				MakeRoomVisible(false);
			}
			if (isMaster)
			{
				// The master rotates arenas across matches: it uses the stored index and saves the
				// next one, wrapping 3 to 0 for four arenas.
				syncArena = PlayerPrefs.GetInt("last_Arena_Online");
				myPM.SetArena(syncArena);
				int i = syncArena + 1;
				Debug.Log("last arean online");
				if (i == 4)
				{
					i = 0;
				}
				PlayerPrefs.SetInt("last_Arena_Online", i);
			}
			if (!isMaster)
			{
				// Non-master clients wait one second so the master's syncArena has time to arrive
				// before they read it.
				StartCoroutine(SearchMaster(1f));
				Debug.Log("last arean offline");
			}
			
			myTM = FindObjectOfType<Turn_Manager>();
			syncCountry = PlayerPrefs.GetString("PL_Country_Name");
			gmMine = FindObjectOfType<Game_Manager>();
			myTS = GetComponent<Turn_Synchronization>();
			if (PhotonNetwork.isMasterClient)
			{
				isMaster = true;
			}
		}
	}
	// Update is called once per frame
	void Update()
	{
		////if we are in the master client
		if (photonView.isMine)
		{
			if(rollingDice)
			{
				// Number keys 1 to 6 force that face while rolling; otherwise each frame picks a
				// random value, and the last value before stopping counts.
				if(Input.GetKey(KeyCode.Alpha1))
				{
					diceOutput=1;
				}else if(Input.GetKey(KeyCode.Alpha2))
				{
					diceOutput=2;
				}else if(Input.GetKey(KeyCode.Alpha3))
				{
					diceOutput=3;
				}else if(Input.GetKey(KeyCode.Alpha4))
				{
					diceOutput=4;
				}else if(Input.GetKey(KeyCode.Alpha5))
				{
					diceOutput=5;
				}else  if(Input.GetKey(KeyCode.Alpha6))
				{
					diceOutput=6;
				}else
				{
					// Random.Range with ints excludes the upper bound, giving 1 to 6.
					diceOutput=Random.Range(1,7);
				}
			}
			if(rollingDice)
			{
				online.RollDice();
			}
		}
	}
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		// Read order must match write order exactly, and the casts must match the sent types:
		// byte, bool, byte, int, bool.
		if (stream.isWriting)
		{
			stream.SendNext(syncColor);
			stream.SendNext(syncColorTaken);
			stream.SendNext(syncDiceOutput);
			stream.SendNext(syncArena);
			stream.SendNext(isMaster);
		}
		else if (stream.isReading)
		{

			syncColor = (byte)stream.ReceiveNext();
			syncColorTaken = (bool)stream.ReceiveNext();
			syncDiceOutput = (byte)stream.ReceiveNext();
			syncArena  = (int)stream.ReceiveNext();
			isMaster = (bool)stream.ReceiveNext();
		
		}
	}
	
	public void ApplyColor(string s)
	{
		switch (s)
		{
		case "Red":
			syncColor = 1;
			break;
		case "Blue":
			syncColor = 2;
			break;
		case "Green":
			syncColor = 3;
			break;
		case "Yellow":
			syncColor = 4;
			break;
		default:
			Debug.Log("Invalid color string passed in chooseColor");
			break;
		}
	}
	
	//called by game manager after a certain amount of time
	[PunRPC]
	public void Update_UI_RPC()
	{
		//perform updating UI and camera positions only for the gameObject which is mine ofcourse
		if (photonView.isMine)
		{
			gmMine.UpdateUI();
		}
	}
	public void StartRollingDice()
	{
		rollingDice=true;
		online.RollDice();
		StartCoroutine(StopRollingDice(2.0f));
	}
	IEnumerator StopRollingDice(float f)
	{
		yield return new WaitForSeconds(f);
		// The roll result is whatever diceOutput held when the 2 second wait ended.
		syncDiceOutput=(byte)diceOutput;
		StopDice();
		rollingDice=false;
		// Tells the turn logic the roll is finished, after the dice shows the result.
		myTS.hasRolledDice=true;
	}
	public void MakeRoomVisible(bool flag)
	{   
		PhotonNetwork.room.IsVisible=flag;
		Debug.Log("We just changed the visibility of room to " + flag);
	}
	public void StopDice()
	{
		rollingDice=false;
		Debug.Log("stopdice");
		int s = syncDiceOutput;
		Debug.Log(s);
		online.StopDice(s);
	}
	/// <summary>
	/// Takes the arena from whichever instance reports isMaster; if none does, the arena stays
	/// unset.
	/// </summary>
	IEnumerator SearchMaster(float f)
	{
		yield return new WaitForSeconds(f);
		//get reference to all scripts
		Network_Synchronization[] allNS = FindObjectsOfType<Network_Synchronization>();
		//now select the master one
		foreach (Network_Synchronization ns in allNS)
		{
			if (ns.isMaster)
			{
				myPM.SetArena(ns.syncArena);
				Debug.Log("last ");
			}
		}
		Debug.Log("We successfuly setted the arena on non master players!");
	}
	public void DisconnectFromNetwork()
	{
		StartCoroutine(DisconnectMe());
	}
	public void QuitMatch()
	{
		//count this as a loss
		int i = PlayerPrefs.GetInt("PL_Loss");
		i++;
		PlayerPrefs.SetInt("PL_Loss",i);
		StartCoroutine(DisconnectMe());
	}
	//to disconnect from photon network
	IEnumerator DisconnectMe()
	{
		PhotonNetwork.Disconnect();
		// Waits until the disconnect finishes before the game manager tears down the match.
		while (PhotonNetwork.connected)
		{
			yield return null;
		}
		
		gmMine.DisconnectMe(1);
	}
	//handling replay on network level
	public void ReplayOnNetwork()
	{
		//leave the current room and then come again into our normal room only
		PhotonNetwork.LeaveRoom();
		gmMine.DisconnectMe(2);
	}
}
