/*
 * Plays the spear or tomahawk clip by name. Any other name replays the clip already on the
 * AudioSource, with the base fades and pausing kept.
 */
using System;
using UnityEngine;

[Serializable]
public class WeaponsSFX : Sound
{
    #region Variables
    #region Public
    public AudioClip spear;
    public AudioClip tomahawk;
    #endregion
    #endregion

    #region Functions
    public override void Play(string snd)
    {
        if (snd == "Spear")
            audio.clip = spear;
        else if (snd == "Tomahawk")
            audio.clip = tomahawk;
        audio.Play();
    }

    public override void Update()
    {
        base.Update();
    }
    #endregion
}
