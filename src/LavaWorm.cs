/*
 * Drives a lava worm enemy: Attack plays its strike clip, a weapon trigger kills it, and Update
 * idles it while the player is dying. A kill disables the attack object, untags the worm, drops
 * four diamonds, plays the puff and deactivates the worm. OnEnable restores the tag "Obstacle03"
 * and the attack object after a kill.
 */
using UnityEngine;

[System.Serializable]
public class LavaWorm : MonoBehaviour
{
	private bool dead;
	public ParticleSystem puf;
	public GameObject attack;
	public GameObject diamond;

	public virtual void Attack()
	{
		// No attack plays once the worm is dead or while the player is dying.
		if(!dead && GameStats.state != PlayerState.Dying)
			animation.Play("LavaWorm_attack");
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if(other.tag.Contains("Weapon") && !dead)
		{
			gameObject.SendMessage("Dead");
			if(other.tag != "Weapon02" && other.tag != "Weapon10")
				Destroy(other.gameObject);
			attack.SetActive(false);
			dead = true;
			this.tag = "Untagged";
			
			GameObject dia = null;
			Vector3 position;
			// Each diamond gets x and y from the worm: x offsets of -0.5, 0, 0 and +0.5, and y
			// offsets of 2, 2, 2.5 and 2, so a worm at (0, 0) gives (-0.5, 2), (0, 2), (0, 2.5)
			// and (0.5, 2).
			dia = ObjectCreator.Create(diamond);
			position = dia.transform.position;
			position.x = transform.position.x-0.5f;
			dia.transform.position = position;

			position = dia.transform.position;
			position.y = transform.position.y+2;
			dia.transform.position = position;

			dia = ObjectCreator.Create(diamond);
			position = dia.transform.position;
			position.x = transform.position.x;
			dia.transform.position = position;

			position = dia.transform.position;
			position.y = transform.position.y+2;
			dia.transform.position = position;

			dia = ObjectCreator.Create(diamond);
			position = dia.transform.position;
			position.x = transform.position.x;
			dia.transform.position = position;

			position = dia.transform.position;
			position.y = transform.position.y+2.5f;
			dia.transform.position = position;

			dia = ObjectCreator.Create(diamond);
			position = dia.transform.position;
			position.x = transform.position.x+0.5f;
			dia.transform.position = position;

			position = dia.transform.position;
			position.y = transform.position.y+2;
			dia.transform.position = position;

			Puf();
		}
	}
	
	public virtual void Update()
	{
		// Runs every frame while the player is dying, so the worm stays in its idle clip.
		if(GameStats.state == PlayerState.Dying)
			animation.CrossFade("LavaWorm_idle");


	}
	
	public virtual void Puf()
	{
		puf.transform.position = transform.position;
		puf.Play();
		gameObject.SetActive (false);
	}
	
	public virtual void OnEnable()
	{
		// Stopping the puff here keeps a previous kill's effect from carrying over into the new
		// activation.
		puf.Stop();
		if(dead)
		{
			this.tag = "Obstacle03";	
			attack.SetActive(true);
			dead = false;
		}

	}
}
