/*
 * Builds the Game scene in one call. It first makes the main object with its sound scripts, then
 * the world with its engine, environment layers, two ground pieces and the hole. Next come the
 * camera with its HUD, then the pause, missions, hint and end-of-run panels, and last the three
 * player forms and the level tables. The static fields world, main, pufSound and diamondSound hold
 * objects made here that the level builders read, so Game must set them before it calls Levels at
 * its end. Panels are cross-linked by assigning one panel's object to another's fields as soon as
 * both exist.
 */
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Set by Game. Table places every level table under world, and the end panel gets main.
	/// </summary>
	static GameObject world, main;
	/// <summary>
	/// Made by Game and wired by Levels into every gem and every enemy; they are still null if the
	/// level builders run before Game.
	/// </summary>
	static Sound pufSound, diamondSound;

	/// <summary>
	/// The Game scene: the main script with the player forms, the world with the ground, the four
	/// level tables, the HUD on the main camera, and the pause, missions, tutorial and end panels.
	/// </summary>
	public static void Game()
	{
		// The main script sits on the root object named Static, and the jump and shoot press
		// adapters below send to this same object.
		main = Obj("Static");
		var mainScript = main.AddComponent<MainScript>();
		mainScript.playerSFX = WithAudio<PlayerSFX>(Obj("PlayerSFX", main));
		mainScript.weaponsSFX = WithAudio<WeaponsSFX>(Obj("WeaponsSFX", main));
		pufSound = WithAudio<Puf>(Obj("PufSFX", main));
		diamondSound = WithAudio<DiamondSFX>(Obj("DiamondSFX", main));
		mainScript.cavemanShadow = Obj("Shadow").transform;
		mainScript.startLeaves = Obj("StartLeaves").AddComponent<Animation>().transform;
		// The tap-to-play label starts hidden, while the shadow and start leaves are active root
		// objects.
		mainScript.tapToPlay = Label("TapToPlay", null, "Tap to play", false).gameObject;

		world = Obj("World");
		mainScript.world = world;
		var engine = world.AddComponent<WorldEngine>();
		engine.mainScript = mainScript;
		// Each material is new and carries nothing but a name.
		engine.frontMaterial = new Material { name = "Front" };
		engine.midMaterial = new Material { name = "Mid" };
		engine.backMaterial = new Material { name = "Back" };
		engine.groundMaterial = new Material { name = "Ground" };
		engine.groundHoleMaterial = new Material { name = "GroundHole" };
		engine.cavemanMaterial = new Material { name = "Caveman" };
		engine.transitionMaterial = new Material { name = "Transition" };
		var environment = Obj("Environment", world).AddComponent<Environment>();
		environment.front = Obj("Front", environment.gameObject);
		environment.mid = Obj("Mid", environment.gameObject);
		environment.back = Obj("Back", environment.gameObject);
		foreach (var layer in new[] { environment.front, environment.mid, environment.back })
			layer.AddComponent<Animation>();
		engine.environment = environment;
		engine.ground1 = At(Obj("Ground1", world), 0, 0).transform;
		// The second ground piece sits 21.56943 units to the right of the first along x.
		engine.ground2 = At(Obj("Ground2", world), 21.56943f, 0).transform;
		// The hole's trigger is 3 wide and centered 9.2 right of the hole, so it spans x 7.7 to
		// 10.7 locally, which is -52.3 to -49.3 with the hole at x -60.
		var hole = At(Obj("GroundHole", world), -60, 0);
		hole.tag = "Obstacle04";
		Box<BoxCollider>(hole, true, 9.2f, -0.5f, 3, 1.1f);
		// The engine and the main script receive the same hole transform.
		engine.groundHole = mainScript.groundHole = hole.transform;
		engine.transition = Obj("Transition", world).transform;
		// The three particle objects are created inactive at the root rather than under world.
		engine.forestParticle = Obj("ForestParticle", null, false);
		engine.iceParticle = Obj("IceParticle", null, false);
		engine.lavaParticle = Obj("LavaParticle", null, false);
		engine.forestSFX = WithAudio<ForestSFX>(Obj("ForestSFX"));
		engine.caveSFX = WithAudio<CaveSFX>(Obj("CaveSFX"));
		engine.iceSFX = WithAudio<IceSFX>(Obj("IceSFX"));
		engine.lavaSFX = WithAudio<LavaSFX>(Obj("LavaSFX"));

		var camera = Obj("Main Camera");
		mainScript.mainCamera = camera;
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		// The follow camera receives the same transition transform as the engine.
		camera.AddComponent<FollowCamera>().transition = engine.transition;
		var hud = camera.AddComponent<HUD>();
		// The HUD script sits on the main camera, but its widgets sit on a separate root object
		// that renders through its own camera.
		var hudGo = Obj("Hud");
		hud.hudCam = hudGo.AddComponent<Camera>();
		hud.distance = Label("LabelDistance", hudGo);
		hud.diamonds = Label("LabelDiamonds", hudGo);
		// Each bar gets twenty hidden line sprites from Lines.
		hud.weaponLines = Lines("WeaponLines", hudGo);
		hud.powerUpsLines = Lines("PowerUpLines", hudGo);
		// Of the weapon and power-up icons, only the cudgel icon and the no-power-up icon start
		// visible.
		hud.iconEmptyWeapons = Sprite<UISprite>("IconCudgel", hudGo, "Cudgel").gameObject;
		hud.iconTomahawk = Sprite<UISprite>("IconTomahawk", hudGo, "Tomahawk", false).gameObject;
		hud.iconSpear = Sprite<UISprite>("IconSpear", hudGo, "Spear", false).gameObject;
		hud.iconBow = Sprite<UISprite>("IconBow", hudGo, "Bow", false).gameObject;
		hud.iconTorch = Sprite<UISprite>("IconTorch", hudGo, "Torch", false).gameObject;
		hud.iconEmptyPowerUps = Sprite<UISprite>("IconNoPowerUp", hudGo, "NoPowerUp").gameObject;
		hud.iconLeaf = Sprite<UISprite>("IconLeaf", hudGo, "Leaf", false).gameObject;
		hud.iconRock = Sprite<UISprite>("IconRock", hudGo, "Rock", false).gameObject;
		hud.iconTurbo = Sprite<UISprite>("IconTurbo", hudGo, "Turbo", false).gameObject;
		hud.iconMagnet = Sprite<UISprite>("IconMagnet", hudGo, "Magnet", false).gameObject;
		// Pause taps go to the main camera, where the HUD script sits, and the pause button starts
		// hidden.
		hud.btnPause = Button("ButtonPause", hudGo, camera, false);
		// Jump and shoot are press adapters aimed at the main object rather than tap buttons; the
		// shoot control starts hidden, and its anchor is stored on the HUD.
		Obj("ButtonJump", hudGo).AddComponent<OnPressAdapter>().receiver = main;
		hud.btnShoot = Obj("ButtonShoot", hudGo, false);
		hud.btnShoot.AddComponent<OnPressAdapter>().receiver = main;
		hud.anchorShoot = hud.btnShoot.AddComponent<UIAnchor>();
		// The four weapon icons are active children of the hidden shoot control, so they appear
		// only while that control is active.
		hud.btnIconTomahawk = Sprite<UISprite>("Tomahawk", hud.btnShoot, "Tomahawk").gameObject;
		hud.btnIconSpear = Sprite<UISprite>("Spear", hud.btnShoot, "Spear").gameObject;
		hud.btnIconBow = Sprite<UISprite>("Bow", hud.btnShoot, "Bow").gameObject;
		hud.btnIconTorch = Sprite<UISprite>("Torch", hud.btnShoot, "Torch").gameObject;

		// The missions, tutorial and end objects are made before the pause panel so that pause can
		// link them at once.
		var missionsGo = Obj("Missions");
		var tutorial = TutorialPanel();
		var endGo = Obj("EndOfGame");

		var pauseGo = Obj("PausePanel", null, false);
		hud.pause = pauseGo;
		var pause = pauseGo.AddComponent<Pause>();
		// Controls fills the pause script's orientation marks and sliders through out arguments
		// and aims both sliders at the pause panel.
		Controls(pauseGo, out pause.OrientationSelectedVer, out pause.OrientationSelectedHor, out pause.musicSlider, out pause.sfxSlider);
		pause.missions = missionsGo;
		pause.tutorial = tutorial;
		// Every pause button reports to the pause panel itself; the missions button's UIButton is
		// also stored on the pause script.
		pause.btnMissions = Button("ButtonMissions", pauseGo, pauseGo).GetComponent<UIButton>();
		Buttons(pauseGo, pauseGo, "ButtonBackToGame", "ButtonQuit", "ButtonGuide");

		var missions = missionsGo.AddComponent<MissionsGUI>();
		// The missions camera object starts hidden and holds the content and the rows.
		missions.camGameObject = Obj("Camera", missionsGo, false);
		missions.content = Obj("Content", missions.camGameObject);
		// Each MissionRow call returns the row object and fills that row's label, icon and tick
		// through out arguments.
		missions.mission1 = MissionRow(missions.content, 1, out missions.label1, out missions.icon1, out missions.complete1);
		missions.mission2 = MissionRow(missions.content, 2, out missions.label2, out missions.icon2, out missions.complete2);
		missions.mission3 = MissionRow(missions.content, 3, out missions.label3, out missions.icon3, out missions.complete3);
		missions.buttonOK = Button("ButtonOK", missions.camGameObject, missionsGo);
		missions.buttonClose = Button("ButtonClose", missions.camGameObject, missionsGo, false);
		// The rank popup and its close button start hidden.
		missions.rank = Obj("Rank", missions.camGameObject, false);
		missions.labelRankOld = Label("LabelRankOld", missions.rank);
		missions.labelRankNew = Label("LabelRankNew", missions.rank);
		missions.buttonCloseRank = Button("ButtonCloseRank", missions.rank, missionsGo, false);
		missions.endOfGame = endGo;

		var hint = Obj("ControlsHint").AddComponent<TransparentTutorial>();
		// There is one hint label per screen orientation, and both start hidden.
		hint.horizontal = Label("Horizontal", hint.gameObject, "Tap left to jump, right to shoot", false).gameObject;
		hint.vertical = Label("Vertical", hint.gameObject, "Tap the top to jump, the bottom to shoot", false).gameObject;

		var end = endGo.AddComponent<EndOfGame>();
		mainScript.endOfGame = endGo;
		// The first, last and buy-dialog groups are all active at creation, and their buttons
		// report to the end panel.
		end.window = Obj("Window", endGo);
		end.first = Obj("First", endGo);
		end.labelMeters = Label("LabelMeters", end.first);
		end.labelSeconds = Label("LabelSeconds", end.first);
		Buttons(end.first, endGo, "ButtonContinue", "ButtonExit");
		end.last = Obj("Last", endGo);
		end.labelEndMeters = Label("LabelEndMeters", end.last);
		end.labelEndGems = Label("LabelEndGems", end.last);
		end.labelEndTotalGems = Label("LabelEndTotalGems", end.last);
		Button("ButtonClose", end.last, endGo);
		end.buyDialog = Obj("BuyDialog", endGo);
		end.labelGems = Label("LabelGems", end.buyDialog);
		Buttons(end.buyDialog, endGo, "ButtonBuy", "ButtonExit");
		// Here the gem panels lead back to the buy dialog instead of a shop, and they use a
		// message modal created at the root.
		end.notEnoughGems = Obj("NotEnoughGems", endGo, false);
		// The run is over and time stays frozen when the buy-gems panel closes.
		GemPanels(Obj("BuyGems", endGo, false), end.notEnoughGems, end.buyDialog, MessageModal(null)).changeTimeScale = false;
		end.countdownObject = Obj("Countdown", endGo);
		end.labelCountdown = Label("LabelCountdown", end.countdownObject);
		end.hud = hudGo;
		end.main = main;
		end.missions = missionsGo;

		Obj("FPS").AddComponent<FPS>();

		mainScript.playerDefault = PlayerForm<PlayerDefaultControler>("PlayerDefault");
		mainScript.playerFly = PlayerForm<PlayerFlyControler>("PlayerFly");
		mainScript.playerRollingRock = PlayerForm<PlayerRollingRockControler>("PlayerRollingRock");
		// Levels runs last because it reads world, pufSound and diamondSound, which are set above.
		Levels(engine);
	}

	/// <summary>
	/// Returns the objects of twenty hidden sprites, Line0 to Line19, in index order, under a group
	/// named after the bar.
	/// </summary>
	static GameObject[] Lines(string name, GameObject hud)
	{
		var group = Obj(name, hud);
		return Enumerable.Range(0, 20).Select(i => Sprite<UISprite>("Line" + i, group, "Line", false).gameObject).ToArray();
	}

	/// <summary>
	/// Row n is named Mission plus n and starts hidden; its icon sprite has an empty sprite name,
	/// and its tick starts hidden.
	/// </summary>
	static GameObject MissionRow(GameObject content, int n, out UILabel label, out UISprite icon, out GameObject complete)
	{
		var row = Obj("Mission" + n, content, false);
		label = Label("Label", row);
		icon = Sprite<UISprite>("Icon", row, "");
		complete = Sprite<UISprite>("Complete", row, "Tick", false).gameObject;
		return row;
	}

	/// <summary>
	/// A player form original: tagged Player, a character controller, the caveman body with its
	/// animations, running dust and a gem-collecting trigger.
	/// </summary>
	static GameObject PlayerForm<T>(string name) where T : Player, new()
	{
		var form = Obj(name);
		form.tag = "Player";
		// A solid controller box 0.8 wide and 2 tall, centered 1 up, so the body spans y 0 to 2
		// from the form's origin.
		Box<CharacterController>(form, false, 0, 1, 0.8f, 2);
		var player = form.AddComponent<T>();
		player.caveman = Obj("Caveman", form).transform;
		player.caveman.gameObject.AddComponent<Animation>();
		player.caveman.gameObject.AddComponent<Renderer>();
		player.runningDust = Particles("RunningDust", form);
		// The coins trigger is wider and taller than the body: 1.2 by 2.5 centered at 1.25, so it
		// spans y 0 to 2.5.
		var coins = Obj("Coins", form);
		coins.tag = "PlayerCoins";
		Box<BoxCollider>(coins, true, 0, 1.25f, 1.2f, 2.5f);
		// Only the default runner gets the shield, the turbo smoke and the four weapons; the fly
		// form and the rolling-rock form skip this block.
		if (player is PlayerDefaultControler runner)
		{
			runner.blustShield = Particles("BlustShield", form);
			runner.runningSmokeTurbo = Particles("RunningSmokeTurbo", form);
			runner.tomahawk = Weapon("Tomahawk", "Weapon01");
			runner.spear = Weapon("Spear", "Weapon02");
			runner.bow = Weapon("Bow", "Weapon03");
			// The bow's Lifetime gets an Arrow child and a puf object that is made into its own
			// prefab with particles and a destructor.
			var arrow = runner.bow.AddComponent<Lifetime>();
			arrow.@object = Obj("Arrow", runner.bow);
			arrow.puf = Engine.Prefab(Obj("Puf"));
			arrow.puf.AddComponent<ParticleSystem>();
			arrow.puf.AddComponent<TimedObjectDestructor>();
			runner.torch = Weapon("Torch", "Weapon10");
			// The torch's fireball drives an animated Flame child.
			var fire = runner.torch.AddComponent<Fireball>();
			fire.animObject = Obj("Flame", runner.torch);
			fire.animObject.AddComponent<Animation>();
		}
		if (player is PlayerRollingRockControler rock)
			rock.cavemanLocator = At(Obj("CavemanLocator", form), 0, 1.5f).transform;
		return Engine.Prefab(form);
	}

	/// <summary>
	/// Each weapon is a rigidbody with a 0.8 square trigger and a destructor with timeOut 2; the
	/// tag passed in tells the four weapons apart.
	/// </summary>
	static GameObject Weapon(string name, string tag)
	{
		var weapon = Obj(name);
		weapon.tag = tag;
		weapon.AddComponent<Rigidbody>();
		Box<BoxCollider>(weapon, true, 0, 0, 0.8f, 0.8f);
		weapon.AddComponent<TimedObjectDestructor>().timeOut = 2;
		return Engine.Prefab(weapon);
	}
}
