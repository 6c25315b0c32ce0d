/*
 * Scrolls three parallax layers by animation speed, with the mid layer at half and the back layer
 * at a quarter of the front speed. Update zeroes all three speeds when GameStats.pause turns on
 * and restores them when it turns off. SetSpeed changes the base speed.
 */
using UnityEngine;

[System.Serializable]
public class Environment : MonoBehaviour
{
	public GameObject front;
	public GameObject mid;
	public GameObject back;
	private int currentSpeed = 6;
	/// <summary>
	/// Turns the integer speed into a clip speed: the default 6 gives 0.23 for the front, 0.115 for
	/// the mid and 0.0575 for the back layer.
	/// </summary>
	private float CLIP_SPEED_SCALE = 0.038333334f;
	private bool pause;

	public virtual void Start()
	{
		currentSpeed = 6;
		UpdateSpeed();
	}
	
	public virtual void UpdateSpeed()
	{
		float speed = currentSpeed*CLIP_SPEED_SCALE;
		
		front.animation[front.animation.clip.name].speed = speed;
		mid.animation[mid.animation.clip.name].speed = speed/2;
		back.animation[back.animation.clip.name].speed = speed/4;
	}
	
	public virtual void Update()
	{
		if(GameStats.pause != pause)
		{
			pause = GameStats.pause;
			float speed = currentSpeed*CLIP_SPEED_SCALE;
		
			if(GameStats.pause)
			{
				front.animation[front.animation.clip.name].speed = 0;
				mid.animation[mid.animation.clip.name].speed = 0;
				back.animation[back.animation.clip.name].speed = 0;
			}
			else
			{
				front.animation[front.animation.clip.name].speed = speed;
				mid.animation[mid.animation.clip.name].speed = speed/2;
				back.animation[back.animation.clip.name].speed = speed/4;
			}
		}
	}

	public virtual void SetSpeed(object speed)
	{
		currentSpeed = System.Convert.ToInt32(speed);
		UpdateSpeed();
	}
}
