/*
 * Runs a rolling rock obstacle whose roll animation is on the parent transform. Enabling restarts
 * the roll at speed 1 and stops leftover dust. A player touching its trigger calls Puf, which
 * plays the dust at the rock and hides it. Update freezes and restarts the roll as GameStats.pause
 * changes.
 */
using System;
using UnityEngine;

[Serializable]
public class ForestRollingRock : MonoBehaviour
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
        transform.parent.animation.Play("ForestRollingRock_rolling");
        transform.parent.animation["ForestRollingRock_rolling"].speed = 1;

        puf.Stop();
    }

    // Update is called once per frame
    public virtual void Update()
    {
        // This is checked against the cached flag so the speed is written once per change.
        if (GameStats.pause != pause)
        {
            pause = GameStats.pause;
            if (GameStats.pause)
                transform.parent.animation["ForestRollingRock_rolling"].speed = 0;
            else
                transform.parent.animation["ForestRollingRock_rolling"].speed = 1;
        }
    }

    public virtual void Main()
    {
    }
    #endregion
}
