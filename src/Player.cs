/*
 * Base player component that player types can build on: many members are empty virtual hooks,
 * while Update keeps the object's height between minH and maxH and SetVisibility toggles every
 * renderer in the hierarchy.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable, RequireComponent(typeof(CharacterController))]
public class Player : MonoBehaviour
{

    public float minH = -0.1f,  //Donja granica
                maxH = 7.5f;    //Gornja granica
    public Transform caveman;   //Izgled igraca
    public float jumpSpeed = 12.0f;
    public float gravity = 20.0f;
    public float dyingTime = 3.0f;
    public ParticleSystem runningDust;
    public float runningDustY;

    protected CharacterController controller;
    protected Vector3 moveDirection = Vector3.zero;
    protected MainScript mainScript;

    public virtual void Start()
    {
        // RequireComponent on the class guarantees a CharacterController is attached, so this
        // lookup finds one.
        controller = (CharacterController)GetComponent(typeof(CharacterController));
        mainScript = GameObject.Find("Static").GetComponent("MainScript") as MainScript;
    }
    public virtual void SetWeapon(Weapons wpn) { }
    public virtual void Jump() { }
    public virtual void Fire() { }
    public virtual void Leaving() { }
    public virtual void SetJumpCnt(int jc) { }
    public virtual void SetSpeed(int s) { }
    public virtual void Slowdown(float time) { }
    public virtual void Turbo() { }
    public virtual void OnEnable() { }
    public virtual void OnTriggerEnter(Collider other) { }
    public virtual void TriggerEnter(Collider other) { }
    public virtual IEnumerator Shoot() { yield break; }
    public virtual void Die() { }
    public virtual void OnItemPurchased(com.soomla.unity.PurchasableVirtualItem pvi) { }
    public virtual IEnumerator Menu() { yield break; }

    public virtual bool InAir()
    {
        return false;
    }

    public virtual bool IsDead()
    {
        return false;
    }

    public virtual void SetVisibility(bool v)
    {
        // Gathers renderers on this object and its active descendants, so hiding covers the whole
        // model at once.
        Component[] parts = this.gameObject.GetComponentsInChildren(typeof(Renderer));

        foreach (Renderer part in parts) part.enabled = v;
    }

    public virtual float Height()
    {
        return this.transform.position.y;
    }

    public virtual float PosX()
    {
        return this.transform.position.x;
    }

    public virtual void Update()
    {

        // While paused the clamp is skipped, so the height is left as it is until play resumes.
        if (GameStats.pause) return;

        // Below the lower bound the height snaps to 0, not to minH; with the defaults, y = -0.3
        // becomes 0 while y = -0.05 is left alone.
        if (this.transform.position.y < minH)
        {
            Vector3 pos = this.transform.position;
            pos.y = 0;
            this.transform.position = pos;
        }
        // Above the upper bound the height is pinned to maxH, so with the default y = 8 becomes
        // 7.5.
        if (this.transform.position.y > maxH)
        {
            Vector3 pos = this.transform.position;
            pos.y = maxH;
            this.transform.position = pos;
        }
    }

}
