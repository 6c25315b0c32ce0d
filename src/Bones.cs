/*
 * Breaks a bone obstacle when a player enters its trigger less than 0.1 below it. Puf moves the
 * dust effect here, plays it and hides the bones.
 */
using System;
using UnityEngine;

[Serializable]
public class Bones : MonoBehaviour
{
    public ParticleSystem puf;

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
            if (!((other.transform.position.y + 0.1f) <= transform.position.y))
                animation.Play("Bones_raspadanje");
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
}
