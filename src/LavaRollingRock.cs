/*
 * Runs a rolling lava rock whose roll animation lives on its parent transform. Enabling plays the
 * roll again at speed 1 and stops dust left from earlier. A player entering the trigger calls Puf,
 * which shows the dust at the rock and deactivates it. Update pauses and resumes the roll with
 * GameStats.pause.
 */
using System;
using UnityEngine;

using Object = UnityEngine.Object;

[Serializable]
public class LavaRollingRock : MonoBehaviour
{
    #region Variables
    #region Public
    public ParticleSystem puf;
    #endregion
    
    #region Private
    private bool pause;
    #endregion
    #endregion

    #region Functions
    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
            Puf();
    }

    public virtual void Puf()
    {
        puf.transform.position = transform.position;
        puf.Play();
        gameObject.SetActive(false);
    }

    public virtual void OnEnable()
    {
        transform.parent.animation.Play("LavaRollingRock_rolling");
        transform.parent.animation["LavaRollingRock_rolling"].speed = 1;

        puf.Stop();
    }

    // Update is called once per frame
    public virtual void Update()
    {
        // Comparing with the cached flag means the speed is written only when the pause state
        // flips.
        if (GameStats.pause != pause)
        {
            pause = GameStats.pause;
            if (GameStats.pause)
                transform.parent.animation["LavaRollingRock_rolling"].speed = 0;
            else
                transform.parent.animation["LavaRollingRock_rolling"].speed = 1;
        }
    }

    public virtual void Main()
    {
    }
    #endregion
}
