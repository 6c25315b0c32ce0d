/*
 * Drives an ice worm enemy that attacks on request, dies to any trigger tagged with "Weapon" and
 * idles while the player is dying. A kill disables the attack object, untags the worm, drops four
 * diamonds above it, plays the puff and deactivates the worm. OnEnable stops the puff and undoes
 * the kill's tag and attack changes.
 */
using UnityEngine;

[System.Serializable]
public class IceWorm : MonoBehaviour
{
	private bool dead;
	public ParticleSystem puf;
	public GameObject attack;
	public GameObject diamond;

	public virtual void Attack()
	{
		if(!dead && GameStats.state != PlayerState.Dying)
			animation.Play("IceWorm_attack");
	}
	
	public virtual void OnTriggerEnter(Collider other)
	{
		// Any tag containing "Weapon" counts. The dead flag keeps a second hit from spawning
		// diamonds again until OnEnable resets it.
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
			// For a worm at (4, 0) the diamonds land at (3.5, 2), (4, 2), (4, 2.5) and (4.5, 2).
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
		if(GameStats.state == PlayerState.Dying)
			animation.CrossFade("IceWorm_idle");


	}
	
	public virtual void Puf()
	{
		// The effect is moved to the worm before the worm is deactivated, so the puff plays where
		// the worm stood.
		puf.transform.position = transform.position;
		puf.Play();
		gameObject.SetActive (false);
	}
	
	public virtual void OnEnable()
	{
		// The tag and the attack object are restored only if a kill happened during the previous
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
