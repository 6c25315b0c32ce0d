/*
 * Scripted runs that check the missions panel, missions being ticked and replaced at the end of a
 * run, rank-ups, and the records saved when a run ends. They use the same Play script helpers as
 * the game tests.
 */
using System.Linq;
using Xunit;
using static Play;

public class MissionTests
{
	/// <summary>
	/// Waits for the missions panel that opens 1.5 s into a run, then closes it.
	/// </summary>
	const string Ok = "wait 1.5\nclick Missions/Camera/ButtonOK\n";
	/// <summary>
	/// Runs until the hole at 526 m kills, then leaves the first end screen for the missions.
	/// </summary>
	const string ToEnd = "wait 91\nclick EndOfGame/First/ButtonExit\nwait 0.1\nshow\nclick Missions/Camera/ButtonClose\nwait 0.1\nshow\n";

	/// <summary>
	/// Marks the tutorial as done and appends more fields. With no missionInit, the game's first
	/// three missions are used, as the panel test shows.
	/// </summary>
	static string Prefs(string more)
	{
		return "{\"FBautorized\":2,\"tutorial\":1" + more + "}";
	}

	[Fact]
	public void MissionsPanelShowsThreeMissionsAndPausesUntilOk()
	{
		var play = Run(ToGame + Tap + "wait 1.5\nshow\nwait 1\nshow\nclick Missions/Camera/ButtonOK\nwait 1\nshow\n", Prefs(""));
		Assert.Contains("label Missions/Camera/Content/Mission1/Label: Pick up a tomahawk", play.Shows[0]);
		Assert.Contains("label Missions/Camera/Content/Mission2/Label: Collect 20 gems in one run", play.Shows[0]);
		Assert.Contains("label Missions/Camera/Content/Mission3/Label: Run 500 m", play.Shows[0]);
		Assert.Contains("sprite Missions/Camera/Content/Mission1/Icon: MissionTomahawk", play.Shows[0]);
		Assert.Equal(Meters(play.Shows[0]), Meters(play.Shows[1]));
		Assert.DoesNotContain("Missions/Camera", play.Shows[2]);
		Assert.True(Meters(play.Shows[2]) > Meters(play.Shows[1]) + 4);
	}

	[Fact]
	public void MetMissionIsTickedDuringRunThenCountedAndReplacedAtEnd()
	{
		// Shows[0], from PauseMissions about 6 s in, has only the tomahawk mission ticked. By the
		// end, Run 500 m is ticked too, three missions are counted, and each slot holds a new
		// mission.
		var play = Run(ToGame + Tap + Ok + "wait 4.5\n" + PauseMissions + ToEnd, Prefs(""));
		Assert.Contains("sprite Missions/Camera/Content/Mission1/Complete", play.Shows[0]);
		Assert.DoesNotContain("Mission2/Complete", play.Shows[0]);
		Assert.DoesNotContain("Mission3/Complete", play.Shows[0]);
		Assert.Contains("sprite Missions/Camera/Content/Mission3/Complete", play.Shows[1]);
		Assert.Contains("label EndOfGame/Last/LabelEndMeters", play.Shows[2]);
		Assert.Equal(3, play.Prefs.GetProperty("completeMissions").GetInt32());
		Assert.Equal("Throw 3 tomahawks", play.Prefs.GetProperty("Mission1desc").GetString());
		Assert.Equal("enemiesDead.Bat", play.Prefs.GetProperty("Mission2key").GetString());
		Assert.Equal("Get launched by a geyser", play.Prefs.GetProperty("Mission3desc").GetString());
	}

	[Fact]
	public void FiveCompletedOrThreeAtRank13RankUp()
	{
		// Two earlier completions plus this run's three make five, so rank 4 becomes 5 and the
		// count restarts at 0. At rank 13 three completions are enough. At rank 12 three bring no
		// rank panel and the rank stays.
		var five = Run(ToGame + Tap + Ok + ToEnd + "click Missions/Camera/Rank/ButtonCloseRank\nwait 0.1\nshow\n", Prefs(",\"completeMissions\":2,\"rank\":4"));
		Assert.Contains("label Missions/Camera/Rank/LabelRankOld: 4", five.Shows[1]);
		Assert.Contains("label Missions/Camera/Rank/LabelRankNew: 5", five.Shows[1]);
		Assert.Contains("label EndOfGame/Last/LabelEndMeters", five.Shows[2]);
		Assert.Equal(5, five.Prefs.GetProperty("rank").GetInt32());
		Assert.Equal(0, five.Prefs.GetProperty("completeMissions").GetInt32());

		var thirteen = Run(ToGame + Tap + Ok + ToEnd, Prefs(",\"rank\":13"));
		Assert.Contains("label Missions/Camera/Rank/LabelRankNew: 14", thirteen.Shows[1]);
		Assert.Equal(14, thirteen.Prefs.GetProperty("rank").GetInt32());
		Assert.Equal(0, thirteen.Prefs.GetProperty("completeMissions").GetInt32());

		var twelve = Run(ToGame + Tap + Ok + ToEnd, Prefs(",\"rank\":12"));
		Assert.DoesNotContain("Rank/", twelve.Shows[1]);
		Assert.Contains("label EndOfGame/Last/LabelEndMeters", twelve.Shows[1]);
		Assert.Equal(12, twelve.Prefs.GetProperty("rank").GetInt32());
	}

	[Fact]
	public void EndOfRunSavesRecordsAndResultsShowTheDistanceMessage()
	{
		// The hole at 526 m ends the run, so the best of 1000 stays and total distance becomes
		// 2000 + 526 = 2526. Total flight grows by exactly the new longest flight, so this run's
		// flight beat the old record of 1.
		var play = Run(ToGame + Tap + "wait 27\nbutton Jump\nwait 0.7\nbutton Jump\nwait 0.7\nbutton Jump\nwait 63\nclick EndOfGame/First/ButtonExit\nwait 6\nshow\n",
			"{\"FBautorized\":2,\"tutorial\":1,\"missionInit\":1,\"bestDistance\":1000,\"totalDistance\":2000,\"longestFlight\":1,\"totalFlight\":10}");
		Assert.Equal("Menu", Status(play.Shows[0], "scene"));
		Assert.Matches("label Gui/Results/LabelResult: 526m (Good job! Now do it again!|The whole new world awaits you. Play again!|Now show off to your friends!)", play.Shows[0]);
		Assert.Equal(1000, play.Prefs.GetProperty("bestDistance").GetInt32());
		Assert.Equal(2526, play.Prefs.GetProperty("totalDistance").GetInt32());
		int flight = play.Prefs.GetProperty("longestFlight").GetInt32();
		Assert.True(flight > 1);
		Assert.Equal(10 + flight, play.Prefs.GetProperty("totalFlight").GetInt32());
	}
}
