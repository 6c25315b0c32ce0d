/*
 * Destroys its GameObject timeOut seconds after Awake, optionally first detaching children so they
 * survive.
 */
using UnityEngine;

[System.Serializable]
public class TimedObjectDestructor : MonoBehaviour {
	
	public float timeOut = 1.0f;
	public bool detachChildren;
	
	void Awake () {
		
		Invoke("DestroyNow", timeOut);
	}
	
	void DestroyNow () {
		
		if(detachChildren)
			transform.DetachChildren();
		
		DestroyObject(gameObject);
	}
}
