using UnityEngine;
using System;

[Serializable]
public class Bow : MonoBehaviour
{

    protected c mainScript;

    public virtual void Start()
    {
        // Needs an object named "Static" with a "Main" component of type c in the scene; without
        // it mainScript stays null and the touch call below fails.
        mainScript = GameObject.Find("Static").GetComponent("Main") as c;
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
