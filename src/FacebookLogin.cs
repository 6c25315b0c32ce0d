using UnityEngine;
using System.Collections;
using Prime31;

/// <summary>
/// Social sign-in on the object "Facebook", kept across scenes. Connect signs in with the publish
/// permission, stores the friends list (index 0 friends who play, index 1 the others), then asks
/// the game server for a session.
/// </summary>
public class FacebookLogin : MonoBehaviour
{
	public static bool connected;
	public static bool connecting;

	private static FacebookLogin instance = null;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public void Connect()
	{
		connecting = true;
		GameStats.connectionError = false;
		FacebookAndroid.loginWithPublishPermissions(new string[] { "publish_actions" });
		if (!FacebookAndroid.isSessionValid())
		{
			Failed();
			return;
		}
		PlayerPrefs.SetInt("publish_actions", FacebookAndroid.getSessionPermissions().Contains("publish_actions") ? 1 : 0);
		Facebook.instance.fqlQuery("{\"app_friends\":\"SELECT uid, name FROM user WHERE is_app_user AND uid IN (SELECT uid2 FROM friend WHERE uid1 = me())\",\"other_friends\":\"SELECT uid, name FROM user WHERE NOT is_app_user AND uid IN (SELECT uid2 FROM friend WHERE uid1 = me())\"}", OnFriends);
	}

	void OnFriends(string error, object result)
	{
		if (error != null)
		{
			Failed();
			return;
		}
		PlayerPrefs.SetString("friendsList", (string)result);
		StartCoroutine(Login());
	}

	IEnumerator Login()
	{
		WWW www = new WWW("https://server.example/rc_app/api/?type=login&token=" + FacebookAndroid.getAccessToken() + "&unique_id=" + PlayerPrefs.GetString("AppId"));
		yield return www;
		if (www.error != null || www.text.Trim() == string.Empty || www.text.Trim().StartsWith("error"))
		{
			Failed();
			yield break;
		}
		GameStats.session = www.text.Trim();
		connected = true;
		connecting = false;
		GameStats.readyForScoreboard = true;
	}

	void Failed()
	{
		connecting = false;
		GameStats.connectionError = true;
	}
}
