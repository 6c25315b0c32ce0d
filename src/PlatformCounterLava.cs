/*
 * Each lava platform adds one to platformsCreatedLava on Awake, and adds one to
 * platformsTouchedLava only on the first Player-tagged trigger entry.
 */
using UnityEngine;

public class PlatformCounterLava : MonoBehaviour {

    bool touched = false;

    void OnTriggerEnter(Collider other)
    {
        if (!touched && other.tag == "Player")
        {
            Missions.platformsTouchedLava++;
            touched = true;
        }
    }

    void Awake()
    {
        touched = false;
        Missions.platformsCreatedLava++;
    }
}
