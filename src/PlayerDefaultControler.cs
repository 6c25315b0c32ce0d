/*
 * Runs a runner character every frame. Jump and Fire only raise flags, and Update reads them and
 * clears them at the end of the frame. Update reads and rewrites the shared GameStats.state, then
 * uses it to pick the animation, effects and movement. OnTriggerEnter turns collisions into state
 * changes or mainScript.Slowdown calls, and while turbo lasts it sends obstacles a "Puf" message
 * instead. Shoot is a coroutine that spawns projectiles after a short delay. Die runs its setup
 * once, then counts dyingTime down on later calls until it ends the game.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class PlayerDefaultControler : Player {

	public GameObject tomahawk;
	public GameObject spear;
	public GameObject bow;
	public GameObject torch;
	public ParticleSystem blustShield;
	public ParticleSystem runningSmokeTurbo;
	
	private GameObject weapon;

	/// <summary>
	/// jump holds this frame's copy of jumpBtn. canJump is re-armed only in a frame with no jump
	/// press.
	/// </summary>
	private bool jump = false;
	private bool canJump = true;
	/// <summary>
	/// jumpCnt is 0 on the ground, 1 after the first jump or after leaving a ledge, and 2 after a
	/// double jump.
	/// </summary>
	private int jumpCnt = 0;
	private bool jumpBtn = false;
	private bool fireBtn = false;
	private PlayerState runState;
	private bool inAir = false;
	/// <summary>
	/// Height at the moment the player left the ground, used to detect a fall of more than 3 units.
	/// </summary>
	private float yGround = 0;
	
	/// <summary>
	/// Shoot sets this to the weapon's fire duration. It counts down only in the Fire animation
	/// branch of Update.
	/// </summary>
	private float fireCountdown = 0;
	private float slowdownTime = 0;
	private string weaponAnimation;
	private bool die = false;
	/// <summary>
	/// Seconds of turbo left. afterTurbo is a 0.5 second window after turbo, during which falling
	/// into a well forces a jump instead of death.
	/// </summary>
	private float turbo = 0;
	private float afterTurbo = 0;
	private float turboDuration;
	private bool endOfGame = false;
	
	public override void Start(){
		base.Start();
		runState = GameStats.state;
	}
	public override void OnEnable ()
	{
		GameStats.state = PlayerState.Run;
	}
	/// <summary>
	/// Being in a well always counts as airborne.
	/// </summary>
	public override bool InAir(){
		if (GameStats.state != PlayerState.InWell){
			return inAir;	
		} else {
			return true;	
		}
	}
	
	public override void Jump(){
		jumpBtn = true;	
	}
	
	public override void Fire(){
		fireBtn = true;
	}
	
public override void OnTriggerEnter(Collider other){
		// All contacts are ignored while invulnerable or while mainScript is unset.
		if (mainScript == null || mainScript.Invulnerability()){
			return;
		}
		// Colliders more than 0.1 above the player are ignored, except those named Bat or tagged
		// Obstacle01, Obstacle02 or StandUpAttack.
		if (other.name != "Bat" && other.tag != "Obstacle01" && other.tag != "Obstacle02" && other.tag != "StandUpAttack" && other.transform.position.y > transform.position.y + 0.1f){
			return;
		}
		switch(other.tag){
		case "Obstacle01":
			if (turbo > 0){
				other.SendMessage("Puf", SendMessageOptions.DontRequireReceiver);	
			} else {
				mainScript.Slowdown(0.5f);
			}
			break;
		case "Obstacle02":
			if (turbo > 0){
				other.SendMessage("Puf", SendMessageOptions.DontRequireReceiver);	
				break;
			}
			mainScript.Slowdown(1);
			break;
		case "StandUpAttack":
			if (turbo > 0){
				break;
			}
			mainScript.Slowdown(1);
			break;
		case "Obstacle03":
			if (turbo > 0){
				other.SendMessage("Puf", SendMessageOptions.DontRequireReceiver);	
			} else {
				Missions.killedBy = other.name;
				GameStats.state = PlayerState.Die;
			}
			break;
		case "Obstacle04":
			if (turbo > 0){
				break;	
			}
			// Die
			Missions.killedBy = "Hole";
			// Update handles InWell on the next frame and kills the player unless afterTurbo is
			// still running.
			GameStats.state = PlayerState.InWell;
			break;
		case "Obstacle05":
			if (turbo > 0){
				other.SendMessage("Puf");	
			} else {
				// Update handles InGeyser on the next frame by setting the vertical speed to 21.
				GameStats.state = PlayerState.InGeyser;
				mainScript.Slowdown(0.8f);
			}
			break;
		}
	}
	
	/// <summary>
	/// runState is kept so Update can restore the base run state each frame. Values other than 1 to
	/// 3 are ignored.
	/// </summary>
	public override void SetSpeed(int s){
		switch (s){
		case 1:
			GameStats.state = runState = PlayerState.Run;
			break;
		case 2:
			GameStats.state = runState = PlayerState.RunFast;
			break;
		case 3:
			GameStats.state = runState = PlayerState.RunFaster;
			break;
		}

	}
	
	public override void Slowdown (float time)
	{
		slowdownTime = time;
	}

	public override void Update(){
		base.Update();
		if (GameStats.pause){
			return;
		}
		if (!die && controller.isGrounded && !runningDust.IsAlive()){
			runningDust.Play();
			runningDustY = transform.position.y;
		}
		if (!controller.isGrounded && runningDust.IsAlive()){
			runningDust.Stop();	
		}
		
		runningDust.transform.position = new Vector3(runningDust.transform.position.x, runningDustY, runningDust.transform.position.z);
		
		// During the after-turbo window a well contact fakes a jump press, so the player leaps
		// out.
		if (GameStats.state == PlayerState.InWell){
			if (afterTurbo > 0){
				jumpBtn = true;	
			} else {
				Die();
				return;
			}
		}	
		
		if (GameStats.state == PlayerState.Die || GameStats.state == PlayerState.Dying){
			Die();
			return;
		}
		
		if (turbo > 0){
			turbo -= Time.deltaTime;
			GameStats.state = PlayerState.Turbo;
		} else {
			// The first frame after turbo ends opens the grace window and clears all obstacles.
			if (GameStats.state == PlayerState.Turbo){
				afterTurbo = 0.5f;
				mainScript.RemoveAllObstacles();	
			}	
			
			if (afterTurbo > 0){
				afterTurbo -= Time.deltaTime;	
			}
			
			jump = jumpBtn;
			
			canJump = canJump || !jump;
			// In the air, only jumpCnt 1 keeps canJump, which allows exactly one double jump.
			if (!controller.isGrounded && jumpCnt != 1){
				canJump = false;	
			}
			
			if (GameStats.state == PlayerState.InGeyser){
				moveDirection.y = 21;
				Missions.geyserJump++;
			}

			// The state resets to the run state here. The branches below override it when the
			// player jumps, falls, fires or is slowed.
			GameStats.state = runState;
			
			
			if (slowdownTime <= 0){
				if (controller.isGrounded){
					if (inAir){
						// Example: leaving the ground at y=5 and landing at y=1.5 gives 3.5, which
						// is over 3, so the state becomes FallDown.
						if (yGround - transform.position.y > 3){
							GameStats.state = PlayerState.FallDown;
						}						
					}
					inAir = false;
					jumpCnt = 0;
				    // Stop when hitting the ground
				    moveDirection.y = 0;
				    if (jump && canJump){
					    // Jump
				      moveDirection.y = jumpSpeed;
				      canJump = false;
					  jumpCnt = 1;
					    GameStats.state = PlayerState.Jump;
				    } 
				} else {
					if (!inAir){
						yGround = transform.position.y;
						jumpCnt = 1;
					}
					inAir = true;
					GameStats.state = PlayerState.Jump;
				}
				
				if (jump && !controller.isGrounded && jumpCnt == 1 && canJump){
					// Double jump
					mainScript.playerSFX.Play("DoubleJump");
					moveDirection.y = jumpSpeed;
					jumpCnt = 2;
					GameStats.state = PlayerState.DoubleJump;
					canJump = false;
				}
				
			    // Cudgel leaves weapon null, so it never shoots.
			    if (weapon != null && fireBtn && fireCountdown <= 0){
					StartCoroutine(Shoot());
					caveman.animation.Stop();
				}
				if (fireCountdown > 0){
					GameStats.state = PlayerState.Fire;
				} 
			
			} else {
				// Slowed down by enemy
				GameStats.state = PlayerState.FallDown;
				// While slowdownTime is positive, jumping and firing are skipped entirely.
				slowdownTime -= Time.deltaTime;	
			}
		}
		
		if (GameStats.state == PlayerState.Turbo && !blustShield.IsAlive()){
			blustShield.gameObject.SetActive(true);
			blustShield.Play();
			runningSmokeTurbo.Play();
		}
		if (GameStats.state != PlayerState.Turbo){
			blustShield.Stop();
			runningSmokeTurbo.Stop();	
		}
		
		switch(GameStats.state){
			case PlayerState.Run:
				// A running landing animation is not cut off by the run cycle.
				if (!caveman.animation.IsPlaying(weaponAnimation + "doskok")){
					caveman.animation.CrossFade(weaponAnimation + "trcanje1");
				}
				break;
			case PlayerState.RunFast:
				if (!caveman.animation.IsPlaying(weaponAnimation + "doskok")){
					caveman.animation.CrossFade(weaponAnimation + "trcanje2");
				}
				break;
			case PlayerState.RunFaster:
				if (!caveman.animation.IsPlaying(weaponAnimation + "doskok")){
					caveman.animation.CrossFade(weaponAnimation + "trcanje3");
				}
				break;
			case PlayerState.Jump:
				if (!caveman.animation.IsPlaying(weaponAnimation + "skoksalto") && !caveman.animation.IsPlaying(weaponAnimation + "skok")){
					caveman.animation.Stop();
					caveman.animation.Play(weaponAnimation + "skok");
				}
				break;
			case PlayerState.FallDown:
				caveman.animation.Play(weaponAnimation + "skoksalto");
				break;
			case PlayerState.DoubleJump:
				caveman.animation.Play(weaponAnimation + "skoksalto");
				break;
			case PlayerState.Fire:
				caveman.animation.Play(weaponAnimation + "napad");
				fireCountdown -= Time.deltaTime;
				break;
			case PlayerState.Turbo:
				caveman.animation.Play("CM_turbo");
				break;
		}
		
		if (turbo > 0){
			// Turbo pushes the player forward. With duration 1 and 0.75 left, x is (1-0.75)/1*4 =
			// 1, and x reaches 4 as turbo ends.
			float x = (turboDuration - turbo) / turboDuration * 4;
			transform.position = new Vector3(x, transform.position.y, transform.position.z);
		} else if (transform.position.x > float.Epsilon){
			float x = transform.position.x;
			// After turbo, x shrinks by x times deltaTime each frame, for example 4 to 3.92 at
			// deltaTime 0.02, until it is pinned at float.Epsilon.
			x = x - Time.deltaTime * transform.position.x;
			transform.position = new Vector3(x, transform.position.y, transform.position.z);
		} else {
			transform.position = new Vector3(float.Epsilon, transform.position.y, transform.position.z);
		}
		
		moveDirection.y -= gravity * Time.deltaTime;
		
		// The fall speed is clamped to -12.
		if (moveDirection.y < -12){
			moveDirection.y = -12; 
		}
		
		controller.Move(moveDirection * Time.deltaTime);
	    
	    // Clearing the flags makes each Jump or Fire call act for only one frame.
	    jumpBtn = false;
	    fireBtn = false;
	}
	
	/// <summary>
	/// The weapon chooses the launch velocity, the spawn height and the fire duration. An unmatched
	/// weapon gets only a 0.2 second cooldown and no projectile.
	/// </summary>
	public override IEnumerator Shoot(){
		Vector3 pushDir = new Vector3(0,0,0);
		float yPosition = 0;
		float fireDuration = 0;
		
		if (weapon == tomahawk){
			pushDir = new Vector3(12, 0.5f,0);
			yPosition = transform.position.y + 0.8f;
			fireDuration = 0.3f;
		} else if (weapon == spear){
			pushDir = new Vector3(18,1.5f,0);
			yPosition = transform.position.y + 1;
			fireDuration = 0.4f;
		} else if (weapon == bow){
			yPosition = transform.position.y + 0.5f;
			fireDuration = 0.6f;
		} else if (weapon == torch){
			yPosition = transform.position.y;
			fireDuration = 1;
		} else {
			fireCountdown = 0.2f;
			yield break;
		}
		fireCountdown = fireDuration;
		// Projectiles spawn 0.1 seconds later. weapon is checked again because SetWeapon may have
		// changed it in the meantime.
		yield return new WaitForSeconds(0.1f);
		if (weapon != null){
			mainScript.weaponsSFX.Play("Spear");
			GameObject go = null;
			
			// The bow fires three arrows: one straight at (20,1), one rotated +35 degrees moving
			// up, and one rotated -35 degrees moving down.
			if (weapon.name == "Bow"){
				go = ObjectCreator.Create(weapon);
				// x and y are copied from the player, then y is replaced by yPosition. z stays as
				// the spawned object had it.
				go.transform.position = new Vector3(transform.position.x, transform.position.y, go.transform.position.z);
				go.transform.position = new Vector3(go.transform.position.x, yPosition, go.transform.position.z);
				go.rigidbody.velocity = new Vector3(20, 1,0);
				
				go = ObjectCreator.Create(weapon);
				go.transform.position = new Vector3(transform.position.x, transform.position.y, go.transform.position.z);
				go.transform.position = new Vector3(go.transform.position.x, yPosition, go.transform.position.z);
				
				go.transform.eulerAngles = new Vector3(go.transform.eulerAngles.x, go.transform.eulerAngles.y, go.transform.eulerAngles.z + 35);
				go.rigidbody.velocity = new Vector3(15, 15,0);
				
				go = ObjectCreator.Create(weapon);
				go.transform.position = new Vector3(transform.position.x, transform.position.y, go.transform.position.z);
				go.transform.position = new Vector3(go.transform.position.x, yPosition, go.transform.position.z);
				
				go.transform.eulerAngles = new Vector3(go.transform.eulerAngles.x, go.transform.eulerAngles.y, go.transform.eulerAngles.z - 35);
				go.rigidbody.velocity = new Vector3(15, -15,0);
				
			} else {
				go = ObjectCreator.Create(weapon);
				go.transform.position = new Vector3(transform.position.x, transform.position.y, go.transform.position.z);
				go.transform.position = new Vector3(go.transform.position.x, yPosition, go.transform.position.z);
				// The torch gets no velocity.
				if (weapon != torch){
					go.rigidbody.velocity = pushDir;
				}
			}
			
			// One weapon count is used per shot, even when the bow fires three arrows.
			mainScript.DecreaseWeaponsCount();
		}
	}
	
	/// <summary>
	/// weaponAnimation is a prefix that Update joins to the animation suffixes.
	/// </summary>
	public override void SetWeapon(Weapons wpn){
		switch(wpn){
		case Weapons.Cudgel:
			weapon = null;
			weaponAnimation = "CM_toljaga_";
			break;
		case Weapons.Tomahawk:
			weapon = tomahawk;
			weaponAnimation = "CM_tomahawk_";
			break;
		case Weapons.Spear:
			weapon = spear;
			weaponAnimation = "CM_spear_";
			break;
		case Weapons.Bow:
			weapon = bow;
			weaponAnimation = "CM_bow_";
			break;
		case Weapons.Torch:
			weapon = torch;
			weaponAnimation = "CM_torch_";
			break;
		}
	}
	
	public override bool IsDead(){
		return die;
	}
	
	public override void Turbo(){
		// turboDuration keeps the starting value for the x-position ratio in Update.
		turbo = 1;
		turboDuration = turbo;
	}
	
	/// <summary>
	/// The first call sets up the death. Update then calls this every frame while the state is
	/// Dying, and those later calls count dyingTime down.
	/// </summary>
	public override void Die(){
		if (!die){
			gameObject.tag = "Untagged";
			collider.enabled = false;
			runningDust.Stop();
			mainScript.playerSFX.Play("Die");
			transform.parent = GameObject.Find("World").transform;
			transform.position = new Vector3(transform.position.x, 0, transform.position.z);
			// The animation is chosen from the state before it is overwritten with Dying.
			switch(GameStats.state){
			case PlayerState.InWell:
				caveman.animation.Play("CM_tomahawk_urupu");
				break;
			case PlayerState.Die:
				caveman.animation.Play("CM_die");
				break;
			}
			die = true;
			GameStats.state = PlayerState.Dying;
		} else {
			dyingTime -= Time.deltaTime;
			if (dyingTime <= 0 && !endOfGame){
				endOfGame = true;
				// endOfGame makes sure EndOfGame is called only once. timeScale 0 freezes the
				// game.
				Time.timeScale = 0;
				mainScript.EndOfGame(GameStats.currentMeters, GameStats.currentFlight);	
			}
		}
	}
	
	public override void OnItemPurchased(com.soomla.unity.PurchasableVirtualItem pvi){
		// After a purchase the store is closed and the Menu scene loads asynchronously.
		com.soomla.unity.StoreController.StoreClosing();
		StartCoroutine(Menu());	
	}
	
	public override IEnumerator Menu(){
		AsyncOperation async = Application.LoadLevelAsync("Menu");
    	yield return async;
	}
	
	/// <summary>
	/// A value of 1 still allows one mid-air jump, and 2 blocks it.
	/// </summary>
	public override void SetJumpCnt(int jc){
		jumpCnt = jc;
	}
}
