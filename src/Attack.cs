/*
 * Trigger zone that sends "Attack" to its parent when a "Player" collider enters above its height
 * minus offset.
 */
using UnityEngine;

[System.Serializable]
public class Attack : MonoBehaviour
{
	public float offset = 0.1f;

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			if (other.transform.position.y + offset > transform.position.y)
				transform.parent.SendMessage("Attack", SendMessageOptions.DontRequireReceiver);
		}
	}
}
