/*
 * Drives a worm enemy: Attack plays its strike clip, a weapon trigger kills it, and Update idles
 * it while the player is dying. A kill disables the attack object, untags the worm, drops four
 * diamonds, plays the puff and deactivates the worm. OnEnable undoes the tag and attack changes
 * when the worm is shown again.
 */
using UnityEngine;

[System.Serializable]
public class CaveWorm : MonoBehaviour
{
	/// <summary>
	/// Set by a weapon kill and checked by Attack, OnTriggerEnter and OnEnable, so one kill is
	/// handled once per activation.
	/// </summary>
	private bool dead;
	public ParticleSystem puf;
	public GameObject attack;
	public GameObject diamond;

	public virtual void Attack()
	{
		if(!dead && GameStats.state != PlayerState.Dying)
		animation.Play("CaveWorm_attack");
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if(other.tag.Contains("Weapon") && !dead)
		{
			gameObject.SendMessage("Dead");
			// Only weapons whose tags are not one of these two are destroyed on a hit.
			if(other.tag != "Weapon02" && other.tag != "Weapon10")
				Destroy(other.gameObject);
			attack.SetActive(false);
			dead = true;
			this.tag = "Untagged";
			
			GameObject dia = null;
			Vector3 position;
			// The four diamonds form a small cluster: for a worm at (10, 1) they land at (9.5, 3),
			// (10, 3), (10, 3.5) and (10.5, 3), with z left as Create returned it.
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
			animation.CrossFade("CaveWorm_idle");


	}
	
	public virtual void Puf()
	{
		puf.transform.position = transform.position;
		puf.Play();
		gameObject.SetActive (false);
	}
	
	public virtual void OnEnable()
	{
		puf.Stop();
		if(dead)
		{
			this.tag = "Obstacle03";	
			attack.SetActive(true);
			dead = false;
		}

	}
}
