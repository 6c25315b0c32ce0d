/*
 * End-to-end tests of the runner game. Each test writes a play session as text commands such as
 * wait, show, button, click, key, slide and touch, and passes it to Run, optionally with starting
 * prefs in JSON. It then reads the text snapshots in Shows, indexed in the order the script's show
 * steps produce them. Meters and Status pull the distance or a named status field out of a
 * snapshot, and Prefs and Output give the saved prefs and printed text. ToGame, Tap and the other
 * Play strings are ready-made script pieces that the tests put in front of their own steps.
 */
using System.Linq;
using Xunit;
using static Play;

public class GameTests
{
	[Fact]
	public void RunStartsOnTapAndHudShowsDistance()
	{
		// Before the tap the distance stays at 0 m. Three seconds after it the run has covered 15
		// to 20 m, about 5 to 6.7 m each second.
		var play = Run(ToGame + "wait 1\nshow\n" + Tap + "wait 3\nshow\n");
		Assert.Contains("label TapToPlay: Tap to play", play.Shows[0]);
		Assert.Equal(0, Meters(play.Shows[0]));
		int meters = Meters(play.Shows[1]);
		Assert.InRange(meters, 15, 20);
		Assert.DoesNotContain("TapToPlay", play.Shows[1]);
		Assert.Contains("label Hud/LabelDistance: " + meters + "m", play.Shows[1]);
	}

	[Fact]
	public void JumpThenDoubleJumpWithButtonAndOnScreenJump()
	{
		// A second Jump while still airborne gives DoubleJump 0.034 s later, just over one frame
		// at the 30 frames per second the FPS test reads. After 2 s the runner has landed, and the
		// on-screen Hud/ButtonJump starts a jump just like the Jump button.
		var play = Run(ToGame + Tap + "wait 1\nbutton Jump\nwait 0.1\nshow\nbutton Jump\nwait 0.034\nshow\nwait 2\nshow\npress Hud/ButtonJump\nwait 0.1\nshow\n");
		Assert.Equal("Jump", Status(play.Shows[0], "state"));
		Assert.Equal("DoubleJump", Status(play.Shows[1], "state"));
		Assert.Equal("Run", Status(play.Shows[2], "state"));
		Assert.Equal("Jump", Status(play.Shows[3], "state"));
	}
}

public class GameplayTests
{
	[Fact]
	public void LevelsCycleFromForestThroughCaveWithSpeedTiers()
	{
		// After 72 s of running, the distance is 420 to 460 m and the cave ambience has replaced
		// the forest one. Twelve seconds later, past 500 m, the runner is in RunFast and the
		// ambience is IceSFX, LavaSFX or ForestSFX.
		var play = Run(ToGame + Tap + "wait 10\nshow\nwait 62\nshow\nwait 12\nshow\n");
		Assert.Contains("audio ForestSFX", play.Shows[0]);
		Assert.Equal("Run", Status(play.Shows[0], "state"));
		Assert.InRange(Meters(play.Shows[1]), 420, 460);
		Assert.Contains("audio CaveSFX", play.Shows[1]);
		Assert.DoesNotContain("audio ForestSFX", play.Shows[1]);
		Assert.True(Meters(play.Shows[2]) > 500);
		Assert.Equal("RunFast", Status(play.Shows[2], "state"));
		Assert.Matches("audio (Ice|Lava|Forest)SFX", play.Shows[2]);
	}

	/// <summary>
	/// Starting prefs that mark the tutorial as done and preset two missions: one geyser launch and
	/// one death by a hole.
	/// </summary>
	const string GeyserAndHoleMissions = "{\"FBautorized\":2,\"tutorial\":1,\"missionInit\":1,\"Mission1key\":\"geyserJump\",\"Mission1value\":1,\"Mission1desc\":\"Geyser\",\"Mission2key\":\"killedBy.Hole\",\"Mission2value\":1,\"Mission2desc\":\"Hole\"}";

	[Fact]
	public void SpikesSlowGeyserLaunchesAndHoleKills()
	{
		// The script first closes the missions panel that opens 1.5 s in, and at 19.3 s the runner
		// is in FallDown at 110 to 116 m. Shows[1] and Shows[2] come from the two PauseMissions
		// steps, 2.6 s apart, so the geyser mission turns from open to ticked between them while
		// the hole mission stays open. The last two snapshots show the run dying and then the
		// first end screen.
		var play = Run(ToGame + Tap + "wait 1.5\nclick Missions/Camera/ButtonOK\nwait 17.8\nshow\nwait 26.8\n" + PauseMissions + "wait 2.6\n" + PauseMissions + "wait 42\nshow\nwait 4\nshow\n", GeyserAndHoleMissions);
		Assert.Equal("FallDown", Status(play.Shows[0], "state"));
		Assert.InRange(Meters(play.Shows[0]), 110, 116);
		Assert.DoesNotContain("Mission1/Complete", play.Shows[1]);
		Assert.Contains("sprite Missions/Camera/Content/Mission1/Complete", play.Shows[2]);
		Assert.DoesNotContain("Mission2/Complete", play.Shows[2]);
		Assert.Equal("Dying", Status(play.Shows[3], "state"));
		Assert.Contains("label EndOfGame/First/LabelMeters", play.Shows[4]);
		Assert.Contains("label EndOfGame/First/LabelSeconds", play.Shows[4]);
	}

	[Fact]
	public void WeaponPickedUpFiredCountedAndEmptiedBackToCudgel()
	{
		// By 5.2 s a tomahawk has been picked up, with its icon and shoot button. After two throws
		// only Line0 is lit, so one throw is left; the third throw empties it and brings back the
		// Cudgel with no lines and no shoot button.
		var play = Run(ToGame + Tap + "wait 5.2\nshow\nbutton Fire1\nwait 0.6\nbutton Fire1\nwait 0.5\nshow\nbutton Fire1\nwait 0.5\nshow\n");
		Assert.Equal("Tomahawk", Status(play.Shows[0], "weapon"));
		Assert.Contains("sprite Hud/IconTomahawk: Tomahawk", play.Shows[0]);
		Assert.Contains("sprite Hud/ButtonShoot/Tomahawk", play.Shows[0]);
		Assert.Contains("sprite Hud/WeaponLines/Line0", play.Shows[1]);
		Assert.DoesNotContain("Line1", play.Shows[1]);
		Assert.Equal("Cudgel", Status(play.Shows[2], "weapon"));
		Assert.Contains("sprite Hud/IconCudgel", play.Shows[2]);
		Assert.DoesNotContain("WeaponLines", play.Shows[2]);
		Assert.DoesNotContain("ButtonShoot", play.Shows[2]);
	}

	[Fact]
	public void TomahawkKillsBatAndFourGemsDrop()
	{
		// Both scripts reach 5 gems at 5.2 s. Only the one that throws gains 4 more, 9 in all, 1.5
		// s later; the one that doesn't throw is still at 5.
		var killed = Run(ToGame + Tap + "wait 5.2\nshow\nbutton Fire1\nwait 1.5\nshow\n");
		var missed = Run(ToGame + Tap + "wait 5.2\nwait 1.5\nshow\n");
		Assert.Equal(5, int.Parse(Status(killed.Shows[0], "gems")));
		Assert.Equal(9, int.Parse(Status(killed.Shows[1], "gems")));
		Assert.Equal(5, int.Parse(Status(missed.Shows[0], "gems")));
	}

	[Fact]
	public void BearAppearsAheadKillsWhenReachedAndATomahawkKillsItForFourGems()
	{
		// Two bought lives carry the run past the holes at 526 and 568 m to the polar bear at 601 m.
		string toBear = ToHole + Continue + "wait 13\n" + Continue + "wait 7.5\nshow\n";
		// If nothing is thrown, the bear at 601 m lets the runner keep RunFast 1.5 s on and kills
		// it 0.5 s after that. A throw at 601 m instead keeps RunFast, adds 4 gems within 2 s and
		// carries the run further.
		var reached = Run(toBear + "wait 1.5\nshow\nwait 0.5\nshow\n", Gems(15000));
		var killed = Run(toBear + "button Fire1\nwait 2\nshow\nwait 0.5\nshow\n", Gems(15000));
		Assert.Equal(601, Meters(reached.Shows[0]));
		Assert.Equal("RunFast", Status(reached.Shows[0], "state"));
		Assert.Equal("RunFast", Status(reached.Shows[1], "state"));
		Assert.Equal("Dying", Status(reached.Shows[2], "state"));
		Assert.Equal("RunFast", Status(killed.Shows[2], "state"));
		Assert.True(Meters(killed.Shows[2]) > Meters(reached.Shows[2]));
		Assert.Equal(int.Parse(Status(killed.Shows[0], "gems")) + 4, int.Parse(Status(killed.Shows[1], "gems")));
	}

	[Fact]
	public void GemsAreCollectedAndTheMagnetPullsHighOnes()
	{
		// Gems reach 5 by 10 s; at 13 s the magnet is active and the count is 10, and it is 15 by
		// 17 s.
		var play = Run(ToGame + Tap + "wait 10\nshow\nwait 3\nshow\nwait 4\nshow\n");
		Assert.Equal(5, int.Parse(Status(play.Shows[0], "gems")));
		Assert.Contains("label Hud/LabelDiamonds: 5", play.Shows[0]);
		Assert.Contains("sprite Hud/IconMagnet: Magnet", play.Shows[1]);
		Assert.Equal(10, int.Parse(Status(play.Shows[1], "gems")));
		Assert.Equal(15, int.Parse(Status(play.Shows[2], "gems")));
	}

	[Fact]
	public void PowerUpsRunTheirTimersAndHandBackTheRunner()
	{
		// Snapshots fall at 25.8, 29.3, 34.1, 37.6, 40.3 and 41.5 s after the tap. The leaf gives
		// the Fly form and it wears off within 3.5 s; the rock gives RollingRock and also wears
		// off; then Turbo is active and has ended 1.2 s later.
		var play = Run(ToGame + Tap + "wait 25.8\nshow\nwait 3.5\nshow\nwait 4.8\nshow\nwait 3.5\nshow\nwait 2.7\nshow\nwait 1.2\nshow\n");
		Assert.Equal("Fly", Status(play.Shows[0], "form"));
		Assert.Contains("sprite Hud/IconLeaf", play.Shows[0]);
		Assert.Equal("Default", Status(play.Shows[1], "form"));
		Assert.Equal("RollingRock", Status(play.Shows[2], "form"));
		Assert.Contains("sprite Hud/IconRock", play.Shows[2]);
		Assert.Equal("Default", Status(play.Shows[3], "form"));
		Assert.Equal("Turbo", Status(play.Shows[4], "state"));
		Assert.NotEqual("Turbo", Status(play.Shows[5], "state"));

		// This flap lands before the one-second countdown ends; the next flap still works.
		var flap = Run(ToGame + Tap + "wait 26.4\nbutton Jump\nwait 1.4\nbutton Jump\nwait 0.067\nshow\n");
		// Fly2 appears 0.067 s after the second flap, two frames at 30 frames per second.
		Assert.Equal("Fly2", Status(flap.Shows[0], "state"));
	}
}

public class PlayTests
{
	/// <summary>
	/// Opens the pause panel, presses Quit, then waits 0.2 s so the menu scene is up for the next
	/// step.
	/// </summary>
	const string Quit = "click Hud/ButtonPause\nclick PausePanel/ButtonQuit\nwait 0.2\n";

	[Fact]
	public void PauseFreezesResumeContinuesAndQuitGoesToMenu()
	{
		// With no missions left the pause panel's Missions button is disabled and takes no click.
		var play = Run(ToGame + Tap + "wait 3\nclick Hud/ButtonPause\nwait 0.1\nshow\nclick PausePanel/ButtonMissions\nwait 1\nshow\nclick PausePanel/ButtonBackToGame\nwait 1\nshow\nkey Escape\nwait 0.1\nshow\nclick PausePanel/ButtonQuit\nwait 0.2\nshow\n");
		// Shows[1], taken 1 s after the ignored Missions click, has the same distance as the
		// paused Shows[0], so the game is frozen. One second after Back to game the runner is more
		// than 4 m further on. Escape reopens the panel, and Quit goes to the menu, whose results
		// list a 0 m score.
		Assert.Contains("sprite PausePanel/OrientationSelectedHor", play.Shows[0]);
		Assert.Equal(Meters(play.Shows[0]), Meters(play.Shows[1]));
		Assert.Contains("sprite PausePanel/OrientationSelectedHor", play.Shows[1]);
		Assert.DoesNotContain("EndOfGame/Last", play.Shows[1]);
		Assert.DoesNotContain("PausePanel", play.Shows[2]);
		Assert.True(Meters(play.Shows[2]) > Meters(play.Shows[1]) + 4);
		Assert.Contains("sprite PausePanel/OrientationSelectedHor", play.Shows[3]);
		Assert.Equal("Menu", Status(play.Shows[4], "scene"));
		Assert.Contains("label Gui/Results/item_0/Score: 0m", play.Shows[4]);
	}

	[Fact]
	public void TutorialShowsOnceAndControlHintBetween8And30Meters()
	{
		// These prefs leave out tutorial, so the tutorial opens and holds the distance still
		// between 0.5 and 1.5 s. After Go, the controls hint shows between 9 and 29 m and is gone
		// past 30 m. The second run, after play again, moves with no tutorial, so the tutorial
		// shows only once.
		var play = Run(ToGame + Tap + "wait 0.5\nshow\nwait 1\nshow\nclick Tutorial/Camera/ButtonGo\nwait 2.2\nshow\nwait 3\nshow\n" + Quit + "click Gui/Results/ButtonPlayAgain\nwait 0.2\n" + Tap + "wait 1\nshow\n", "{\"FBautorized\":2,\"missionInit\":1}");
		Assert.Contains("label Tutorial/Camera/Guide", play.Shows[0]);
		Assert.Equal(Meters(play.Shows[0]), Meters(play.Shows[1]));
		Assert.InRange(Meters(play.Shows[2]), 9, 29);
		Assert.Contains("label ControlsHint/Vertical", play.Shows[2]);
		Assert.DoesNotContain("Tutorial/Camera", play.Shows[2]);
		Assert.True(Meters(play.Shows[3]) > 30);
		Assert.DoesNotContain("ControlsHint", play.Shows[3]);
		Assert.Equal("Game", Status(play.Shows[4], "scene"));
		Assert.True(Meters(play.Shows[4]) > 0);
		Assert.DoesNotContain("Tutorial/Camera", play.Shows[4]);
	}

	[Fact]
	public void MusicAndSoundsFollowVolumesAndPause()
	{
		// The starting volumes of 0.5 and 0.8 reach the in-game music and the forest ambience.
		// Pausing swaps in the menu music and drops both from the snapshot. The sliders set 0.2
		// and 0.1, the game uses them on resume, and the music volume is saved to the prefs.
		var play = Run(ToGame + Tap + "wait 4\nshow\nclick Hud/ButtonPause\nwait 0.1\nshow\nslide PausePanel/MusicSlider 0.2\nslide PausePanel/SfxSlider 0.1\nwait 0.1\nshow\nclick PausePanel/ButtonBackToGame\nwait 0.1\nshow\n",
			"{\"FBautorized\":2,\"tutorial\":1,\"missionInit\":1,\"MusicVolume\":0.5,\"SFXVolume\":0.8}");
		Assert.Contains("audio Music/IngameMusic: volume 0.50", play.Shows[0]);
		Assert.Contains("audio ForestSFX: volume 0.80", play.Shows[0]);
		Assert.Contains("audio Music/MenuMusic: volume 0.50", play.Shows[1]);
		Assert.DoesNotContain("IngameMusic", play.Shows[1]);
		Assert.DoesNotContain("ForestSFX", play.Shows[1]);
		Assert.Contains("audio Music/MenuMusic: volume 0.20", play.Shows[2]);
		Assert.Contains("audio Music/IngameMusic: volume 0.20", play.Shows[3]);
		Assert.Contains("audio ForestSFX: volume 0.10", play.Shows[3]);
		Assert.Equal(0.2, play.Prefs.GetProperty("MusicVolume").GetDouble(), 3);

		// Playing again skips "tap to play", so the game starts unpaused.
		var again = Run(ToMenu + "click Gui/Results/ButtonPlayAgain\nwait 0.5\nshow\n");
		Assert.Contains("audio Music/IngameMusic", again.Shows[0]);
		Assert.DoesNotContain("MenuMusic", again.Shows[0]);
	}

	[Fact]
	public void FpsLabelShowsFramesPerSecond()
	{
		// Without a tap the game still renders, and the trailing newline makes the label read
		// exactly 30.
		var play = Run(ToGame + "wait 2\nshow\n");
		Assert.Contains("GUI Label 30\n", play.Shows[0]);
	}

	[Fact]
	public void ExitModalQuitsFromMenu()
	{
		// After quitting to the menu, Escape opens the exit question and Yes quits, printing Quit.
		// The final show never takes a snapshot, so Shows holds only the first one.
		var play = Run(ToGame + Tap + "wait 3\n" + Quit + "wait 0.5\nkey Escape\nwait 0.1\nshow\nclick Gui/ExitModal/Camera/ButtonYes\nwait 1\nshow\n");
		Assert.Contains("label Gui/ExitModal/Camera/Question: Quit the game?", play.Shows[0]);
		Assert.Contains("\nQuit\n", play.Output);
		Assert.Single(play.Shows);
	}

	[Fact]
	public void TouchListScrollsWithTheFingerAndCoastsAfterRelease()
	{
		// With no ToGame prefix the script acts on the starting scene's touch list. After one
		// move, Btn 1 is at y=-40 and Btn 2 at y=56. After release the list keeps sliding: more
		// than 20 further within 0.3 s and still moving 0.1 s later. It has stopped by 2 s and
		// stays still.
		var play = Run("touch Moved 0 0 0 40\nwait 0.034\nshow\ntouch Ended 0 0 0 12\nwait 0.034\nshow\nwait 0.3\nshow\nwait 0.1\nshow\nwait 2\nshow\nwait 1\nshow\n");
		Assert.Contains("GUI Button Btn 1 y=-40", play.Shows[0]);
		Assert.Contains("GUI Button Btn 2 y=56", play.Shows[0]);
		// Reads the number after y= on the first line for Btn 1.
		int Y(string show) => int.Parse(show.Split("\n").First(l => l.StartsWith("GUI Button Btn 1 ")).Split("y=")[1]);
		Assert.True(Y(play.Shows[2]) < Y(play.Shows[1]) - 20);
		Assert.True(Y(play.Shows[3]) < Y(play.Shows[2]));
		Assert.True(Y(play.Shows[4]) <= Y(play.Shows[3]));
		Assert.Equal(Y(play.Shows[4]), Y(play.Shows[5]));
	}
}
