using UnityEngine;

/// <summary>
/// Sits on the clickable child "Goti" of every piece, so the piece keeps its colour tag while the
/// raycast manager looks for the tag "Goti".
/// </summary>
public class Goti_Status : MonoBehaviour
{
    piece_Script myPiece;

    //only the phone that owns the piece may move it, while moving pieces, and only if it is on layer 0 (movable)
    public bool actionPhase
    {
        get
        {
            return myPiece.myOwner != null && myPiece.myOwner.currentStatus == Turn_Synchronization.typeOfTurns.movingPiece && myPiece.gameObject.layer == 0;
        }
    }

    void Awake()
    {
        myPiece = transform.parent.GetComponent<piece_Script>();
    }

    public void PerformMovement()
    {
        myPiece.myOwner.MovePiece(myPiece.name);
    }
}
