/*
 * Keeps a single Google Cloud Messaging handler that persists across scenes and uses push messages
 * to deliver ads. On start it registers, unless an earlier registration was confirmed; otherwise
 * it checks for pending notifications. A successful registration runs GameStats.InitApplication
 * and sends the registration id with the app id to the game server. Only an "OK" reply marks it
 * registered. Each notification carries a JSON string whose image and link are saved as adImage
 * and adUrl for Ad.Show.
 */
using UnityEngine;
using System.Collections;
using Prime31;
using SimpleJSON;
using System.Collections.Generic;
using System;

public class MyGoogleCloudMessaging : MonoBehaviour {

	private static MyGoogleCloudMessaging instance = null;
	private string regId;

    /// <summary>
    /// The first instance is kept and survives scene loads; any later copy destroys its own
    /// GameObject.
    /// </summary>
    void Awake() {
        if(instance == null) {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
            Destroy(gameObject);
    }

	// Use this for initialization
	void Start () {
		if(PlayerPrefs.GetInt("gcm_registered") != 1) {
			GoogleCloudMessaging.register("YOUR_GCM_SENDER_ID");
		}
		else {
			GoogleCloudMessaging.checkForNotifications();
		}
	}
	
	void OnEnable()
	{
		GoogleCloudMessagingManager.notificationReceivedEvent += notificationReceivedEvent;
		GoogleCloudMessagingManager.registrationSucceededEvent += registrationSucceededEvent;
		GoogleCloudMessagingManager.unregistrationFailedEvent += unregistrationFailedEvent;
		GoogleCloudMessagingManager.registrationFailedEvent += registrationFailedEvent;
		GoogleCloudMessagingManager.unregistrationSucceededEvent += unregistrationSucceededEvent;
	}


	void OnDisable()
	{
		GoogleCloudMessagingManager.notificationReceivedEvent -= notificationReceivedEvent;
		GoogleCloudMessagingManager.registrationSucceededEvent -= registrationSucceededEvent;
		GoogleCloudMessagingManager.unregistrationFailedEvent -= unregistrationFailedEvent;
		GoogleCloudMessagingManager.registrationFailedEvent -= registrationFailedEvent;
		GoogleCloudMessagingManager.unregistrationSucceededEvent -= unregistrationSucceededEvent;
	}

	void notificationReceivedEvent(Dictionary<string, object> dict)
	{
		Utils.logObject(dict);
		// The payload must have a "message" entry, or the lookup throws; the cast gives null if
		// the value is not a string.
		string notification = dict["message"] as string;
		var ad = JSONNode.Parse(notification);
		PlayerPrefs.SetString("adImage", ad["image"]);
		PlayerPrefs.SetString("adUrl", ad["link"]);
	}

	void registrationSucceededEvent(string registrationId)
	{
		GameStats.InitApplication();
		
		// Stored for RegisterGCM, which reads it after the coroutine starts.
		regId = registrationId;
		StartCoroutine(RegisterGCM());
	}

	void unregistrationFailedEvent(string error)
	{
	}


	void registrationFailedEvent(string error)
	{
	}

	void unregistrationSucceededEvent()
	{
	}
	
	System.Collections.IEnumerator RegisterGCM() {
			WWW www = new WWW("http://server.example/rc_app/api/?type=gcm_register&unique_id=" + PlayerPrefs.GetString("AppId") + "&gcm=" + regId);
			yield return www;
			// Any reply other than "OK" after trimming leaves the flag unset, so the next Start
			// registers again.
			if(www.text.Trim() == "OK")
				PlayerPrefs.SetInt("gcm_registered", 1);
	}
}
