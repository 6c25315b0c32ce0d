/*
 * Fills a side-by-side comparison of the player's stats against one friend. OnEnable resets the
 * friend column and hides the five arrows, and fills the player's column from PlayerPrefs. It then
 * starts three independent downloads: both profile pictures from the Facebook Graph picture
 * endpoint, and the friend's stats from the game server using GameStats.session and
 * GameStats.friends_id. When the stats arrive, each friend label is filled and each arrow marks
 * which side is higher. Close or Escape reactivates GameStats.menuParent and deactivates this
 * object.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using System.Collections.Generic;

public class FriendStats : MonoBehaviour {
	
	public Transform myIcon;
	public Transform friendsIcon;
	public Transform arrowRank;
	public Transform arrowBestScore;
	public Transform arrowLongestFlight;
	public Transform arrowTotalExperience;
	public Transform arrowTotalFlight;
	/// <summary>
	/// Shown in the friend slot until the friend's picture downloads.
	/// </summary>
	public Texture standardIcon;

	// Use this for initialization
	void OnEnable () {
		// OnEnable runs each time the panel opens, so the previous friend's picture and arrows are
		// cleared first.
		UITexture tex = friendsIcon.GetComponent<UITexture>();
		tex.mainTexture = standardIcon;
		friendsIcon.gameObject.SetActive(false);
		friendsIcon.gameObject.SetActive(true);
		
		arrowRank.gameObject.SetActive(false);
		arrowBestScore.gameObject.SetActive(false);
		arrowLongestFlight.gameObject.SetActive(false);
		arrowTotalExperience.gameObject.SetActive(false);
		arrowTotalFlight.gameObject.SetActive(false);
		
		// These coroutines can finish in any order; each one updates only its own icon.
		StartCoroutine(SetMyIcon());
		StartCoroutine(SetFriendsIcon());
		
		UILabel rank = GameObject.Find("LabelRank").GetComponent<UILabel>();
		rank.text = PlayerPrefs.GetInt("rank").ToString();
		
		UILabel bestScore = GameObject.Find("LabelBestScore").GetComponent<UILabel>();
		// The "#,0" format with el-GR culture groups thousands with a period, so 12345 shows as
		// "12.345m".
		bestScore.text = PlayerPrefs.GetInt("bestDistance").ToString("#,0", System.Globalization.CultureInfo.CreateSpecificCulture("el-GR"))+"m";
		
		UILabel te = GameObject.Find("LabelTotalExperience").GetComponent<UILabel>();
		te.text = PlayerPrefs.GetInt("totalDistance").ToString("#,0", System.Globalization.CultureInfo.CreateSpecificCulture("el-GR"))+"m";
		
		UILabel tf = GameObject.Find("LabelTotalFlight").GetComponent<UILabel>();
		tf.text = PlayerPrefs.GetInt("totalFlight").ToString("#,0", System.Globalization.CultureInfo.CreateSpecificCulture("el-GR"))+"m";
		
		UILabel lf = GameObject.Find("LabelLongestFlight").GetComponent<UILabel>();
		lf.text = PlayerPrefs.GetInt("longestFlight").ToString("#,0", System.Globalization.CultureInfo.CreateSpecificCulture("el-GR"))+"m";
		
		
		// Friend labels stay empty until GetFriendsInfo succeeds, so stale values never show while
		// the request is pending.
		UILabel username = GameObject.Find("FriendUsername").GetComponent<UILabel>();
		username.text = string.Empty;
		
		UILabel rankf = GameObject.Find("LabelRankFriend").GetComponent<UILabel>();
		rankf.text = string.Empty;
		
		UILabel bestScoref = GameObject.Find("LabelBestScoreFriend").GetComponent<UILabel>();
		bestScoref.text = string.Empty;
		
		UILabel tef = GameObject.Find("LabelTotalExperienceFriend").GetComponent<UILabel>();
		tef.text = string.Empty;
		
		UILabel tff = GameObject.Find("LabelTotalFlightFriend").GetComponent<UILabel>();
		tff.text = string.Empty;
		
		UILabel lff = GameObject.Find("LabelLongestFlightFriend").GetComponent<UILabel>();
		lff.text = string.Empty;
		
		StartCoroutine (GetFriendsInfo());
	}
	
	void Click(string btn) {
		switch(btn){
		case "ButtonClose":
			NGUITools.SetActive(GameStats.menuParent, true);
			NGUITools.SetActive(this.gameObject, false);
			break;
		}
	}
	
	System.Collections.IEnumerator GetFriendsInfo() {
			WWW www = new WWW("https://server.example/rc_app/api/?type=get_info&token="+GameStats.session+"&uid="+GameStats.friends_id);
			yield return www;
			// On a request error nothing changes: the friend labels stay empty and the arrows stay
			// hidden.
			if(www.error == null) {
				var info = SimpleJSON.JSONNode.Parse(www.text);
				// If any field is not an integer string, int.Parse throws and the coroutine stops
				// before any friend label is set.
				int rankFr = int.Parse(info["rank"]);
				int bestDistance = int.Parse(info["score"]);
				int totalDistance = int.Parse(info["total_distance"]);
				int totalFlight = int.Parse(info["total_flight"]);
				int longestFlight = int.Parse(info["longest_flight"]);
				
				UILabel username = GameObject.Find("FriendUsername").GetComponent<UILabel>();
				// The username is transliterated to ASCII before display.
				username.text = BinaryAnalysis.UnidecodeSharp.Unidecoder.Unidecode(info["username"]);
				
				UILabel rank = GameObject.Find("LabelRankFriend").GetComponent<UILabel>();
				rank.text = rankFr.ToString();
				
				UILabel bestScore = GameObject.Find("LabelBestScoreFriend").GetComponent<UILabel>();
				bestScore.text = bestDistance.ToString("#,0", System.Globalization.CultureInfo.CreateSpecificCulture("el-GR"))+"m";
				
				UILabel te = GameObject.Find("LabelTotalExperienceFriend").GetComponent<UILabel>();
				te.text = totalDistance.ToString("#,0", System.Globalization.CultureInfo.CreateSpecificCulture("el-GR"))+"m";
				
				UILabel tf = GameObject.Find("LabelTotalFlightFriend").GetComponent<UILabel>();
				tf.text = totalFlight.ToString("#,0", System.Globalization.CultureInfo.CreateSpecificCulture("el-GR"))+"m";
				
				UILabel lf = GameObject.Find("LabelLongestFlightFriend").GetComponent<UILabel>();
				lf.text = longestFlight.ToString("#,0", System.Globalization.CultureInfo.CreateSpecificCulture("el-GR"))+"m";
				
				// ArrowDown when the friend's value is greater, ArrowUp when equal or smaller. For
				// example, friend rank 5 against own rank 3 gives ArrowDown. The same rule is
				// repeated for every stat below.
				if(rankFr > PlayerPrefs.GetInt("rank")) {
					arrowRank.GetComponent<UISlicedSprite>().spriteName = "ArrowDown";
				}
				else {
					arrowRank.GetComponent<UISlicedSprite>().spriteName = "ArrowUp";
				}
				arrowRank.gameObject.SetActive(true);
				
				if(bestDistance > PlayerPrefs.GetInt("bestDistance")) {
					arrowBestScore.GetComponent<UISlicedSprite>().spriteName = "ArrowDown";
				}
				else {
					arrowBestScore.GetComponent<UISlicedSprite>().spriteName = "ArrowUp";
				}
				arrowBestScore.gameObject.SetActive(true);
				
				if(totalDistance > PlayerPrefs.GetInt("totalDistance")) {
					arrowTotalExperience.GetComponent<UISlicedSprite>().spriteName = "ArrowDown";
				}
				else {
					arrowTotalExperience.GetComponent<UISlicedSprite>().spriteName = "ArrowUp";
				}
				arrowTotalExperience.gameObject.SetActive(true);
				
				if(totalFlight > PlayerPrefs.GetInt("totalFlight")) {
					arrowTotalFlight.GetComponent<UISlicedSprite>().spriteName = "ArrowDown";
				}
				else {
					arrowTotalFlight.GetComponent<UISlicedSprite>().spriteName = "ArrowUp";
				}
				arrowTotalFlight.gameObject.SetActive(true);
				
				if(longestFlight > PlayerPrefs.GetInt("longestFlight")) {
					arrowLongestFlight.GetComponent<UISlicedSprite>().spriteName = "ArrowDown";
				}
				else {
					arrowLongestFlight.GetComponent<UISlicedSprite>().spriteName = "ArrowUp";
				}
				arrowLongestFlight.gameObject.SetActive(true);
			}
	}
	
	// set my icon
	System.Collections.IEnumerator SetMyIcon() {
		string url = "https://graph.facebook.com/" + PlayerPrefs.GetString("myId") + "/picture?width=64&height=64";
		
		WWW www = new WWW(url);
		yield return www;
		if(www.error == null) {
			UITexture icon = myIcon.GetComponent<UITexture>();
			icon.mainTexture = www.texture;
			// Same off-and-on toggle as for the friend icon, applied after the texture swap.
			myIcon.gameObject.SetActive(false);
			myIcon.gameObject.SetActive(true);
		}
	}
	
	// set friend icon
	System.Collections.IEnumerator SetFriendsIcon() {
		string url = "https://graph.facebook.com/" + GameStats.friends_id + "/picture?width=64&height=64";
		
		WWW www = new WWW(url);
		yield return www;
		if(www.error == null) {
			UITexture icon = friendsIcon.GetComponent<UITexture>();
			icon.mainTexture = www.texture;
			friendsIcon.gameObject.SetActive(false);
			friendsIcon.gameObject.SetActive(true);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Escape is handled the same as the close button.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			Click("ButtonClose");
		}
	}
}
