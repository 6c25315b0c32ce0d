using UnityEngine;
using System;

[Serializable]
public class Bow : MonoBehaviour
{

    protected MainScript mainScript;

    public virtual void Start()
    {
        // Needs an object named "Static" with a "MainScript" component in the scene; without
        // it mainScript stays null and the touch call below fails.
        mainScript = GameObject.Find("Static").GetComponent("MainScript") as MainScript;
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            mainScript.SetWeapon(Weapons.Bow);
            Missions.collectedBows++;
            // Deactivating right away keeps a second trigger from counting the same pickup twice.
            this.gameObject.SetActive(false);
        }
    }

}
