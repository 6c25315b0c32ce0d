using UnityEngine;
using System;

[Serializable]
public class Spear : MonoBehaviour
{

    protected c mainScript;

    public virtual void Start()
    {
        // Needs an object named "Static" carrying a "Main" component of type c.
        mainScript = GameObject.Find("Static").GetComponent("Main") as c;
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            mainScript.SetWeapon(Weapons.Spear);
            Missions.collectedSpears++;
            // Deactivating keeps one spear from counting twice.
            this.gameObject.SetActive(false);
        }
    }

}
