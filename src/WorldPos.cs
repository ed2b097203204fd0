/*
 * Attaches an integer world position to a GameObject.
 */
using UnityEngine;

public class WorldPos : MonoBehaviour
{
    public int worldPos;
}
