/*
 * Pickup that, when a collider tagged "Player" enters its trigger, hands Weapons.Tomahawk to the
 * shared MainScript, increments Missions.collectedTomahawks and deactivates itself until something
 * re-activates it.
 */
using UnityEngine;
using System;

[Serializable]
public class Tomahawk : MonoBehaviour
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
            mainScript.SetWeapon(Weapons.Tomahawk);
            Missions.collectedTomahawks++;
            this.gameObject.SetActive(false);
        }
    }

}
