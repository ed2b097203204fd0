using ExitGames.Client.Photon;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//this class resposible to make turns async over network for other players.
public class Turn_Synchronization : Photon.MonoBehaviour
{
    //currentStatus of turns to make turn async over network
    public typeOfTurns currentStatus = new typeOfTurns();
    public bool hasRolledDice = false;//<---also used in other classes
    public bool hasMovedPieces = false;//<---also used in other classes
    public Network_Synchronization ns;
    public byte syncCurrentStatus = 0;//sync purpose
    byte turnNumber = 0;//sync purpose
    bool calledOnce = false,unLocalCalledOnce=false;//we are using it to find offline turn manager which is not on this scene.
    Turn_Manager myTM;
    public Turn_Manager otherTM;//this is for only other players
    byte tempLastTurn;//sync : we need it for resetting and cleaning the turn
    public string myName = string.Empty;//My name is = Red,Blue,Green or Yellow due to its getting color
    public Path_Manager myPM;
    public GameObject[] myPieces;
    piece_Script piece_1, piece_2, piece_3, piece_4;
    public Transform[] myPath;
    bool calculatedPieceStatus = false;//sync purpose
    bool finishedWithPieceStatus = false;//sync purpose
    byte lastDiceOutput = 0;//sync purpose
    bool endedTurn = false;//sync purpose
    public bool hasCuttedSomeOne = false;//<---also used in other classes
    public optionType options=new optionType();//Here we can learn how many pieces this player can move
    public piece_Script lastMovable;//learn piece that player can move if there is only single option.
    bool movedSingle = false;
    //1 -> waiting for turn
    //2 -> first option for players turn
    //3 -> rolling dice
    //4 -> moving pieces
    //5 -> end turn flags
    //6 -> repeat turn flag
    //7 -> won

    //Photon network section: we are serializing variables to make them sync over network
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // Only the status byte travels over the network; every other client rebuilds the phase,
        // announcements and dice animation from that one value.
        if (stream.isWriting)
        {
            stream.SendNext(syncCurrentStatus);
        }
        else if (stream.isReading)
        {
            syncCurrentStatus = (byte)stream.ReceiveNext();
        }
    }


    private void Start()
    {
        // Only the owned instance gets myTM and myPM, and only remote instances get otherTM. Code
        // on each side must use its own reference, because the other stays null.
        if (photonView.isMine)//we are finding turn manager and pathmanager if player is myself.
        {
            myTM = FindObjectOfType<Turn_Manager>();
            myPM = FindObjectOfType<Path_Manager>();
        }
        else if (!photonView.isMine)//we are finding turn manager if player is other people. Because we translate my turns as other players turns over network.
        { 
            otherTM = FindObjectOfType<Turn_Manager>();
        }
    }

    private void Update()
    {
        if(photonView.isMine && !myTM.gameStarted)
        {
            if (!ns.gmMine.waitingForPlayers && !calledOnce)
            {
                StartCoroutine(StartRPCAfter(1f));
                calledOnce = true;
            }
        }
        else if (photonView.isMine && myTM.gameStarted)
        {
            if (PhotonNetwork.room.IsVisible) { PhotonNetwork.room.IsVisible = false; }//its little bit optional. In this case, no one can guess our our network room.
            //when game starts we can learn my name which color we are playing
            if (myName==string.Empty)
            {
                if (ns.syncColor == 1) { myName = "Red"; }
                else if (ns.syncColor == 2) { myName = "Blue"; }
                else if (ns.syncColor == 3) { myName = "Green"; }
                else if (ns.syncColor == 4) { myName = "Yellow"; }
            }
            //here we are learning positions of my piece to use them easly.
            //Also we can learn path of this player. Because; is we are red, we are using red path. if we are blue, we are using that path.
            if (myName!=string.Empty && myPieces[0]==null)
            {
                for (int i=0;i<=3;i++)
                {
                    if (myName == "Red")
                    {
                        myPieces[i] = myPM.redPieces[i].gameObject;
                        // Pieces are matched by GameObject name, not by array position. Each
                        // colour's four pieces must be named Piece_1 to Piece_4, or a piece_N
                        // field stays null and the cleared-piece check below throws.
                        switch (myPieces[i].name)
                        {
                            case "Piece_1":
                                piece_1 = myPieces[i].GetComponent<piece_Script>();
                                // The owner of this view takes over each piece's photon view, so
                                // the piece belongs to this player on every client.
                                piece_1.photonView.TransferOwnership(photonView.ownerId);
                                piece_1.myOwner = this;
                                break;
                            case "Piece_2":
                                piece_2 = myPieces[i].GetComponent<piece_Script>();
                                piece_2.photonView.TransferOwnership(photonView.ownerId);
                                piece_2.myOwner = this;
                                break;
                            case "Piece_3":
                                piece_3 = myPieces[i].GetComponent<piece_Script>();
                                piece_3.photonView.TransferOwnership(photonView.ownerId);
                                piece_3.myOwner = this;
                                break;
                            case "Piece_4":
                                piece_4 = myPieces[i].GetComponent<piece_Script>();
                                piece_4.photonView.TransferOwnership(photonView.ownerId);
                                piece_4.myOwner = this;
                                break;
                        }
                    }
                    else if (myName == "Blue")
                    {
                        myPieces[i] = myPM.bluePieces[i].gameObject;
                        switch (myPieces[i].name)
                        {
                            case "Piece_1":
                                piece_1 = myPieces[i].GetComponent<piece_Script>();
                                piece_1.photonView.TransferOwnership(photonView.ownerId);
                                piece_1.myOwner = this;
                                break;
                            case "Piece_2":
                                piece_2 = myPieces[i].GetComponent<piece_Script>();
                                piece_2.photonView.TransferOwnership(photonView.ownerId);
                                piece_2.myOwner = this;
                                break;
                            case "Piece_3":
                                piece_3 = myPieces[i].GetComponent<piece_Script>();
                                piece_3.photonView.TransferOwnership(photonView.ownerId);
                                piece_3.myOwner = this;
                                break;
                            case "Piece_4":
                                piece_4 = myPieces[i].GetComponent<piece_Script>();
                                piece_4.photonView.TransferOwnership(photonView.ownerId);
                                piece_4.myOwner = this;
                                break;
                        }
                    }
                    else if (myName == "Green")
                    {
                        myPieces[i] = myPM.greenPieces[i].gameObject;
                        switch (myPieces[i].name)
                        {
                            case "Piece_1":
                                piece_1 = myPieces[i].GetComponent<piece_Script>();
                                piece_1.photonView.TransferOwnership(photonView.ownerId);
                                piece_1.myOwner = this;
                                break;
                            case "Piece_2":
                                piece_2 = myPieces[i].GetComponent<piece_Script>();
                                piece_2.photonView.TransferOwnership(photonView.ownerId);
                                piece_2.myOwner = this;
                                break;
                            case "Piece_3":
                                piece_3 = myPieces[i].GetComponent<piece_Script>();
                                piece_3.photonView.TransferOwnership(photonView.ownerId);
                                piece_3.myOwner = this;
                                break;
                            case "Piece_4":
                                piece_4 = myPieces[i].GetComponent<piece_Script>();
                                piece_4.photonView.TransferOwnership(photonView.ownerId);
                                piece_4.myOwner = this;
                                break;
                        }
                    }
                    else if (myName == "Yellow")
                    {
                        myPieces[i] = myPM.yellowPieces[i].gameObject;
                        switch (myPieces[i].name)
                        {
                            case "Piece_1":
                                piece_1 = myPieces[i].GetComponent<piece_Script>();
                                piece_1.photonView.TransferOwnership(photonView.ownerId);
                                piece_1.myOwner = this;
                                break;
                            case "Piece_2":
                                piece_2 = myPieces[i].GetComponent<piece_Script>();
                                piece_2.photonView.TransferOwnership(photonView.ownerId);
                                piece_2.myOwner = this;
                                break;
                            case "Piece_3":
                                piece_3 = myPieces[i].GetComponent<piece_Script>();
                                piece_3.photonView.TransferOwnership(photonView.ownerId);
                                piece_3.myOwner = this;
                                break;
                            case "Piece_4":
                                piece_4 = myPieces[i].GetComponent<piece_Script>();
                                piece_4.photonView.TransferOwnership(photonView.ownerId);
                                piece_4.myOwner = this;
                                break;
                        }
                    }
                    myTM.TakeMeOnTopOfOthers(myPieces[0].transform.parent);
                }
                // Copies the 57 squares, indices 0 to 56, of this colour's path. Piece indices
                // count along this array.
                for (int i=0;i<57;i++)
                {
                    if (myName == "Red")
                    {
                        myPath[i] = myPM.redPath[i];
                    }
                    else if (myName == "Blue")
                    {
                        myPath[i] = myPM.bluePath[i];
                    }
                    else if (myName == "Green")
                    {
                        myPath[i] = myPM.greenPath[i];
                    }
                    else if (myName == "Yellow")
                    {
                        myPath[i] = myPM.yellowPath[i];
                    }
                }
            }
            //this part is checking my pieces' status if they are finished their turns. 4 pieces means player won.
            if (myName!=string.Empty)
            {
                int piecesAreCleared = 0;
                if (piece_1.myStatus==piece_Script.typeOfStatus.cleared)
                {
                    piecesAreCleared++;
                }
                if (piece_2.myStatus == piece_Script.typeOfStatus.cleared)
                {
                    piecesAreCleared++;
                }
                if (piece_3.myStatus == piece_Script.typeOfStatus.cleared)
                {
                    piecesAreCleared++;
                }
                if (piece_4.myStatus == piece_Script.typeOfStatus.cleared)
                {
                    piecesAreCleared++;
                }
                // Status 7 is sticky. The turn branches below all require a value other than 7,
                // and nothing in this class resets it.
                if (piecesAreCleared==4)
                {
                    Debug.Log(myName+"won !");
                    syncCurrentStatus = 7;
                }
            }
            if (myTM.currentTurn == ns.syncColor && syncCurrentStatus!=7)//func flow -> start of the turn -> turn is on mine
            {
                if (!hasRolledDice)
                {
                    if (!ns.rollingDice)//func flow -> turn is on mine but not started yet
                    {
                        myTM.GiveAnnouncement("Waiting for " + myName + " to roll dice.");
                        syncCurrentStatus = 2;
                        myTM.AllowRollDice(true);//roll button is available for this player
                    }
                    else if (ns.rollingDice)//func flow -> player is rolling dice
                    {
                        myTM.GiveAnnouncement(myName + " is rolling the dice.");
                        myTM.GiveDiceOutput(ns.diceOutput.ToString());//so this is where we set our player dice output
                        syncCurrentStatus = 3;
                        myTM.AllowRollDice(false);
                    }
                    // Layer 2 keeps the pieces out of raycasts until CalculatePieceStatus puts the
                    // movable ones on layer 0.
                    if (myPieces[0]!=null)//func flow -> turn is on mine but not started yet -> so I can not click my pieces now. Layer2 is ignored raycast layer
                    {
                        foreach (GameObject items in myPieces)
                        {
                            items.gameObject.layer = 2;
                        }
                    }
                }
                else if (hasRolledDice && !hasMovedPieces)//func flow -> player has rolled dice, but not moved pieces
                {
                    // calculatedPieceStatus makes the coroutine start once per roll, even though
                    // this branch runs every frame.
                    if (!calculatedPieceStatus)
                    {
                        calculatedPieceStatus = true;
                        StartCoroutine(CalculatePieceStatus());//check which pieces are movable
                    }
                    syncCurrentStatus = 4;
                    myTM.AllowRollDice(false);
                    myTM.GiveAnnouncement(myName+" is moving pieces.");
                    // options still holds the previous roll's value until the coroutine finishes,
                    // so finishedWithPieceStatus has to be checked first. With no legal move the
                    // turn ends without waiting for a click.
                    if (finishedWithPieceStatus && options==optionType.noOptions)//check if we cannot move our pieces. so if it is we shouldn't wait.
                    {
                        hasMovedPieces = true;
                    }
                }
                else if (hasRolledDice && hasMovedPieces && ns.syncDiceOutput != 6 && !hasCuttedSomeOne)//func flow -> end of the turn
                {
                    syncCurrentStatus = 5;
                    myTM.GiveAnnouncement(myName+" is done.");
                    foreach (GameObject items in myPieces)
                    {
                        items.transform.localScale = new Vector3(1f, 1f, 1f);
                        Debug.Log("size1");
                        items.gameObject.layer = 2;
                    }
                    // endedTurn stops CallEndTurn being queued again on every frame until
                    // MinorReset clears it.
                    if (!endedTurn)//end turn cycle after 1 seconds.
                    {
                        myTM.CallEndTurn(1f);
                        endedTurn = true;
                    }
                }
                else if (hasRolledDice && hasMovedPieces)
                {
                    if (ns.syncDiceOutput == 6 || hasCuttedSomeOne)//func flow -> repeat the turn because player has rolled 6 or cutted someone
                    {
                        syncCurrentStatus = 6;
                        Debug.Log("sizeofplayer1");
                        myTM.GiveAnnouncement("\nWaiting for " + myName + " to roll dice.");
                        foreach (GameObject items in myPieces)
                        {
                            items.transform.localScale = new Vector3(1f, 1f, 1f);
                            items.gameObject.layer = 2;
                        }
                        if (!endedTurn)//end turn cycle after 1 seconds.
                        {
                            myTM.CallRepeatTurn(1);
                            endedTurn = true;
                        }
                    }
                        
                }
                
            }
            else if (myTM.currentTurn != ns.syncColor && syncCurrentStatus!=7)//this is statement is just for other players.
            {
                // Runs on every frame of another player's turn. It keeps this client's roll button
                // off while that player's status shows as waiting.
                syncCurrentStatus = 1;
                myTM.AllowRollDice(false);//disable roll button for only my player when other players turns are in progress.
            }
            // Runs after the turn logic, so the per-turn flags are cleared once, on the first
            // frame after the turn passes to another colour. tempLastTurn starts at 0, so the
            // first non-zero turn also triggers a reset.
            if (tempLastTurn != myTM.currentTurn)//this are for making turn async
            {
                MinorReset();
                tempLastTurn = myTM.currentTurn;
            }
        }
        //sync section
        if (syncCurrentStatus == 1)
        {
            currentStatus = typeOfTurns.waitingForTurn;
        }
        else if (syncCurrentStatus == 2)
        {
            currentStatus = typeOfTurns.turn;
        }
        else if (syncCurrentStatus == 3)
        {
            currentStatus = typeOfTurns.rollindDice;
        }
        else if (syncCurrentStatus == 4)
        {
            currentStatus = typeOfTurns.movingPiece;
        }
        else if (syncCurrentStatus == 5)
        {
            currentStatus = typeOfTurns.endTurn;
        }
        else if (syncCurrentStatus == 6)
        {
            currentStatus = typeOfTurns.repeatTurn;
        }
        else if (syncCurrentStatus == 7)
        {
            currentStatus = typeOfTurns.won;
        }
        if (!photonView.isMine)//this is for other phases
        {
            // These branches run every frame while a status holds. RollDice runs on each of those
            // frames while the status is 3 or 6.
            if (currentStatus == typeOfTurns.turn)
            {
                otherTM.GiveAnnouncement("\nWaiting for " + myName + " to roll dice.");
                // A remote player's new turn clears endedTurn, so that its next end or repeat
                // status queues CallEndTurn or CallRepeatTurn exactly once.
                endedTurn = false;//for other players. New turn round. new round, new flags<--------
            }
            else if (currentStatus == typeOfTurns.rollindDice)
            {
                otherTM.GiveAnnouncement(myName + " is rolling the dice.");
                Diceonline.instance.RollDice();
            }
            else if (currentStatus == typeOfTurns.movingPiece)
            {
                otherTM.GiveAnnouncement(myName + " is moving pieces.");
                otherTM.GiveDiceOutput(ns.syncDiceOutput.ToString());
                Diceonline.instance.StopDice(ns.syncDiceOutput);
            }
            else if (currentStatus == typeOfTurns.endTurn)
            {
                otherTM.GiveAnnouncement(myName + " is done.");
                if (!endedTurn)
                {
                    otherTM.CallEndTurn(1);
                    endedTurn = true;
                }
            }
            else if (currentStatus == typeOfTurns.repeatTurn)
            {
                Debug.Log("Other player successfuly tried repeating its turn here");
                otherTM.GiveAnnouncement("\nWaiting for " + myName + " to roll dice.");
                Diceonline.instance.RollDice();
                if (!endedTurn)
                {
                    otherTM.CallRepeatTurn(1);
                    endedTurn = true;
                }
            }
            // Remote copies work out the colour name once the game has started, so their
            // announcements show the right player.
            if (otherTM.gameStarted && !unLocalCalledOnce)//other players should communicate with their offline turn managers as well in scripting stage.
            {
                if (ns.syncColor == 1) { myName = "Red"; }
                else if (ns.syncColor == 2) { myName = "Blue"; }
                else if (ns.syncColor == 3) { myName = "Green"; }
                else if (ns.syncColor == 4) { myName = "Yellow"; }
                if (myName!=string.Empty)
                {
                    unLocalCalledOnce = true;
                }
            }
        }
    }
    IEnumerator StartRPCAfter(float f)//this is where we call RPC to start game on all players after 1 second.
    {
        yield return new WaitForSeconds(f);
        // AllViaServer sends the RPC through the server, so every client gets it in the same
        // order, sender included. calledOnce keeps it to a single send.
        photonView.RPC("StartGameOnAllPlayers", PhotonTargets.AllViaServer);
    }
    //our main start rpc call:
    [PunRPC]
    public void StartGameOnAllPlayers()
    {
        Debug.Log("Starting game now!");
        // Runs on every client's copy of this view. Remote copies never set myTM, hence the null
        // check.
        if(myTM!=null)
        {
            myTM.gameStarted = true;
        }
    }
    IEnumerator CalculatePieceStatus()//this where we calculate and used to calculate piece status when this player starts its turn
    {
        // The one-second wait comes before any reads, so pieces are judged on where they stand
        // once they have settled.
        yield return new WaitForSeconds(1f);//we are giving 1 second time for pieces get 3d effect and let their transforms setted.
        // lastMovable ends up holding the last movable piece in order 1 to 4. It is only the sole
        // choice when options is singleOption.
        lastMovable = null;
        lastDiceOutput = ns.syncDiceOutput;
        int opt = 0;//possible options that player has
        if (piece_1.myStatus == piece_Script.typeOfStatus.opened)//piece 1 was opened ?
        {
            // An opened piece may move only if it lands on or before index 56, the last of the 57
            // path squares: at 52 a roll of 4 reaches 56 and is allowed, but a roll of 5 would
            // reach 57 and is refused.
            if (piece_1.myWorldPos > 56 - lastDiceOutput)//situations that can not be move
            {
            }
            else//moved then. :) 
            {
                opt++;
                piece_1.gameObject.layer = 0;
                lastMovable = piece_1;
            }
        }
        else if (piece_1.myStatus == piece_Script.typeOfStatus.atStartingPos && lastDiceOutput == 6)//piece 1 is in starting position
        {
            opt++;
            lastMovable = piece_1;
            piece_1.gameObject.layer = 0;
        }

        if (piece_2.myStatus == piece_Script.typeOfStatus.opened)//piece 2 was opened ?
        {
            if (piece_2.myWorldPos > 56 - lastDiceOutput)
            {
            }
            else
            {
                opt++;
                piece_2.gameObject.layer = 0;
                lastMovable = piece_2;
            }
        }
        else if (piece_2.myStatus == piece_Script.typeOfStatus.atStartingPos && lastDiceOutput == 6)//piece 2 is in starting position
        {
            opt++;
            lastMovable = piece_2;
            piece_2.gameObject.layer = 0;
        }


        if (piece_3.myStatus == piece_Script.typeOfStatus.opened)//piece 3 was opened ?
        {
            if (piece_3.myWorldPos > 56 - lastDiceOutput)
            {
            }
            else
            {
                opt++;
                lastMovable = piece_3;
                piece_3.gameObject.layer = 0;
            }
        }
        else if (piece_3.myStatus == piece_Script.typeOfStatus.atStartingPos && lastDiceOutput == 6)//piece 3 is in starting position
        {
            opt++;
            lastMovable = piece_3;
            piece_3.gameObject.layer = 0;
        }
        if (piece_4.myStatus == piece_Script.typeOfStatus.opened)//piece 4 was opened ?
        {
            if (piece_4.myWorldPos > 56 - lastDiceOutput)
            {
            }
            else
            {
                opt++;
                lastMovable = piece_4;
                piece_4.gameObject.layer = 0;
            }
        }
        else if (piece_4.myStatus == piece_Script.typeOfStatus.atStartingPos && lastDiceOutput == 6)//piece 4 is in starting position
        {
            opt++;
            lastMovable = piece_4;
            piece_4.gameObject.layer = 0;
        }

        //so we can set options by checking possible count
        if (opt == 0)
        {
            options = optionType.noOptions;
        }
        else if (opt == 1)
        {
            options = optionType.singleOption;
        }
        else if (opt >= 2)
        {
            options = optionType.multipleOption;
        }
        //and flag
        finishedWithPieceStatus = true;
    }
    public void MovePiece(string name)//this function is trigerring when we move our pieces
    {
        if (options == optionType.noOptions)
        {
            Debug.Log("Can not move pieces since player has no pieces to move.!");
        }
        else if (options == optionType.multipleOption || options == optionType.singleOption)
        {
            // All four pieces go to the raycast-ignore layer first, so no second piece can be
            // clicked while one is moving.
            piece_1.gameObject.layer = 2;//disabling layer where we can click  while another pieces are moving
            piece_2.gameObject.layer = 2;
            piece_3.gameObject.layer = 2;
            piece_4.gameObject.layer = 2;
            switch (name)
            {
                case ("Piece_1"):
                    // Entering from the start sets index 0 and moves straight to the first path
                    // square, with no midpoints.
                    if (piece_1.myStatus == piece_Script.typeOfStatus.atStartingPos)//if at starting position
                    {
                        piece_1.myWorldPos = 0;
                        piece_1.targetPosition = myPath[0].position;
                        piece_1.canCutOthers = false;
                        piece_1.moveNow = true;//trigger
                        piece_1.gameObject.layer = 2;
                    }
                    else if (piece_1.myStatus == piece_Script.typeOfStatus.opened)//if on board, we need to find midpoints to make moving pieces look good.
                    {
                        piece_1.gameObject.layer = 2;
                        List<Transform> pointList = new List<Transform>(ns.syncDiceOutput);//start to find points and add on the list
                        // Collects every square the piece passes, target included: from index 10
                        // with a roll of 3 the list holds 11, 12 and 13. The indices stay in range
                        // only because CalculatePieceStatus made movable pieces alone clickable.
                        for (int i = 0; i < ns.syncDiceOutput; i++)
                        {
                            pointList.Add(myPath[piece_1.myWorldPos + 1 + i]);
                        }
                        piece_1.InitializeMidPoints(pointList);//find Midpoints and actually initialize midpoints
                        // myWorldPos is an sbyte; path indices top out at 56, so the sum fits its
                        // range.
                        piece_1.myWorldPos += (sbyte)ns.syncDiceOutput; //then jump to the target
                        piece_1.targetPosition = myPath[piece_1.myWorldPos].position;
                        // Landing on a safe square turns capturing off for this move; any other
                        // square turns it on.
                        if (myPath[piece_1.myWorldPos].GetComponent<world_Pos>().isItSafe)
                        {
                            piece_1.canCutOthers = false;
                        }
                        else { piece_1.canCutOthers = true; }
                        piece_1.moveNow = true;//trigger
                    }

                    break;
                case ("Piece_2"):
                    if (piece_2.myStatus == piece_Script.typeOfStatus.atStartingPos)//if at starting position
                    {
                        piece_2.myWorldPos = 0;
                        piece_2.targetPosition = myPath[0].position;
                        piece_2.moveNow = true;
                        piece_2.gameObject.layer = 2;
                    }
                    else if (piece_2.myStatus == piece_Script.typeOfStatus.opened)//if on board, we need to find midpoints to make moving pieces look good.
                    {
                        piece_2.gameObject.layer = 2;
                        List<Transform> pointList = new List<Transform>(ns.syncDiceOutput);//start to find points and add on the list
                        for (int i = 0; i < ns.syncDiceOutput; i++)
                        {
                            pointList.Add(myPath[piece_2.myWorldPos + 1 + i]);
                        }
                        piece_2.InitializeMidPoints(pointList);//find Midpoints and actually initialize midpoints
                        piece_2.myWorldPos += (sbyte)ns.syncDiceOutput; //then jump to the target
                        piece_2.targetPosition = myPath[piece_2.myWorldPos].position;
                        if (myPath[piece_2.myWorldPos].GetComponent<world_Pos>().isItSafe)
                        {
                            piece_2.canCutOthers = false;
                        }
                        else { piece_2.canCutOthers = true; }
                        piece_2.moveNow = true;//trigger
                    }
                    break;

                case ("Piece_3"):
                    if (piece_3.myStatus == piece_Script.typeOfStatus.atStartingPos)//if at starting position
                    {
                        piece_3.myWorldPos = 0;
                        piece_3.targetPosition = myPath[0].position;
                        piece_3.moveNow = true;
                        piece_3.gameObject.layer = 2;
                    }
                    else if (piece_3.myStatus == piece_Script.typeOfStatus.opened)//if on board, we need to find midpoints to make moving pieces look good.
                    {
                        piece_3.gameObject.layer = 2;
                        List<Transform> pointList = new List<Transform>(ns.syncDiceOutput);//start to find points and add on the list
                        for (int i = 0; i < ns.syncDiceOutput; i++)
                        {
                            pointList.Add(myPath[piece_3.myWorldPos + 1 + i]);
                        }
                        piece_3.InitializeMidPoints(pointList);//find Midpoints and actually initialize midpoints
                        piece_3.myWorldPos += (sbyte)ns.syncDiceOutput; //then jump to the target
                        piece_3.targetPosition = myPath[piece_3.myWorldPos].position;
                        if (myPath[piece_3.myWorldPos].GetComponent<world_Pos>().isItSafe)
                        {
                            piece_3.canCutOthers = false;
                        }
                        else { piece_3.canCutOthers = true; }
                        piece_3.moveNow = true;//trigger
                    }
                    break;
                case ("Piece_4"):
                    if (piece_4.myStatus == piece_Script.typeOfStatus.atStartingPos)//if at starting position
                    {
                        piece_4.gameObject.layer = 2;
                        piece_4.myWorldPos = 0;
                        piece_4.targetPosition = myPath[0].position;
                        piece_4.moveNow = true;
                    }
                    else if (piece_4.myStatus == piece_Script.typeOfStatus.opened)//if on board, we need to find midpoints to make moving pieces look good.
                    {
                        piece_4.gameObject.layer = 2;
                        List<Transform> pointList = new List<Transform>(ns.syncDiceOutput);//start to find points and add on the list
                        for (int i = 0; i < ns.syncDiceOutput; i++)
                        {
                            pointList.Add(myPath[piece_4.myWorldPos + 1 + i]);
                        }
                        piece_4.InitializeMidPoints(pointList);//find Midpoints and actually initialize midpoints
                        piece_4.myWorldPos += (sbyte)ns.syncDiceOutput; //then jump to the target
                        piece_4.targetPosition = myPath[piece_4.myWorldPos].position;
                        if (myPath[piece_4.myWorldPos].GetComponent<world_Pos>().isItSafe)
                        {
                            piece_4.canCutOthers = false;
                        }
                        else { piece_4.canCutOthers = true; }
                        piece_4.moveNow = true;
                    }
                    break;
                // An unrecognised name logs an error, and the pieces stay on layer 2 for the rest
                // of this turn.
                default:
                    Debug.LogError("There is something wrong with piece's name, so can't make turn for this piece.");
                    break;
            }
        }
    }

    public void CutPiece(string name)// when we got any piece cutted we should reset it. I made this function because we are triggering reset function of piece_1 from another piece
    {                                // I want to trigger reset here because of part of bugs which is triggering, 'hit by other piece' trigger twice and pulling pieces to
        switch (name)                //starting position twice to.
        {
            // sample : Piece_3 is standed upon Piece_1, which sync user is play? turn is on us, so my pieces:
            //
            //          Piece_3 pulled to staring position. ( below code trigger 'reset position' function in piece_3 when Piece_1 cutted it) 
            //      +   Piece_1 pulled to starting position too.                   
            //
            case "Piece_1":
                piece_1.ResetPosition();
                break;
            case "Piece_2":
                piece_2.ResetPosition();
                break;
            case "Piece_3":
                piece_3.ResetPosition();
                break;
            case "Piece_4":
                piece_4.ResetPosition();
                break;
            // An unknown name resets no piece.
            default:
                Debug.LogError("There is something wrong with piece's name, so can't make turn for this piece.");
                break;
        }
    }

    //Here I made another type of Turn system without Turn Manager. which means I am using host's turn manager to make siplify complicated turn mechanic.
    //another benefit, we can manage turns of other players self, whenever master client is online or offline.
    public enum typeOfTurns //current status of the game step by step.
    {
        //0 - game not started so;
        waitingForTurn,      //1 - waiting for players turn
        turn,                //2 - this player turn
        rollindDice,         //3 - rolling dice
        movingPiece,         //4 - moving pieces time
        endTurn,             //5 - I am done
        repeatTurn,          //6 - repeat the turn
        won,                 //7 - i am won
    }
    public enum optionType//how many pieces player can move
    {
        noOptions,           //zero
        singleOption,        //can move just one piece
        multipleOption,      //more than one
    }
    /// <summary>
    /// Clears only the flags for a single turn. Piece assignments, myName and a won status are left
    /// as they are.
    /// </summary>
    public void MinorReset()//this is where we are triggering resets to make game async for another player
    {
        hasRolledDice = false;
        hasMovedPieces = false;
        calculatedPieceStatus = false;
        finishedWithPieceStatus = false;
        hasCuttedSomeOne = false;
        endedTurn = false;
        movedSingle = false;
    }
}
