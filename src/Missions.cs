using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// The run's counters and the three current missions. A mission is a counter key (a Missions or
/// GameStats field, or a field and an Enemies name such as "enemiesDead.Bat"), the value it must
/// reach, a description and an icon; the missions still to come wait in PlayerPrefs "missions".
/// </summary>
public static class Missions
{
	public static int collectedTomahawks, collectedSpears, collectedBows, collectedTorchs;
	public static int collectedLeafs, collectedRocks, collectedMagnets, collectedTurbos;
	public static int numTomahawks, numSpears, numBows, numFireballs;
	public static int platformsCreatedCave, platformsCreatedForest, platformsCreatedIce, platformsCreatedLava;
	public static int platformsTouchedCave, platformsTouchedForest, platformsTouchedIce, platformsTouchedLava;
	public static int geyserJump, sabretoothSquashed;
	public static string killedBy = string.Empty;
	public static Dictionary<Enemies, int> enemiesCount = new Dictionary<Enemies, int>();
	public static Dictionary<Enemies, int> enemiesDead = new Dictionary<Enemies, int>();
	public static Dictionary<Enemies, int> jumpOver = new Dictionary<Enemies, int>();
	public static Dictionary<string, bool> missionComplete = new Dictionary<string, bool>();
	public static string missionsJson;
	public static bool newRank;

	static Missions()
	{
		Reset();
	}

	/// <summary>
	/// Clears this run's counters.
	/// </summary>
	public static void Reset()
	{
		foreach (var f in typeof(Missions).GetFields())
			if (f.FieldType == typeof(int))
				f.SetValue(null, 0);
		killedBy = string.Empty;
		foreach (Enemies e in System.Enum.GetValues(typeof(Enemies)))
		{
			enemiesCount[e] = 0;
			enemiesDead[e] = 0;
			jumpOver[e] = 0;
		}
		for (int i = 1; i <= 3; i++)
			missionComplete["mission" + i] = false;
	}

	/// <summary>
	/// Seeds the three current missions from missionsJson and keeps the rest for later.
	/// </summary>
	public static void Init()
	{
		PlayerPrefs.SetString("missions", missionsJson);
		for (int i = 1; i <= 3; i++)
			Next(i);
	}

	/// <summary>
	/// A mission is complete when its counter has reached its value in this run; "killedBy" counts
	/// 1 when the run ended by that name.
	/// </summary>
	public static void CheckMissions()
	{
		for (int i = 1; i <= 3; i++)
		{
			string key = PlayerPrefs.GetString("Mission" + i + "key");
			missionComplete["mission" + i] = key != string.Empty && Count(key) >= PlayerPrefs.GetInt("Mission" + i + "value");
		}
	}

	/// <summary>
	/// Counts each completed mission into "completeMissions" and puts the next mission in its place.
	/// </summary>
	public static void UpdateMissions()
	{
		for (int i = 1; i <= 3; i++)
		{
			if (PlayerPrefs.GetString("Mission" + i + "key") != string.Empty && missionComplete["mission" + i])
			{
				PlayerPrefs.SetInt("completeMissions", PlayerPrefs.GetInt("completeMissions") + 1);
				missionComplete["mission" + i] = false;
				Next(i);
			}
		}
	}

	static void Next(int slot)
	{
		JSONNode left = JSON.Parse(PlayerPrefs.GetString("missions"));
		JSONNode mission = left == null ? null : left[0];
		PlayerPrefs.SetString("Mission" + slot + "key", mission == null ? string.Empty : (string)mission["key"]);
		PlayerPrefs.SetString("Mission" + slot + "desc", mission == null ? string.Empty : (string)mission["desc"]);
		PlayerPrefs.SetString("Mission" + slot + "icon", mission == null ? string.Empty : (string)mission["icon"]);
		PlayerPrefs.SetInt("Mission" + slot + "value", mission == null ? 0 : int.Parse(mission["value"]));
		if (mission != null)
		{
			((JSONArray)left).Remove(0);
			PlayerPrefs.SetString("missions", left.ToString());
		}
	}

	static int Count(string key)
	{
		string[] parts = key.Split('.');
		if (parts[0] == "killedBy")
			return killedBy == parts[1] ? 1 : 0;
		var field = typeof(Missions).GetField(parts[0]) ?? typeof(GameStats).GetField(parts[0]);
		object value = field.GetValue(null);
		if (value is Dictionary<Enemies, int> perEnemy)
			return perEnemy[(Enemies)System.Enum.Parse(typeof(Enemies), parts[1])];
		return (int)value;
	}
}
