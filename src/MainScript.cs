/*
 * Drives a game in which the world object scrolls left past a player who jumps and fires.
 * MainScript owns the player: it swaps between the default, rolling-rock and flying forms, counts
 * down form and magnet timers, tracks weapon ammo and reports counts to the HUD by SendMessage on
 * the camera. WorldEngine moves the world each frame, recycles ground tiles, runs a level state
 * machine that alternates caves with other scenes, and spawns obstacles from the entry array of
 * the current scene. The two classes share state through the static GameStats: WorldEngine writes
 * distance and speed and reads pause and player state, and MainScript writes pause, magnet and the
 * current player object. WorldEngine reads MainScript's player form to filter obstacles and count
 * rock distance, and calls MainScript.SetSpeed when a cave ends; MainScript calls Turbo and
 * RestoreSpeed on WorldEngine.
 */
using UnityEngine;
using System.Collections;

/* Caveman 
 * z ustawić w scenie
 */

[System.Serializable]
public class MainScript : MonoBehaviour {
public GameObject playerDefault;
public GameObject playerFly;
public GameObject playerRollingRock;
public Transform cavemanShadow; //cieñ pod graczem
public Sound playerSFX; //efekty d¿wiêkowe przy dotkniêciu itp
public Sound weaponsSFX; //efekty d¿wiêkowe zwi¹zane z broni¹
public GameObject world;
public float timeScale = 1; //do zmniejszenia czasu np podczas zbierania monety
public int frameRate = 30;
public float invulnerabilityDuration = 2;
/// <summary>
/// Counts down in seconds while the magnet runs; any value above zero means the magnet is active,
/// and SetPlayer zeroes it, so a form change ends the magnet.
/// </summary>
private float magnetDuration = 0; //podczas magnesu przez okreœlony czas przyci¹ga pobli¿ne monety
/// <summary>
/// Last whole-second value sent to the HUD for the magnet, so the HUD only gets a message when the
/// rounded-up second changes.
/// </summary>
private int magnetSecondCounter;

public Transform groundHole;//dziura w ziemi
public Transform startLeaves;
public bool startLeavesStarted;
public GameObject mainCamera;
public GameObject tapToPlay;
public GameObject endOfGame;
private float playerTimeCounter; //licznik dostêpnoœci jetpaka lub z ska³y
private int playerSecondCounter; //licznik pomocniczy do wyœwietlania informacji na ekranie o ilosci sekund do koñca odtwarzania jetpaka lub rolla
private float invulnerabilityCounter; //licznik odpowiadaj¹cy za czas nietykalnoœci
private GameObject player; //obiekt do instancji jaskiniowcow
private Player playerScript; //skrypt odpowiedzialny za jaskiniowca
private WorldEngine worldScript; //skrypt odpowiedzialny za generowanie œwiata
/// <summary>
/// Compared as exact strings "Default", "RollingRock" and "Fly" here and in WorldEngine, so a typo
/// silently matches no branch.
/// </summary>
private string playerType; //typ aktualnego jaskiniowca: default, rolling, jetpack
/// <summary>
/// Speed tier pushed in by WorldEngine.IncreaseSpeed (1, 2 or 3) and reapplied to every new player
/// form.
/// </summary>
private int speed = 1;
/// <summary>
/// Player height from the last unpaused frame; SetPlayer spawns the new form at this height so the
/// swap does not jump vertically.
/// </summary>
private float yPos; //pozycja jaskiniowca na osi Y
private float slowdownTime; //czas zwolnienia animacji gracza
private Rect leftHalf;
private Rect rightHalf;
private Rect pauseRect;

private Weapons weapon = Weapons.Cudgel;
/// <summary>
/// Ammo counts: after SetWeapon picks a thrown weapon, only that weapon's count is nonzero;
/// choosing the cudgel leaves the counts untouched.
/// </summary>
private int numSpears;
private int numTomahawks;
private int numBows;
private int numFireballs;
	
	/// <summary>
	/// Resets per-run static flags before anything reads them, then builds the first default
	/// player; WorldEngine and the HUD rely on GameStats.player and playerScript being set here.
	/// </summary>
	public void Start () {
		GameStats.inMenu = false;
		GameStats.pause = false; //na wszelki wypadek po restarcie
		GameStats.magnet = false; //to samo co powy¿ej
		Missions.Reset();
		//zaktualizowanie informacji o nowej wersji gry
		try {
		// A failure while fetching updates is swallowed so the run still starts.
		GameStats.getUpdates();
		} catch(System.Exception) {
		}
		GameStats.coins = 0;//zerujemy monety zberane na poziomie
		// PlayerPrefs.GetInt yields 0 for a key never saved, so a first run starts all records at
		// zero.
		GameStats.bestDistance = PlayerPrefs.GetInt("bestDistance"); //przekopiowanie dystansu gracza
		GameStats.totalDistance = PlayerPrefs.GetInt("totalDistance");
		GameStats.longestFlight = PlayerPrefs.GetInt("longestFlight");
		GameStats.totalFlight = PlayerPrefs.GetInt("totalFlight");
		// vSync is switched off because Unity ignores targetFrameRate while vSync is on.
		QualitySettings.vSyncCount =0;
		Application.targetFrameRate = frameRate;
		
		ObjectCreator.Reset();
		worldScript = world.GetComponent("WorldEngine") as WorldEngine;
		player = ObjectCreator.Create(playerDefault);
		GameStats.player = player.gameObject;
		playerScript = player.GetComponent("Player") as Player;
		playerScript.SetWeapon(weapon);
		playerType = "Default";
		// Rectangle anchored at 92% of the width and 86% of the height, 8% by 10% of the screen,
		// recomputed only here so a later resolution change is not reflected.
		pauseRect = new Rect(Screen.width*0.92f, Screen.height*0.86f, Screen.width*0.08f, Screen.height*0.1f);
	}	
	
	public void  Press ( string btn  ) {
		if (btn == "ButtonJump") 
			playerScript.Jump();
		else if (btn == "ButtonShoot") 
			playerScript.Fire();
	}
	
	public void  Turbo (  ) {
		worldScript.Turbo();
		playerScript.Turbo();
	}
	
	public void  Magnet (  ) {
		// Any active jetpack or rock form is told to leave, so the magnet never runs alongside a
		// special form.
		if (playerType != "Default") 
			playerScript.Leaving();
		
		GameStats.magnet = true;
		magnetDuration = GameStats.magnetDuration;
		
		mainCamera.SendMessage("setPowerUp", "Magnet"); //aktywujemy elementy HUDa dotycz¹ce magnesu: minutnik i ikone magnesu
		mainCamera.SendMessage("initNumPowerUps", GameStats.magnetDuration);
	}
	
	/// <summary>
	/// Switches to a special form for a fixed time. Calls are dropped while the player is dying or
	/// invulnerable. For "RollingRock" or "Fly" the old player object is destroyed and the new one
	/// spawned at yPos; any other string keeps the current player and timer but still runs the
	/// common tail that clears obstacles, cancels the magnet and refreshes the HUD.
	/// </summary>
	public void  SetPlayer ( string plType  ) {
		if (GameStats.state == PlayerState.Dying) 
			return;       //nie odbieramy ikony jezeli wlasnie gracz umiera       		
		if (Invulnerability())
			return;				
		
		if (plType == "RollingRock") {
			// Seconds of rock time; Update counts it down and calls Leaving at zero.
			playerTimeCounter = GameStats.rockDuration;			
			Object.Destroy(player);
			player = ObjectCreator.Create(playerRollingRock, new Vector3(0, yPos, 0), Quaternion.identity);
			// For the rolling rock, GameStats.player is the new form's CavemanLocator object, not
			// the spawned root.
			GameStats.player = player.GetComponent<PlayerRollingRockControler>().cavemanLocator.gameObject;
			playerScript = player.GetComponent("Player") as Player;
			playerScript.SetWeapon(weapon);
			playerType = "RollingRock";
		}	
		
		if (plType == "Fly") {
			playerTimeCounter = GameStats.flyDuration;
			
			Object.Destroy(player);
			player = ObjectCreator.Create(playerFly, new Vector3(0, yPos, 0), Quaternion.identity);
			GameStats.player = player.gameObject;
			playerScript = player.GetComponent("Player") as Player;
			playerScript.SetWeapon(weapon);
			playerType = "Fly";
		}

		// The new form gets the current speed tier, the screen is cleared of obstacles, and the
		// HUD timer starts at the rounded-up seconds, e.g. a duration of 7.5 shows 8.
		playerScript.SetSpeed(speed);
		RemoveAllObstacles();
		playerSecondCounter = (int)Mathf.Ceil(playerTimeCounter);
		magnetDuration = 0;
		GameStats.magnet = false;
		mainCamera.SendMessage("initNumPowerUps", playerSecondCounter);
		mainCamera.SendMessage("setPowerUp", playerType);
	}
	
	/// <summary>
	/// Spawns a fresh default player at the given height with its jump count set to 1. It does not
	/// destroy the current player object; PrepareResume destroys it first. The form timer is zeroed
	/// so Update's countdown cannot call Leaving again, and the HUD is left alone while a magnet is
	/// still counting so the magnet display keeps priority.
	/// </summary>
	public void  SetDefaultPlayer ( float playerPosY  ) {
		if (Invulnerability()) 
			return;
		
		player = ObjectCreator.Create(playerDefault, new Vector3(0, playerPosY, 0), Quaternion.identity);
		GameStats.player = player.gameObject;
		playerScript = player.GetComponent("Player") as Player;
		playerScript.SetJumpCnt(1);
		playerScript.SetWeapon(weapon);
		playerType = "Default";
		playerScript.SetSpeed(speed);
		RemoveAllObstacles();
		playerTimeCounter = 0;
	    playerSecondCounter = 0;
		
		if (magnetDuration <= 0) { //jezeli jest magnes, to nie dajemy zadnej informacji, magnes ma wyzszy priorytet
			mainCamera.SendMessage("setNumPowerUps", playerSecondCounter);
			mainCamera.SendMessage("setPowerUp", playerType);
		}
	}
	
	/// <summary>
	/// Stored here and forwarded; only the player script acts on the time.
	/// </summary>
	public void  Slowdown ( float time  ) {
		slowdownTime = time;
		playerScript.Slowdown(time);
	}
	
	public void  SetSpeed ( int s  ) {
		speed = s;
		playerScript.SetSpeed(speed);
	}
	
	/// <summary>
	/// Per frame: wait for the first touch or button before unpausing, then move the shadow under
	/// the player, read held buttons and tick the form and magnet timers. Nothing but the start
	/// gate runs while paused.
	/// </summary>
	public void  Update (  ) {
		if (GameStats.inMenu)
			return;
		
		if (!startLeavesStarted) {
			// Until a touch, Jump or Fire1 arrives the game is held paused with the tap prompt
			// shown. gameSessionStarted is static, so once set the gate opens on the first frame
			// without waiting for input.
			if (!GameStats.gameSessionStarted && Input.touches.Length < 1 && !Input.GetButton("Jump") && !Input.GetButton("Fire1")) {
				GameStats.pause = true;
				tapToPlay.SetActive(true);
				return;
			} else {
				GameStats.pause = false;
				startLeaves.animation.Play();
				startLeavesStarted = true;
				GameStats.gameSessionStarted = true;
				tapToPlay.SetActive(false);
			}
		}		
		
		// The rest needs a live player; a destroyed one compares equal to null in Unity.
		if (player == null)
			return;
		
		if (!GameStats.pause) {
			//cien jaskiniowca
			Vector3 shadowPos = cavemanShadow.position;
			shadowPos.x = playerScript.PosX();
			cavemanShadow.position = shadowPos;
			// The shadow hides while the player is dead or when the hole lies between 11.5 and 7.3
			// units behind the shadow's x; && binds tighter than ||, so death alone hides it.
			if (playerScript.IsDead() || 
				(groundHole.position.x > -11.5f + cavemanShadow.position.x) && 
				(groundHole.position.x < -7.3f + cavemanShadow.position.x)) 
					cavemanShadow.gameObject.SetActive(false);
			else {
					float scale;
					cavemanShadow.gameObject.SetActive(true);
					if (playerType == "RollingRock") {
						scale = 3;
					} else {
						// The shadow shrinks as the player rises, e.g. height 5 gives scale 0.5;
						// height 10 or more gives zero or a negative scale. The rock form always
						// uses 3.
						scale = 1-playerScript.Height()/10;				
					}
					Vector3 posShadow = cavemanShadow.transform.position;
					posShadow.x = playerScript.PosX();
					cavemanShadow.transform.position = posShadow;
					cavemanShadow.transform.localScale = new Vector3(scale, 1, scale);
			}
			
			// GetButton is true on every frame the button is held, so Jump and Fire are called
			// each frame and the player script decides whether to act.
			if (Input.GetButton("Jump"))
				playerScript.Jump();
			if (Input.GetButton("Fire1")) 
				playerScript.Fire();
			yPos = player.transform.position.y;
		
			int powerupDurationSeconds;
			
			// Counts the form timer down by frame time. The HUD is only messaged when the
			// rounded-up second changes, e.g. 3.0 to 2.98 sends 3 once, then 2 when the timer
			// passes below 2.0. At zero the form is told to leave; the swap back happens outside
			// this class.
			if (playerTimeCounter > 0) {  
				playerTimeCounter -= Time.deltaTime;
				powerupDurationSeconds = (int)Mathf.Ceil(playerTimeCounter); 
				if (powerupDurationSeconds != playerSecondCounter) {
					playerSecondCounter = powerupDurationSeconds;
					mainCamera.SendMessage("setNumPowerUps", playerSecondCounter); //informujemy HUD, ¿eby zmniejszyc licznik z sekundami
				}
				
				if (playerTimeCounter <= 0) 
					playerScript.Leaving();
			}
			
			// Same countdown for the magnet. At zero the magnet flag clears and the HUD returns to
			// the default icon; both timers share the one setNumPowerUps channel.
			if (magnetDuration > 0) { 
				magnetDuration -= Time.deltaTime;
				powerupDurationSeconds = (int)Mathf.Ceil(magnetDuration); 	
				if (powerupDurationSeconds != magnetSecondCounter) {
					magnetSecondCounter = powerupDurationSeconds;
					mainCamera.SendMessage("setNumPowerUps", magnetSecondCounter); //licznik sekund magnesu
				}
					
				if (magnetDuration <= 0) {
					GameStats.magnet = false;
					mainCamera.SendMessage("setPowerUp", "Default"); //wylaczenie miernika magnesu
				} 
			}
		}
	}
	
	/// <summary>
	/// Sends Puf to every active object carrying one of the listed obstacle tags.
	/// DontRequireReceiver lets tagged objects without a Puf handler pass without an error. Objects
	/// tagged Icon are deactivated instead. FindGameObjectsWithTag only finds active objects.
	/// </summary>
	public void  RemoveAllObstacles (  ) {
		GameObject[] go = null;
		
		go = GameObject.FindGameObjectsWithTag("Obstacle01"); 
		foreach (GameObject obstacle in go) {
			obstacle.SendMessage("Puf", SendMessageOptions.DontRequireReceiver);
		}
		
		go = GameObject.FindGameObjectsWithTag("Obstacle02"); 
		foreach (GameObject obstacle in go) {
			obstacle.SendMessage("Puf", SendMessageOptions.DontRequireReceiver);
		}
		
		go = GameObject.FindGameObjectsWithTag("Obstacle03"); 
		foreach (GameObject obstacle in go) {
			obstacle.SendMessage("Puf", SendMessageOptions.DontRequireReceiver);
		}
		
		go = GameObject.FindGameObjectsWithTag("Obstacle05"); 
		foreach (GameObject obstacle in go) {
			obstacle.SendMessage("Puf", SendMessageOptions.DontRequireReceiver);
		}
		
		go = GameObject.FindGameObjectsWithTag("Obstacle06"); 
		foreach (GameObject obstacle in go) {
			obstacle.SendMessage("Puf", SendMessageOptions.DontRequireReceiver);
		}
		
		go = GameObject.FindGameObjectsWithTag("Icon"); 
		foreach (GameObject icon in go) 
			icon.SetActive(false);
	}
	
	public string  GetPlayerType (  ) { return playerType; }
	/// <summary>
	/// Records the weapon and loads its ammo from GameStats, zeroing the other counts, then tells
	/// the HUD the new count. The weapon field and counts change even while invulnerable; only the
	/// player's weapon and the HUD icon are skipped then.
	/// </summary>
	public void  SetWeapon ( Weapons wpn  ) {
		weapon = wpn;
		
		if (wpn ==  Weapons.Tomahawk) {
			numTomahawks = GameStats.numOfTomahawks;
			numSpears = 0;
			numBows = 0;
			numFireballs = 0;
			mainCamera.SendMessage("initNumWeapons", numTomahawks);
		} else if (wpn ==  Weapons.Spear) {
			numTomahawks = 0;
			numSpears = GameStats.numOfSpears;
			numBows = 0;
			numFireballs = 0;
			mainCamera.SendMessage("initNumWeapons", numSpears);
		} else if (wpn ==  Weapons.Bow) {
			numTomahawks = 0;
			numSpears = 0;
			numBows = GameStats.numOfBows;
			numFireballs = 0;
			mainCamera.SendMessage("initNumWeapons", numBows);
		} else if (wpn ==  Weapons.Torch) {
			numTomahawks = 0;
			numSpears = 0;
			numBows = 0;
			numFireballs = GameStats.numOfFireballs;
			mainCamera.SendMessage("initNumWeapons", numFireballs);
		} else if (wpn ==  Weapons.Cudgel)
			mainCamera.SendMessage("setNumWeapons", 0);
		
		if (Invulnerability()) 
			return;
		
		playerScript.SetWeapon(wpn);
		mainCamera.SendMessage("setWeapon", wpn);
	}
	
	public  bool Invulnerability ( ) { return invulnerabilityCounter > 0; }
	/// <summary>
	/// Every shot adds to the mission counter. At zero ammo the player falls back to the cudgel.
	/// </summary>
	public  void DecreaseWeaponsCount ( ) {
		switch (weapon) {
			case Weapons.Tomahawk :
				numTomahawks --;
				Missions.numTomahawks++;
				mainCamera.SendMessage("setNumWeapons", numTomahawks);
				if (numTomahawks <= 0) 
					SetWeapon(Weapons.Cudgel);
				break;
				
			case Weapons.Spear :
				Missions.numSpears++;
				numSpears --;
				mainCamera.SendMessage("setNumWeapons", numSpears);
				if (numSpears <= 0) 
					SetWeapon(Weapons.Cudgel);				
				break;
				
			case Weapons.Bow :
				Missions.numBows++;
				numBows --;
				mainCamera.SendMessage("setNumWeapons", numBows);
				if (numBows <= 0) 
					SetWeapon(Weapons.Cudgel);
				break;
				
			case Weapons.Torch :
				Missions.numFireballs++;
				numFireballs --;
				mainCamera.SendMessage("setNumWeapons", numFireballs);
				if (numFireballs<= 0) 
					SetWeapon(Weapons.Cudgel);
				break;
		}
	}
	public Player Player() { return playerScript; }
	/// <summary>
	/// SendMessage carries one argument, so distance and flight are packed into an ArrayList in
	/// that order for the receiver to unpack.
	/// </summary>
	public void EndOfGame (int meters, int flight) { 
		ArrayList args = new ArrayList();
		args.Add(meters);
		args.Add(flight);
		
		endOfGame.SendMessage("ShowFirst", args);
	}
	
	public void ResumeGame () { //po odpauzowaniu gry przekazujemy kontrolê nad jaskiniowcem graczowi
		GameStats.state = PlayerState.Run;
		// Time.timeScale is reset to 1 in case the pause changed it, and the world speed saved
		// when the player started dying is reapplied.
		Time.timeScale = 1;
		GameStats.pause = false;
		worldScript.RestoreSpeed();
	}
	
	/// <summary>
	/// Removes the dead player and respawns the default form at height 4. The extra
	/// RemoveAllObstacles also clears obstacles when SetDefaultPlayer returns early.
	/// </summary>
	public void PrepareResume () { //przy wznawianiu gry
		Object.Destroy(player.gameObject);
		SetDefaultPlayer(4);
		RemoveAllObstacles();
	}
}


//prosty obiekt do wpisania obiektów typu przeszkody
[System.Serializable]
public class RandomObjects : MonoBehaviour {
/// <summary>
/// Entry list of obstacles for one scene; WorldEngine.setScene hands one of these arrays to the
/// spawner.
/// </summary>
public RandomObject[] randomObjects    ;
}

[System.Serializable]
public class TriggerEnter : MonoBehaviour {
    public void  OnTriggerEnter ( Collider other   ) {
    }
}

[System.Serializable]
public class WorldEngine : MonoBehaviour {
//materia³y odpowiedzialne za poszczególne tekstury na danych poziomach
public Material frontMaterial;
public Material midMaterial;
public Material backMaterial;	
public Environment environment;

public Material groundMaterial;
public Material groundHoleMaterial;
public Material cavemanMaterial;
public Material transitionMaterial;//s³u¿y do przechodzenia pomiêdzy jaskini¹ a kolejnym poziomem
public Transform ground1;
public Transform ground2;
public Transform groundHole;
public Transform transition;

public RandomObjects randomPropsCave;//tablica obs³uguj¹ca parametry przeszkód z jaskini
public RandomObjects randomPropsForest;//tablica obs³uguj¹ca parametry przeszkód z lasu
public RandomObjects randomPropsIce;
public RandomObjects randomPropsLava;
private RandomObject[] randomObjects;//aktualna tablica przeszkód

public GameObject forestParticle;
public GameObject iceParticle;
public GameObject lavaParticle;

public MainScript mainScript;//skrypt g³owny
public ForestSFX forestSFX;
public CaveSFX caveSFX;
public IceSFX iceSFX;
public LavaSFX lavaSFX;

/// <summary>
/// Tier counter 1..3 used by IncreaseSpeed; distinct from worldSpeed, which holds units per second.
/// </summary>
private int speed = 1;//odpowiada za przyspieszenie gry
/// <summary>
/// Base scroll speed in units per second, also mirrored into GameStats.speed by SetSpeed.
/// </summary>
private float worldSpeed = 6;
private float worldSpeedTurbo;

private float DISTANCE = 15;//odleg³oœæ gdzie generowane s¹ przeszkody

private float lastObstaclePointL1;//miejsce na mapie gdzie najdalsza przeszkoda pojawi³a siê - pierwszy poziom
private float lastObstaclePointL2;//j/w drugi poziom
private float lastObstaclePointL3;//j/w trzeci poziom

private uint caveCounter = 0;//licznik jaskiñ
private bool isCaveLevel = false;//sprawdzenie czy jest poziom jaskini
private float changeLevelState;//dystans nastêpnej zmiany stanu poziomu
private LevelState levelState = LevelState.Normal;
/// <summary>
/// Distances in world units that drive the level state machine; changeLevelState accumulates them.
/// </summary>
private float LEVEL_LENGTH = 370;
private float CAVE_LEVEL_LENGTH = 70;
private float NO_PROPS_LENGTH = 15;
private float NO_HOLES_LENGTH = 10;
private float TRANSITION_LENGTH = 5;

/// <summary>
/// g1 is the tile that goes off screen first and g2 the one after it; they swap on each recycle.
/// </summary>
private Transform g1;//do cyklicznego przenoszenia ziemi
private Transform g2;//j/w

/// <summary>
/// Vertical texture offset of the next non-cave scene, shared by all scene materials; 0 selects the
/// cave.
/// </summary>
private float nextLevelOffset = 0.25f;//kolejny etap: las 0.25f, wulkan 0.5f, lodowy 0.75f

private float turbo = -1;//jezeli wiekszy lub rowny zero to dziala turbo
private float flight = 0;//dystans przelatany jetpackiem
private float onRock = 0;//dystans przeturlany ska³¹

/// <summary>
/// Speed saved when the player starts dying, reapplied by RestoreSpeed.
/// </summary>
private float restoreSpeed;
private string levelType;

private int hundredMeters =0;//sprawdzenie czy dystans zwiekszyl sie o kolejne 100m

/// <summary>
/// Starts on the scene at offset 0.25 with its sound, sets the first level change at 370 units and
/// applies the base speed; setScene also primes the obstacle entries that Update reads.
/// </summary>
public void Start () {
    g1 = ground1;
    g2 = ground2;
  
    changeLevelState = LEVEL_LENGTH;
    
    setScene(nextLevelOffset);
    forestSFX.FadeIn();
    SetTransitionMaterial(nextLevelOffset);
    SetSpeed(worldSpeed);
}

    
/// <summary>
/// Per frame: publishes distances, applies turbo, scrolls the world left, advances the level state
/// machine, recycles ground tiles and spawns obstacles. Distance counters are still published while
/// paused, but nothing moves.
/// </summary>
public void  Update (  ) {
    // The world moves toward negative x, so its negated x is the distance covered in meters.
    GameStats.currentMeters = (int)Mathf.Round(-transform.position.x);
    GameStats.currentFlight = (int)Mathf.Round(flight);
    GameStats.currentOnRock = (int)Mathf.Round(onRock);
    // Mission checks run once per 100 meters crossed: at 101 m the counter becomes 1, the next
    // check comes at 201 m, and at most one step happens per frame.
    if (100*(hundredMeters+1) < GameStats.currentMeters) {
    	hundredMeters++;
    	Missions.CheckMissions();
    }
    
    if (GameStats.pause)
        return;
    
    // Turbo adds a bonus that starts at turboPower and drops by turboPower per second, so it lasts
    // about one second whatever the power; e.g. power 5 gives +5, then +2.5 after half a second.
    if (turbo >= 0) {
        worldSpeedTurbo = worldSpeed +turbo;
        turbo -= Time.deltaTime * GameStats.turboPower;
    } else
        worldSpeedTurbo = worldSpeed;
    
    float offset = Time.deltaTime * worldSpeedTurbo;
    
    // The speed is saved and zeroed once when dying begins; the != 0 test keeps a second frame
    // from overwriting the saved value with 0.
    if (GameStats.state == PlayerState.Dying && GameStats.speed != 0) {
        restoreSpeed = GameStats.speed;
        SetSpeed(0);
    }
    
    Vector3 worldPos = transform.position;
    worldPos.x -= offset;
    transform.position = worldPos;
    
    // Flight distance only grows in the Fly and Fly2 states, and rock distance only while the rock
    // form is active, both by the same offset the world moved.
    if (GameStats.state == PlayerState.Fly2 || GameStats.state == PlayerState.Fly) 
        flight += offset;
    if (mainScript.GetPlayerType() == "RollingRock") 
        onRock += offset;
    
    // The environment gets the turbo-adjusted speed every frame; SetSpeed only sets the base.
    environment.SetSpeed(worldSpeedTurbo);
    
    //zmiana etapu
    if (-transform.position.x > changeLevelState) {
       
        // Each stage lasts a set distance: Normal, then NoHoles for 10, NoProps for 15 and
        // ShowTransition for 5. From the start: Normal until 370, NoHoles to 380, NoProps to 395,
        // transition to 400, then a cave of 70 until 470, and after its transition the next scene
        // starts at 500 with 370 more.
        switch (levelState) {
        case LevelState.Normal :
       		levelState = LevelState.NoHoles; //najpierw przejœcie na tryb, w którym nie pojawiaj¹ sie dziury w ziemi
      		changeLevelState += NO_HOLES_LENGTH;
        break;
          
        case LevelState.NoHoles :
       		levelState = LevelState.NoProps;
            // The entry array is dropped here; spawning is skipped in NoProps and ShowTransition,
            // and setScene assigns a new array before the state returns to Normal.
            randomObjects = null;
            changeLevelState += NO_PROPS_LENGTH;
        break;

        case LevelState.NoProps :
        		
            if (isCaveLevel) {
                float levelOffset = 0;
                while (true) {
                    // Random.Range with ints excludes the upper bound, so this yields 0.25, 0.5 or
                    // 0.75, rerolled until it differs from the last scene; leaving the cave never
                    // repeats the scene entered before it.
                    levelOffset = 0.25f * Random.Range(1,4);
                    if (levelOffset != nextLevelOffset)
                        break;
                }
                      
                nextLevelOffset = levelOffset;
               
          				if (levelOffset == 0.25f) {
          				levelType = "FOREST";
					            forestSFX.FadeIn();
					            } else if (levelOffset == 0.5f) {
					            levelType = "LAVA";
					            lavaSFX.FadeIn();
					            } else if (levelOffset == 0.75f) {
					            levelType = "ICE";
					            iceSFX.FadeIn();
					            }
					            caveSFX.FadeOut();
					            // A positive x scale draws the transition strip one way when
					            // leaving the cave, and the -1 in the cave branch flips it
					            // horizontally when entering.
					            transitionMaterial.SetTextureScale("_MainTex", new Vector2(1, 0.333f));
					            SetTransitionMaterial(nextLevelOffset);
                
            } else {
            	levelType = "CAVE";
                caveSFX.FadeIn();

          			if (nextLevelOffset == 0.25f) {
					            forestSFX.FadeOut();
					         	} else if ( nextLevelOffset == 0.5f) {
					            lavaSFX.FadeOut();
					         	} else if ( nextLevelOffset == 0.75f) {
					            iceSFX.FadeOut();
					          }
          			 
          			transitionMaterial.SetTextureScale("_MainTex", new Vector2(-1, 0.333f));
            }
            
            // The transition piece is moved to world x 0 so it appears as the stage starts.
            Vector3 transitionPos = transition.position;
            transitionPos.x = 0;
            transition.position = transitionPos;
            
            levelState = LevelState.ShowTransition;
            changeLevelState += TRANSITION_LENGTH;
            
        break;

        case LevelState.ShowTransition :
        	levelState = LevelState.Normal;

            // Unlock flags are set when the new stage begins; the forest type sets none.
            if (levelType == "CAVE") 
            	GameStats.unlockedLevelCave = true;
            else if (levelType == "ICE")
            	GameStats.unlockedLevelIce = true;
            else if (levelType == "LAVA")
            	GameStats.unlockedLevelLava = true;
            
            // Leaving a cave counts it, loads the chosen scene and raises the speed tier; entering
            // a cave loads offset 0 and turns every particle effect off, since setScene only turns
            // them on.
            if (isCaveLevel) {
                caveCounter++;
                setScene(nextLevelOffset);
                IncreaseSpeed();
                isCaveLevel = false;
                changeLevelState += LEVEL_LENGTH;
            } else {
                setScene(0); //tekstura jaskini
                isCaveLevel = true;
                changeLevelState += CAVE_LEVEL_LENGTH;
                forestParticle.SetActive(false);
                iceParticle.SetActive(false);
                lavaParticle.SetActive(false);
            }
        break;
        }
    }
    
    if (g1.position.x < -22) { //gdy ziemia znajduje sie poza ekranem, przenosimy j¹ przed drug¹
        Transform tg = null;
        
        // A hole tile is never placed twice in a row. About one in five recycles (Random.value
        // above 0.8) brings the hole, but never during NoHoles or NoProps, so the run into a
        // transition stays solid.
        if (g2 != groundHole) {
        	if (levelState != LevelState.NoHoles && 
        		levelState != LevelState.NoProps &&
        		Random.value > 0.8f)
        		g1 = groundHole;
        	else
            	g1 = g2 != ground1 ? ground1 : ground2;
		}                       					                                        
                                         
        // The recycled tile is placed a fixed 21.56943 units past the tile still on screen, then
        // the roles swap so the next test watches the tile that was second.
        float pos = g2.position.x +21.56943f;
        Vector3 groundPos = g1.position;
        groundPos.x = pos;
        g1.position = groundPos;
        tg = g1;
        g1 = g2;
        g2 = tg;  
    }

    //generowanie przeszkód
    if (levelState != LevelState.ShowTransition &&
    	levelState != LevelState.NoProps) {
    	
        // Each entry has a pause in world units that counts down by the distance scrolled. At
        // zero, an entry with width first reserves room in its depth lane, then is checked against
        // the hole and the player form, and only then spawns and draws a new pause from its
        // distance range.
        for (var i = 0; i < randomObjects.Length; i++) {
            if (randomObjects[i].@object == null)
              	continue;

            // Entries whose range is negative or reversed are never spawned.
            if (randomObjects[i].distance.x < 0|| randomObjects[i].distance.x > randomObjects[i].distance.y)
                continue;
               
            if (randomObjects[i].GetPause() > 0) {
                randomObjects[i].SetPause(randomObjects[i].GetPause() - (Time.deltaTime * worldSpeedTurbo));
                continue;
            }
            
            // Lane spacing: if the lane's last occupied point is still ahead, the entry waits out
            // the gap plus its width and reserves that space, e.g. at distance 50 with the L1
            // point at 52 and width 3 it pauses 5 and the point moves to 55.1. The force flag then
            // skips this check when the pause ends. Otherwise the point moves to at least distance
            // plus width plus 0.1, e.g. 63.1 at distance 60.
            if (randomObjects[i].width > 0&& !randomObjects[i].GetForce()) {
                if (randomObjects[i].levelDepth == LevelDepth.L1) { 
                    if (-transform.position.x < lastObstaclePointL1) {
                        randomObjects[i].SetPause(lastObstaclePointL1 + transform.position.x + randomObjects[i].width);
                        lastObstaclePointL1 += randomObjects[i].width + 0.1f;
                        randomObjects[i].SetForce(true);
                        continue;
                    } else
                        lastObstaclePointL1 = Mathf.Max(lastObstaclePointL1, -transform.position.x + randomObjects[i].width + 0.1f);
                    
                } else if (randomObjects[i].levelDepth == LevelDepth.L2) {
                    if (-transform.position.x < lastObstaclePointL2) {
                        randomObjects[i].SetPause(lastObstaclePointL2 + transform.position.x + randomObjects[i].width);
                        lastObstaclePointL2 += randomObjects[i].width + 0.1f;
                        randomObjects[i].SetForce(true);
                        continue;
                    } else
                        lastObstaclePointL2 = Mathf.Max(lastObstaclePointL2, -transform.position.x + randomObjects[i].width + 0.1f);
                
                } else {
                    if (-transform.position.x < lastObstaclePointL3) {
                        randomObjects[i].SetPause(lastObstaclePointL3 + transform.position.x + randomObjects[i].width);
                        lastObstaclePointL3 += randomObjects[i].width + 0.1f;
                        randomObjects[i].SetForce(true);
                        continue;
                    } else
                        lastObstaclePointL3 = Mathf.Max(lastObstaclePointL3, -transform.position.x + randomObjects[i].width + 0.1f);
                    
                }
            }        		  
            
            if (randomObjects[i].width > 0 && randomObjects[i].levelDepth == LevelDepth.L1) { 
                // An L1 entry is held back while the spawn point would fall in a band around the
                // hole, e.g. with the hole at x 5 and width 2 the band runs from 10 to 18, which
                // contains 15.
                if ((DISTANCE > groundHole.position.x + 6.2f - randomObjects[i].width / 2) && //przeszkoda wypada nad dziur¹ w ziemi
                    (DISTANCE < groundHole.position.x + 12.2f + randomObjects[i].width / 2)) {
                    randomObjects[i].SetForce(false);
                    continue;
                }
            }
            
            // pauseEarlier entries stop at the start of NoHoles, and some entries are barred for
            // the current player form. These cases only clear the force flag and keep the old
            // pause, so they are tried again next frame.
            if (levelState == LevelState.NoHoles && randomObjects[i].pauseEarlier == true)
                randomObjects[i].SetForce(false);
            else if (randomObjects[i].playersDisabled.defaultPlayer && mainScript.GetPlayerType() == "Default")
                randomObjects[i].SetForce(false);
            else if (randomObjects[i].playersDisabled.rollingRockPlayer && mainScript.GetPlayerType() == "RollingRock")
                randomObjects[i].SetForce(false);
            else if (randomObjects[i].playersDisabled.flyPlayer && mainScript.GetPlayerType() == "Fly")
                randomObjects[i].SetForce(false);
            else {
            GameObject spawned = null;
                      
            float objLocator = 0;
            // Air obstacles spawn between height 1 and 6, DiamondAir between 3.5 and 6. Other types stay
            // at 0.
            if (randomObjects[i].objectType == RandomObjectType.Air) 
                objLocator = Random.Range(1.0f, 6.0f);
            else if (randomObjects[i].objectType == RandomObjectType.DiamondAir) 
                objLocator = Random.Range(3.5f, 6.0f);

            // Spawned at x DISTANCE with the chosen height and the entry's depth, then parented to
            // the world so it scrolls with it.
            spawned = ObjectCreator.Create(randomObjects[i].@object, new Vector3(DISTANCE, objLocator, randomObjects[i].offsetZ), Quaternion.identity);

            spawned.transform.parent = transform;
            randomObjects[i].SetForce(false);

            randomObjects[i].SetPause(Random.Range(randomObjects[i].distance.x, randomObjects[i].distance.y));
            }
        }
    }    
}              

    
/// <summary>
/// Selects the entry array and particle effect for the offset, re-primes the entries, and shifts
/// every scene material's texture vertically by the same offset. An offset matching no branch keeps
/// the previous array.
/// </summary>
public void  setScene ( float offset  ) {
  	if (offset == 0.0f) 
  	randomObjects = randomPropsCave.randomObjects;
  	else if (offset == 0.25f) {  
    randomObjects = randomPropsForest.randomObjects;
    forestParticle.SetActive(true);				
    }
   else if (offset == 0.5f) {
    randomObjects = randomPropsLava.randomObjects;
    lavaParticle.SetActive(true);
      
   } else if (offset == 0.75f) {
    randomObjects = randomPropsIce.randomObjects;
    iceParticle.SetActive(true);
   }
                   
   InitRandomObjects();

    Vector2 offsetV = new Vector2(0, offset);
    frontMaterial.SetTextureOffset("_MainTex", offsetV);
    midMaterial.SetTextureOffset("_MainTex", offsetV);
    backMaterial.SetTextureOffset("_MainTex", offsetV);
    groundHoleMaterial.SetTextureOffset("_MainTex", offsetV); 
    groundMaterial.SetTextureOffset("_MainTex", offsetV); 
    cavemanMaterial.SetTextureOffset("_MainTex", offsetV);
}

/// <summary>
/// Lane points start at -100 so the first lane check always passes. An entry is active only when
/// caveCounter is at least createAfterCave and, unless stopAfterCave is 0, below stopAfterCave;
/// e.g. 1 and 3 allow it after the first and second caves. Active entries get firstTime plus a
/// random gap, and the rest a pause of 1000000 units, which parks them.
/// </summary>
public void InitRandomObjects ( ) {
    lastObstaclePointL1 = -100;
    lastObstaclePointL2 = -100;
    lastObstaclePointL3 = -100;
    for (var i = 0; i < randomObjects.Length; i++) {
   		randomObjects[i].SetForce(false);
            if (randomObjects[i].createAfterCave <= caveCounter &&
                (randomObjects[i].stopAfterCave == 0 || randomObjects[i].stopAfterCave > caveCounter)) {                   
                    randomObjects[i].SetPause(randomObjects[i].firstTime + Random.Range(randomObjects[i].distance.x, randomObjects[i].distance.y));                    
            } else
                    randomObjects[i].SetPause(1000000);
   }
}

/// <summary>
/// Sets the base speed and mirrors it into GameStats.speed, which Update reads to detect the start
/// of dying.
/// </summary>
public void  SetSpeed ( float s  ) {
    GameStats.speed = worldSpeed = s;
    environment.SetSpeed(s);
}

/// <summary>
/// Raises the tier from 1 to 2 at 7.2 and from 2 to 3 at 9.4; at tier 3 the call does nothing.
/// MainScript gets the tier, not the speed.
/// </summary>
public void  IncreaseSpeed (  ) {
    if (speed < 2) {
        SetSpeed(7.2f);
        speed = 2;
        mainScript.SetSpeed(speed );
    } else if (speed < 3) {
        SetSpeed(9.4f);
        speed = 3;        
        mainScript.SetSpeed(speed);
    }
}

public void  Turbo (  ) {
    turbo = GameStats.turboPower;
}

/// <summary>
/// Picks the transition texture row for the scene offset; offsets 0.25, 0.5 and 0.75 map to rows
/// 0.666, 0 and 0.333, and the ice scene also turns its particles on here.
/// </summary>
public void  SetTransitionMaterial ( float offset  ) {
    
    if (offset == 0.25f) {
        transitionMaterial.SetTextureOffset("_MainTex", new Vector2(0, 0.666f));
    } else if (offset == 0.5f) {
     transitionMaterial.SetTextureOffset("_MainTex", new Vector2(0, 0));
    } else if (offset == 0.75f) {
        transitionMaterial.SetTextureOffset("_MainTex", new Vector2(0, 0.333f));   
        iceParticle.SetActive(true);
    }
}

/// <summary>
/// Reapplies the speed saved when dying started; before any death it holds 0.
/// </summary>
public void  RestoreSpeed (  ) {
    SetSpeed(restoreSpeed);
}
}
