/*
 * Counts a fireball's lifetime down from duration each time it is enabled, and removes it through
 * ObjectCreator.Delete once the count drops below zero. While GameStats.pause is set, the
 * countdown stops and the child animation freezes at clip speed 0.
 */
using System;
using UnityEngine;

using Object = UnityEngine.Object;

[Serializable]
public class Fireball : MonoBehaviour
{
    #region Variables
    #region Public
    public float duration = 1.0f;
    public GameObject animObject;
    #endregion

    #region Private
    private float lifetime;
    private bool pause;
    #endregion
    #endregion

    #region Functions
    public virtual void OnEnable()
    {
        lifetime = duration;
        animObject.animation[animObject.animation.clip.name].speed = 1;
    }

    public virtual void Update()
    {
        // The speed is rewritten only when the pause flag changes, so the animation is not touched
        // on every frame.
        if (GameStats.pause != pause)
        {
            pause = GameStats.pause;
            if (GameStats.pause)
                animObject.animation[animObject.animation.clip.name].speed = 0;
            else
                animObject.animation[animObject.animation.clip.name].speed = 1;
        }
        if (GameStats.pause)
            return;
        lifetime -= Time.deltaTime;
        if (!(lifetime >= 0))
            ObjectCreator.Delete(gameObject);
    }

    public virtual void Main()
    {
    }
    #endregion
}
