/*
 * Diamond that always moves toward a point one unit above the player and is counted as a coin when
 * it touches the player or comes within 0.5 units.
 */
using UnityEngine;

[System.Serializable]
public class DiamondEnemy : MonoBehaviour
{
    public ParticleSystem pufCoin;
    public Sound snd;
	private Vector2 velocity;
	private float speedCoef = 0.6f;
	private bool magnetActivated = false;

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.tag == "PlayerCoins")
			PickUp();
	}
	public virtual void PickUp()
	{
		try
		{
			pufCoin.Play();
			snd.audio.Play();
		}
		catch
		{
		}
		GameStats.coins++;
		gameObject.SetActive(false);
	}
	/// <summary>
	/// Unlike Diamond, it ignores pause and menu and needs no magnet.
	/// </summary>
	public virtual void Update()
	{
		// speedCoef 0.6 makes it slower than a magnet coin: at speed 10, smoothTime is about 0.167
		// seconds against 0.1.
		float smoothTime = 1/(GameStats.speed*speedCoef);
		transform.position = new Vector3(Mathf.SmoothDamp(transform.position.x, GameStats.player.transform.position.x, ref velocity.x, smoothTime), transform.position.y, transform.position.z);
		transform.position = new Vector3(transform.position.x, Mathf.SmoothDamp(transform.position.y, GameStats.player.transform.position.y + 1, ref velocity.y, smoothTime), transform.position.z);
		float distanceX = Mathf.Abs(GameStats.player.transform.position.x - transform.position.x);
		float distanceY = Mathf.Abs(GameStats.player.transform.position.y - transform.position.y);
		if (Mathf.Sqrt(distanceX*distanceX + distanceY*distanceY) < 0.5f)
			PickUp();
	}
}
