/*
 * Runs the end-of-run screens. ShowFirst takes the distance and flight results and offers a
 * continue for ten seconds. If time runs out or the player exits, control passes to missions.
 * Continue opens a buy dialog for an extra life, priced by how many lives were already bought. A
 * completed life purchase starts a 3-2-1-go countdown, after which main resumes the game. ShowLast
 * counts up the final results for five seconds and then loads the Menu scene.
 */
using UnityEngine;
using Prime31;
using com.soomla.unity;

public class EndOfGame : MonoBehaviour {
	
	public GameObject window;
	public GameObject first;
	public GameObject last;
	public GameObject buyDialog;
	public GameObject notEnoughGems;
	public GameObject countdownObject;
	public GameObject hud;
	public GameObject main;
	public GameObject missions;
	
	public UILabel labelSeconds;
	public UILabel labelMeters;
	public UILabel labelCountdown;
	public UILabel labelEndMeters;
	public UILabel labelEndGems;
	public UILabel labelEndTotalGems;
	public UILabel labelGems;
	
	/// <summary>
	/// Length of the resume countdown in seconds.
	/// </summary>
	private const float RESUME_TIME = 3.0f;
	
	private int meters;
	private int flight;
	/// <summary>
	/// Climbs from 0 to 1 over one second and drives the count-up of the result labels.
	/// </summary>
	private float timeCounter;
	/// <summary>
	/// Real-time stamp of the previous Update, so timing is not affected by Time.timeScale.
	/// </summary>
	private float firstTime;
	
	/// <summary>
	/// Seconds left before the first screen gives up or the last screen leaves for the menu.
	/// </summary>
	private float countdown;
	/// <summary>
	/// Seconds left in the resume countdown; zero or below means it is not running.
	/// </summary>
	private float resumeTime;
	private int totalCoins;
	
	/// <summary>
	/// Lives bought so far; it picks the price tier, 0 for 5000, 1 for 10000 and 2 or more for
	/// 20000.
	/// </summary>
	private int lifePurchased;
	
	// Use this for initialization
	void Start () {
		HideAll();
		
		firstTime = Time.realtimeSinceStartup;
	}
	
	private void HideAll() {
		window.SetActive(false);
		first.SetActive(false);
		last.SetActive(false);
		buyDialog.SetActive(false);
		countdownObject.SetActive(false);
	}
	
	void OnEnable() {
        com.soomla.unity.Events.OnItemPurchased += onItemPurchased;
    }
 
    void OnDisable() {
        com.soomla.unity.Events.OnItemPurchased -= onItemPurchased;
    }

	// Update is called once per frame
	void Update () {
		// delta time
		float delta = Time.realtimeSinceStartup - firstTime;
		firstTime = Time.realtimeSinceStartup;
		
		// handle back button
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Only one panel is checked per press, in this order.
			if(first.activeSelf)
				Click("ButtonExit");
			else if(last.activeSelf)
				Click("ButtonClose");
			else if(buyDialog.activeSelf)
				Click("ButtonExit");
		}
		
		// expire time
		if(first.activeSelf) {
			if(timeCounter < 1f) {
				timeCounter += delta;
				if(timeCounter >= 1f) {
					labelMeters.text = "" + meters;
				}
				else {
					// Example: with 500 meters and timeCounter at 0.4, the label shows 200.
					labelMeters.text = "" + Mathf.Round(timeCounter * meters);
				}
			}
			
			if(countdown > 0f) {
				countdown -= delta;
				labelSeconds.text = "" + Mathf.Round(countdown);
			}
			else {
				// Expiry behaves like ButtonExit.
				HideAll();
				missions.SendMessage("ShowMissions");
			}
		}
		
		if(last.activeSelf) {
			if(timeCounter < 1f) {
				timeCounter += delta;
				if(timeCounter >= 1f) {
					labelEndMeters.text = "" + meters + " m";
					labelEndGems.text = "" + GameStats.coins;
					labelEndTotalGems.text = "" + LocalStoreInfo.CurrencyBalance;
				}
				else {
					labelEndMeters.text = "" + Mathf.Round(timeCounter * meters) + " m";
					labelEndGems.text = "" + Mathf.Round(timeCounter * GameStats.coins);
					// totalCoins is the balance captured in ShowLast, so the total climbs toward
					// balance plus this run's coins.
					labelEndTotalGems.text = "" + (totalCoins + Mathf.Round(timeCounter * GameStats.coins));
				}
			}
			
			if(countdown > 0f) {
				countdown -= delta;
			}
			else {
				GoToMenu();
			}
		}
		
		// resume countdown
		if(resumeTime > 0f) {
			resumeTime -= delta;
			// The 3 seconds are stretched onto 4 labels, each lasting 0.75 s. At resumeTime 2.5,
			// relTime is 3.33 and shows "3". At 1.0 it is 1.33 and shows "1". At 0.5 it is 0.67
			// and shows "go".
			float relTime = (RESUME_TIME + 1f) / RESUME_TIME * resumeTime;
			
			if(relTime > RESUME_TIME)
				labelCountdown.text = "3";
			else if(relTime > RESUME_TIME - 1f)
				labelCountdown.text = "2";
			else if(relTime > RESUME_TIME - 2f)
				labelCountdown.text = "1";
			else
				labelCountdown.text = "go";
			
			// The fractional part of relTime falls from 1 to 0 within each label's slot, so each
			// label shrinks from about 300 to 100. At relTime 3.5 the scale is 200.
			float scale = 100f + 200f * (relTime - Mathf.Floor(relTime));
			countdownObject.transform.localScale = new Vector3(scale, scale, 1f);
			
			if(resumeTime <= 0f) {
				countdownObject.SetActive(false);
				hud.SetActive(true);
				main.SendMessage("ResumeGame");
			}
		}
	}
	
	public void ShowFirst(System.Collections.ArrayList results) {
		// Both entries must be boxed ints, or the cast throws.
		meters = (int)results[0];
		flight = (int)results[1];
		
		window.SetActive(true);
		first.SetActive(true);
		last.SetActive(false);
		buyDialog.SetActive(false);
		countdownObject.SetActive(false);
		hud.SetActive(false);
		timeCounter = 0f;
		countdown = 10.0f;
		labelSeconds.text = "" + Mathf.Round(countdown);

	}
	
	private void ShowLast() {
		
		window.SetActive(true);
		first.SetActive(false);
		last.SetActive(true);
		buyDialog.SetActive(false);
		countdownObject.SetActive(false);
		timeCounter = 0f;
		countdown = 5.0f;
		// The balance is read before GameStats.Restart and is used as the base of the count-up.
		totalCoins = LocalStoreInfo.CurrencyBalance;
		
		GameStats.flight = flight;
		GameStats.Restart(meters);
	}
	
	private void ShowBuyDialog() {
		UpdateGemsLabel();
		
		// Tell store you're Opening
   		StoreController.StoreOpening();
		
		window.SetActive(true);
		first.SetActive(false);
		last.SetActive(false);
		buyDialog.SetActive(true);
		countdownObject.SetActive(false);
	}
	
	/// <summary>
	/// The prices shown here match the balance thresholds checked under ButtonBuy.
	/// </summary>
	private void UpdateGemsLabel() {
		if(lifePurchased < 1)
			labelGems.text = "5.000 gems?";
		else if(lifePurchased < 2)
			labelGems.text = "10.000 gems?";
		else
			labelGems.text = "20.000 gems?";
	}
	
	private void GoToMenu() {
		HideAll();
		
		// Tell store you're closing
   		StoreController.StoreClosing();
		
		Application.LoadLevelAsync("Menu");
	}
	
	public void onItemPurchased(PurchasableVirtualItem pvi)
   	{
		Debug.Log("OnItemPurchased EndOfGame");
		// Only the three life items resume the game; other purchases are ignored.
		if(pvi.ItemId == RunningCavemanAssets.LIFE1.ItemId || 
			pvi.ItemId == RunningCavemanAssets.LIFE2.ItemId ||
			pvi.ItemId == RunningCavemanAssets.LIFE3.ItemId)
		{
			ResumeGame();
		}
   	}
	
	private void showNotEnoughGems() {
		NGUITools.SetActive(notEnoughGems, true);
		NGUITools.SetActive(buyDialog, false);
	}
	
	private void ResumeGame() {
		// increment lives counter
		lifePurchased++;
		
		// tell main to do player resume
		main.SendMessage("PrepareResume");
		
		// hide all
		HideAll();
		
		// set resume time
		countdownObject.SetActive(true);
		resumeTime = RESUME_TIME;
	}
	
	private void Click(string btn) {
		switch(btn) {
		case "ButtonContinue":
			ShowBuyDialog();
			break;
		case "ButtonExit":
			HideAll();
			missions.SendMessage("ShowMissions");
			break;
		case "ButtonClose":
			GoToMenu();
			break;
		case "ButtonBuy":
			// In the editor the store is skipped and the game resumes at once.
			if(Application.isEditor) {
				ResumeGame();
			}
			else {
				// The price tier is chosen by lifePurchased. If the balance is short, the
				// not-enough dialog opens instead of a purchase.
				if(lifePurchased < 1) {
					if(LocalStoreInfo.CurrencyBalance < 5000)
						showNotEnoughGems();
					else
						StoreInventory.BuyItem(RunningCavemanAssets.LIFE1.ItemId);
				}
				else if(lifePurchased < 2) {
					if(LocalStoreInfo.CurrencyBalance < 10000)
						showNotEnoughGems();
					else
						StoreInventory.BuyItem(RunningCavemanAssets.LIFE2.ItemId);
				}
				else {
					if(LocalStoreInfo.CurrencyBalance < 20000)
						showNotEnoughGems();
					else
						StoreInventory.BuyItem(RunningCavemanAssets.LIFE3.ItemId);
				}
			}
			break;
		}
	}
}
