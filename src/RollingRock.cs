/*
 * Pickup that switches the player to "RollingRock" through the shared MainScript when touched,
 * counts it in Missions.collectedRocks and hides itself; it also disappears while the player is
 * dying.
 */
using UnityEngine;
using System;

[Serializable]
public class RollingRock : MonoBehaviour
{

    protected MainScript mainScript;

    public virtual void Start()
    {
        // Needs an object named "Static" carrying a "MainScript" component.
        mainScript = GameObject.Find("Static").GetComponent("MainScript") as MainScript;
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            mainScript.SetPlayer("RollingRock");
            Missions.collectedRocks++;
            this.gameObject.SetActive(false);
        }
    }

    public virtual void Update()
    {
        if (GameStats.state == PlayerState.Dying) this.gameObject.SetActive(false);
    }

    public virtual void OnEnable()
    {
        // mainScript is null on the first enable since OnEnable precedes Start, so only
        // re-activations hide the rock for a non-"Default" player type.
        if (mainScript && mainScript.GetPlayerType() != "Default") this.gameObject.SetActive(false);
    }

}
