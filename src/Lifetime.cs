/*
 * Watches a physics object thrown into the scene. While paused, its rigidbody is made kinematic
 * with its velocities saved; on resume they are restored and the body woken. Past x distance it
 * loses its tag. Once it falls to y 0 or below, it creates the puf object under World and
 * deactivates @object.
 */
using System;
using UnityEngine;

[Serializable]
public class Lifetime : MonoBehaviour
{
    #region Variables
    #region Public
    public GameObject puf;
    public GameObject @object;
    public float distance = 8.0f;
    #endregion

    #region Private
    private bool pufActive;
    private bool pause;
    private Vector3 saveVelocity;
    private Vector3 saveAngularVelocity;
    #endregion
    #endregion

    #region Functions
    public virtual void Update()
    {
        if (GameStats.pause != pause)
        {
            pause = GameStats.pause;
            if (GameStats.pause)
            {
                // Velocities are saved before isKinematic is set so they can be handed back
                // unchanged on resume.
                saveVelocity = rigidbody.velocity;
                saveAngularVelocity = rigidbody.angularVelocity;
                rigidbody.isKinematic = true;
            }
            else
            {
                rigidbody.isKinematic = false;
                rigidbody.velocity = saveVelocity;
                rigidbody.angularVelocity = saveAngularVelocity;
                rigidbody.WakeUp();
            }
        }
        if (GameStats.pause)
            return;
        if (!(transform.position.x <= distance))
            tag = "Untagged";
        // pufActive ensures the effect is created only once, however many frames the object stays
        // low.
        if (!(pufActive))
        {
            if (!(transform.position.y > 0))
            {
                GameObject pufObject = ObjectCreator.Create(puf, transform.position, Quaternion.identity);
                pufObject.transform.parent = GameObject.Find("World").transform;
                pufActive = true;
                @object.SetActive(false);
            }
        }
    }

    public virtual void Main()
    {
    }
    #endregion
}
