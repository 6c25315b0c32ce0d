/*
 * Tallies mission counters per enemy type: each enable adds to enemiesCount, Dead adds a death,
 * and JumpOver adds a jump-over.
 */
using UnityEngine;

public class EnemyCounter : MonoBehaviour
{
    public Enemies enemy;
    bool touched = false;
    bool dead = false;
    void OnTriggerEnter(Collider other)
    {
        if (!touched && other.tag == "Player")
        {
            touched = true;
        }
    }

    void OnEnable()
    {
        touched = false;
        dead = false;
        Missions.enemiesCount[enemy] = 1 + Missions.enemiesCount[enemy];
    }

    void Dead()
    {
        Missions.enemiesDead[enemy] = 1 + Missions.enemiesDead[enemy];
        dead = true;
    }

    void JumpOver()
    {
        // A jump-over after this enemy has died is not counted.
        if (!dead)
            Missions.jumpOver[enemy] = 1 + Missions.jumpOver[enemy];
    }
}
