/*
 * Builds the four level tables for the world engine. It first makes the prefabs the entries point
 * at: gems, bats, a geyser, pickups, obstacles, rolling rocks, platforms and enemies. It then
 * groups entries per level with Table. The forest, lava and ice tables start with the same eight
 * pickup entries, and the cave table has none. Entry turns a first meter and a period into the
 * fields a RandomObject holds, and Wire lets one enemy or obstacle builder fill fields that only
 * some scripts have.
 */
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The four level tables. Each entry first comes at its first meter, then every period meters;
	/// the killing enemies only after the first cave.
	/// </summary>
	static void Levels(WorldEngine engine)
	{
		// DroppedGem must exist before Bats and Enemy run, because both hand it to their scripts;
		// it is built with no parent.
		DroppedGem = Engine.Prefab(Gem<DiamondEnemy>("DiamondEnemy", null));
		// Two gem rows are built, a low one at height 0.5 and a high one at 2.9, and every table
		// refers to them.
		var gems = Gems("Gems", 0.5f);
		var highGems = Gems("HighGems", 2.9f);
		var bats = Bats();
		var geyser = Geyser();
		var pickups = new[]
		{
			Entry(Pickup<Tomahawk>("TomahawkIcon"), 16, 150), Entry(Pickup<MagnetIcon>("MagnetIcon"), 56, 300),
			Entry(Pickup<Spear>("SpearIcon"), 125, 300), Entry(Pickup<Fly>("LeafIcon"), 140, 300),
			Entry(Pickup<RollingRock>("RollingRockIcon"), 185, 300), Entry(Pickup<TurboIcon>("TurboIcon"), 225, 300),
			Entry(Pickup<Bow>("BowIcon"), 240, 300), Entry(Pickup<Torch>("TorchIcon"), 255, 300),
		};
		engine.randomPropsForest = Table("Forest", pickups,
			Entry(gems, 10, 40, 6), Entry(bats, 24, 90), Entry(highGems, 34, 40),
			Entry(Obstacle<ForestSpikes>("ForestSpikes", "Obstacle01"), 95, 80, 1.5f), Entry(geyser, 105, 30, 1.5f),
			Entry(Platform<PlatformCounterForest>("ForestPlatform"), 150, 100, 4),
			Entry(Obstacle<RollingTrunk>("RollingTrunk", "Obstacle02"), 250, 120, 1.5f),
			Entry(Rolling<ForestRollingRock>("ForestRollingRock"), 270, 120, 1.5f),
			Entry(Enemy<BrownBear>("BrownBear", Enemies.BrownBear), 60, 120, 2, 1),
			Entry(Enemy<CarnivorousPlant>("CarnivorousPlant", Enemies.CarnivorousPlant), 90, 120, 2, 1));
		engine.randomPropsLava = Table("Lava", pickups,
			Entry(gems, 10, 40, 6), Entry(highGems, 34, 40), Entry(geyser, 50, 70, 1.5f),
			Entry(Obstacle<LavaSpikes>("LavaSpikes", "Obstacle01"), 80, 80, 1.5f),
			Entry(Rolling<LavaRollingRock>("LavaRollingRock"), 110, 100, 1.5f),
			Entry(Platform<PlatformCounterLava>("LavaPlatform"), 150, 100, 4),
			Entry(Enemy<LavaWorm>("LavaWorm", Enemies.LavaWorm), 60, 120, 2, 1));
		engine.randomPropsIce = Table("Ice", pickups,
			Entry(gems, 10, 40, 6), Entry(highGems, 34, 40),
			Entry(Obstacle<IceSpikes>("IceSpikes", "Obstacle01"), 80, 80, 1.5f),
			Entry(Rolling<IceRollingRock>("IceRollingRock"), 110, 100, 1.5f),
			Entry(Platform<PlatformCounterIce>("IcePlatform"), 150, 100, 4),
			Entry(Enemy<IceWorm>("IceWorm", Enemies.IceWorm), 60, 120, 2, 1),
			Entry(Enemy<PolarBear>("PolarBear", Enemies.PolarBear), 100, 120, 2, 1));
		// The cave passes an empty shared array, so its table holds only its own five entries.
		engine.randomPropsCave = Table("Cave", new RandomObject[0],
			Entry(gems, 10, 30, 6), Entry(bats, 20, 40), Entry(Obstacle<Bones>("Bones", "Obstacle01"), 35, 50, 1.5f),
			Entry(Platform<PlatformCounterCave>("CavePlatform"), 45, 60, 4),
			Entry(Enemy<CaveWorm>("CaveWorm", Enemies.CaveWorm), 25, 50, 2, 1),
			Entry(Enemy<Sabretooth>("Sabretooth", Enemies.Sabretooth), 50, 50, 2, 1));
	}

	static RandomObjects Table(string name, RandomObject[] shared, params RandomObject[] own)
	{
		// The table is parented to world, so Game must set world first. Shared entries fill the
		// front of the array and own entries follow, so forest holds 8 + 10 = 18 entries.
		var table = Obj(name, world).AddComponent<RandomObjects>();
		table.randomObjects = new RandomObject[shared.Length + own.Length];
		shared.CopyTo(table.randomObjects, 0);
		own.CopyTo(table.randomObjects, shared.Length);
		return table;
	}

	static RandomObject Entry(GameObject original, float first, float period, float width = 0, int afterCave = 0)
	{
		// firstTime is stored as first minus period. For example, Entry(gems, 10, 40, 6) gives
		// firstTime -30 and distance (40, 40), and -30 + 40 = 10. Both parts of distance equal
		// period, and each entry gets a new Players.
		return new RandomObject { @object = original, firstTime = first - period, distance = new Vector2(period, period), width = width, createAfterCave = afterCave, playersDisabled = new Players() };
	}

	/// <summary>
	/// Sets a field the script has, so one builder serves scripts that differ in fields.
	/// </summary>
	static void Wire(object script, string field, object value)
	{
		// GetField with no binding flags finds public fields only; a name the script lacks leaves
		// it unset without any error.
		var f = script.GetType().GetField(field);
		if (f != null) f.SetValue(script, value);
	}

	static GameObject Original(string name, string tag, float width, float height, bool solid = false)
	{
		var g = Obj(name);
		g.tag = tag;
		// solid false makes the box a trigger. The box stands on the ground: it is centered at
		// half height, so a 1 by 0.8 obstacle spans y 0 to 0.8.
		Box<BoxCollider>(g, !solid, 0, height / 2, width, height);
		g.AddComponent<DestroyOldObject>();
		return g;
	}

	static GameObject Obstacle<T>(string name, string tag) where T : MonoBehaviour, new()
	{
		var g = Original(name, tag, 1, 0.8f);
		g.AddComponent<Animation>();
		// The puf particles are added as a child, and Wire sets the field only if the obstacle
		// script has one named puf.
		Wire(g.AddComponent<T>(), "puf", Particles("Puf", g));
		return Engine.Prefab(g);
	}

	static GameObject Rolling<T>(string name) where T : MonoBehaviour, new()
	{
		var holder = Obj(name);
		holder.AddComponent<Animation>();
		holder.AddComponent<DestroyOldObject>();
		// The rock, not the holder, carries the collider, the tag and the script, while the rock's
		// puf particles sit under the holder.
		var rock = Original("RollingRock", "Obstacle02", 1.2f, 1.2f);
		rock.transform.parent = holder.transform;
		Wire(rock.AddComponent<T>(), "puf", Particles("Puf", holder));
		return Engine.Prefab(holder);
	}

	static GameObject Geyser()
	{
		var g = Original("Geyser", "Obstacle06", 1, 1);
		var geyser = g.AddComponent<Geyser>();
		geyser.puf = Particles("Puf", g);
		geyser.steam = Particles("Steam", g);
		return Engine.Prefab(g);
	}

	static GameObject Pickup<T>(string name) where T : MonoBehaviour, new()
	{
		// Pickups share the Icon tag and differ only in the script they carry.
		var g = Original(name, "Icon", 1, 1.2f);
		g.AddComponent<T>();
		return Engine.Prefab(g);
	}

	static GameObject DroppedGem;

	static GameObject Gem<T>(string name, GameObject parent) where T : MonoBehaviour, new()
	{
		var g = Obj(name, parent);
		Box<BoxCollider>(g, true, 0, 0, 0.6f, 0.6f);
		var gem = g.AddComponent<T>();
		// pufCoin and snd are set only on gem scripts that declare them; snd receives the diamond
		// sound made in Game.
		Wire(gem, "pufCoin", Particles("Puf", g));
		Wire(gem, "snd", diamondSound);
		return g;
	}

	static GameObject Gems(string name, float y)
	{
		var row = Obj(name);
		row.AddComponent<DestroyOldObject>();
		// Five gems 1.2 apart, at x 0, 1.2, 2.4, 3.6 and 4.8, all at the given height.
		for (int i = 0; i < 5; i++)
			At(Gem<Diamond>("Diamond", row), i * 1.2f, y);
		return Engine.Prefab(row);
	}

	/// <summary>
	/// A killing enemy with its attack zones, jump-over zone, counter and the gem it drops, under a
	/// holder placed at the spawn point, as the bears and the sabretooth set their x relative to it.
	/// </summary>
	static GameObject Enemy<T>(string name, Enemies kind) where T : MonoBehaviour, new()
	{
		var holder = Obj(name);
		holder.AddComponent<DestroyOldObject>();
		var g = Obj(name, holder);
		// The inner object carries the tag, a 1.2 by 1.5 trigger standing on the ground, the
		// counter and the script, while the holder carries the clean-up.
		g.tag = "Obstacle03";
		Box<BoxCollider>(g, true, 0, 0.75f, 1.2f, 1.5f);
		g.AddComponent<Animation>();
		g.AddComponent<EnemyCounter>().enemy = kind;
		var enemy = g.AddComponent<T>();
		Wire(enemy, "puf", Particles("Puf", holder));
		Wire(enemy, "pufSFX", pufSound);
		Wire(enemy, "diamond", DroppedGem);
		// The zones lie to the enemy's left: attack spans x -4 to -2, stand-up spans -7 to -5, and
		// stand-up attack spans -2 to -1.
		Wire(enemy, "attack", Zone<Attack>("Attack", g, -3, 2));
		Wire(enemy, "standUp", Zone<StandUp>("StandUp", g, -6, 2));
		var standUpAttack = Zone<TriggerEnter>("StandUpAttack", g, -1.5f, 1);
		standUpAttack.tag = "StandUpAttack";
		Wire(enemy, "standUpAttack", standUpAttack);
		// Zone places JumpOver at x 0 and then this line lifts it to y 3, so its box spans y 3 to
		// 5; the sabretooth's Die zone spans y 1.6 to 3.6.
		Zone<JumpOver>("JumpOver", g, 0, 1.2f).transform.localPosition = new Vector3(0, 3, 0);
		if (enemy is Sabretooth)
			Zone<Die>("Die", g, 0, 1.2f).transform.localPosition = new Vector3(0, 1.6f, 0);
		return Engine.Prefab(holder);
	}

	static GameObject Zone<T>(string name, GameObject enemy, float x, float width) where T : MonoBehaviour, new()
	{
		// Each zone's trigger box is width wide around x and spans y 0 to 2 relative to the enemy.
		var zone = At(Obj(name, enemy), x, 0);
		Box<BoxCollider>(zone, true, 0, 1, width, 2);
		zone.AddComponent<T>();
		return zone;
	}

	static GameObject Bats()
	{
		var holder = Obj("Bats");
		holder.AddComponent<DestroyOldObject>();
		// The bat hangs at y 1.2, and its 0.8-tall box centered 0.4 up spans y 1.2 to 2.0 in the
		// holder.
		var g = At(Obj("Bat", holder), 0, 1.2f);
		g.tag = "Obstacle02";
		Box<BoxCollider>(g, true, 0, 0.4f, 1, 0.8f);
		g.AddComponent<Animation>();
		g.AddComponent<EnemyCounter>().enemy = Enemies.Bat;
		var bat = g.AddComponent<Bat>();
		bat.puf = Particles("Puf", holder);
		bat.diamond = DroppedGem;
		return Engine.Prefab(holder);
	}

	static GameObject Platform<T>(string name) where T : MonoBehaviour, new()
	{
		var root = Obj(name);
		root.AddComponent<DestroyOldObject>();
		// The nesting is root, then Holder, then Platform, with the platform 2.2 units up; its
		// solid box is 4 by 0.3, which matches the width 4 the platform entries pass.
		var platform = At(Obj("Platform", Obj("Holder", root)), 0, 2.2f);
		Box<BoxCollider>(platform, false, 0, 0, 4, 0.3f);
		platform.AddComponent<Platform>().obstacles = new GameObject[0];
		platform.AddComponent<T>();
		return Engine.Prefab(root);
	}
}
