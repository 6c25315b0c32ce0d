/*
 * Builds the Menu scene along with the panel helpers that the Game scene also calls. Menu makes
 * the Gui root with its controller and loads mission data from a file beside the program. It then
 * creates the modals, the loading and sign-in panels and the ad, followed by the results panel as
 * the hub. The results panel's fields link the scoreboard, invite, stats, shop, gem and settings
 * panels, which are created hidden just before it. Music, messaging, social, touch-list and
 * picture-test objects come last as roots. GemPanels, MessageModal, ModalWindow, Controls and
 * TutorialPanel serve both scenes, so changing them changes both.
 */
using System;
using System.IO;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The Menu scene: the start-up controller and its panels, the ad, the social, push and music
	/// objects kept across scenes, the touch list and the picture test.
	/// </summary>
	public static void Menu()
	{
		var gui = Obj("Gui");
		gui.AddComponent<AudioSource>();
		var controller = gui.AddComponent<GuiController>();
		// The file is read synchronously while the scene is built; if missions.json is absent from
		// the base directory, File.ReadAllText throws out of Menu.
		controller.missionsAsset = new TextAsset { text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "missions.json")) };

		// One message modal under Gui serves both the results panel and the shop's gem panel.
		var modal = MessageModal(gui);
		var cavemanGo = Obj("CavemanModal", gui);
		var cavemanModal = cavemanGo.AddComponent<CavemanModal>();
		// The caveman modal reuses the ModalWindow layout, and its ok button reports to the
		// caveman modal object.
		cavemanModal.modalCamera = ModalWindow(cavemanGo, out cavemanModal.okButton);
		var exitGo = Obj("ExitModal", gui);
		var exitModal = exitGo.AddComponent<ExitModal>();
		// The exit modal builds its camera directly, without the AnchorUp, Window and Panel path,
		// and its yes and cancel buttons report to the exit modal object.
		exitModal.modalCamera = Obj("Camera", exitGo).transform;
		Label("Question", exitModal.modalCamera.gameObject, "Quit the game?");
		Buttons(exitModal.modalCamera.gameObject, exitGo, "ButtonYes", "ButtonCancel");

		controller.loading = Obj("Loading", gui);
		Label("Label", controller.loading, "Loading...");
		// The sign-in panel starts hidden, and its two buttons report to Gui rather than to the
		// panel.
		controller.facebookLoginGo = Obj("FacebookLogin", gui, false);
		Label("Question", controller.facebookLoginGo, "Sign in to play with your friends?");
		Buttons(controller.facebookLoginGo, gui, "ButtonFBLogin", "ButtonFBNoThanx");

		controller.ad = Obj("Ad", gui);
		var ad = controller.ad.AddComponent<Ad>();
		ad.gui = gui;
		// The ad camera starts hidden, and its go and close buttons report to the ad object.
		ad.adCamera = Obj("Camera", controller.ad, false);
		ad.texture = Picture("AdTexture", ad.adCamera);
		Buttons(ad.adCamera, controller.ad, "ButtonGo", "ButtonClose");

		// The results panel starts hidden and is stored as the controller's main menu.
		var resultsGo = Obj("Results", gui, false);
		controller.mainMenu = resultsGo;
		var results = resultsGo.AddComponent<Results>();
		// These panels are created before any of them is filled, so each can be linked into the
		// others' fields as soon as its script exists.
		var scoreboardGo = Obj("Scoreboard", gui, false);
		var inviteGo = Obj("Invite", gui, false);
		var myStatsGo = Obj("MyStats", gui, false);
		var friendStatsGo = Obj("FriendStats", gui, false);
		var shopGo = Obj("Shop", gui, false);
		var buyGemsGo = Obj("BuyGems", gui, false);
		var notEnoughGo = Obj("NotEnoughGems", gui, false);
		var settingsGo = Obj("Settings", gui, false);

		results.result = Label("LabelResult", resultsGo);
		results.uIGrid = Obj("Grid", resultsGo).transform;
		// The results row is built with MonoBehaviour as its type, so it gets no ItemScoreboard
		// and no celebrate button.
		results.item = ScoreRow<MonoBehaviour>("Row");
		results.itemNoFB = Obj("ItemNoFB", resultsGo);
		Label("Score", results.itemNoFB);
		// The no-social and no-network items are tappable and report to the results panel.
		results.itemNoFB.AddComponent<OnClickAdapter>().receiver = resultsGo;
		results.itemNoNet = Obj("ItemNoNet", resultsGo);
		Label("Score", results.itemNoNet);
		Label("Message", results.itemNoNet, "No network connection");
		results.itemNoNet.AddComponent<OnClickAdapter>().receiver = resultsGo;
		// MoreItems is a root button with no receiver, made into a prefab.
		results.moreItems = Engine.Prefab(Button("MoreItems", null, null));
		results.guiController = gui;
		results.scoreboard = scoreboardGo;
		results.shop = shopGo;
		results.myStats = myStatsGo;
		results.friendStats = friendStatsGo;
		results.settings = settingsGo;
		results.tinyLoading = Obj("TinyLoading", resultsGo, false);
		results.tinyOk = Obj("TinyOk", resultsGo, false);
		results.loadingAnimation = Obj("LoadingAnimation", resultsGo);
		results.buttonShare = Button("ButtonShare", resultsGo, resultsGo).GetComponent<UIButton>();
		// The share button starts disabled.
		results.buttonShare.isEnabled = false;
		results.scrollBar = Obj("ScrollBar", resultsGo).AddComponent<UIScrollBar>();
		results.modal = modal;
		results.exitModal = exitModal;
		results.cavemanModal = cavemanModal;
		// These five buttons report to the results panel, while the two after them report to Gui.
		Buttons(resultsGo, resultsGo, "ButtonShop", "ButtonSettings", "ButtonPlayAgain", "ButtonExit", "ButtonSkyMall");
		Buttons(resultsGo, gui, "ButtonConnect", "ButtonTallenorGames");

		var scoreboard = scoreboardGo.AddComponent<ScoreboardList>();
		scoreboard.uIGridAllTime = Obj("GridAllTime", scoreboardGo).transform;
		scoreboard.uIGridWeek = Obj("GridWeek", scoreboardGo).transform;
		scoreboard.uIGridMonth = Obj("GridMonth", scoreboardGo).transform;
		scoreboard.uIGridAllTimeFB = Obj("GridAllTimeFB", scoreboardGo).transform;
		scoreboard.uIGridWeekFB = Obj("GridWeekFB", scoreboardGo).transform;
		scoreboard.uIGridMonthFB = Obj("GridMonthFB", scoreboardGo).transform;
		scoreboard.item = ScoreRow<ItemScoreboard>("ScoreRow");
		scoreboard.scrollBar = Obj("ScrollBar", scoreboardGo).AddComponent<UIScrollBar>();
		scoreboard.results = resultsGo;
		scoreboard.invite = inviteGo;
		scoreboard.myStats = myStatsGo;
		scoreboard.friendStats = friendStatsGo;
		// Each tab shows its name without the first six characters, so ButtonAllTime shows AllTime
		// on both of its labels.
		scoreboard.allTime = Tab("ButtonAllTime", scoreboardGo, "Label1", "Label2");
		scoreboard.week = Tab("ButtonWeek", scoreboardGo, "Label1", "Label2");
		scoreboard.month = Tab("ButtonMonth", scoreboardGo, "Label1", "Label2");
		scoreboard.showFriends = Tab("ButtonFbFriends", scoreboardGo, "Label");
		scoreboard.showAll = Tab("ButtonAllUsers", scoreboardGo, "Label");
		Buttons(scoreboardGo, scoreboardGo, "ButtonBack", "ButtonInvite");

		var invite = inviteGo.AddComponent<InviteFriends>();
		invite.uIGrid = Obj("Grid", inviteGo).transform;
		invite.item = Obj("InviteRow");
		Label("Name", invite.item);
		var check = invite.item.AddComponent<InviteCheckboxController>();
		// The invite row's checkbox controller drives the row's sliced background sprite.
		check.sprite = Sprite<UISlicedSprite>("SlicedSprite (ListItem)", invite.item, "ListItemWide");
		Picture("Texture", invite.item);
		Engine.Prefab(invite.item);
		invite.scrollBar = Obj("ScrollBar", inviteGo).AddComponent<UIScrollBar>();
		invite.scoreboard = scoreboardGo;
		Buttons(inviteGo, inviteGo, "ButtonInvite", "ButtonBack");
		var search = Obj("Input", inviteGo);
		search.AddComponent<UIInput>();
		// The search input sends its input through an adapter to the invite panel.
		search.AddComponent<OnInputAdapter>().receiver = inviteGo;

		var myStats = myStatsGo.AddComponent<MyStats>();
		myStats.myIcon = Picture("MyIcon", myStatsGo).transform;
		// My stats gets five labels, LabelRank through LabelLongestFlight, with no suffix.
		StatLabels(myStatsGo, "");
		Button("ButtonClose", myStatsGo, myStatsGo);

		var friendStats = friendStatsGo.AddComponent<FriendStats>();
		friendStats.myIcon = Picture("MyIcon", friendStatsGo).transform;
		friendStats.friendsIcon = Picture("FriendIcon", friendStatsGo).transform;
		friendStats.arrowRank = Sprite<UISlicedSprite>("ArrowRank", friendStatsGo, "").transform;
		friendStats.arrowBestScore = Sprite<UISlicedSprite>("ArrowBestScore", friendStatsGo, "").transform;
		friendStats.arrowLongestFlight = Sprite<UISlicedSprite>("ArrowLongestFlight", friendStatsGo, "").transform;
		friendStats.arrowTotalExperience = Sprite<UISlicedSprite>("ArrowTotalExperience", friendStatsGo, "").transform;
		friendStats.arrowTotalFlight = Sprite<UISlicedSprite>("ArrowTotalFlight", friendStatsGo, "").transform;
		friendStats.standardIcon = new Texture2D { name = "StandardIcon" };
		StatLabels(friendStatsGo, "");
		// Friend stats gets both sets, for example LabelRank and LabelRankFriend, ten labels in
		// all.
		StatLabels(friendStatsGo, "Friend");
		Label("FriendUsername", friendStatsGo);
		Button("ButtonClose", friendStatsGo, friendStatsGo);

		var shop = shopGo.AddComponent<Shop>();
		shop.diamondsLabel = Label("LabelDiamonds", shopGo);
		shop.mainMenu = resultsGo;
		shop.buyGems = buyGemsGo;
		shop.notEnoughGems = notEnoughGo;
		// The levels argument varies by item (torch 6, magnet and turbo 3, the rest 5), but every
		// item gets six pips.
		shop.tomahawkShopItem = Item(shopGo, "Tomahawk", 5);
		shop.spearShopItem = Item(shopGo, "Spear", 5);
		shop.bowShopItem = Item(shopGo, "Bow", 5);
		shop.torchShopItem = Item(shopGo, "Torch", 6);
		shop.rockShopItem = Item(shopGo, "Rock", 5);
		shop.leafShopItem = Item(shopGo, "Leaf", 5);
		shop.magnetShopItem = Item(shopGo, "Magnet", 3);
		shop.turboShopItem = Item(shopGo, "Turbo", 3);
		Buttons(shopGo, shopGo, "ButtonBack", "ButtonBuyMore");

		// In the menu, the gem panels return to the shop and share the menu's message modal.
		GemPanels(buyGemsGo, notEnoughGo, shopGo, modal);

		var settings = settingsGo.AddComponent<Settings>();
		settings.btnFbOn = Button("ButtonFbOn", settingsGo, settingsGo);
		settings.btnFbOff = Button("ButtonFbOff", settingsGo, settingsGo);
		Label("Label", settings.btnFbOn, "Social: on");
		Label("Label", settings.btnFbOff, "Social: off");
		// Settings gets the same marks and sliders as the pause panel, aimed at the settings
		// panel.
		Controls(settingsGo, out settings.OrientationSelectedVer, out settings.OrientationSelectedHor, out settings.musicSlider, out settings.sfxSlider);
		settings.main = resultsGo;
		// Settings builds its own tutorial root; the Game scene builds a separate one for pause.
		settings.tutorial = TutorialPanel();
		Buttons(settingsGo, settingsGo, "ButtonBack", "ButtonGuide");

		var music = Obj("Music").AddComponent<Music>();
		// Menu music and in-game music are separate children, each with its own AudioSource.
		music.menuMusic = Obj("MenuMusic", music.gameObject);
		music.menuMusic.AddComponent<AudioSource>();
		music.ingameMusic = Obj("IngameMusic", music.gameObject);
		music.ingameMusic.AddComponent<AudioSource>();
		Obj("GoogleCloudMessaging").AddComponent<MyGoogleCloudMessaging>();
		Obj("Facebook").AddComponent<FacebookLogin>();

		var list = Obj("TouchList").AddComponent<Gui>();
		// The touch list gets a new default skin and a background texture that has only a name.
		list.gSkin = new GUISkin();
		list.bg = new Texture2D { name = "ListBackground" };
		var test = Obj("TestWwwTexture");
		test.AddComponent<TestWwwTexture>();
		Picture("Texture", test);
	}

	/// <summary>
	/// The buy-gems panel with its five packs and the not-enough-gems panel; both go back to shop.
	/// </summary>
	static BuyGems GemPanels(GameObject buyGemsGo, GameObject notEnoughGo, GameObject shop, Modal modal)
	{
		var buyGems = buyGemsGo.AddComponent<BuyGems>();
		buyGems.shop = shop;
		buyGems.modal = modal;
		// Back and the five pack buttons all report to the buy-gems panel itself.
		Buttons(buyGemsGo, buyGemsGo, "ButtonBack", "ButtonBuy1000", "ButtonBuy2500", "ButtonBuy5000", "ButtonBuy10000", "ButtonBuy20000");
		var notEnough = notEnoughGo.AddComponent<NotEnoughGems>();
		notEnough.shop = shop;
		// The not-enough panel links both the way back and the buy-gems panel, and its buttons
		// report to the not-enough panel itself.
		notEnough.buyGems = buyGemsGo;
		Label("Message", notEnoughGo, "Not enough gems");
		Buttons(notEnoughGo, notEnoughGo, "ButtonBack", "ButtonBuyGems");
		return buyGems;
	}

	/// <summary>
	/// The message dialog "Modal" that the buy-gems panels and the results use.
	/// </summary>
	static Modal MessageModal(GameObject parent)
	{
		var modal = Obj("Modal", parent).AddComponent<Modal>();
		modal.modalCamera = ModalWindow(modal.gameObject, out modal.okButton);
		return modal;
	}

	/// <summary>
	/// Camera/AnchorUp/Window/Panel with Caption, Message and ButtonOk, as the modals find them.
	/// </summary>
	static Transform ModalWindow(GameObject owner, out GameObject ok)
	{
		var camera = Obj("Camera", owner);
		// The nested Obj calls run innermost first, giving the path Camera, AnchorUp, Window,
		// Panel.
		var panel = Obj("Panel", Obj("Window", Obj("AnchorUp", camera)));
		Label("Caption", panel);
		Label("Message", panel);
		// The ok button reports to the owner, the object that carries the modal script.
		ok = Button("ButtonOk", panel, owner);
		return camera.transform;
	}

	/// <summary>
	/// A scoreboard row original with Number, Name, LastName, Score, HighlightMe, Texture and, for the
	/// board, a celebrate button.
	/// </summary>
	static GameObject ScoreRow<T>(string name) where T : MonoBehaviour, new()
	{
		var row = Obj(name);
		// This adapter gets no receiver here.
		row.AddComponent<OnClickAdapter>();
		foreach (string part in new[] { "Number", "Name", "LastName", "Score" })
			Label(part, row);
		Obj("HighlightMe", row, false);
		Picture("Texture", row);
		// The choice depends only on the type argument: a scoreboard row gets the script and a
		// hidden celebrate button aimed at the row, and any other row gets neither.
		if (typeof(T) == typeof(ItemScoreboard))
			row.AddComponent<ItemScoreboard>().buttonCelebrate = Button("ButtonCelebrate", row, row, false);
		return Engine.Prefab(row);
	}

	static GameObject Tab(string name, GameObject panel, params string[] labels)
	{
		var tab = Button(name, panel, panel);
		Obj("Selected", tab, false);
		foreach (string label in labels)
			Label(label, tab, name.Substring(6));
		return tab;
	}

	static void StatLabels(GameObject panel, string suffix)
	{
		foreach (string name in new[] { "LabelRank", "LabelBestScore", "LabelTotalExperience", "LabelTotalFlight", "LabelLongestFlight" })
			Label(name + suffix, panel);
	}

	/// <summary>
	/// A shop row: six pips front and back, the upgrade button with its title, the description.
	/// </summary>
	static ShopItem Item(GameObject shop, string name, int levels)
	{
		var item = Obj(name, shop).AddComponent<ShopItem>();
		item.numberOfUpdates = levels;
		// The pip arrays always have six slots, whatever numberOfUpdates is; back pips start
		// visible and front pips start hidden.
		item.progressFronts = new GameObject[6];
		item.progressBacks = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			item.progressBacks[i] = Sprite<UISprite>("Back" + i, item.gameObject, "PipBack").gameObject;
			item.progressFronts[i] = Sprite<UISprite>("Front" + i, item.gameObject, "PipFront", false).gameObject;
		}
		// The upgrade button is named after the item and reports to the shop panel.
		item.updateButton = Button("ButtonUpgrade" + name, item.gameObject, shop);
		item.buttonTitle = Label("Title", item.updateButton);
		// The field name desctiption is kept exactly as the ShopItem script declares it.
		item.desctiption = Label("Description", item.gameObject);
		return item;
	}

	/// <summary>
	/// The orientation marks and the two volume sliders, shared by Settings and Pause.
	/// </summary>
	static void Controls(GameObject panel, out GameObject vertical, out GameObject horizontal, out UISlider music, out UISlider sfx)
	{
		// The orientation buttons report to the panel, and both selected marks start visible.
		Buttons(panel, panel, "ButtonOrientationHor", "ButtonOrientationVer");
		vertical = Sprite<UISprite>("OrientationSelectedVer", panel, "Selected").gameObject;
		horizontal = Sprite<UISprite>("OrientationSelectedHor", panel, "Selected").gameObject;
		music = Obj("MusicSlider", panel).AddComponent<UISlider>();
		// Each slider calls the named function on the panel that received it.
		music.eventReceiver = panel;
		music.functionName = "OnMusicChange";
		sfx = Obj("SfxSlider", panel).AddComponent<UISlider>();
		sfx.eventReceiver = panel;
		sfx.functionName = "OnSfxChange";
	}

	static GameObject TutorialPanel()
	{
		var tutorial = Obj("Tutorial");
		// The tutorial camera starts hidden; the guide label and the go button sit under it, and
		// the go button reports to the tutorial root.
		tutorial.AddComponent<Tutorial>().tutorialCamera = Obj("Camera", tutorial, false);
		Label("Guide", tutorial.GetComponent<Tutorial>().tutorialCamera, "Tap to jump, tap twice to jump higher");
		Button("ButtonGo", tutorial.GetComponent<Tutorial>().tutorialCamera, tutorial);
		return tutorial;
	}
}
