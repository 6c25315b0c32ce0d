/*
 * Sends "StandUp" to the parent when a "Player" collider enters this trigger.
 */
using UnityEngine;

[System.Serializable]
public class StandUp : MonoBehaviour
{
	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
			transform.parent.SendMessage("StandUp", SendMessageOptions.DontRequireReceiver);
	}
}
