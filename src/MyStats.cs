/*
 * Fills the player's stats screen from PlayerPrefs at Start and loads the profile picture in the
 * background from the public Facebook Graph URL for the stored myId. Closing, by button or by
 * Escape, reactivates GameStats.menuParent and hides this screen, so whichever screen set
 * menuParent is returned to.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using BinaryAnalysis.UnidecodeSharp;
using System.Globalization;

public class MyStats : MonoBehaviour
	{
		//public
		public Transform myIcon;

		void Start ()
		{
				StartCoroutine (SetIcon ());
				UILabel labelRank = GameObject.Find ("LabelRank").GetComponent<UILabel> ();
				// A missing key reads as 0, so a new player sees rank 0.
				labelRank.text = PlayerPrefs.GetInt ("rank").ToString ();
				UILabel labelBestScore = GameObject.Find ("LabelBestScore").GetComponent<UILabel> ();
				// "#,0" with the el-GR culture groups thousands with a dot, so 12345 shows as
				// "12.345m"; a stored 0 prints "0m" because only the last digit is a zero
				// placeholder.
				labelBestScore.text = PlayerPrefs.GetInt ("bestDistance").ToString ("#,0", CultureInfo.CreateSpecificCulture ("el-GR")) + "m";
				UILabel LabelTotalExperience = GameObject.Find ("LabelTotalExperience").GetComponent<UILabel> ();
				LabelTotalExperience.text = PlayerPrefs.GetInt ("totalDistance").ToString ("#,0", CultureInfo.CreateSpecificCulture ("el-GR")) + "m";
				UILabel LabelTotalFlight = GameObject.Find ("LabelTotalFlight").GetComponent<UILabel> ();
				LabelTotalFlight.text = PlayerPrefs.GetInt ("totalFlight").ToString ("#,0", CultureInfo.CreateSpecificCulture ("el-GR")) + "m";
				UILabel LabelLongestFlight = GameObject.Find ("LabelLongestFlight").GetComponent<UILabel> ();
				LabelLongestFlight.text = PlayerPrefs.GetInt ("longestFlight").ToString ("#,0", CultureInfo.CreateSpecificCulture ("el-GR")) + "m";
		}

		void Click (string btn)
		{
		switch (btn) {
	
			case "ButtonClose":
					NGUITools.SetActive (GameStats.menuParent, true);
					NGUITools.SetActive (gameObject, false);
					break;
			}
		}
		
		/// <summary>
		/// Requests a 64-pixel picture. On error the icon keeps its current texture; on success the
		/// icon object is switched off and on after the texture is assigned.
		/// </summary>
		IEnumerator SetIcon ()
		{
				string url = "https://graph.facebook.com/" + PlayerPrefs.GetString ("myId") + "/picture?width=64&height=64";
				WWW www = new WWW (url);
				yield return www;
				if (www.error == null) {
						UITexture icon = myIcon.GetComponent<UITexture> ();
						icon.mainTexture = www.texture;
						myIcon.gameObject.SetActive (false);
						myIcon.gameObject.SetActive (true);
				}
		}

		void Update ()
		{
				if (Input.GetKeyDown (KeyCode.Escape)) {
						Click("ButtonClose");
				}
		}
	}
