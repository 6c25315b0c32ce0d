/*
 * Pickup that, on contact with a collider tagged "Player", calls Magnet on the shared MainScript,
 * increments Missions.collectedMagnets and deactivates itself so it is taken once per activation.
 */
using UnityEngine;
using System;

[Serializable]
public class MagnetIcon : MonoBehaviour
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
            mainScript.Magnet();
            Missions.collectedMagnets++;
            this.gameObject.SetActive(false);
        }
    }

}
