/*
 * Pickup that, when a collider tagged "Player" enters its trigger, hands Weapons.Torch to the
 * shared MainScript, increments Missions.collectedTorchs and deactivates itself until something
 * re-activates it.
 */
using UnityEngine;
using System;

[Serializable]
public class Torch : MonoBehaviour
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
            mainScript.SetWeapon(Weapons.Torch);
            Missions.collectedTorchs++;
            this.gameObject.SetActive(false);
        }
    }

}
