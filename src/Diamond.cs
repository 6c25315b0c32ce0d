/*
 * Coin that is collected when it touches the player's coin collider. When the magnet is on it is
 * pulled toward the player and collected within 0.5 units.
 */
using UnityEngine;

[System.Serializable]
public class Diamond : MonoBehaviour
{
    public ParticleSystem pufCoin;
    public Sound snd;
	private Vector2 velocity;
	private float speedCoef = 1;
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
			// Errors from the sound or the effect are swallowed, so the coin is still counted and
			// hidden.
			snd.audio.Play();
			pufCoin.Play();
		}
		catch
		{
		}
		GameStats.coins++;
		gameObject.SetActive(false);
	}
	public virtual void OnEnable()
	{
		pufCoin.Stop();
		magnetActivated = false;
	}
	public virtual void Update()
	{
		if (GameStats.inMenu || GameStats.pause) return;

		float distanceY = Mathf.Abs(GameStats.player.transform.position.y - transform.position.y);

		// The pull starts only when x is below 3 and the vertical gap is below 3. It then stays on
		// until OnEnable, even if the magnet ends.
		if ((!GameStats.magnet || transform.position.x >= 3 || distanceY >= 3) && !magnetActivated)
			return;
		magnetActivated = true;

		transform.parent = null;
		// At speed 10 the smoothTime is 0.1 seconds, so a higher speed gives a faster pull.
		float smoothTime = 1/(GameStats.speed*speedCoef);
		transform.position = new Vector3(Mathf.SmoothDamp(transform.position.x, GameStats.player.transform.position.x, ref velocity.x, smoothTime), transform.position.y, transform.position.z);
		transform.position = new Vector3(transform.position.x, Mathf.SmoothDamp(transform.position.y, GameStats.player.transform.position.y + 0.5f, ref velocity.y, smoothTime), transform.position.z);
		
		float distanceX = Mathf.Abs(GameStats.player.transform.position.x - transform.position.x);
		if (Mathf.Sqrt(distanceX*distanceX + distanceY*distanceY) < 0.5f)
			PickUp();
	}
}
