using UnityEngine;
using System;

[Serializable]
public class Tomahawk : MonoBehaviour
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
            mainScript.SetWeapon(Weapons.Tomahawk);
            Missions.collectedTomahawks++;
            // Deactivating keeps one tomahawk from counting twice toward missions.
            this.gameObject.SetActive(false);
        }
    }

}
