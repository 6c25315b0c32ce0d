/*
 * Plays one of three clips by name: Jump, Die or DoubleJump selects the clip, and any other name
 * replays the clip already on the AudioSource.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerSFX : Sound
{
    #region Variables
    #region Public
    public AudioClip jump;
    public AudioClip doubleJump;
    public AudioClip die;
    #endregion
    #endregion

    #region Functions
    public override void Play(string snd)
    {
        if (snd == "Jump")
            audio.clip = jump;
        else if (snd == "Die")
            audio.clip = die;
        else if (snd == "DoubleJump")
            audio.clip = doubleJump;
        audio.Play();
    }

    public override void Update()
    {
        base.Update();
    }
    #endregion
}
