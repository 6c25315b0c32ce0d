/*
 * Tests the mission and end-of-run rules directly on the static Missions and GameStats classes,
 * with no scripted run. Each test writes mission slots into PlayerPrefs and sets counters. It then
 * calls CheckMissions, UpdateMissions or Restart and reads missionComplete or PlayerPrefs. Because
 * that state is static and shared, the tests start from Missions.Reset. The Engine collection
 * keeps them from running at the same time as the other tests in that collection.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules under the missions and the end of a run, on the game's own classes.
/// </summary>
[Collection("Engine")]
public class MissionRuleTests
{
	/// <summary>
	/// Writes the slot's key and target: slot 2 with coins and 20 sets Mission2key to coins and
	/// Mission2value to 20.
	/// </summary>
	static void Mission(int slot, string key, int value)
	{
		PlayerPrefs.SetString("Mission" + slot + "key", key);
		PlayerPrefs.SetInt("Mission" + slot + "value", value);
	}

	/// <summary>
	/// Checks one kind of mission in slot 1, which must be open before reach runs and complete
	/// after it.
	/// </summary>
	static void Completes(string key, int value, Action reach)
	{
		Missions.Reset();
		// Zeroes the GameStats counters so that a value left by an earlier call, such as
		// currentMeters 500, cannot meet the next mission early.
		GameStats.currentMeters = GameStats.coins = GameStats.currentFlight = GameStats.currentOnRock = 0;
		Mission(1, key, value);
		Missions.CheckMissions();
		Assert.False(Missions.missionComplete["mission1"], key);
		reach();
		Missions.CheckMissions();
		Assert.True(Missions.missionComplete["mission1"], key);
	}

	[Fact]
	public void EachKindOfCounterCompletesItsMission()
	{
		Completes("collectedTorchs", 2, () => Missions.collectedTorchs = 2);
		Completes("numFireballs", 3, () => Missions.numFireballs = 3);
		Completes("platformsTouchedIce", 1, () => Missions.platformsTouchedIce++);
		Completes("geyserJump", 1, () => Missions.geyserJump++);
		Completes("sabretoothSquashed", 1, () => Missions.sabretoothSquashed++);
		Completes("enemiesDead.Bat", 2, () => Missions.enemiesDead[Enemies.Bat] = 2);
		Completes("jumpOver.PolarBear", 1, () => Missions.jumpOver[Enemies.PolarBear] = 1);
		Completes("enemiesCount.CaveWorm", 1, () => Missions.enemiesCount[Enemies.CaveWorm] = 1);
		Completes("killedBy.Hole", 1, () => Missions.killedBy = "Hole");
		Completes("currentMeters", 500, () => GameStats.currentMeters = 500);
		Completes("coins", 20, () => GameStats.coins = 20);
		Completes("currentFlight", 50, () => GameStats.currentFlight = 50);
		Completes("currentOnRock", 50, () => GameStats.currentOnRock = 50);
	}

	[Fact]
	public void OtherCountersOrKillersDoNotCompleteAndResetClears()
	{
		// Each counter moved here belongs to a different killer, enemy or item than its mission
		// names, so none of the missions completes. Bows then reach 1, but Reset runs before the
		// check, so mission 3 stays open and killedBy is emptied.
		Missions.Reset();
		Mission(1, "killedBy.Hole", 1);
		Mission(2, "enemiesDead.Bat", 1);
		Mission(3, "collectedBows", 1);
		Missions.killedBy = "CaveWorm";
		Missions.enemiesDead[Enemies.CaveWorm] = 3;
		Missions.collectedSpears = 5;
		Missions.CheckMissions();
		Assert.False(Missions.missionComplete["mission1"]);
		Assert.False(Missions.missionComplete["mission2"]);
		Assert.False(Missions.missionComplete["mission3"]);
		Missions.collectedBows = 1;
		Missions.Reset();
		Missions.CheckMissions();
		Assert.False(Missions.missionComplete["mission3"]);
		Assert.Equal(string.Empty, Missions.killedBy);
	}

	[Fact]
	public void OnlyMetMissionsAreCountedAndReplacedInOrderUntilNoneAreLeft()
	{
		// There are four missions, A to D. Once B, in slot 2, is met, the count is 1 and slot 2
		// takes D, the next unused mission, while A and C stay. Meeting A and C then raises the
		// count to 3 and empties slots 1 and 3, since no missions are left.
		PlayerPrefs.SetInt("completeMissions", 0);
		Missions.missionsJson = "[{\"key\":\"collectedBows\",\"value\":1,\"desc\":\"A\",\"icon\":\"a\"},{\"key\":\"collectedSpears\",\"value\":1,\"desc\":\"B\",\"icon\":\"b\"},"
			+ "{\"key\":\"collectedRocks\",\"value\":1,\"desc\":\"C\",\"icon\":\"c\"},{\"key\":\"collectedLeafs\",\"value\":2,\"desc\":\"D\",\"icon\":\"d\"}]";
		Missions.Init();
		Missions.Reset();
		Missions.collectedSpears = 1;
		Missions.CheckMissions();
		Missions.UpdateMissions();
		Assert.Equal(1, PlayerPrefs.GetInt("completeMissions"));
		Assert.Equal("A", PlayerPrefs.GetString("Mission1desc"));
		Assert.Equal("D", PlayerPrefs.GetString("Mission2desc"));
		Assert.Equal("collectedLeafs", PlayerPrefs.GetString("Mission2key"));
		Assert.Equal("C", PlayerPrefs.GetString("Mission3desc"));

		Missions.collectedBows = Missions.collectedRocks = 1;
		Missions.CheckMissions();
		Missions.UpdateMissions();
		Assert.Equal(3, PlayerPrefs.GetInt("completeMissions"));
		Assert.Equal(string.Empty, PlayerPrefs.GetString("Mission1key"));
		Assert.Equal(string.Empty, PlayerPrefs.GetString("Mission3key"));
		Assert.Equal("D", PlayerPrefs.GetString("Mission2desc"));
	}

	[Fact]
	public void RestartKeepsTheBestAddsTotalsAndPaysTheGems()
	{
		// Restart at 200 m with a flight of 25 keeps the best of 300 and the longest flight of 40.
		// The totals become 1000 + 200 = 1200 and 100 + 25 = 125, the 12 coins are added to the
		// balance, and update_score carries the new figures. A second run of 450 m with a flight
		// of 60 beats both records.
		GameStats.bestDistance = 300;
		GameStats.totalDistance = 1000;
		GameStats.longestFlight = 40;
		GameStats.totalFlight = 100;
		int balance = LocalStoreInfo.CurrencyBalance;
		GameStats.coins = 12;
		GameStats.flight = 25;
		GameStats.Restart(200);
		Assert.Equal(200, GameStats.lastDistance);
		Assert.Equal(300, PlayerPrefs.GetInt("bestDistance"));
		Assert.Equal(1200, PlayerPrefs.GetInt("totalDistance"));
		Assert.Equal(40, PlayerPrefs.GetInt("longestFlight"));
		Assert.Equal(125, PlayerPrefs.GetInt("totalFlight"));
		Assert.Equal(balance + 12, LocalStoreInfo.CurrencyBalance);
		Assert.Equal("&score=200&total_distance=1200&total_flight=125&longest_flight=40", GameStats.update_score);
		GameStats.flight = 60;
		GameStats.Restart(450);
		Assert.Equal(450, PlayerPrefs.GetInt("bestDistance"));
		Assert.Equal(60, PlayerPrefs.GetInt("longestFlight"));
	}
}
