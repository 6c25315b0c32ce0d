/*
 * Three spike obstacles for the forest, ice and lava sets, identical except for the break
 * animation name. A player entering the trigger less than 0.1 below the spikes starts that
 * animation. Puf plays dust at the spikes and hides them.
 */
using System;
using UnityEngine;

[Serializable]
public class ForestSpikes : MonoBehaviour
{
    #region Variables
    #region Public
    public ParticleSystem puf;
    #endregion
    #endregion

    #region Functions
    public virtual void OnTriggerEnter(Collider other)
    {
        // Example: spikes at y 1.0 break for a player at y 0.95, since 1.05 is above 1.0, but not
        // for one at 0.85.
        if (other.tag == "Player")
            if (!((other.transform.position.y + 0.1f) <= transform.position.y))
                animation.Play("ForestSpikes_raspadanje");
    }

    public virtual void Puf()
    {
        puf.transform.position = transform.position;
        puf.Play();
        gameObject.SetActive(false);
    }

    public virtual void OnEnable()
    {
        // Stops dust left over from an earlier Puf when the object is enabled again.
        puf.Stop();
    }

    public virtual void Main()
    {
    }
    #endregion
}

/// <summary>
/// Behaves like ForestSpikes but plays its own break animation.
/// </summary>
[Serializable]
public class IceSpikes : MonoBehaviour
{
    #region Variables
    #region Public
    public ParticleSystem puf;
    #endregion
    #endregion

    #region Functions
    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
            if (!((other.transform.position.y + 0.1f) <= transform.position.y))
                animation.Play("IceSpikes_raspadanje");
    }

    public virtual void Puf()
    {
        puf.transform.position = transform.position;
        puf.Play();
        gameObject.SetActive(false);
    }

    public virtual void OnEnable()
    {
        puf.Stop();
    }

    public virtual void Main()
    {
    }
    #endregion
}

/// <summary>
/// Behaves like ForestSpikes but plays its own break animation.
/// </summary>
[Serializable]
public class LavaSpikes : MonoBehaviour
{
    #region Variables
    #region Public
    public ParticleSystem puf;
    #endregion
    #endregion

    #region Functions
    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
            if (!((other.transform.position.y + 0.1f) <= transform.position.y))
                animation.Play("LavaSpikes_raspadanje");
    }

    public virtual void Puf()
    {
        puf.transform.position = transform.position;
        puf.Play();
        gameObject.SetActive(false);
    }

    public virtual void OnEnable()
    {
        puf.Stop();
    }

    public virtual void Main()
    {
    }
    #endregion
}
