/*
 * Plays a carnivorous plant's attack clip when it gets an Attack message, and kills the plant on
 * any weapon hit. Death disables the attack child, clears the tag, drops four diamonds, starts the
 * puff effect and deactivates the plant. OnEnable restores it only after a death.
 */
using UnityEngine;

[System.Serializable]
public class CarnivorousPlant : MonoBehaviour
{
	private bool dead = false;
	public ParticleSystem puf;
	public GameObject attack;
	public GameObject diamond;

	public virtual void Attack()
	{
		// Play starts the clip at once with no blending, and the message is ignored after death.
		if (!dead)
			animation.Play("CarPlant_attack");
	}
	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.tag.Contains("Weapon") && !dead)
		{
			gameObject.SendMessage("Dead");
			// Weapon02 and Weapon10 are left in place; any other weapon object is destroyed.
			if (other.tag != "Weapon02" && other.tag != "Weapon10")
				Destroy(other.gameObject);
			attack.SetActive(false);
			dead = true;
			tag = "Untagged";

			GameObject go = null;

			// Diamonds spawn at x offsets -0.5, 0, 0 and +0.5 and heights +2, +2, +2.5 and +2 from
			// the plant.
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
		// The tag and attack zone are restored only after a death, so a plant that was never hit
		// keeps its tag.
		if (dead)
		{
			tag = "Obstacle02";
			attack.SetActive(true);
			dead = false;
		}
	}
}
