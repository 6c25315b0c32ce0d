using UnityEngine;
using System;

[Serializable]
public class Torch : MonoBehaviour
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
            mainScript.SetWeapon(Weapons.Torch);
            Missions.collectedTorchs++;
            // Deactivating keeps one torch from counting twice.
            this.gameObject.SetActive(false);
        }
    }

}
