/*
 * Runs a rolling trunk obstacle whose roll animation is on this object itself. Enabling restarts
 * the roll at speed 1 and stops leftover dust. A player touching its trigger calls Puf, which
 * plays the dust at the trunk and hides it.
 */
using System;
using UnityEngine;

using Object = UnityEngine.Object;

[Serializable]
public class RollingTrunk : MonoBehaviour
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
        animation.Play("RollingTrunk_rolling");
        animation["RollingTrunk_rolling"].speed = 1;

        puf.Stop();
    }

    // Update is called once per frame
    public virtual void Update()
    {
        // Speed changes only when GameStats.pause differs from the cached flag, so the roll
        // freezes and resumes in place.
        if (GameStats.pause != pause)
        {
            pause = GameStats.pause;
            if (GameStats.pause)
                animation["RollingTrunk_rolling"].speed = 0;
            else
                animation["RollingTrunk_rolling"].speed = 1;
        }
    }

    public virtual void Main()
    {
    }
    #endregion
}
