/*
 * Serializable settings for one spawnable object: its prefab, distance range, depth, start timing,
 * cave limits and disabled players, plus a runtime pause and force-create flag behind accessor
 * methods.
 */
using UnityEngine;

[System.Serializable]
public class RandomObject{
	
	
	public GameObject @object;
	public Vector2 distance = new Vector2(50,150);
	public float offsetZ;
	public float width;
	public LevelDepth levelDepth = LevelDepth.L1;
	public float firstTime;
	public int createAfterCave;
	public int stopAfterCave;
	public bool pauseEarlier;
	public Players playersDisabled;
	public RandomObjectType objectType = RandomObjectType.Ground;
	private float pause = 1000000;
	private bool forceCreate;
	
	public float GetPause()
	{
		return pause;
	}
	
	public void SetPause(float p)
	{
		pause = p;
	}
	
	public bool GetForce()
	{
		return forceCreate;
	}
	
	public void SetForce(bool f)
	{
		forceCreate = f;
	}
	
}
