/*
 * Tells the parent object to run JumpOver when the default player enters this trigger.
 */
using UnityEngine;

public class JumpOver : MonoBehaviour {
    void OnTriggerEnter(Collider other) {
        if (other.tag == "Player" && GameStats.player.name == "PlayerDefault")
            transform.parent.SendMessage("JumpOver", other.tag, SendMessageOptions.DontRequireReceiver);
    }
}
