/*
 * Draws a fixed texture button. Each click toggles object a, and c records whether it is hidden.
 */
using UnityEngine;

public class onoff : MonoBehaviour 
{
	public Texture btnTexture;
	public GameObject a;
	public bool c;
	void OnGUI()
	{
		if(!btnTexture)
		{
			Debug.LogError("Please assign a texture on the inspector");
			return;
		}
		if (GUI.Button(new Rect(150,10,50,50), btnTexture))
		{
			if(c==false)
			{
				a.SetActive(false);
				c = true;
			}
			else
			{
				a.SetActive(true);
				c = false;
			}
		}
	}
	
}
