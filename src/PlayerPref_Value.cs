/*
 * Shows one saved PlayerPrefs value in the attached UI Text, read as a float, int or string
 * according to dataType and refreshed every frame so changes appear at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerPref_Value : MonoBehaviour
{
	public string playerPrefName;
	Text thisT;
	public enum typeOfData
	{
		String,
		Int,
		Float
	}
	public typeOfData dataType;

	void Start()
	{
		thisT = GetComponent<Text>();
	}
	void Update()
	{
		switch (dataType)
		{
		case typeOfData.Float:
			thisT.text = PlayerPrefs.GetFloat(playerPrefName).ToString();
			break;
		case typeOfData.Int:
			thisT.text = PlayerPrefs.GetInt(playerPrefName).ToString();
			break;
		case typeOfData.String:
			thisT.text = PlayerPrefs.GetString(playerPrefName).ToString();
			break;

		}
	}
}
