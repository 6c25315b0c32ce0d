/*
 * Sends "Die" with the string "Player" to the parent when the player enters.
 */
using UnityEngine;

[System.Serializable]
public class Die : MonoBehaviour
{
	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
			transform.parent.SendMessage("Die", other.tag, SendMessageOptions.DontRequireReceiver);
	}
}
