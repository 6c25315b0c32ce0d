/*
 * Cycles a geyser between two obstacle tags while the game is unpaused. When the idle countdown
 * runs out, it plays steam and switches to Obstacle05 for STEAM_DURATION. It then reverts to
 * Obstacle06 until the next burst. Enabling stops both effects and sets Obstacle06.
 */
using System;
using UnityEngine;

[Serializable]
public class Geyser : MonoBehaviour
{
    #region Variables
    #region Public
    public ParticleSystem puf;
    public ParticleSystem steam;
    #endregion
    #region Private
    private float inactiveCountdown;
    private float activeCountdown;

    private readonly float STEAM_DURATION = 1.0f;
    #endregion
    #endregion

    // Update is called once per frame
    public virtual void Update()
    {
        if (GameStats.pause)
            return;
        // On a new instance both countdowns start at zero, so its first unpaused frame bursts at
        // once.
        if (!(inactiveCountdown > 0))
        {
            steam.Play();
            tag = "Obstacle05";

            // Example: Range returns 1.2, so the next burst comes 2.2 seconds later; the first 1
            // second of that carries Obstacle05.
            inactiveCountdown = STEAM_DURATION + UnityEngine.Random.Range(0.8f, 1.9f);
            activeCountdown = STEAM_DURATION;
        }
        else
            inactiveCountdown -= Time.deltaTime;

        if (!(activeCountdown > 0))
        {
            tag = "Obstacle06";
        }
        else
            activeCountdown -= Time.deltaTime;
    }

    public virtual void Puf()
    {
        puf.transform.position = transform.position;
        puf.Play();
        gameObject.SetActive(false);
    }

    public virtual void OnEnable()
    {
        puf.Stop();
        steam.Stop();
        tag = "Obstacle06";
    }

    public virtual void Main()
    {
    }
}
