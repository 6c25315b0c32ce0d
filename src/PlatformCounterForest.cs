/*
 * Each forest platform adds one to platformsCreatedForest on Awake, and adds one to
 * platformsTouchedForest only the first time a Player-tagged collider enters.
 */
using UnityEngine;

public class PlatformCounterForest : MonoBehaviour {

    bool touched = false;

    void OnTriggerEnter(Collider other)
    {
        if (!touched && other.tag == "Player")
        {
            Missions.platformsTouchedForest++;
            touched = true;
        }
    }

    void Awake()
    {
        touched = false;
        Missions.platformsCreatedForest++;
    }
}
