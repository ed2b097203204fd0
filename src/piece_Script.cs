using UnityEngine;
using System.Collections.Generic;

public class piece_Script : Photon.MonoBehaviour
{
	public static piece_Script instance;
	public Animator anime;
	public int absolutePosition;
	private bool syncIsPunch;
	private bool syncIsWalking;
	public enum typeOfStatus
	{
		atStartingPos,
		opened,
		cleared
	}
	public int worldAbsoluteOffset;
	public sbyte myWorldPos;
	Vector2 syncPos;
	public typeOfStatus myStatus;
	public string myColor;//red, blue, green, or yellow
	public Turn_Synchronization myOwner;//which player is the owner of this instance of script?
	public Vector3 targetPosition;
	bool dontEndNow = false;
	public bool canCutOthers;
	public float yoffset = 3.0f;
	//predefined movement speed of pieces on board;
	float pieceMovementSpeed = 3.0f;
	public bool moveNow = false;
	Vector3 initPos;
	
	int currentMidPoint;
	List<Transform> midPts;
	AudioSource jumpAudio;
	public Vector3 openingAngle;
	bool canPlayAudio = true;//setted to false when we enter mid pt, and is setted to true when we finish playing on midpt
	Vector3 myLastPos;
	bool takenPos;
	float timer = 0f;
	
	//when its time to move, first save the current world point as a local variable, while playing on midpts, do not change that
	//once u finish moving, then take the next position as that local variable.
		
	
	Vector3 initRotation;
	
	public Vector3 awakePos;
	public GameObject image; //for tank

	void Awake()
	{
		instance = this;
	}

	public void OnEnable()
	{
		transform.localPosition = awakePos;
		initRotation = transform.localEulerAngles;
		initPos = transform.position;
		syncPos = awakePos;
		midPts = new List<Transform>(0);
		jumpAudio = GetComponent<AudioSource>();
		ResetPosition();
		Turn_Manager.instance.timer = 0;
		Turn_Manager.instance.calledOnce = false;
		syncIsWalking = false;
	}

	void Update()
	{
		if (photonView.isMine)
		{
			// Converts a team-relative step to a shared board index in 0..51 so pieces of
			// different colors can be compared for a cut, e.g. step 40 with offset 13 gives
			// 53-52=1; -1 means off the shared track.
			if (myWorldPos >= 0 && myWorldPos <= 52)
			{
				absolutePosition = myWorldPos + worldAbsoluteOffset;
				if (absolutePosition >= 52)
				{
					absolutePosition = myWorldPos + worldAbsoluteOffset - 52;
				}
			}
			else
			{
				absolutePosition = -1;
			}

		}
		anime.SetBool("isWalking", syncIsWalking);
		anime.SetBool("isPunch", syncIsPunch);
		// -1 means still in base, 0 to 55 on the board, 56 or more finished.
		if (myWorldPos == -1)
		{
			myStatus = typeOfStatus.atStartingPos;
		}
		
		else if (myWorldPos >= 0 && myWorldPos <= 55)
		{
			myStatus = typeOfStatus.opened;
		}
		else if (myWorldPos >= 56)
		{
			syncIsWalking = false;
			ClearMidPts();
			myStatus = typeOfStatus.cleared;
		}
		//if the piece should be moving , only and only then move the piece, 
		//translate the world position to unity transform.position
		if (myOwner == null)
		{
		
		}
		else if (myOwner.currentStatus == Turn_Synchronization.typeOfTurns.movingPiece)
		{
			
			//this piece should be a valid piece and should be moved now
			if (moveNow)
			{
				// Capacity, not Count, decides whether there are midpoints; InitializeMidPoints
				// sizes capacity to the point count and ClearMidPts resets it to 0.
				if (midPts.Capacity > 0)
				{
					// Lerp progress grows by a fixed amount per frame, 0.09 at speed 3, so about
					// 11 frames per segment regardless of frame rate.
					timer += pieceMovementSpeed * 0.03f;
					if (timer >= 1)
						timer = 1;
					// The segment start is captured once so Lerp runs from a fixed origin.
					if (!takenPos)
					{
						myLastPos = transform.position;
						takenPos = true;
					}
					Transform t = midPts[currentMidPoint];
					
					syncIsWalking = true;
					if (!jumpAudio.isPlaying)
					{
						if (canPlayAudio)
						{
							jumpAudio.Play();
							canPlayAudio = false;
						}
					}
					
					// Midpoints are walked in order until the current one is the final target,
					// then the piece eases into it.
					if (t.position != targetPosition)
					{
						transform.position = Vector3.Lerp(myLastPos, t.position, timer);
						
						//piece has reached the mid points position
						if (Vector3.Distance(transform.position, t.position) <= 0.1f)
						{
							Debug.Log(t.name);
							//turn the world object to rotation of the mid pt 
							transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, t.localEulerAngles.y, transform.localEulerAngles.z);
							canPlayAudio = true;
							myLastPos = midPts[currentMidPoint].position;
							timer = 0;
							//move to the next midpoints because the piece has completed the above one
							currentMidPoint++;
							//to prevent array index out of boouuuuuunnnndddss
							if (currentMidPoint >= (midPts.Capacity - 1))
							{
								currentMidPoint = (midPts.Capacity - 1);
							}
						}
						
					}
					else
					{
						transform.position = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime * 2.0f);
						transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, t.localEulerAngles.y, transform.localEulerAngles.z);
						Debug.Log("Moving towards last point !~");
						if (!jumpAudio.isPlaying)
						{
							if (canPlayAudio)
							{
								jumpAudio.Play();
								canPlayAudio = false;
							}
						}
					}
				}
				else if (midPts.Capacity == 0)
				{
					//we got no midpoints on our way, to its piece will get instantly next position, sadly, we have to activate the mid function
					transform.position = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime * 2.0f);
					Debug.Log("Moving local piece directly coz mid pts were 0");
					syncIsWalking = true;
					transform.localEulerAngles = openingAngle;
				}
				//finally what should happen when the piece has completed its movement
				if (Vector3.Distance(transform.position, targetPosition) <= 0.1f)
				{
					if (!dontEndNow)
					{
						Debug.Log("exit cut");
						myOwner.hasMovedPieces = true;
						moveNow = false;
						syncIsWalking = false;
						canPlayAudio = true;
						takenPos = false;
						timer = 0;
						// A piece that reached 56 is moved to a fixed finish spot chosen by its
						// tag and name.
						if (myWorldPos == 56 && gameObject.tag == "GotiBlue" && name == "Piece_1")
							transform.position = new Vector3(-4.5f, 0, -7.5f);
						else if (myWorldPos == 56 && gameObject.tag == "GotiBlue" && name == "Piece_2")
							transform.position = new Vector3(-6.5f, 0, -7.5f);
						else if (myWorldPos == 56 && gameObject.tag == "GotiBlue" && name == "Piece_3")
							transform.position = new Vector3(-6.5f, 0, -9f);
						else if (myWorldPos == 56 && gameObject.tag == "GotiBlue" && name == "Piece_4")
							transform.position = new Vector3(-4.5f, 0, -9.3f);
						else if (myWorldPos == 56 && gameObject.tag == "GotiYellow" && name == "Piece_1")
							transform.position = new Vector3(-2.5f, 0, -12);
						else if (myWorldPos == 56 && gameObject.tag == "GotiYellow" && name == "Piece_2")
							transform.position = new Vector3(-4.5f, 0, -12);
						else if (myWorldPos == 56 && gameObject.tag == "GotiYellow" && name == "Piece_3")
							transform.position = new Vector3(-4.5f, 0, -13f);
						else if (myWorldPos == 56 && gameObject.tag == "GotiYellow" && name == "Piece_4")
							transform.position = new Vector3(-2.51f, 0, -13);
						else if (myWorldPos == 56 && gameObject.tag == "GotiGreen" && name == "Piece_1")
							transform.position = new Vector3(11.2f, 0, 2.5f);
						else if (myWorldPos == 56 && gameObject.tag == "GotiGreen" && name == "Piece_2")
							transform.position = new Vector3(9f, 0, 2.5f);
						else if (myWorldPos == 56 && gameObject.tag == "GotiGreen" && name == "Piece_3")
							transform.position = new Vector3(9f, 0, 4f);
						else if (myWorldPos == 56 && gameObject.tag == "GotiGreen" && name == "Piece_4")
							transform.position = new Vector3(11.2f, 0, 4f);
						else if (myWorldPos == 56 && gameObject.tag == "GotiRed" && name == "Piece_1")
							transform.position = new Vector3(9f, 0, -4.5f);
						else if (myWorldPos == 56 && gameObject.tag == "GotiRed" && name == "Piece_2")
							transform.position = new Vector3(8.9f, 0, -2.2f);
						else if (myWorldPos == 56 && gameObject.tag == "GotiRed" && name == "Piece_3")
							transform.position = new Vector3(8.6f, 0, -6f);
						else if (myWorldPos == 56 && gameObject.tag == "GotiRed" && name == "Piece_4")
							transform.position = new Vector3(10f, 0, -4f);
					}
				}
			}
		}
	}


	void OnCollisionEnter(Collision col)
	{
		// Cuts are decided only by the moving piece's owner during its move phase.
		if (photonView.isMine && myOwner.currentStatus == Turn_Synchronization.typeOfTurns.movingPiece)
		{
			if (col.collider.GetComponent<piece_Script>() != null)
			{
				piece_Script collidedPiece = col.collider.GetComponent<piece_Script>();
				//return if both are of the common color
				if (collidedPiece.myColor == myColor) return;
				//cut
				if (collidedPiece.myColor != myColor && canCutOthers)
				{
					// A cut needs both pieces on the same shared square; on-board pieces never
					// share a square with a piece whose absolutePosition is -1.
					if (collidedPiece.absolutePosition == absolutePosition)
					{
						//ontainment all things related to single piece here , to avoid over complexity in the turn mechanics
						//enable the gameobject onto all players
						image.SetActive(true);
						syncIsPunch = true;
						Invoke("punchcutcall",2f);
						dontEndNow = true;
						myOwner.hasCuttedSomeOne = true;
						Debug.Log("collision cutme");
						// Sent only to the owner of the struck piece, so that client resets its
						// own piece.
						collidedPiece.photonView.RPC("CutMe", collidedPiece.photonView.owner);	
					}
				}
			}
		}
	}
	void OnCollisionExit(Collision col)
	{
		if (photonView.isMine)
		{
			if (col.collider.GetComponent<piece_Script>() != null)
			{
				dontEndNow = false;
			}
		}
	}
	//works on both sides of players, no need to put a check on photon view
	[PunRPC]
	public void CutMe()
	{
		myOwner.CutPiece(gameObject.name);
		ClearMidPts();
	}



	public void ResetPosition()
	{
		transform.position = initPos;
		transform.localEulerAngles = initRotation;
		ClearMidPts();

		myWorldPos = -1;
	}

	//online rpcs and stuffs
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			stream.SendNext(syncIsWalking);
			stream.SendNext(syncIsPunch);
			// absolutePosition is sent so the moving client can compare squares with remote
			// pieces.
			stream.SendNext(absolutePosition);
		}
		else if (stream.isReading)
		{
			syncIsWalking = (bool)stream.ReceiveNext();
			syncIsPunch =  (bool)stream.ReceiveNext();
			absolutePosition = (int)stream.ReceiveNext();
		}
	}
	public void InitializeMidPoints(List<Transform> points)//we are feeding actual references to our midpoints
	{
		//first reinitialize the lenfth of list
		midPts = new List<Transform>(points.Count);
		//use hte capcacity of this instance of the object itself
		Debug.Log("Initialized local mid points on piece with length = " + midPts.Capacity);
		for (int i = 0; i < points.Count; i++)
		{
			midPts.Add(points[i]);
		}
		currentMidPoint = 0;
	}
	public void ClearMidPts()
	{
		midPts = new List<Transform>();
	}
	
	void punchcutcall()
	{
		syncIsPunch = false;
		image.SetActive(false);
		Debug.Log("punchanimation");
	}
}
