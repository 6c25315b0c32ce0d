/*
 * Drives the startup menu scene. Start prepares shared static state and the saved missions, then
 * either waits half a second (while GameStats.firstTime is set) or goes straight to CheckAd.
 * CheckAd shows a stored ad image or a default ad, or else falls through to Init. Init reads the
 * saved FBautorized value and then shows the Facebook login panel, loads the Game scene, or opens
 * the main menu. Click writes FBautorized and calls FacebookLogin.Connect, and startGame shows the
 * loader while the Game scene loads. Celebrate posts the best distance to Facebook at most once
 * per all-time, month or week board, and the static completion handlers clear the matching flag on
 * error so a later post can be tried.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class GuiController : MonoBehaviour
{
	public GameObject mainMenu;
	public GameObject facebookLoginGo;
	public GameObject loading;
	public GameObject ad;
	/// <summary>
	/// Its text is copied into Missions.missionsJson only while the missionInit preference is not
	/// yet 1.
	/// </summary>
	public TextAsset missionsAsset;
	
	/// <summary>
	/// Set only in Init, so Click's Connect calls need Init to have run first.
	/// </summary>
	private FacebookLogin facebookLogin;

	/// <summary>
	/// The setup steps run before CheckAd so they are complete before any ad, login panel or menu
	/// can be shown.
	/// </summary>
	private void Start()
	{
		// In the editor only, a fixed sample friends list is saved under friendsList in the shape
		// InviteFriends parses: an array of named groups, each with an fql_result_set of uid and
		// name entries. readyForScoreboard is also set true.
		if (Application.isEditor)
		{
			PlayerPrefs.SetString("friendsList", "[{\"name\":\"app_friends\",\"fql_result_set\":[{\"uid\":100000000000001,\"name\":\"App Friend 1\"},{\"uid\":100000000000002,\"name\":\"App Friend 2\"},{\"uid\":100000000000003,\"name\":\"App Friend 3\"},{\"uid\":100000000000004,\"name\":\"App Friend 4\"},{\"uid\":100000000000005,\"name\":\"App Friend 5\"}]},{\"name\":\"other_friends\",\"fql_result_set\":[{\"uid\":100000000001001,\"name\":\"Sample Friend 1\"},{\"uid\":100000000001002,\"name\":\"Sample Friend 2\"},{\"uid\":100000000001003,\"name\":\"Sample Friend 3\"},{\"uid\":100000000001004,\"name\":\"Sample Friend 4\"},{\"uid\":100000000001005,\"name\":\"Sample Friend 5\"},{\"uid\":100000000001006,\"name\":\"Sample Friend 6\"},{\"uid\":100000000001007,\"name\":\"Sample Friend 7\"},{\"uid\":100000000001008,\"name\":\"Sample Friend 8\"},{\"uid\":100000000001009,\"name\":\"Sample Friend 9\"},{\"uid\":100000000001010,\"name\":\"Sample Friend 10\"},{\"uid\":100000000001011,\"name\":\"Sample Friend 11\"},{\"uid\":100000000001012,\"name\":\"Sample Friend 12\"},{\"uid\":100000000001013,\"name\":\"Sample Friend 13\"},{\"uid\":100000000001014,\"name\":\"Sample Friend 14\"},{\"uid\":100000000001015,\"name\":\"Sample Friend 15\"},{\"uid\":100000000001016,\"name\":\"Sample Friend 16\"},{\"uid\":100000000001017,\"name\":\"Sample Friend 17\"},{\"uid\":100000000001018,\"name\":\"Sample Friend 18\"},{\"uid\":100000000001019,\"name\":\"Sample Friend 19\"},{\"uid\":100000000001020,\"name\":\"Sample Friend 20\"},{\"uid\":100000000001021,\"name\":\"Sample Friend 21\"},{\"uid\":100000000001022,\"name\":\"Sample Friend 22\"},{\"uid\":100000000001023,\"name\":\"Sample Friend 23\"},{\"uid\":100000000001024,\"name\":\"Sample Friend 24\"},{\"uid\":100000000001025,\"name\":\"Sample Friend 25\"},{\"uid\":100000000001026,\"name\":\"Sample Friend 26\"},{\"uid\":100000000001027,\"name\":\"Sample Friend 27\"},{\"uid\":100000000001028,\"name\":\"Sample Friend 28\"},{\"uid\":100000000001029,\"name\":\"Sample Friend 29\"},{\"uid\":100000000001030,\"name\":\"Sample Friend 30\"},{\"uid\":100000000001031,\"name\":\"Sample Friend 31\"},{\"uid\":100000000001032,\"name\":\"Sample Friend 32\"},{\"uid\":100000000001033,\"name\":\"Sample Friend 33\"},{\"uid\":100000000001034,\"name\":\"Sample Friend 34\"},{\"uid\":100000000001035,\"name\":\"Sample Friend 35\"},{\"uid\":100000000001036,\"name\":\"Sample Friend 36\"},{\"uid\":100000000001037,\"name\":\"Sample Friend 37\"},{\"uid\":100000000001038,\"name\":\"Sample Friend 38\"},{\"uid\":100000000001039,\"name\":\"Sample Friend 39\"},{\"uid\":100000000001040,\"name\":\"Sample Friend 40\"},{\"uid\":100000000001041,\"name\":\"Sample Friend 41\"},{\"uid\":100000000001042,\"name\":\"Sample Friend 42\"},{\"uid\":100000000001043,\"name\":\"Sample Friend 43\"},{\"uid\":100000000001044,\"name\":\"Sample Friend 44\"},{\"uid\":100000000001045,\"name\":\"Sample Friend 45\"},{\"uid\":100000000001046,\"name\":\"Sample Friend 46\"},{\"uid\":100000000001047,\"name\":\"Sample Friend 47\"},{\"uid\":100000000001048,\"name\":\"Sample Friend 48\"},{\"uid\":100000000001049,\"name\":\"Sample Friend 49\"},{\"uid\":100000000001050,\"name\":\"Sample Friend 50\"},{\"uid\":100000000001051,\"name\":\"Sample Friend 51\"},{\"uid\":100000000001052,\"name\":\"Sample Friend 52\"},{\"uid\":100000000001053,\"name\":\"Sample Friend 53\"},{\"uid\":100000000001054,\"name\":\"Sample Friend 54\"},{\"uid\":100000000001055,\"name\":\"Sample Friend 55\"},{\"uid\":100000000001056,\"name\":\"Sample Friend 56\"},{\"uid\":100000000001057,\"name\":\"Sample Friend 57\"},{\"uid\":100000000001058,\"name\":\"Sample Friend 58\"},{\"uid\":100000000001059,\"name\":\"Sample Friend 59\"},{\"uid\":100000000001060,\"name\":\"Sample Friend 60\"},{\"uid\":100000000001061,\"name\":\"Sample Friend 61\"},{\"uid\":100000000001062,\"name\":\"Sample Friend 62\"},{\"uid\":100000000001063,\"name\":\"Sample Friend 63\"},{\"uid\":100000000001064,\"name\":\"Sample Friend 64\"},{\"uid\":100000000001065,\"name\":\"Sample Friend 65\"},{\"uid\":100000000001066,\"name\":\"Sample Friend 66\"},{\"uid\":100000000001067,\"name\":\"Sample Friend 67\"},{\"uid\":100000000001068,\"name\":\"Sample Friend 68\"},{\"uid\":100000000001069,\"name\":\"Sample Friend 69\"},{\"uid\":100000000001070,\"name\":\"Sample Friend 70\"},{\"uid\":100000000001071,\"name\":\"Sample Friend 71\"},{\"uid\":100000000001072,\"name\":\"Sample Friend 72\"},{\"uid\":100000000001073,\"name\":\"Sample Friend 73\"},{\"uid\":100000000001074,\"name\":\"Sample Friend 74\"},{\"uid\":100000000001075,\"name\":\"Sample Friend 75\"},{\"uid\":100000000001076,\"name\":\"Sample Friend 76\"},{\"uid\":100000000001077,\"name\":\"Sample Friend 77\"},{\"uid\":100000000001078,\"name\":\"Sample Friend 78\"},{\"uid\":100000000001079,\"name\":\"Sample Friend 79\"},{\"uid\":100000000001080,\"name\":\"Sample Friend 80\"},{\"uid\":100000000001081,\"name\":\"Sample Friend 81\"},{\"uid\":100000000001082,\"name\":\"Sample Friend 82\"},{\"uid\":100000000001083,\"name\":\"Sample Friend 83\"},{\"uid\":100000000001084,\"name\":\"Sample Friend 84\"},{\"uid\":100000000001085,\"name\":\"Sample Friend 85\"},{\"uid\":100000000001086,\"name\":\"Sample Friend 86\"},{\"uid\":100000000001087,\"name\":\"Sample Friend 87\"},{\"uid\":100000000001088,\"name\":\"Sample Friend 88\"},{\"uid\":100000000001089,\"name\":\"Sample Friend 89\"},{\"uid\":100000000001090,\"name\":\"Sample Friend 90\"},{\"uid\":100000000001091,\"name\":\"Sample Friend 91\"},{\"uid\":100000000001092,\"name\":\"Sample Friend 92\"},{\"uid\":100000000001093,\"name\":\"Sample Friend 93\"},{\"uid\":100000000001094,\"name\":\"Sample Friend 94\"},{\"uid\":100000000001095,\"name\":\"Sample Friend 95\"},{\"uid\":100000000001096,\"name\":\"Sample Friend 96\"},{\"uid\":100000000001097,\"name\":\"Sample Friend 97\"},{\"uid\":100000000001098,\"name\":\"Sample Friend 98\"},{\"uid\":100000000001099,\"name\":\"Sample Friend 99\"},{\"uid\":100000000001100,\"name\":\"Sample Friend 100\"},{\"uid\":100000000001101,\"name\":\"Sample Friend 101\"},{\"uid\":100000000001102,\"name\":\"Sample Friend 102\"},{\"uid\":100000000001103,\"name\":\"Sample Friend 103\"},{\"uid\":100000000001104,\"name\":\"Sample Friend 104\"},{\"uid\":100000000001105,\"name\":\"Sample Friend 105\"},{\"uid\":100000000001106,\"name\":\"Sample Friend 106\"},{\"uid\":100000000001107,\"name\":\"Sample Friend 107\"}]}]");
			GameStats.readyForScoreboard = true;
		}
		
		// While GameStats.firstTime is still true, a new location service is created, started and
		// kept in Ad.locationService; Init and the login buttons clear that flag.
		if (GameStats.firstTime)
		{
			Ad.locationService = new LocationService();
			Ad.locationService.Start();
		}

		// Clearing the three flags each time this component starts lets Celebrate post again for
		// every board.
		ItemScoreboard.celebrated = false;
		ItemScoreboard.celebrated_week = false;
		ItemScoreboard.celebrated_month = false;
		
		// GetInt returns 0 for a missing key, so missions are initialised once; after that the
		// flag stays 1 and later starts skip this block.
		if (PlayerPrefs.GetInt("missionInit") != 1)
		{
			PlayerPrefs.SetInt("missionInit", 1);
			Missions.missionsJson = missionsAsset.text;
			Missions.Init();
		}
		
		GameStats.InitApplication();
		GameStats.InitSoomlaStore();
		GameStats.InitUnidecode();
		
		// HUD sets timeScale to 0 on pause, and WaitForSeconds in Wait counts scaled time, so the
		// scale is reset here before Wait can be started.
		Time.timeScale = 1f;
		
		// With firstTime set, CheckAd runs after the 0.5 s delay in Wait; otherwise it runs at
		// once.
		if (GameStats.firstTime)
		{
			StartCoroutine(Wait());
		}
		else
		{
			CheckAd();
		}
	}

	private IEnumerator Wait()
	{
		yield return new WaitForSeconds(0.5f);
		
		CheckAd();
	}

	/// <summary>
	/// Three exclusive paths: a saved adImage sends Show to the ad object, else Ad.gameAwake sends
	/// ShowDefault, else Init starts the menu flow. In the two ad paths Init is not called here; it
	/// is public so it can be called from elsewhere.
	/// </summary>
	private void CheckAd()
	{
		if (PlayerPrefs.GetString("adImage") != null && PlayerPrefs.GetString("adImage") != string.Empty)
		{
			ad.SendMessage("Show");
		}
		else if (Ad.gameAwake)
		{
			ad.SendMessage("ShowDefault");
		}
		else
		{
			Init();
		}
	}

	/// <summary>
	/// FBautorized is 0 when never chosen (the GetInt default), 1 after choosing Facebook and 2
	/// after No thanks. With 0 the login panel opens; on the first run with a choice saved, the
	/// Game scene loads directly; otherwise the loader is hidden and the main menu shown,
	/// reconnecting only for value 1.
	/// </summary>
	public void Init()
	{
		Time.timeScale = 1f;
		
		// An active root object named Facebook with a FacebookLogin component has to exist when
		// this runs.
		facebookLogin = GameObject.Find("/Facebook").GetComponent<FacebookLogin>();

		if (PlayerPrefs.GetInt("FBautorized") == 0) 
		{
			facebookLoginGo.SetActive(true);
		}
		else if (GameStats.firstTime)
		{
			// Cleared before startGame, so the next Init in this scene takes the main-menu branch
			// instead of loading the game again.
			GameStats.firstTime = false;
			startGame();
		}
		else
		{
			loading.SetActive(false);
			
			if (PlayerPrefs.GetInt("FBautorized") == 0)
			{
				facebookLoginGo.SetActive(true);
			}
			else
			{
				// Value 2 skips Connect but still hides the login panel and opens the main menu.
				if (PlayerPrefs.GetInt("FBautorized") == 1)
				{
					facebookLogin.Connect();
				}
				
				facebookLoginGo.SetActive(false);
				mainMenu.SetActive(true);
			}
		}
	}

	public void startGame()
	{
		facebookLoginGo.SetActive(false);
		loading.SetActive(true);
		mainMenu.SetActive(false);
		StartCoroutine(Play());
	}

	/// <summary>
	/// LoadLevelAsync replaces the current scene with Game once loading finishes; the yield only
	/// waits for the operation.
	/// </summary>
	private IEnumerator Play()
	{
		AsyncOperation async = Application.LoadLevelAsync("Game");
		yield return async;
	}
	
	/// <summary>
	/// Button names not listed below are ignored.
	/// </summary>
	public void Click(string btn)
	{
		switch (btn) 
		{
			// Saving 1 makes later Init calls reconnect, and clearing firstTime stops Init from
			// loading the game directly on a later run of this scene.
			case "ButtonFBLogin":
				PlayerPrefs.SetInt("FBautorized", 1);
				GameStats.firstTime = false;
				facebookLogin.Connect();
				startGame();
				break;
				
			// Saving 2 records the refusal, so Init later skips both the login panel and Connect.
			case "ButtonFBNoThanx":
				PlayerPrefs.SetInt("FBautorized", 2);
				GameStats.firstTime = false;
				startGame();
				break;

			// Connects from the main menu with its loader shown, without loading the Game scene.
			case "ButtonConnect":
				mainMenu.SendMessage("ShowLoader");
				PlayerPrefs.SetInt("FBautorized", 1);
				facebookLogin.Connect();
				break;
				
			case "ButtonTallenorGames":
				Application.OpenURL("http://games.xhibitcorp.example");
				break;
		}
	}

	/// <summary>
	/// Reads the volume every frame so a saved change applies at once; GetFloat returns 0 for a
	/// missing key, which mutes this source.
	/// </summary>
	private void Update()
	{
		this.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("SFXVolume");
	}

	/// <summary>
	/// Posts only when the flag for the given type is still false, and sets it before posting so a
	/// repeat call during the upload does nothing. Types other than alltime, month and week are
	/// ignored. Example: bestDistance 1250 gives the message My score is 1250m.
	/// </summary>
	private void Celebrate(string type)
	{
		if (!ItemScoreboard.celebrated && type == "alltime") 
		{
			ItemScoreboard.celebrated = true;
			Facebook.instance.postMessageWithLinkAndLinkToImage("My score is " + GameStats.bestDistance + "m", "http://games.xhibitcorp.example/", "Running caveman", "http://games.xhibitcorp.example/rc_app/pics/icon.png", "Running Caveman", completionShareBestHandler);
		} 
		else if (!ItemScoreboard.celebrated_month && type == "month") 
		{
			ItemScoreboard.celebrated_month = true;
			Facebook.instance.postMessageWithLinkAndLinkToImage("My score is " + GameStats.bestDistance + "m", "http://games.xhibitcorp.example/", "Running caveman", "http://games.xhibitcorp.example/rc_app/pics/icon.png", "Running Caveman", completionShareBestHandlerMonth);
		} 
		else if (!ItemScoreboard.celebrated_week && type == "week") 
		{
			ItemScoreboard.celebrated_week = true;
			Facebook.instance.postMessageWithLinkAndLinkToImage("My score is " + GameStats.bestDistance + "m", "http://games.xhibitcorp.example/", "Running caveman", "http://games.xhibitcorp.example/rc_app/pics/icon.png", "Running Caveman", completionShareBestHandlerWeek);
		}
	}
    
	/// <summary>
	/// A null error means success and shows the caveman modal. Any other value shows the error
	/// modal and clears celebrated, so Celebrate can post the all-time score again.
	/// </summary>
	public static void completionShareBestHandler(string error, object result) 
	{
		if (error == null) 
		{
			GameObject.Find("Gui/CavemanModal").GetComponent<CavemanModal>().Show("Your result is shared on facebook successfully.", false);
		} 
		else 
		{
			GameObject.Find("Gui/Modal").GetComponent<Modal>().Show("Oops!", "Something went wrong. Please try again later.", false);
			ItemScoreboard.celebrated = false;
		}
	}
	
	/// <summary>
	/// Same handling as completionShareBestHandler, but on error it clears celebrated_month.
	/// </summary>
	public static void completionShareBestHandlerMonth(string error, object result) 
	{
		if (error == null) 
		{
			GameObject.Find("Gui/CavemanModal").GetComponent<CavemanModal>().Show("Your result is shared on facebook successfully.", false);
		} 
		else 
		{
			GameObject.Find("Gui/Modal").GetComponent<Modal>().Show("Oops!", "Something went wrong. Please try again later.", false);
			ItemScoreboard.celebrated_month = false;
		}
	}
	
	/// <summary>
	/// Same handling as completionShareBestHandler, but on error it clears celebrated_week.
	/// </summary>
	public static void completionShareBestHandlerWeek(string error, object result) 
	{
		if (error == null) 
		{
			GameObject.Find("Gui/CavemanModal").GetComponent<CavemanModal>().Show("Your result is shared on facebook successfully.", false);
		} 
		else 
		{
			GameObject.Find("Gui/Modal").GetComponent<Modal>().Show("Oops!", "Something went wrong. Please try again later.", false);
			ItemScoreboard.celebrated_week = false;
		}
	}
}
