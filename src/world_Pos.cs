/*
 * Path square data: landing on a safe square stops a moved piece from cutting others.
 */
using UnityEngine;

public class world_Pos : MonoBehaviour
{
    [Tooltip("Will range from -128 to 127")]
    public sbyte worldPos;
    public bool isItSafe;
}
