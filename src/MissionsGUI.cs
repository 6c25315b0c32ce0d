/*
 * Shows up to three missions stored in PlayerPrefs and pauses play with timeScale 0 while the
 * panel is open. Update opens a preview once the run passes 6 meters. ShowMissions re-checks the
 * missions, ticks the completed ones and, while the player is dying, updates them. Closing the
 * panel while dying leads either to a rank-up panel or straight to endOfGame's ShowLast.
 */
using UnityEngine;

public class MissionsGUI : MonoBehaviour
	{
		public UISprite icon1;
		public UISprite icon2;
		public UISprite icon3;
		public UILabel label1;
		public UILabel label2;
		public UILabel label3;
		public UILabel labelRankOld;
		public UILabel labelRankNew;
		public GameObject mission1;
		public GameObject mission2;
		public GameObject mission3;
		public GameObject complete1;
		public GameObject complete2;
		public GameObject complete3;
		public GameObject buttonOK;
		public GameObject buttonClose;
		public GameObject buttonCloseRank;
		public GameObject camGameObject;
		public GameObject endOfGame;
		public GameObject content;
		public GameObject rank;
		/// <summary>
		/// Makes sure the preview from SetMissions opens only once per instance.
		/// </summary>
		bool missionsInited;

		void Click (string btn)
		{
				switch (btn) {
				// ButtonOK ends the preview by resuming play. It also swaps in the close button
				// that later openings of the panel use.
				case "ButtonOK":
						GameStats.pause = false;
						Time.timeScale = 1;
						NGUITools.SetActive (buttonOK, false);
						NGUITools.SetActive (buttonClose, true);
						NGUITools.SetActive (camGameObject, false);
						break;

				case "ButtonClose":
						// While dying, a rank-up needs 5 completed missions, or only 3 at rank 13;
						// otherwise the end-of-game screen follows directly.
						if(GameStats.state == PlayerState.Dying){
							if(PlayerPrefs.GetInt("completeMissions")>=5 || (PlayerPrefs.GetInt("rank")==13 && PlayerPrefs.GetInt("completeMissions")>=3)){
								RankUp();
							}else{
								NGUITools.SetActive (camGameObject, false);
								endOfGame.SendMessage ("ShowLast");
							}
						}else{
							GameStats.pause = false;
							Time.timeScale = 1;
							NGUITools.SetActive (camGameObject, false);
						}
				break;
				
		case "ButtonCloseRank":
				NGUITools.SetActive(camGameObject, false);
				endOfGame.SendMessage ("ShowLast");
				break;
		}
	}

	void ShowCloseBtn(){
		NGUITools.SetActive (buttonCloseRank, true);
	}

	/// <summary>
	/// Raises the stored rank by one and shows the old and new values, for example 4 then 5. It
	/// also sets Missions.newRank, which Results.PostOnFb reads to send an automatic post.
	/// </summary>
	void RankUp(){
		Missions.newRank=true;

		labelRankOld.text=string.Empty+PlayerPrefs.GetInt ("rank");
		PlayerPrefs.SetInt ("rank", PlayerPrefs.GetInt("rank")+1);
		labelRankNew.text=string.Empty+PlayerPrefs.GetInt ("rank");

		// Takes the 5 missions a rank costs, or the 3 the rank-13 rule let through, so the count
		// never falls below zero.
		PlayerPrefs.SetInt ("completeMissions", PlayerPrefs.GetInt("completeMissions")-(PlayerPrefs.GetInt("completeMissions")>=5 ? 5 : 3));

		NGUITools.SetActive (content, false);
		NGUITools.SetActive (rank, true);
		
	}

	/// <summary>
	/// Does nothing when all three mission keys are empty. Each empty slot moves the slots below it
	/// up 90 units so the shown missions stay packed; with only slot 3 filled, mission3 rises 180.
	/// </summary>
	void SetMissions(){
				if ((PlayerPrefs.GetString ("Mission1key") == string.Empty
						&& PlayerPrefs.GetString ("Mission2key") == string.Empty
						&& PlayerPrefs.GetString ("Mission3key") == string.Empty)) {
						return;
				}

				camGameObject.SetActive (true);
				GameStats.pause = true;
				Time.timeScale = 0;

		Vector3 temp;

				if (PlayerPrefs.GetString ("Mission1key") != string.Empty) {
						mission1.gameObject.SetActive (true);
						label1.text = PlayerPrefs.GetString ("Mission1desc");
						icon1.spriteName = PlayerPrefs.GetString ("Mission1icon");
				}else{
			temp = mission2.transform.localPosition;
			temp.y += 90;
			mission2.transform.localPosition = temp;

			temp = mission3.transform.localPosition;
			temp.y += 90;
			mission3.transform.localPosition = temp;
				}
				if (PlayerPrefs.GetString ("Mission2key") != string.Empty) {
						mission2.gameObject.SetActive (true);
						label2.text = PlayerPrefs.GetString ("Mission2desc");
						icon2.spriteName = PlayerPrefs.GetString ("Mission2icon");
				}else{
			temp = mission3.transform.localPosition;
			temp.y += 90;
			mission3.transform.localPosition = temp;
				}
				if (PlayerPrefs.GetString ("Mission3key") != string.Empty) {
						mission3.gameObject.SetActive (true);
						label3.text = PlayerPrefs.GetString ("Mission3desc");
						icon3.spriteName = PlayerPrefs.GetString ("Mission3icon");
				}
		}

		void ShowMissions ()
		{
				if ((PlayerPrefs.GetString ("Mission1key") == string.Empty
						&& PlayerPrefs.GetString ("Mission2key") == string.Empty
						&& PlayerPrefs.GetString ("Mission3key") == string.Empty)) {
						endOfGame.SendMessage ("ShowLast");
						return;
				}

				camGameObject.SetActive (true);
				GameStats.pause = true;
				Time.timeScale = 0;

				// Refreshes Missions.missionComplete before its flags are read for the ticks
				// below.
				Missions.CheckMissions ();
				
				if (PlayerPrefs.GetString ("Mission1key") != string.Empty
						&& Missions.missionComplete ["mission1"]) {
						complete1.SetActive (true);
				}
				if (PlayerPrefs.GetString ("Mission2key") != string.Empty
						&& Missions.missionComplete ["mission2"]) {
						complete2.SetActive (true);
				}
				if (PlayerPrefs.GetString ("Mission3key") != string.Empty
						&& Missions.missionComplete ["mission3"]) {
						complete3.SetActive (true);
				}
				// Missions are updated only after the completed ticks are shown, and only when the
				// run is ending.
				if (GameStats.state == PlayerState.Dying) {
						Missions.UpdateMissions ();
				}
		}

		void Update ()
		{
				// Escape triggers the most specific close available: OK on the preview first, then
				// the rank panel's close, then the plain close.
				if (Input.GetKeyDown (KeyCode.Escape)) {
						if (buttonOK.activeSelf) {
								Click("ButtonOK");
						} else if (camGameObject.activeSelf && rank.activeSelf) {
								Click("ButtonCloseRank");
						}else if (camGameObject.activeSelf) {
								Click("ButtonClose");
						}
				}


				if (!missionsInited && GameStats.currentMeters > 6) {
						SetMissions ();
						missionsInited = true;
				}
		}

}
