/*
 * Each cave platform adds one to platformsCreatedCave when it wakes, and adds one to
 * platformsTouchedCave only on the first Player-tagged trigger entry.
 */
using UnityEngine;

public class PlatformCounterCave : MonoBehaviour {

    bool touched = false;

    void OnTriggerEnter(Collider other)
    {
        if (!touched && other.tag == "Player")
        {
            Missions.platformsTouchedCave++;
            touched = true;
        }
    }

    void Awake()
    {
        touched = false;
        Missions.platformsCreatedCave++;
    }
}
