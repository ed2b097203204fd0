using UnityEngine;
public class Path_Manager : MonoBehaviour
{
	[SerializeField]
	public Transform[] redPath, bluePath, greenPath, yellowPath;
	public Transform[] redPieces, bluePieces, greenPieces, yellowPieces;
	public GameObject[] arenas;
	/// <summary>
	/// i must be a valid index into arenas; exactly one arena stays active.
	/// </summary>
	public void SetArena(int i)
	{
		//first deactivate all arenas
		foreach (GameObject ga in arenas)
		{
			ga.SetActive(false);
		}
		//activate only the one which is supposed to be active
		arenas[i].SetActive(true);
	}
}
