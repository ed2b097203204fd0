using UnityEngine;
using UnityEngine.Advertisements;

public class Unity_Ads_Manager : MonoBehaviour
{
    public string gameIDAndroid;
    public string gameIDiOS;
    void Start()
    {
        // Initialisation runs once per app session; later instances skip it.
        if (Advertisement.isInitialized == false)
        {
            string gameId = "YOUR_GAME_ID";

#if UNITY_IOS
            gameId = gameIDiOS;
#else
            gameId = gameIDAndroid;
#endif
            Advertisement.Initialize(gameId);

        }
    }

    public void RewardedAd()
    {
        Debug.Log(string.Format("Platform is {0}supported\nUnity Ads {1}initialized",
          (Advertisement.isSupported ? string.Empty : "not "),
          (Advertisement.isInitialized ? string.Empty : "not ")));

        // Falls back to a message when the rewardedVideo placement is not ready.
        // In_App_Purchase_Manager has to be on this same GameObject.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);

        }
        else
        {
            GetComponent<FENLANO.In_App_Purchase_Manager>().GiveMessage("The ad is not ready yet! Try later.");

        }

    }
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Only a finished view pays out; a skipped or failed ad pays nothing.
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                GetComponent<FENLANO.In_App_Purchase_Manager>().GiveMessage("You just won 100 coins by watching ad!");
                // A missing key reads as 0; a balance of 250 becomes 350.
                int m = PlayerPrefs.GetInt("PL_Money");

                m += 100;

                PlayerPrefs.SetInt("PL_Money", m);
                break;
            case ShowResult.Skipped:
                GetComponent<FENLANO.In_App_Purchase_Manager>().GiveMessage("The ad was skipped before reaching the end.");
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                GetComponent<FENLANO.In_App_Purchase_Manager>().GiveMessage("The ad failed to be shown.Try Again!");
                Debug.LogError("The ad failed to be shown.");
                break;
        }

    }
}
