using UnityEngine;
using com.soomla.unity;

/// <summary>
/// State shared by the scenes: the current run, the saved totals, the social session and the
/// amounts that the shop's upgrade levels give.
/// </summary>
public static class GameStats
{
	public static PlayerState state;
	public static bool pause;
	public static bool inMenu;
	public static bool magnet;
	public static int coins;
	public static GameObject player;
	public static float speed;

	public static int currentMeters;
	public static int currentFlight;
	public static int currentOnRock;
	public static int lastDistance;
	public static int flight;
	public static int bestDistance;
	public static int totalDistance;
	public static int longestFlight;
	public static int totalFlight;

	public static bool unlockedLevelCave;
	public static bool unlockedLevelIce;
	public static bool unlockedLevelLava;

	public static bool firstTime = true;
	public static bool gameSessionStarted;
	public static bool readyForScoreboard;
	public static bool connectionError;
	public static string session = string.Empty;
	public static string update_score = string.Empty;
	public static string friends_id = string.Empty;
	public static GameObject menuParent;
	public static bool billingSuported;

	private static bool storeInited;

	/// <summary>
	/// Each upgrade level adds one more pickup's worth: 3 weapons (2 torches) or 3 seconds (5 for
	/// the magnet), read when asked so an upgrade counts in the next run.
	/// </summary>
	public static int numOfTomahawks { get { return 3 * (Level(RunningCavemanAssets.TOMAHAWK) + 1); } }
	public static int numOfSpears { get { return 3 * (Level(RunningCavemanAssets.SPEAR) + 1); } }
	public static int numOfBows { get { return 3 * (Level(RunningCavemanAssets.BOW) + 1); } }
	public static int numOfFireballs { get { return 2 * (Level(RunningCavemanAssets.TORCH) + 1); } }
	public static int rockDuration { get { return 3 * (Level(RunningCavemanAssets.ROCK) + 1); } }
	public static int flyDuration { get { return 3 * (Level(RunningCavemanAssets.LEAF) + 1); } }
	public static int magnetDuration { get { return 5 * (Level(RunningCavemanAssets.MAGNET) + 1); } }
	public static float turboPower { get { return 5 * (Level(RunningCavemanAssets.TURBO) + 1); } }

	private static int Level(VirtualGood good)
	{
		return StoreInventory.GetGoodUpgradeLevel(good.ItemId);
	}

	/// <summary>
	/// Ends a run (0 meters when quit): saves the distance and flight records and totals, gives the
	/// run's gems to the store and prepares the score for the next results request.
	/// </summary>
	public static void Restart(int meters)
	{
		lastDistance = meters;
		bestDistance = Mathf.Max(bestDistance, meters);
		totalDistance += meters;
		longestFlight = Mathf.Max(longestFlight, flight);
		totalFlight += flight;
		PlayerPrefs.SetInt("bestDistance", bestDistance);
		PlayerPrefs.SetInt("totalDistance", totalDistance);
		PlayerPrefs.SetInt("longestFlight", longestFlight);
		PlayerPrefs.SetInt("totalFlight", totalFlight);
		StoreInventory.GiveItem(RunningCavemanAssets.GEMS.ItemId, coins);
		update_score = "&score=" + meters + "&total_distance=" + totalDistance + "&total_flight=" + totalFlight + "&longest_flight=" + longestFlight;
	}

	/// <summary>
	/// Gives this install its own id once.
	/// </summary>
	public static void InitApplication()
	{
		if (PlayerPrefs.GetString("AppId") == string.Empty)
			PlayerPrefs.SetString("AppId", System.Guid.NewGuid().ToString("N"));
	}

	public static void InitSoomlaStore()
	{
		if (storeInited)
			return;
		StoreController.Initialize(new RunningCavemanAssets());
		billingSuported = StoreController.billingSupported;
		storeInited = true;
	}

	public static void InitUnidecode()
	{
	}

	public static void getUpdates()
	{
	}
}
