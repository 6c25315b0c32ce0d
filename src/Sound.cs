/*
 * Base class for the sound components. Each frame it follows the SFXVolume preference and pauses
 * the AudioSource while Time.timeScale is 0 or the game is paused. It resumes only once timeScale
 * is exactly 1 again. FadeIn rises from volume 0 to the preference over fadeTime seconds. FadeOut
 * falls from the current volume and stops the source when it reaches the end.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(AudioSource))]
public class Sound : MonoBehaviour
{
    #region Variables
    #region Public
    public float fadeTime = 3.0f;
    #endregion

    #region Private
    private float fadeInTime;
    private float fadeOutTime;
    private float fadeTo;
    private bool isPlaying;
    private bool paused;
    private float oldVolume;
    #endregion
    #endregion

    #region Functions
    public virtual void Update()
    {
        float volume = PlayerPrefs.GetFloat("SFXVolume");
        if (Time.timeScale == 0 || GameStats.pause)
        {
            if (!(paused))
            {
                paused = true;
                if (audio.isPlaying)
                {
                    // isPlaying records whether to resume, since the paused source no longer
                    // reports itself as playing.
                    isPlaying = true;
                    Pause();
                }
                else
                    isPlaying = false;
            }
        }
        else
        {
            if ((Time.timeScale == 1 && !(GameStats.pause)) && paused)
            {
                if (isPlaying)
                    Play();
                paused = false;
            }
            if (volume != oldVolume)
            {
                oldVolume = volume;
                // A volume change during a fade retargets that fade instead of jumping straight to
                // the new volume.
                if (fadeInTime > 0 || !(fadeOutTime <= 0))
                    fadeTo = volume;
            }
            if (!(fadeInTime <= 0))
            {
                fadeInTime -= Time.deltaTime;
                // Example: with fadeTime 3 and 1 second left, the volume is fadeTo times 2/3.
                audio.volume = fadeTo*(fadeTime - fadeInTime)/fadeTime;
            }
            else if (!(fadeOutTime <= 0))
            {
                fadeOutTime -= Time.deltaTime;
                audio.volume = fadeTo*fadeOutTime/fadeTime;
                if (!(fadeOutTime > 0))
                    Stop();
            }
            else
                audio.volume = volume;
        }
    }

    public virtual void OnEnable()
    {
        // Enabling always starts silent, with nothing marked to resume after a pause.
        Stop();
    }

    public virtual void Stop()
    {
        audio.Stop();
        isPlaying = false;
    }

    public virtual void Play()
    {
        audio.Play();
        isPlaying = true;
    }

    public virtual void Pause()
    {
        audio.Pause();
    }

    public virtual void FadeIn()
    {
        fadeTo = PlayerPrefs.GetFloat("SFXVolume");
        audio.volume = 0;
        fadeInTime = fadeTime;
        Play();
    }

    public virtual void FadeOut()
    {
        if (audio.isPlaying)
        {
            fadeTo = audio.volume;
            fadeOutTime = fadeTime;
        }
    }

    public virtual void Play(string snd)
    {
    }

    public virtual void Main()
    {
    }
    #endregion
}
