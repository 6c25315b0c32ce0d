/*
 * Drives the end-of-run results screen. It shows a message based on distance, then each frame
 * Update chooses between a no-login panel, a no-network panel, a loader or the friends scoreboard.
 * When Facebook is authorised and the scoreboard is ready, GetResults sends the friend ids to the
 * results API and passes the parsed JSON to PopulateList. Shares go through the Facebook plugin,
 * whose static completion handler reports through publishOnFbActive; Update polls that value to
 * switch the share button and status icons. Row and button clicks arrive as Click with the
 * object's name.
 */
using UnityEngine;
using System.Collections;
using BinaryAnalysis.UnidecodeSharp;
using System.Text;
using SimpleJSON;

public class Results : MonoBehaviour
	{

		public UILabel result;
		public Transform uIGrid;
		public GameObject item;
		public GameObject itemNoFB;
		public GameObject itemNoNet;
		public GameObject moreItems;
		
		public GameObject guiController;
		public GameObject scoreboard;
		public GameObject shop;
		public GameObject myStats;
		public GameObject friendStats;
		public GameObject settings;
		
		public GameObject tinyLoading;
		public GameObject tinyOk;
		public GameObject loadingAnimation;
		public UIButton buttonShare;

		/// <summary>
		/// Names the panel last shown by the Show methods. They compare against it so that the
		/// repeated per-frame calls only toggle objects when the panel changes.
		/// </summary>
		string currentShow = string.Empty;
		public UIScrollBar scrollBar;

		/// <summary>
		/// gettingResults is true while a fetch or list build runs and makes Update show the
		/// loader. listPopulated is never cleared, so the grid is built at most once per instance.
		/// resultsLoaded blocks another fetch until OnEnable clears it.
		/// </summary>
		bool gettingResults = false;
		bool listPopulated = false;
		bool resultsLoaded = false;
		/// <summary>
		/// Holds the parsed reply from GetResults. Once it is set, Update never starts another
		/// fetch, even after OnEnable.
		/// </summary>
		JSONNode resList;
		public Modal modal;
		public ExitModal exitModal;
		public CavemanModal cavemanModal;

		/// <summary>
		/// Message pools picked at random by SetResultText. result_100 serves 1 to 400 m,
		/// result_400 401 to 500, result_500 501 to 1000, result_1000 1001 to 2000, and result_2000
		/// anything above 2000.
		/// </summary>
		string[] result_100 = new string[]{
				"You can do better.",
				"Try again.",
				"It will be better.",
				"You should try again.",
				"I'm sure you can do better."
		}; 
		
		string[] result_400 = new string[]{
				"Yeaah! First level done!",
				"Getting better and better!",
			"Just keep running!"
		};
		string[] result_500 = new string[]{
				"Good job! Now do it again!",
				"The whole new world awaits you. Play again!",
			"Now show off to your friends!"
		};
		string[] result_1000 = new string[]{
				"You are a Pro!",
				"That was some fast running!",
			"That was amazing. I dare you to do better!"
		};
		string[] result_2000 = new string[]{
				"Amazing! You are FLYING!",
				"WOW! You are a rocket!",
				"Is anyone faster than you ??",
			"You the man!"
		};
		
		void Start ()
		{	
				// Start sets the run message, begins on the loader and clears any share state left
				// in the static field. In the editor the login, network and scoreboard flags are
				// forced on so Update goes straight to fetching.
				SetResultText ();
				ShowLoader ();
				publishOnFbActive = 0;

				if (Application.isEditor) {
						FacebookLogin.connected = true;
						GameStats.connectionError = false;
						GameStats.readyForScoreboard = true;
						GameStats.session = "YOUR_SESSION_TOKEN";
				}

				// Both fallback panels are named item_0, so clicking either of them opens the
				// player's own stats in Click.
				itemNoFB.name = "item_0";
				itemNoNet.name = "item_0";
				itemNoFB.transform.Find ("Score").GetComponent<UILabel> ().text = GameStats.bestDistance + "m";
				itemNoNet.transform.Find ("Score").GetComponent<UILabel> ().text = GameStats.bestDistance + "m";
		}
		void SetResultText ()
		{
				// Example: a lastDistance of 450 fails the 400 check and passes the 500 check,
				// giving "450m " plus one result_400 line. Zero or a negative distance leaves the
				// label empty. The integer Random.Range excludes its upper bound, so the index
				// stays inside each array.
				if (GameStats.lastDistance <= 0) {
											
						result.text = string.Empty;

				} else if (GameStats.lastDistance <= 400) {
						result.text = GameStats.lastDistance + "m " + result_100 [Random.Range (0, result_100.Length)];

				} else if (GameStats.lastDistance <= 500) {
						result.text = GameStats.lastDistance + "m " + result_400 [Random.Range (0, result_400.Length)];

				} else if (GameStats.lastDistance <= 1000) {
						result.text = GameStats.lastDistance + "m " + result_500 [Random.Range (0, result_500.Length)];

				} else if (GameStats.lastDistance <= 2000) {
						result.text = GameStats.lastDistance + "m " + result_1000 [Random.Range (0, result_1000.Length)];

				} else {
						result.text = GameStats.lastDistance + "m " + result_2000 [Random.Range (0, result_2000.Length)];
				}
		}
	
		// Get player results
		IEnumerator GetResults ()
		{
				// Builds a JSON array of friend uids from the first element's fql_result_set. An
				// empty stored list leaves the array empty, and the empty array is still sent.
				string friends = PlayerPrefs.GetString ("friendsList");

				JSONArray idList = new JSONArray ();

				if (friends != string.Empty) {
						JSONNode list = JSON.Parse (friends);
						JSONNode fql = list [0] ["fql_result_set"];
						if (fql != null) {
								for(int i = 0; i<fql.Count; i++){
										idList[i] = fql[i]["uid"];
								}
						}
				}
				// The id list is sent as Base64 of its JSON text, escaped for the query
				// string.
				string uidList = System.Convert.ToBase64String (System.Text.ASCIIEncoding.ASCII.GetBytes (idList.ToString ()));

				if (Application.isEditor) {
						uidList = "WyIxMDAwMDA1NDI1OTI3MDIiLCAiMTAwMDA1NTc1MTg0MTMzIiwgIjYwNjM2OTA4NiIsICIxMTEwMDA2ODc3IiwgIjc5MjEwOTM1MyJd";
				}
				
				// The session token and the escaped list go in the query; GameStats.update_score
				// is appended unescaped at the end.
				WWW www = new WWW ("https://games.runner-studio.example/rc_app/api/?type=results&token=" + GameStats.session + "&list=" + WWW.EscapeURL (uidList) + GameStats.update_score);
		
				yield return www;
				// The reply is marked loaded before its outcome is checked, so a failure is not
				// retried until OnEnable resets the flag. On failure, connectionError makes Update
				// show the no-network panel.
				resultsLoaded = true;
				// A failed request or the exact reply "error:results" counts as a failure; any
				// other text is parsed as the list.
				if (www.error == null && !(www.text.Trim () == "error:results")) {

						resList = JSON.Parse (www.text.Trim ());
						PopulateList ();
				} else {
						GameStats.connectionError = true;
						gettingResults = false;
				}
		}

		/// <summary>
		/// Builds the scoreboard once, placing each entry 150 units below the one before. After the
		/// loop i equals the entry count, so the more-items tile lands one slot past the last row.
		/// Update calls this every frame; after the first build it only clears gettingResults.
		/// </summary>
		void PopulateList ()
		{
				if (resList != null && !listPopulated) {
						gettingResults = true;
						listPopulated = true;

						GameObject instantiated;
						int i = 0;
						float scroll = 0;

						for (i = 0; i < resList.Count; i++) {
						
								string id = resList [i] ["id"];
								string username = Unidecoder.Unidecode (resList [i] ["username"]);
								string score = resList [i] ["score"];
								string me = resList [i] ["me"];
						
				
								instantiated = ObjectCreator.Create (item);

								UILabel labelNumber = instantiated.transform.Find ("Number").GetComponent<UILabel> ();
								labelNumber.text = "" + (i + 1);

								// The player's own row is marked by me set to "1". Its index sets
								// the scroll target, so index 6 of 10 entries gives 0.6. The
								// server score replaces bestDistance and is saved with the name
								// and id; MyStats reads that id for the picture.
								if (me == "1") {
										scroll = (float)i / resList.Count;
										instantiated.name = "item_0";
										instantiated.transform.Find ("Name").GetComponent<UILabel> ().text = "You";
										instantiated.transform.Find ("HighlightMe").gameObject.SetActive (true);
										
										if (GameStats.bestDistance != int.Parse (score)) {
										GameStats.bestDistance = int.Parse(score);
												
										}
										PlayerPrefs.SetInt ("bestDistance", GameStats.bestDistance);
										PlayerPrefs.SetString ("myName", username);
										PlayerPrefs.SetString ("myId", id);
								} else {
										// Other rows are named item_ plus their id so Click can
										// open that friend's stats. A name such as "First Last" is
										// shown as "First L.", and a one-word name is shown whole.
										instantiated.name = "item_" + id;
										string[] userFormat = username.Split (' ');
										if (userFormat.Length > 1 && userFormat [1].Length > 0) {
												instantiated.transform.Find ("Name").GetComponent<UILabel> ().text = userFormat [0] + " " + userFormat [1].Substring (0, 1) + ".";
										} else {
												instantiated.transform.Find ("Name").GetComponent<UILabel> ().text = userFormat [0];
										}
								}
	


								instantiated.transform.Find ("Score").GetComponent<UILabel> ().text = score + "m";
								// Sends the row's click back to this object's Click, using the
								// row's name.
								instantiated.GetComponent<OnClickAdapter> ().receiver = gameObject;
								instantiated.transform.parent = uIGrid;
								instantiated.transform.localPosition = new Vector3 (0, -150 * i, 0);
								instantiated.transform.localScale = new Vector3 (1, 1, 1);
	
								StartCoroutine (SetIcon (instantiated, id));
						}
						instantiated = ObjectCreator.Create (moreItems);
						instantiated.GetComponent<OnClickAdapter> ().receiver = gameObject;
						instantiated.transform.parent = uIGrid;
						instantiated.transform.localPosition = new Vector3 (0, -150 * i, 0);
						instantiated.transform.localScale = new Vector3 (1, 1, 1);


						// The list auto-scrolls only when it has more than four entries.
						if (resList.Count > 4) {	
								StartCoroutine (Scroll (scroll));
						}
						
						ShowList ();
				}
				gettingResults = false;

		}

		IEnumerator Scroll (float s)
		{
				// Waits a tenth of a second, then tweens from 0 to s over half a second. iTween
				// calls updateScroll on each step to move the scrollbar.
				yield return new WaitForSeconds (0.1f);
				Hashtable args = new Hashtable ();
				args.Add ("from", 0);
				args.Add ("to", s);
				args.Add ("time", 0.5);
				args.Add ("onupdate", "updateScroll");
				args.Add ("easetype", iTween.EaseType.easeInOutQuad);
				iTween.ValueTo (gameObject, args);
		}

		public void updateScroll (float newValue)
		{
				scrollBar.scrollValue = newValue;
		}

		IEnumerator SetIcon (GameObject go, string id)
		{
				// Fetches a 32-pixel profile picture for one row. On error the row keeps its
				// default texture.
				string url = "https://graph.facebook.com/" + id + "/picture?width=32&height=32";
				WWW www = new WWW (url);
		
				yield return www;
				if (www.error == null) {
						Transform goIcon = go.transform.Find ("Texture");
						UITexture icon = goIcon.GetComponent<UITexture> ();
						icon.mainTexture = www.texture;
						goIcon.gameObject.SetActive (false);
						goIcon.gameObject.SetActive (true);
				}
		}

		void Update ()
		{
			
				if (Application.isEditor) {
						FacebookLogin.connecting = false;
				}
				if (Input.GetKeyDown (KeyCode.Escape)) {
						Click("ButtonExit");
				}
		
				// Without FBautorized set to 1, only the no-Facebook panel shows. Otherwise a
				// network error comes first, then the loader while connecting or fetching. Next
				// comes one fetch, which also fires the automatic posts, and after that the list
				// and the share-button handling.
				if (PlayerPrefs.GetInt ("FBautorized") == 1) {
						if (GameStats.connectionError) {
								ShowNoNet ();

						} else if (FacebookLogin.connecting || gettingResults) {	
								ShowLoader ();

						} else if (!gettingResults && resList == null && GameStats.readyForScoreboard && !resultsLoaded) {
								gettingResults = true;
								PostOnFb();
								StartCoroutine (GetResults ());
						} else {
								
								PopulateList ();
								// publishOnFbActive values: 0 is idle; 3 means a share is in
								// flight and the button is off; 1 means shared, with the OK icon
								// shown and the button left off. 2 means the share failed, so the
								// button comes back on and the state resets to 0. The button is
								// enabled only after a positive distance with publish_actions
								// granted.
								if(publishOnFbActive == 0 && GameStats.lastDistance>0 && PlayerPrefs.GetInt("publish_actions") == 1){
									buttonShare.isEnabled = true;
								}
								
								if(publishOnFbActive==1){
								  tinyLoading.SetActive(false);
								  tinyOk.SetActive(true);
									buttonShare.isEnabled = false;
								}
								
								if(publishOnFbActive==2){
								  tinyLoading.SetActive(false);
								  buttonShare.isEnabled = true;
									publishOnFbActive = 0;
								}
								
								if(publishOnFbActive==3){
								  buttonShare.isEnabled = false;
								}
								
								// Replaces the loader with the list once nothing else is pending.
								if (loadingAnimation.activeSelf) {										
										ShowList ();
								}
						}
			
				} else {
						ShowNoFb ();
				}
		}

		void ShowLoader ()
		{
				if (currentShow != "loader") {
						currentShow = "loader";
						loadingAnimation.SetActive (true);
						itemNoNet.SetActive (false);
						itemNoFB.SetActive (false);
						uIGrid.gameObject.SetActive (false);
						scrollBar.gameObject.SetActive (false);
				}
	
		}

		void ShowNoFb ()
		{
				if (currentShow != "noFb") {
						currentShow = "noFb";
						loadingAnimation.SetActive (false);
						itemNoNet.SetActive (false);
						itemNoFB.SetActive (true);
						uIGrid.gameObject.SetActive (false);
						scrollBar.gameObject.SetActive (false);
				}
		}

		void ShowNoNet ()
		{
				if (currentShow != "noNet") {
						currentShow = "noNet";
						loadingAnimation.SetActive (false);
						itemNoNet.SetActive (true);
						itemNoFB.SetActive (false);
						uIGrid.gameObject.SetActive (false);
						scrollBar.gameObject.SetActive (false);
				}
		}

		void ShowList ()
		{
				if (currentShow != "list") {
						currentShow = "list";
						loadingAnimation.SetActive (false);
						itemNoNet.SetActive (false);
						itemNoFB.SetActive (false);
						uIGrid.gameObject.SetActive (true);
						scrollBar.gameObject.SetActive (true);
				}
		}
		
		void OnEnable(){
			// Each re-entry clears the fetch flags and shows the loader. PopulateList acts here
			// only if a reply arrived but no list has been built yet.
			resultsLoaded = false;
			gettingResults = false;
			ShowLoader ();
			PopulateList ();
		}

		void Click (string btn)
		{

		// Escape also arrives as ButtonExit. An open exit dialog is closed first, then an open
		// general modal; only when neither is open does the exit dialog appear.
		switch (btn) {
			case "ButtonShare":
					
						Facebook.instance.postMessageWithLinkAndLinkToImage("My score is "+GameStats.lastDistance+"m", "http://games.runner-studio.example/", "Running caveman", "http://games.runner-studio.example/rc_app/pics/icon.png", "Running Caveman", completionShareHandler);
						publishOnFbActive = 3;
						tinyLoading.SetActive(true);
					
					break;
			case "ButtonShop":
					NGUITools.SetActive (shop, true);
					NGUITools.SetActive (gameObject, false);
					break;
			
			case "ButtonSettings":
					NGUITools.SetActive (settings, true);
					NGUITools.SetActive (gameObject, false);
					break;

			case "ButtonPlayAgain":
					guiController.SendMessage ("startGame");
					break;

			case "ButtonExit":
					if (exitModal.Active ()) {
							exitModal.Close ();
					} else if (modal.Active ()) {
							modal.Close ();
					} else {
							exitModal.Show ();
					}
					break;

			case "MoreItems":
					NGUITools.SetActive (scoreboard, true);
					NGUITools.SetActive (gameObject, false);
					break;
			
			case "ButtonSkyMall":
					Application.OpenURL ("http://www.skymall.com");
					break;
			}

				// Names starting with item_ are scoreboard rows or fallback panels. Id 0 opens the
				// player's own stats, and any other id is stored for the friend stats screen.
				// menuParent is set so that the stats screen's close can return here.
				if (btn.Substring (0, 5) == "item_") {
						string id = btn.Substring (5);
						if (id == "0") {
								GameStats.menuParent = gameObject;
								NGUITools.SetActive (myStats, true);
								NGUITools.SetActive (gameObject, false);
						} else {
								GameStats.friends_id = id;
								GameStats.menuParent = gameObject;
								NGUITools.SetActive (friendStats, true);
								NGUITools.SetActive (gameObject, false);
						}
						
				}
		
		}
		
		/// <summary>
		/// Static so the static completion handler can set it: the share button sets 3, and
		/// completionShareHandler sets 1 or 2.
		/// </summary>
		public static int publishOnFbActive = 0;
		/// <summary>
		/// The Facebook plugin calls this when a share finishes. An error shows the generic modal
		/// and sets 2; success shows the caveman modal and sets 1. Both dialogs are found by path.
		/// </summary>
		static void completionShareHandler(string error, object result) {
			
			if (error != null)
			{
				publishOnFbActive = 2;
				GameObject.Find ("Gui/Modal").GetComponent<Modal> ().Show("Oops!", "Something went wrong. Please try again later.", false);
			}
			else
			{
				GameObject.Find ("Gui/CavemanModal").GetComponent<CavemanModal> ().Show("Your result is shared on facebook successfully.", false);
				publishOnFbActive = 1;
			}
		}
		
		/// <summary>
		/// Runs only when publish_actions is 1, sending one automatic post per pending unlock or
		/// new rank. Each flag is cleared before posting, so a post is sent once whatever its
		/// outcome; completionAutoShareHandler ignores the result.
		/// </summary>
		private void PostOnFb(){
			if(PlayerPrefs.GetInt("publish_actions") == 1){
			if(GameStats.unlockedLevelCave){
				GameStats.unlockedLevelCave = false;
				Facebook.instance.postMessageWithLinkAndLinkToImage("I unlocked the cave level in Running Caveman", "http://games.runner-studio.example/", "Running caveman", "http://games.runner-studio.example/rc_app/pics/icon.png", "Running Caveman", completionAutoShareHandler);
			}
			if(GameStats.unlockedLevelIce){
				GameStats.unlockedLevelIce = false;
				Facebook.instance.postMessageWithLinkAndLinkToImage("I unlocked the ice level in Running Caveman", "http://games.runner-studio.example/", "Running caveman", "http://games.runner-studio.example/rc_app/pics/icon.png", "Running Caveman", completionAutoShareHandler);
			}
			if(GameStats.unlockedLevelLava){
				GameStats.unlockedLevelLava = false;
				Facebook.instance.postMessageWithLinkAndLinkToImage("I unlocked the lava level in Running Caveman", "http://games.runner-studio.example/", "Running caveman", "http://games.runner-studio.example/rc_app/pics/icon.png", "Running Caveman", completionAutoShareHandler);
			}
			
			if(Missions.newRank){
				Missions.newRank = false;
				Facebook.instance.postMessageWithLinkAndLinkToImage("I have reached a new rank "+PlayerPrefs.GetInt("rank"), "http://games.runner-studio.example/", "Running caveman", "http://games.runner-studio.example/rc_app/pics/icon.png", "Running Caveman", completionAutoShareHandler);
			}
			}
		}
		static void completionAutoShareHandler(string error, object result) {	}
		
	}
