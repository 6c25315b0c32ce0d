/*
 * Moves a bat's parent left each unpaused frame and handles the bat's death by a weapon or by
 * touching the player. A weapon hit sends "Dead", drops four diamonds and calls Puf, which starts
 * the puff effect and hides the bat. Touching the player hides it after a short delay. OnEnable
 * rearms it for reuse by stopping the puff, restoring its tag and clearing dead.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Bat : MonoBehaviour
{
	public Transform bat;
	public float speed = 2.5f;
	public ParticleSystem puf;
	private bool dead = false;
	public GameObject diamond;

	public virtual void Update()
	{
		if (GameStats.pause) return;
		if (dead)
		{
			// Once dead is set, the parent is moved down 8 units per second and left 1 unit per
			// second instead of moving left at speed.
			transform.parent.transform.localPosition = new Vector3(transform.parent.transform.localPosition.x, transform.parent.transform.localPosition.y - Time.deltaTime * 8, transform.parent.transform.localPosition.z);
			transform.parent.transform.localPosition = new Vector3(transform.parent.transform.localPosition.x - Time.deltaTime * 1, transform.parent.transform.localPosition.y, transform.parent.transform.localPosition.z);
		}
		else
		{
			transform.parent.transform.localPosition = new Vector3(transform.parent.transform.localPosition.x - Time.deltaTime * speed, transform.parent.transform.localPosition.y, transform.parent.transform.localPosition.z);
		}
	}
	public virtual IEnumerator OnTriggerEnter(Collider other)
	{
		if (other.tag.Contains("Weapon"))
		{
			gameObject.SendMessage("Dead");
			// Weapon02 and Weapon10 survive the hit; any other weapon object is destroyed.
			if (other.tag != "Weapon02" && other.tag != "Weapon10")
				Destroy(other.gameObject);
			dead = true;
			// After this the bat no longer carries "Obstacle02" until OnEnable sets it back.
			tag = "Untagged";

			GameObject go = null;

			// Four diamonds spawn at x offsets -0.5, 0, 0 and +0.5 and heights +2, +2, +2.5 and +2
			// from the bat, each keeping its own z.
			go = ObjectCreator.Create(diamond);
			go.transform.position = new Vector3(transform.position.x - 0.5f, go.transform.position.y, go.transform.position.z);
			go.transform.position = new Vector3(go.transform.position.x, transform.position.y + 2, go.transform.position.z);

			go = ObjectCreator.Create(diamond);
			go.transform.position = new Vector3(transform.position.x, go.transform.position.y, go.transform.position.z);
			go.transform.position = new Vector3(go.transform.position.x, transform.position.y + 2, go.transform.position.z);

			go = ObjectCreator.Create(diamond);
			go.transform.position = new Vector3(transform.position.x, go.transform.position.y, go.transform.position.z);
			go.transform.position = new Vector3(go.transform.position.x, transform.position.y + 2.5f, go.transform.position.z);

			go = ObjectCreator.Create(diamond);
			go.transform.position = new Vector3(transform.position.x + 0.5f, go.transform.position.y, go.transform.position.z);
			go.transform.position = new Vector3(go.transform.position.x, transform.position.y + 2, go.transform.position.z);

			Puf();
		}
		if (other.tag == "Player")
		{
			// The bat stays visible for 0.1 seconds of scaled time before it disappears.
			yield return new WaitForSeconds(0.1f);
			Puf();
		}
	}

	public virtual void Puf()
	{
		puf.transform.position = transform.position;
		puf.Play();
		gameObject.SetActive(false);
	}
	public virtual void OnEnable()
	{
		puf.Stop();
		tag = "Obstacle02";
		dead = false;
	}
}
