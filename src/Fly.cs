/*
 * Pickup that, when touched by the player, asks the shared MainScript to switch the player to
 * "Fly", counts it in Missions and hides itself; it also hides while the player is dying.
 */
using UnityEngine;
using System;

[Serializable]
public class Fly : MonoBehaviour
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
            mainScript.SetPlayer("Fly");
            Missions.collectedLeafs++;
            this.gameObject.SetActive(false);
        }
    }

    public virtual void Update()
    {
        if (GameStats.state == PlayerState.Dying) this.gameObject.SetActive(false);
    }

    public virtual void OnEnable()
    {
        // On the first enable mainScript is still null, because OnEnable runs before Start, so
        // this type check only applies to later re-activations.
        if (mainScript && mainScript.GetPlayerType() != "Default") this.gameObject.SetActive(false);
    }

}
