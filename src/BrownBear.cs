/*
 * Runs a brown bear whose child triggers drive its animations and which drops diamonds when a
 * weapon kills it. Attack and StandUp messages cross-fade to the matching clips, and Update moves
 * it left only while the walk clip plays. A weapon hit disables the three trigger children, marks
 * it dead, spawns four diamonds and calls Puf, which starts the effect and sound and deactivates
 * the bear. OnEnable returns it to local x 0 and rearms it if it died.
 */
using UnityEngine;

[System.Serializable]
public class BrownBear : MonoBehaviour
{
	private bool dead = false;
	public ParticleSystem puf;
	/// <summary>
	/// Child objects that are disabled on death and enabled again in OnEnable.
	/// </summary>
	public GameObject attack, standUp, standUpAttack;
    public Sound pufSFX;
	public GameObject diamond;

	public virtual void Attack()
	{
		// No attack once dead or while the player is dying.
		if (!dead && GameStats.state != PlayerState.Dying)
			animation.CrossFade("BrownBear_attack");
	}

	public virtual void StandUp()
	{
		// Has no dead check, unlike Attack.
		animation.CrossFade("BrownBear_standup");
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.tag.Contains("Weapon") && !dead)
		{
			gameObject.SendMessage("Dead");
			if (other.tag != "Weapon02" && other.tag != "Weapon10")
				Destroy(other.gameObject);
			attack.SetActive(false);
			standUp.SetActive(false);
			standUpAttack.SetActive(false);
			dead = true;
			tag = "Untagged";

			GameObject go = null;

			// Diamonds spawn at offsets (-0.5, +2), (0, +2), (0, +2.5) and (+0.5, +2) from the
			// bear.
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
        pufSFX.Play();
		gameObject.SetActive(false);
	}
	public virtual void Update()
	{
		if (GameStats.pause) return;
		// Moves left at 0.9 units per second only while the walk animation plays. It starts
		// walking once the player is dying.
		if (animation.IsPlaying("BrownBear_walk"))
			transform.position = new Vector3(transform.position.x - Time.deltaTime * 0.9f, transform.position.y, transform.position.z);
		else if (GameStats.state == PlayerState.Dying)
			animation.CrossFade("BrownBear_walk");
	}
	public virtual void OnEnable()
	{
		// Resets local x to zero, which undoes the leftward walk done in Update.
		transform.localPosition = new Vector3(0, transform.localPosition.y, transform.localPosition.z);
		puf.Stop();
		// The tag and trigger zones are reset only after a death, so a bear that was never hit
		// keeps its tag.
		if (dead)
		{
			tag = "Obstacle03";
			attack.SetActive(true);
			standUp.SetActive(true);
			standUpAttack.SetActive(true);
			dead = false;
		}
	}
}
