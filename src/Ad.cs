/*
 * Shows a full-screen ad on its own camera. Show takes the image and link addresses from
 * PlayerPrefs, where received push notifications store them, and clears them so each one is shown
 * once. ShowDefault builds both addresses from the app id and the last location fix. Either path
 * turns on the camera, stops location updates and starts SetAd to download the image. Click opens
 * the link or just closes; both hide the camera and send Init to gui.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using System.Collections.Generic;

public class Ad : MonoBehaviour {
	
	public UITexture texture;
	public GameObject adCamera;
	public GameObject gui;
	
	private string adUrl;
	private string adImage;
	/// <summary>
	/// Shared static service that both show paths stop, so it must be assigned before either runs.
	/// </summary>
	public static LocationService locationService;
	/// <summary>
	/// Cleared by ShowDefault and set again on any pause or resume of the application.
	/// </summary>
	public static bool gameAwake = true;
	
	void Show() {
		// set url
		adUrl = PlayerPrefs.GetString("adUrl");
		adImage = PlayerPrefs.GetString("adImage");
		
		PlayerPrefs.SetString("adUrl", string.Empty);
		PlayerPrefs.SetString("adImage", string.Empty);
		
		
		// start camera
		adCamera.SetActive(true);
		StartCoroutine(SetAd());
		
		locationService.Stop();
	}
	
	void ShowDefault() {
		gameAwake = false;
		string parameters = "?id=" + PlayerPrefs.GetString("AppId") + 
								"&lat=" + Ad.locationService.lastData.latitude + 
								"&lon=" + Ad.locationService.lastData.longitude;
		Ad.locationService.Stop();
		
		adUrl = "http://server.example/rc_app/ad_redirect.php" + parameters;
		adImage = "http://server.example/rc_app/ad_image.php" + parameters;
		
		adCamera.SetActive(true);
		StartCoroutine(SetAd());
	}
	
	void OnApplicationPause(bool pauseStatus) {
		
		gameAwake = true;
	}
	
	System.Collections.IEnumerator SetAd() {
		WWW www = new WWW(adImage);
		yield return www;
		if(www.error == null)
		{
			// set texture
			texture.mainTexture = www.texture;
			// Toggling the object off and on re-enables the widget after the texture swap.
			texture.gameObject.SetActive(false);
			texture.gameObject.SetActive(true);
		}
	}
	
	void Click(string btn) {
		switch(btn) {
		case "ButtonGo":
			Application.OpenURL(adUrl);
			adCamera.SetActive(false);
			gui.SendMessage("Init");
			break;
		case "ButtonClose":
			adCamera.SetActive(false);
			gui.SendMessage("Init");
			break;
		}
	}
}
