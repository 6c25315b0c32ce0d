/*
 * Passes its object to ObjectCreator.Delete once x drops below -lifeTime, or y drops below
 * -lifeTimeY when that is nonzero.
 */
using UnityEngine;

[System.Serializable]
public class DestroyOldObject : MonoBehaviour {
	public float lifeTime = 10;
	public float lifeTimeY = 0;
	public virtual void Update () {
		if (transform.position.x < -lifeTime || ((transform.position.y < -lifeTimeY) && (lifeTimeY != 0))) {
			ObjectCreator.Delete (gameObject);
		}
	}
}
