/*
 * A Sound that puts its single clip on the AudioSource in Awake and keeps the base fade and pause
 * handling.
 */
using System;
using UnityEngine;

[Serializable]
public class Puf : Sound
{
    #region Variables
    #region Public
    public AudioClip snd;
    #endregion
    #endregion

    #region Functions
    public virtual void Awake()
    {
        audio.clip = snd;
    }

    public override void Update()
    {
        base.Update();
    }
    #endregion
}
