/*
 * Drives a polar bear enemy that crossfades into attack or stand-up clips on request, slides left
 * while its walk clip plays, and starts walking once the player is dying. A weapon hit disables
 * its attack, stand-up and stand-up-attack objects, untags it, spawns four diamonds and
 * deactivates it after the puff. OnEnable zeroes its local x and restores those objects and the
 * tag.
 */
using UnityEngine;

[System.Serializable]
public class PolarBear : MonoBehaviour
{
	private bool dead;
	public ParticleSystem puf;
	public GameObject attack;
	/// <summary>
	/// These two objects are disabled together with attack on a kill and re-enabled together in
	/// OnEnable.
	/// </summary>
	public GameObject standUp;
	public GameObject standUpAttack;
	public GameObject diamond;
	

	
	public virtual void Attack()
	{
		if(!dead && GameStats.state != PlayerState.Dying)
			animation.CrossFade("PolarBear_attack");
	}
	
	public virtual void StandUp()
	{
		animation.CrossFade("PolarBear_standup");
	}
	
	public virtual void OnTriggerEnter(Collider other)
	{		
		if(other.tag.Contains("Weapon") && !dead)
		{
			gameObject.SendMessage("Dead");
			if(other.tag != "Weapon02" && other.tag != "Weapon10")
				Destroy(other.gameObject);
			attack.SetActive(false);
			standUp.SetActive(false);
			standUpAttack.SetActive(false);
			dead = true;
			this.tag = "Untagged";
			
			GameObject dia = null;
			Vector3 position;
			// Diamonds sit 2 units above the bear at x - 0.5, x and x + 0.5, plus one at x and 2.5
			// units up.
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
	
	
	
	public virtual void Puf()
	{
		puf.transform.position = transform.position;
		puf.Play();
		gameObject.SetActive (false);
	}
	
	public virtual void Update()
	{
		if(GameStats.pause)
			return;
		
		if(animation.IsPlaying("PolarBear_walk"))
		{
			Vector3 position = transform.position;
			// Moves the bear 0.9 units per second to the left, which is 0.015 per frame at 60
			// frames per second. The pause check above freezes this movement.
			position.x = transform.position.x - (Time.deltaTime*0.9f);
			transform.position = position;
		}
		else
			if(GameStats.state == PlayerState.Dying)
			animation.CrossFade("PolarBear_walk");
	}


	public virtual void OnEnable()
	{
		// Resetting local x undoes the leftward walk drift from the previous activation.
		Vector3 localPosition = transform.localPosition;
		localPosition.x = 0;
		transform.localPosition = localPosition;
		puf.Stop();
		if(dead)
		{
			this.tag = "Obstacle03";	
			attack.SetActive(true);
			standUp.SetActive(true);
			standUpAttack.SetActive(true);
			dead = false;
		}

	}
}
