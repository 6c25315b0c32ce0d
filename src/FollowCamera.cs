/*
 * Eases the camera's height between min and max in proportion to the player's height, and keeps
 * the transition transform at the same y.
 */
using UnityEngine;

[System.Serializable]
public class FollowCamera : MonoBehaviour
{
	
	public Transform transition;
	public float smoothTime = 0.2f;
	public float min = 3.1f;
	public float max = 4.3f;
	public float jumpH = 7.5f;
	private Vector2 velocity;
	private MainScript mainScript;
	private float coef;

	public virtual void Start()
	{
		mainScript = GameObject.Find("Static").GetComponent("MainScript") as MainScript;
		// With the defaults, (4.3 - 3.1) / 7.5 = 0.16, so a height of 3 aims at 3.58 and any
		// height of 7.5 or more clamps to 4.3.
		coef = (max - min)/jumpH;
	}

	public virtual void Update()
	{
		if(GameStats.pause)
			return;
		
		if(mainScript.Player()&&(mainScript.Player().Height() != 0))
		{
			float up = min + (coef * mainScript.Player().Height());
			up = Mathf.Min(up, max);
			up = Mathf.Max(up, min);
			Vector3 position = transform.position;
			position.y = Mathf.SmoothDamp(transform.position.y, up, ref velocity.y, smoothTime);
			transform.position = position;
			
			position = transition.position;
			position.y = transform.position.y;
			transition.position = position;
		}
	}
}
