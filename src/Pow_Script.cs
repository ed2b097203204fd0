using UnityEngine;

//a script which has Pow text destroyed after a ceratin amount of time
public class Pow_Script : MonoBehaviour
{
	public float destroyTime;
	public Camera targetCam;
	void Start()
	{
		// Removed after destroyTime seconds, facing the camera until then.
		Destroy(gameObject, destroyTime);
	}
	void Update()
	{
		transform.LookAt(targetCam.transform);
	}
}
