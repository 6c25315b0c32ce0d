/*
 * Controls the player while riding a rolling rock. Hitting a RollingRock obstacle calls Leaving,
 * and hitting an Obstacle04 sets the Hole state. Either exit disables the controller, hands over
 * through mainScript.SetDefaultPlayer at the locator height, plays its exit clip and destroys this
 * object once the clip length has elapsed. Otherwise Update picks Run, Jump or Start from input
 * and animations and moves the controller under gravity.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerRollingRockControler : Player
{
    #region Variables
    #region Public
    public Transform cavemanLocator;
    #endregion
    #region Private
    private bool jumpBtn;
    private bool leaving;
    private bool inHole;
    private float leavingAnimationDuration;
    private float holeAnimationDuration;
    private PlayerState runState;
    #endregion
    #endregion

    #region Functions
    public override void Start()
    {
        base.Start();
        runState = GameStats.state;
        // The clip lengths are read once here and used as countdown timers for the two exits.
        leavingAnimationDuration = caveman.animation["CM_rollingrock_raspad"].clip.length;
        holeAnimationDuration = caveman.animation["CM_rollingrock_urupu"].clip.length;
    }

    // Called when reseting the Player
    public override void OnEnable()
    {
        GameStats.state = PlayerState.Run;
    }

    public override void Jump()
    {
        jumpBtn = true;
    }
    
    public override void Leaving()
    {
        leaving = true;
    }

    public override void OnTriggerEnter(Collider other)
    {
        if (mainScript.Invulnerability())
            return;
        if (other.tag == "Obstacle02")
        {
            if (other.name.Contains("RollingRock"))
                Leaving();
        }
        else if (other.tag == "Obstacle04")
            GameStats.state = PlayerState.Hole;
    }

    public override void Update()
    {
        base.Update();
        if (GameStats.pause)
            return;
        // inHole keeps this branch active after the first frame even if another script changes
        // GameStats.state.
        if (GameStats.state == PlayerState.Hole || inHole)
        {
            // controller.enabled marks the first frame of an exit: setup runs once, and later
            // frames only count the timer down.
            if (controller.enabled)
            {
                caveman.animation.Play("CM_rollingrock_urupu");
                transform.parent = GameObject.Find("World").transform;

                controller.enabled = false;
                inHole = true;

                mainScript.SetDefaultPlayer(cavemanLocator.position.y);
            }
            else
            {
                holeAnimationDuration -= Time.deltaTime;

                // Example: a 1.5 second clip at 0.02 seconds per frame runs about 75 frames before
                // destruction.
                if (!(holeAnimationDuration > 0))
                    Destroy(gameObject);
            }
            return;
        }
        
        if (leaving)
        {
            if (controller.enabled)
            {
                controller.enabled = false;
                mainScript.SetDefaultPlayer(cavemanLocator.position.y);
                caveman.animation.Play("CM_rollingrock_raspad");
                transform.parent = GameObject.Find("World").transform;
            }
            // Unlike the hole branch, this counts down on the setup frame too, because the check
            // sits outside the first-frame block.
            if (leavingAnimationDuration <= 0)
                Destroy(gameObject);
            else
                leavingAnimationDuration -= Time.deltaTime;
            return;
        }
        // State is rebuilt every frame: first the saved fallback, then Jump, then Start, so Start
        // wins when both animations apply.
        GameStats.state = runState;

        if (jumpBtn || caveman.animation.IsPlaying("CM_rollingrock_skok"))
            GameStats.state = PlayerState.Jump;

        if (caveman.animation.IsPlaying("CM_rollingrock_start"))
            GameStats.state = PlayerState.Start;

        switch (GameStats.state)
        {
            case PlayerState.Run:
                caveman.animation.CrossFade("CM_rollingrock_trcanje");
                break;
            case PlayerState.Jump:
                caveman.animation.Play("CM_rollingrock_skok");
                break;
        }
        moveDirection.y -= gravity * Time.deltaTime;
        // Micanje skripti u X smeru
        Vector3 position = transform.position;
        position.x = float.Epsilon;
        transform.position = position;
        controller.Move(moveDirection*Time.deltaTime);
        // A jump request lasts one frame. Later frames stay in Jump only while the jump clip is
        // playing.
        jumpBtn = false;
    }

    /// <summary>
    /// Reports the caveman locator's height rather than this object's position.
    /// </summary>
    public override float Height()
    {
        return cavemanLocator.position.y;
    }
    #endregion
}
