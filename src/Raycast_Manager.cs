using UnityEngine;

public class Raycast_Manager : MonoBehaviour
{
	public Ray mouseToScreen;
	void Update()
	{
		
		if (Camera.main != null)
		{
			mouseToScreen = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hitInfo;
			if (Physics.Raycast(mouseToScreen, out hitInfo))
			{
				if (hitInfo.collider.tag == "Goti")
				{
					Debug.Log("inside goti");
					//element exists here only 
					Goti_Status gs = hitInfo.collider.GetComponent<Goti_Status>();
	
					//double checking if actionphase is ofr this exact player only, as we are searching for the tag of goti which is 
					//consistent on all clients even thouogh they are enabled/disabled upoin turns
					if (gs.actionPhase)
					{
						if (Input.GetMouseButtonDown(0))
						{
							gs.PerformMovement();
							// The manager turns itself off after one move so a second click can't
							// move again.
							gameObject.SetActive(false);
						}
					}

				}
			}
		}
	}
}
