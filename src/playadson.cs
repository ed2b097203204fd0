using UnityEngine;


public class playadson : MonoBehaviour {

	//Use this if you want ads on the onclick.
	public void playonads()
	{
		AdMob_Manager.Instance.ShowImageAd();
	}
	/// <summary>
	/// Each call adds 100 coins to PL_Money.
	/// </summary>
	public void playreward()
	{
		int i = PlayerPrefs.GetInt("PL_Money");
		i = i + 100;
		PlayerPrefs.SetInt("PL_Money", i);
		Debug.Log(i);     
	}
}
