/*
 * Handles Facebook login and profile data. Awake starts the SDK and hides the logged-in panel, and
 * Update logs in automatically when a saved flag shows an earlier login. A successful login sets
 * that flag, swaps the two panels and requests the profile picture and first name. Their callbacks
 * fill the UI and store the name in PlayerPrefs. The remaining public methods share, invite,
 * challenge app users or open a page.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using Facebook.MiniJSON;
using System.Collections.Generic;

public class myFBHolder : MonoBehaviour 
{
	public GameObject  UIFBLoggedIn;
	public GameObject UIFBNotLoggedIn;
	public string userName="none";
	public Text UIFBName;
	public Image profilePic;
	public Dictionary<string,string> profile;
	public string FBUrl;
	public bool autoMaticLOGIN;
	/// <summary>
	/// Makes sure the automatic login is tried only once, even though Update checks every frame.
	/// </summary>
	bool triedLogging;
	public bool loggedIn=false;
	public Texture imageData;
	void Awake()
	{
		FB.Init(SetInit,OnHideUnity);
		UIFBLoggedIn.SetActive(false);
		autoMaticLOGIN=true;
	}
	void Update()
	{
		if( autoMaticLOGIN )
		{
			if( PlayerPrefs.GetInt("FB_Logged") == 1 )
			{
				if(!triedLogging)
				{
					// Login waits for FB.IsInitialized because initialisation finishes later,
					// through SetInit.
					if(FB.IsInitialized)
					{
						FBLogin();
						triedLogging=true;
					}
				}
			}
		}
	}
	void SetInit()
	{
		Debug.Log("FB init done");
		if(FB.IsLoggedIn)
		{
			Debug.Log("FB logged in on awake");
		}
		else
		{
			Debug.Log("FB not logged in on awake");
		}
	}
	/// <summary>
	/// Freezes game time while the SDK hides the game and restores normal speed when the game is
	/// shown again.
	/// </summary>
	void OnHideUnity(bool isGameShown)
	{
		if (!isGameShown){
			Time.timeScale = 0;
		} else {
			Time.timeScale = 1;
		}
	}
	public void FBLogin()
	{
		List<string> permissions=new List<string>();
		permissions.Add("email");
		FB.LogInWithReadPermissions(permissions,AuthCallback);
	}
	
	void AuthCallback(ILoginResult result)
	{
		// Success is judged by FB.IsLoggedIn, not by the result object. Saving 1 under FB_Logged
		// is what lets Update log in automatically later.
		if(FB.IsLoggedIn)
		{
			Debug.Log("Login Completed");
			PlayerPrefs.SetInt("FB_Logged",1);
			DealWithFBMenus(true);
			loggedIn=true;
		}
		else
		{
			Debug.Log("Login Failed");
			DealWithFBMenus(false);
		}
	}
	void DealWithFBMenus(bool isLoggedIn)
	{
		if (isLoggedIn)
		{
			UIFBLoggedIn.SetActive(true);
			UIFBNotLoggedIn.SetActive(false);
			FB.API("me/picture?type=square&height=128&width=128",HttpMethod.GET,DealWithProfilePic);
			FB.API("/me?fields=id,first_name",HttpMethod.GET,DealWithUserName);
		}
		else
		{
			UIFBLoggedIn.SetActive(false);
			UIFBNotLoggedIn.SetActive(true);
		}
	}
	/// <summary>
	/// Builds a Graph path for a user's picture. For example, ("me", 128, 128) gives
	/// "/me/picture?g&amp;width=128&amp;height=128". With no width, height or type the query stays
	/// empty and only "/me/picture" is returned.
	/// </summary>
	public static string GetPictureURL(string facebookID, int? width = null, int? height = null, string type = null)
	{
		string url =  string.Format("/{0}/picture", facebookID);
		string query =  width != null ? "&width=" + width.ToString() : string.Empty;
		query +=  height != null ? "&height=" + height.ToString() : string.Empty;
		query +=  type != null ? "&type=" + type : string.Empty;
		query = (query == string.Empty) ? string.Empty : "?g" + query;
		url += query;
		return url;
	}
	/// <summary>
	/// Copies only first_name into the returned dictionary, which is empty when the response has no
	/// such key.
	/// </summary>
	public static Dictionary<string,string> DeserializeJSONProfile( string response)
	{	
		var dict = Json.Deserialize(response) as Dictionary<string, object>;
		object nameH;
		var profile=new Dictionary<string,string>();
		if( dict.TryGetValue("first_name",out nameH))
		{
			profile["first_name"]=(string)nameH;
		}
		return profile;
	}
	void DealWithProfilePic(IGraphResult result)
	{
		// On error the picture is requested again at 128 by 128 through GetPictureURL, with this
		// same callback, so each failure starts another attempt.
		if(result.Error!=null)
		{
			Debug.Log("Problem Getting Profile Pic");
			FB.API(GetPictureURL("me", 128, 128), HttpMethod.GET, DealWithProfilePic);
			return;
		}
		// The sprite takes a fixed 128 by 128 region from the texture's origin, with its pivot at
		// the bottom-left corner.
		profilePic.sprite=Sprite.Create(result.Texture,new Rect(0, 0, 128, 128),Vector2.zero);
		Debug.Log("FB pic had dimensions : " +  result.Texture.width+ "," + result.Texture.height);
		imageData = result.Texture;
		profilePic.color=Color.white;
	}
	void DealWithUserName(IGraphResult result)
	{
		if( result.Error !=null)
		{
			Debug.Log("Problem Getting Profile Pic");
			// On error the same name request is sent again with this callback.
			FB.API("/me?fields=id,first_name",HttpMethod.GET,DealWithUserName);
			return;
		}
		profile=DeserializeJSONProfile(result.RawResult);
		userName=profile["first_name"];
		UIFBName.text=userName;
		// Stores the first name as the PL_Name preference.
		PlayerPrefs.SetString("PL_Name", userName);
		Debug.Log("Player name setted to " + userName);
	}
	public void Share()
	{
		FB.FeedShare(string.Empty,new System.Uri("https://play.google.com/store/apps/details?id=com.example.MiniMilitia3D&hl=en"),"Mini Militia 3D","Simply Amazing","Check this game out!",new System.Uri("http://cdn.example/images/icon_game.png"),string.Empty,ShareCallBack);
	}
	void ShareCallBack(IShareResult result)
	{
		Debug.Log("Share On FB : " + result);
	}
	public void InviteFriends()
	{
		FB.Mobile.AppInvite(new System.Uri("https://fb.me/YOUR_APP_LINK_ID"),new System.Uri("http://cdn.example/images/icon_game.png"),InviteCallBack);
	}
	void InviteCallBack(IAppInviteResult result)
	{
		Debug.Log("Invite Success: " + result);
	}
	public void Challenge()
	{   
		string message="Come and play agianst me, lets see if you can beat me!";

		List<object> filters=new List<object>();
		// The app_users filter limits the request dialog to friends who already use the app.
		filters.Add("app_users");
		FB.AppRequest(message,null,filters,null,null,null,"Mini Militia 3D",DealWithChallenge);
	}
	void DealWithChallenge(IAppRequestResult result)
	{
		Debug.Log(result.RawResult);
	}
	public void OpenFBPage()
	{
		// Opens the address set in FBUrl.
		Application.OpenURL(FBUrl);
	}
}
