/*
 * Flying-mode player controller: Jump only latches a flag, and Update consumes it once per frame
 * and clears it at the end. A flap sets the upward speed and starts a countdown of one float-clip
 * length, during which further flaps are blocked. Gravity and a fixed x position are applied every
 * frame. An Obstacle01–03 hit calls Leaving, after which Update plays the exit clip until its
 * length runs out and then destroys this object.
 */
using UnityEngine;

[System.Serializable]
public class PlayerFlyControler : Player {

	private bool fly = false;
	private bool canFly = true;
	private bool jumpBtn = false;
	private bool fireBtn = false;
	private bool leaving = false;	
	private PlayerState sailingState;
	private float leavingAnimationDuration;
	private float flyAnimationDuration;
	private float flyCountdown = 0;
	public override void Start(){
		base.Start();
		sailingState = GameStats.state;
		// The exit clip's length doubles as the countdown Update drains once leaving starts.
		leavingAnimationDuration = caveman.animation["CM_FlyEnd"].clip.length;
		flyAnimationDuration = caveman.animation["CM_FlyFloat"].clip.length;
	}
	public override void OnEnable (){
		GameStats.state = PlayerState.Fly;
	}
	public override void Jump(){
		jumpBtn = true;	
	}
	
	public override void Leaving(){
		leaving = true;
		runningDust.Stop();
		// The current height is passed on so the running player can appear where the flyer was.
		GameObject.Find("Static").SendMessage("SetDefaultPlayer", transform.position.y);
	}
	
	public override void OnTriggerEnter(Collider other){
		TriggerEnter(other);
	}
	
	public override void TriggerEnter (Collider other)
	{
		if (mainScript.Invulnerability()){
			return;
		}
		
		// Contacts clearly above the feet are skipped, but bats hit at any height.
		if (other.name != "Bat" && other.transform.position.y > transform.position.y + 0.1f){
			return;
		}
		
		
		switch(other.tag){
		case "Obstacle01":
		case "Obstacle02":
		case "Obstacle03":
			Leaving();
			break;
		}
	}
	
	/// <summary>
	/// The flyer counts as airborne even when the controller is grounded.
	/// </summary>
	public override bool InAir(){
		return true;
	}
	
	public override void Update(){
		base.Update();
		if (GameStats.pause){
			return;
		}
		if (controller.isGrounded && !runningDust.IsAlive()){
			runningDust.Play();
			runningDustY = transform.position.y;
		}
		if (!controller.isGrounded && runningDust.IsAlive()){
			runningDust.Stop();	
		}
		
		runningDust.transform.position = new Vector3(runningDust.transform.position.x, runningDustY, runningDust.transform.position.z);
		
		if (leaving){
			controller.enabled = false;
			// Play Leaving animation
			if (leavingAnimationDuration > 0){
				caveman.animation.Play("CM_FlyEnd");
				leavingAnimationDuration -= Time.deltaTime;	
			} else {
				Destroy(gameObject);	
			}
		} else {
			fly = jumpBtn;
			// canFly is re-armed only on a frame with no press, so holding the button cannot flap
			// repeatedly.
			canFly = canFly || !fly ;
			
			GameStats.state = sailingState;
			// While the flap animation runs, further flaps are blocked.
			if (flyCountdown > 0){
				canFly = false;
				GameStats.state = PlayerState.Fly2;
			}
			
			// Touching ground zeroes vertical speed and shows the run clip, but a flap on the same
			// frame overrides both.
			if (controller.isGrounded){
			    moveDirection.y = 0;
				GameStats.state = PlayerState.Fly3;
			}
			
		    if (fly && canFly){
			    moveDirection.y = jumpSpeed;
			    canFly = false;
				GameStats.state = PlayerState.Fly2;
				// The next flap is allowed only after one full float-clip length.
				flyCountdown = flyAnimationDuration;
			} 
			switch(GameStats.state){
				case PlayerState.Fly:
				caveman.animation.CrossFade("CM_FlyFloat");
					break;
				case PlayerState.Fly2:
				caveman.animation.Play("CM_FlySwing");
				// The flap lockout drains only in Fly2 and Fly3, never in the plain Fly state.
				flyCountdown -= Time.deltaTime;
					break;
				case PlayerState.Fly3:
				caveman.animation.CrossFade("CM_FlyRun");
				flyCountdown -= Time.deltaTime;
					break;
			}
			
			moveDirection.y -= gravity * Time.deltaTime;
			// Keeps the flyer pinned at the same horizontal position.
			transform.position = new Vector3(float.Epsilon, transform.position.y, transform.position.z);
			controller.Move(moveDirection * Time.deltaTime);
		    
		    jumpBtn = false;
		    fireBtn = false;
		}
	}
}
