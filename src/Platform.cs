/*
 * Places an optional obstacle on a platform and toggles its collider by player height. On enable,
 * with chance probability, it creates one random entry from obstacles at its own position as its
 * child. Each frame the box collider is on only while the player's Height plus 0.08 is above the
 * platform's y. Hide deletes the obstacle, then the platform's grandparent object.
 */
using System;
using UnityEngine;

[Serializable]
public class Platform : MonoBehaviour
{
    #region Variables
    #region Public
    public GameObject[] obstacles;
    public float probability = 0.5f;
    #endregion

    #region Private
    private MainScript mainScript;
    private BoxCollider colider;
    private GameObject obstacle;
    private bool haveObstacle;
    #endregion
    #endregion

    #region Functions
    public virtual void Start()
    {
        mainScript = GameObject.Find("Static").GetComponent("MainScript") as MainScript;
        colider = (BoxCollider) gameObject.GetComponent(typeof(BoxCollider));
    }

    public virtual void Update()
    {
        if (!(mainScript.Player().Height() + 0.08f <= transform.position.y))
            colider.enabled = true;
        else
            colider.enabled = false;
    }

    public virtual void Hide()
    {
        if (haveObstacle)
        {
            ObjectCreator.Delete(obstacle);
            haveObstacle = false;
        }
        ObjectCreator.Delete(transform.parent.parent.gameObject);
    }

    public virtual void OnEnable()
    {
        // Example: with probability 0.5, a Random.value of 0.3 places an obstacle and 0.7 does
        // not. An empty obstacles array never places one.
        if (obstacles.Length > 0 && !(UnityEngine.Random.value > probability))
        {
            obstacle = ObjectCreator.Create(obstacles[UnityEngine.Random.Range(0, obstacles.Length)],
                new Vector3(transform.position.x, transform.position.y, transform.position.z),
                Quaternion.identity);
            obstacle.transform.parent = transform;
            haveObstacle = true;
        }
    }

    public virtual void Main()
    {
    }
    #endregion
}
