/*
 * Plays the game's social features end to end through Play.Run, mostly against a Server started
 * for one test, and checks the printed shows and the prefs file each run leaves. Shows are indexed
 * in the order a script issues "show", so adding one shifts every later index. FBautorized steers
 * the flow: when it is missing the social prompt appears, declining stores 2 and connecting stores
 * 1.
 */
using System.Linq;
using System.Text.Json;
using Xunit;
using static Play;

public class SocialTests
{
	/// <summary>
	/// A connected player's prefs, with FBautorized at 1 as connecting leaves it, so friend lists
	/// load without a connect click.
	/// </summary>
	const string Signed = "{\"FBautorized\":1,\"tutorial\":1,\"missionInit\":1}";

	[Fact]
	public void FirstStartShowsTheAdThenTheSocialPromptAndNoThanksPlays()
	{
		using var server = new Server();
		// Shows[0] is the ad, Shows[1] the prompt after the ad closes, Shows[2] the game after
		// declining and Shows[3] the menu after quitting. FBautorized is left out so the prompt
		// appears, and the location feeds lat=45.5 and lon=15.25 into the ad URL.
		var play = Run("wait 1\nshow\nclick Gui/Ad/Camera/ButtonClose\nwait 0.1\nshow\nclick Gui/FacebookLogin/ButtonFBNoThanx\nwait 0.2\nshow\n" + Tap + "wait 2\nclick Hud/ButtonPause\nclick PausePanel/ButtonQuit\nwait 1\nshow\n",
			"{\"tutorial\":1,\"missionInit\":1}", server.Url, "45.5,15.25");
		// The given prefs hold no AppId, so it is read back from what the game wrote, and the ad
		// URL must carry the same value.
		string appId = play.Prefs.GetProperty("AppId").GetString();
		Assert.Contains("texture Gui/Ad/Camera/AdTexture: " + server.Url + "/rc_app/ad_image.php?id=" + appId + "&lat=45.5&lon=15.25", play.Shows[0]);
		Assert.Contains("texture TestWwwTexture/Texture: " + server.Url + "/FACEBOOK_USER_ID/picture?width=128&height=128", play.Shows[0]);
		Assert.Contains("label Gui/FacebookLogin/Question", play.Shows[1]);
		Assert.DoesNotContain("Gui/Ad/Camera", play.Shows[1]);
		Assert.Equal("Game", Status(play.Shows[2], "scene"));
		Assert.Equal(2, play.Prefs.GetProperty("FBautorized").GetInt32());
		Assert.Equal("Menu", Status(play.Shows[3], "scene"));
		Assert.Contains("label Gui/Results/item_0/Score", play.Shows[3]);
		Assert.DoesNotContain("Gui/Ad/Camera", play.Shows[3]);
		Assert.DoesNotContain("Gui/FacebookLogin", play.Shows[3]);
	}

	[Fact]
	public void PushRegistrationReachesTheServerAndAPushedAdShowsOnTheNextStart()
	{
		using var server = new Server();
		// The push command delivers an image and a link. With a Server running, registration
		// completes and stores gcm_registered as 1.
		var first = Run(ToGame + "push {\"image\":\"http://server.example/rc_app/ad_image.php?campaign=7\",\"link\":\"http://shop.example/offer\"}\n", Returning, server.Url);
		Assert.Equal(1, first.Prefs.GetProperty("gcm_registered").GetInt32());
		var next = Run("wait 1\nshow\nclick Gui/Ad/Camera/ButtonGo\nwait 0.1\n", first.Prefs.GetRawText(), server.Url);
		Assert.Contains("texture Gui/Ad/Camera/AdTexture: " + server.Url + "/rc_app/ad_image.php?campaign=7", next.Shows[0]);
		Assert.Contains("OpenURL http://shop.example/offer", next.Output);

		// This run has Run's default address and no Server, so registration never completes and
		// the key is never written.
		var offline = Run(ToGame, Returning);
		Assert.False(offline.Prefs.TryGetProperty("gcm_registered", out _));
	}

	[Fact]
	public void ConnectFromTheMenuStoresFriendsAndGetsASession()
	{
		using var server = new Server();
		var play = Run(ToMenu + "show\nclick Gui/Results/ButtonConnect\nwait 0.5\nshow\n", Returning, server.Url);
		Assert.Contains("label Gui/Results/item_0/Score", play.Shows[0]);
		// friendsList is itself a JSON string, so it is parsed a second time. It holds two result
		// sets, and their lengths of 4 and 14 are pinned here.
		var friends = JsonDocument.Parse(play.Prefs.GetProperty("friendsList").GetString()).RootElement;
		Assert.Equal(4, friends[0].GetProperty("fql_result_set").GetArrayLength());
		Assert.Equal(14, friends[1].GetProperty("fql_result_set").GetArrayLength());
		Assert.Equal("Marko Petrović", friends[0].GetProperty("fql_result_set")[0].GetProperty("name").GetString());
		// Connecting turns the 2 from Returning into 1 and stores the id "100". That id later
		// builds the /100/picture icon URL.
		Assert.Equal(1, play.Prefs.GetProperty("FBautorized").GetInt32());
		Assert.Equal(1, play.Prefs.GetProperty("publish_actions").GetInt32());
		Assert.Contains("label Gui/Results/Grid/item_0/Name: You", play.Shows[1]);
		Assert.Equal("100", play.Prefs.GetProperty("myId").GetString());
	}

	[Fact]
	public void ResultsListFriendsWithYouSharesTheScoreAndPostsUnlocksAndRank()
	{
		using var server = new Server();
		// These prefs have no missionInit, so the missions panel appears after the tap and is
		// confirmed. After the hole at 526 m the script exits, closes the missions and rank panels
		// and waits 6.5 s for the results grid before Shows[0]. Shows[1] follows the share.
		var play = Run(ToGame + Tap + "wait 1.5\nclick Missions/Camera/ButtonOK\nwait 91\nclick EndOfGame/First/ButtonExit\nwait 0.1\nclick Missions/Camera/ButtonClose\nwait 0.1\nclick Missions/Camera/Rank/ButtonCloseRank\nwait 6.5\nshow\nclick Gui/Results/ButtonShare\nwait 0.1\nshow\n",
			"{\"FBautorized\":1,\"tutorial\":1,\"completeMissions\":2}", server.Url);
		Assert.Contains("label Gui/Results/Grid/item_101/Name: Marko P.", play.Shows[0]);
		Assert.Contains("label Gui/Results/Grid/item_101/Number: 1", play.Shows[0]);
		Assert.Contains("label Gui/Results/Grid/item_0/Name: You", play.Shows[0]);
		// The player's row and bestDistance both read 900, not the 526 m this run reached.
		Assert.Contains("label Gui/Results/Grid/item_0/Score: 900m", play.Shows[0]);
		Assert.Contains("label Gui/Results/Grid/item_102/Name: Zoe M.", play.Shows[0]);
		Assert.Contains("label Gui/Results/Grid/item_104/Name: Sam", play.Shows[0]);
		Assert.DoesNotContain("item_200", play.Shows[0]);
		Assert.Contains("Facebook post: I unlocked the cave level", play.Output);
		Assert.Contains("Facebook post: I unlocked the ice level", play.Output);
		Assert.Contains("Facebook post: I have reached a new rank 1", play.Output);
		Assert.Contains("Facebook post: My score is 526m", play.Output);
		Assert.Contains("label Gui/CavemanModal/Camera/AnchorUp/Window/Panel/Message: Your result is shared on facebook successfully.", play.Shows[1]);
		Assert.Equal(900, play.Prefs.GetProperty("bestDistance").GetInt32());
	}

	[Fact]
	public void ScoreboardSwitchesListsAndCelebrates()
	{
		using var server = new Server();
		// Replace adds the MoreItems click after "wait 0.5\n", which occurs only once in ToMenu,
		// at its end, so Shows[0] is the default weekly friends list. Then come AllTime, AllUsers
		// and Month, and AllTime again to celebrate the player's row, which posts 900m.
		var play = Run(ToMenu.Replace("wait 0.5\n", "wait 0.5\nclick Gui/Results/Grid/MoreItems\nwait 0.2\nshow\n") + "click Gui/Scoreboard/ButtonAllTime\nshow\nclick Gui/Scoreboard/ButtonAllUsers\nshow\nclick Gui/Scoreboard/ButtonMonth\nshow\n"
			+ "click Gui/Scoreboard/ButtonAllTime\nclick Gui/Scoreboard/GridAllTime/item_0/ButtonCelebrate\nwait 0.1\nshow\n", Signed, server.Url);
		// Rows joins, in printed order, the text after the first ": " of each Name label in one
		// grid. A hidden grid prints no labels and gives "", as GridAllTime does in Shows[0].
		string Rows(string show, string grid) => string.Join(",", show.Split("\n").Where(l => l.StartsWith("label Gui/Scoreboard/" + grid + "/") && l.Contains("/Name: ")).Select(l => l.Split(": ")[1]));
		Assert.Equal("Marko,Li,Ana", Rows(play.Shows[0], "GridWeekFB"));
		Assert.Equal("", Rows(play.Shows[0], "GridAllTime"));
		Assert.Equal("Marko,Li,Ana,Zoe,Sam", Rows(play.Shows[1], "GridAllTimeFB"));
		Assert.Contains("label Gui/Scoreboard/GridAllTimeFB/item_103/LastName: Wei", play.Shows[1]);
		Assert.Contains("label Gui/Scoreboard/GridAllTimeFB/item_0/Score: 900m", play.Shows[1]);
		Assert.Equal("Olga,Tom,Marko,Li,Ana,Zoe,Sam", Rows(play.Shows[2], "GridAllTime"));
		Assert.Equal("", Rows(play.Shows[2], "GridAllTimeFB"));
		Assert.Equal("Olga,Marko,Zoe,Sam,Li,Ana", Rows(play.Shows[3], "GridMonth"));
		Assert.Contains("Facebook post: My score is 900m", play.Output);
		Assert.Contains("label Gui/CavemanModal/Camera/AnchorUp/Window/Panel/Message: Your result is shared", play.Shows[4]);
	}

	[Fact]
	public void MyStatsAndAFriendsStatsWithArrows()
	{
		using var server = new Server();
		// Shows[0] holds the player's own stats built from these prefs, Shows[1] the stats of
		// friend item_103, and Shows[2] the results after both are closed.
		var play = Run(ToMenu + "click Gui/Results/Grid/item_0\nwait 0.1\nshow\nclick Gui/MyStats/ButtonClose\nwait 0.1\nclick Gui/Results/Grid/item_103\nwait 0.1\nshow\nclick Gui/FriendStats/ButtonClose\nwait 0.1\nshow\n",
			"{\"FBautorized\":1,\"tutorial\":1,\"missionInit\":1,\"rank\":3,\"totalDistance\":9000,\"longestFlight\":300}", server.Url);
		Assert.Contains("label Gui/MyStats/LabelRank: 3", play.Shows[0]);
		Assert.Contains("label Gui/MyStats/LabelTotalFlight: 0m", play.Shows[0]);
		Assert.Contains("label Gui/MyStats/LabelBestScore: 900m", play.Shows[0]);
		// A dot separates thousands, so a totalDistance of 9000 prints as 9.000m.
		Assert.Contains("label Gui/MyStats/LabelTotalExperience: 9.000m", play.Shows[0]);
		Assert.Contains("label Gui/MyStats/LabelLongestFlight: 300m", play.Shows[0]);
		Assert.Contains("texture Gui/MyStats/MyIcon: " + server.Url + "/100/picture", play.Shows[0]);
		Assert.Contains("label Gui/FriendStats/FriendUsername: Li Wei", play.Shows[1]);
		Assert.Contains("label Gui/FriendStats/LabelRankFriend: 4", play.Shows[1]);
		Assert.Contains("label Gui/FriendStats/LabelBestScoreFriend: 1.200m", play.Shows[1]);
		Assert.Contains("label Gui/FriendStats/LabelTotalFlightFriend: 410m", play.Shows[1]);
		// The five arrow sprites are pinned for this pair of stat sets, such as rank 4 against 3
		// and a total flight of 410m against 0m.
		Assert.Contains("sprite Gui/FriendStats/ArrowRank: ArrowDown", play.Shows[1]);
		Assert.Contains("sprite Gui/FriendStats/ArrowBestScore: ArrowDown", play.Shows[1]);
		Assert.Contains("sprite Gui/FriendStats/ArrowTotalExperience: ArrowUp", play.Shows[1]);
		Assert.Contains("sprite Gui/FriendStats/ArrowLongestFlight: ArrowUp", play.Shows[1]);
		Assert.Contains("sprite Gui/FriendStats/ArrowTotalFlight: ArrowDown", play.Shows[1]);
		Assert.Contains("label Gui/Results/Grid/item_103/Name: Li W.", play.Shows[2]);
		Assert.DoesNotContain("FriendStats", play.Shows[2]);
	}

	[Fact]
	public void InviteShowsTenSearchesSelectsAndSends()
	{
		using var server = new Server();
		// "NOVAK" finds one row, so the search ignores case. Item_111 is checked before "saric" is
		// typed and stays listed beside that match, which gives two rows in Shows[2]. The request
		// then goes to the checked friend alone.
		var play = Run(ToMenu + "click Gui/Results/Grid/MoreItems\nclick Gui/Scoreboard/ButtonInvite\nwait 0.1\nshow\ntype Gui/Invite/Input NOVAK\nshow\ncheck Gui/Invite/Grid/item_111 on\ntype Gui/Invite/Input saric\nshow\nclick Gui/Invite/ButtonInvite\nshow\n", Signed, server.Url);
		int Rows(string show) => show.Split("\n").Count(l => l.StartsWith("label Gui/Invite/Grid/"));
		Assert.Equal(10, Rows(play.Shows[0]));
		Assert.Equal(1, Rows(play.Shows[1]));
		Assert.Contains("label Gui/Invite/Grid/item_111/Name: Luka Novak", play.Shows[1]);
		Assert.Contains("label Gui/Invite/Grid/item_122/Name: Karlo Saric", play.Shows[2]);
		Assert.Contains("sprite Gui/Invite/Grid/item_111/SlicedSprite (ListItem): ListItemWideSelected", play.Shows[2]);
		Assert.Equal(2, Rows(play.Shows[2]));
		Assert.Contains("Facebook dialog: apprequests message=Do you want to join my adventure?", play.Output);
		Assert.EndsWith(" to=111", play.Output.Split("\n").First(l => l.StartsWith("Facebook dialog")));
		Assert.Contains("label Gui/Scoreboard/ButtonWeek/Label1", play.Shows[3]);
	}

	[Fact]
	public void SettingsTurnSocialOffAndOnAndChangeControlsAndVolumes()
	{
		using var server = new Server();
		// Shows[0] is the settings panel as opened. Shows[1] follows turning social off, choosing
		// vertical controls and moving both sliders. Shows[2] is the results after turning social
		// on and going back.
		var play = Run(ToMenu + "click Gui/Results/ButtonSettings\nwait 0.1\nshow\nclick Gui/Settings/ButtonFbOff\nclick Gui/Settings/ButtonOrientationVer\nslide Gui/Settings/MusicSlider 0.7\nslide Gui/Settings/SfxSlider 0.4\nwait 0.1\nshow\n"
			+ "click Gui/Settings/ButtonFbOn\nclick Gui/Settings/ButtonBack\nwait 0.1\nshow\n", Returning, server.Url);
		Assert.Contains("label Gui/Settings/ButtonFbOff/Label: Social: off", play.Shows[0]);
		Assert.Contains("sprite Gui/Settings/OrientationSelectedHor", play.Shows[0]);
		Assert.Contains("label Gui/Settings/ButtonFbOn/Label: Social: on", play.Shows[1]);
		Assert.Contains("sprite Gui/Settings/OrientationSelectedVer", play.Shows[1]);
		Assert.DoesNotContain("OrientationSelectedHor", play.Shows[1]);
		Assert.Contains("audio Music/MenuMusic: volume 0.70", play.Shows[1]);
		Assert.Contains("label Gui/Results/item_0/Score", play.Shows[2]);
		// FBautorized ends at 2, and friendsList now exists although Returning had none.
		Assert.Equal(2, play.Prefs.GetProperty("FBautorized").GetInt32());
		Assert.True(play.Prefs.TryGetProperty("friendsList", out _));
		Assert.Equal(1, play.Prefs.GetProperty("ControlsOrientation").GetInt32());
		Assert.Equal(0.4, play.Prefs.GetProperty("SFXVolume").GetDouble(), 3);
	}

	[Fact]
	public void WithoutTheServerResultsShowTheNoNetworkRow()
	{
		// Without a Server the results show the no-network row instead of a grid. Clicking that
		// row still opens the player's stats and hides the results.
		var play = Run(ToMenu + "show\nclick Gui/Results/item_0\nwait 0.1\nshow\n", Signed);
		Assert.Contains("label Gui/Results/item_0/Message: No network connection", play.Shows[0]);
		Assert.DoesNotContain("Gui/Results/Grid", play.Shows[0]);
		Assert.Contains("Gui/MyStats/", play.Shows[1]);
		Assert.DoesNotContain("Gui/Results/", play.Shows[1]);

		// SignInOnly lets login succeed and fails every other request with 503, and this must end
		// in the same no-network row.
		using var signInOnly = new SignInOnly();
		var failed = Run(ToMenu + "show\n", Signed, signInOnly.Url);
		Assert.Contains("label Gui/Results/item_0/Message: No network connection", failed.Shows[0]);
	}
}
