/*
 * Drives a sabretooth enemy that can die in two ways. Die, the squash path, plays the squash clip,
 * counts Missions.sabretoothSquashed and sends Dead, but spawns no diamonds and keeps the object
 * active. A weapon trigger instead disables the attack object, drops four diamonds and deactivates
 * the object after the puff. Update walks it left at 0.9 units per second, and OnEnable resets
 * local x and restores the tag and attack after either death.
 */
using UnityEngine;

[System.Serializable]
public class Sabretooth : MonoBehaviour
{
	private bool dead;
	public ParticleSystem puf;
	public GameObject attack;
	public GameObject diamond;


	public virtual void Attack()
	{
		if(!dead && GameStats.state != PlayerState.Dying)
			animation.Play("Sabretooth_udarac");
	}
	
	public virtual void Die(string tag)
	{
		// Skipped while the player is dying, so a squash at that time is not counted in Missions
		// and does not untag the sabretooth.
		if(GameStats.state != PlayerState.Dying)
		{
			this.gameObject.tag = "Untagged";
			animation.Play("Sabretooth_zgnjecen");
			dead = true;
			// Counts each squash death; the weapon path in OnTriggerEnter does not touch this
			// counter.
			Missions.sabretoothSquashed++;
			gameObject.SendMessage("Dead");
		}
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
			// For a sabretooth at (6, 1) the diamonds land at (5.5, 3), (6, 3), (6, 3.5) and (6.5,
			// 3).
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
		
		if(animation.IsPlaying("Sabretooth_walk"))
		{
			Vector3 position = transform.position;
			position.x = transform.position.x - (Time.deltaTime*0.9f);
			transform.position = position;
		}
		else
			if(GameStats.state == PlayerState.Dying)
			animation.CrossFade("Sabretooth_walk");
	}
	
	public virtual void OnEnable()
	{
		Vector3 localPosition = transform.localPosition;
		localPosition.x = 0;
		transform.localPosition = localPosition;
		puf.Stop();
		if(dead)
		{
			// The tag and the attack object come back after either death, since both Die and the
			// weapon path set dead.
			this.tag = "Obstacle03";	
			attack.SetActive(true);
			dead = false;
		}

	}
}
