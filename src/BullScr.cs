/*
 * A projectile that turns to face along its velocity each physics step and removes itself once
 * timeLive runs out. When it touches a Player-tagged collider, it applies damage credited to Owner
 * through the PlayerControl on that collider's rigidbody.
 */
using UnityEngine;

public class BullScr : MonoBehaviour 
{
    [System.NonSerialized]
    public PlayerControl Owner;
    public Rigidbody2D rb2d;
    public string enemy;
    public float timeLive = 10f;
    public float damage = 1f;

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player") {
            PlayerControl p = coll.attachedRigidbody.GetComponent<PlayerControl> ();
            if (p != null)
            {
                p.TakeDamage (damage, Owner);
            }
        }
        // Any trigger that is not another bullet destroys this one, including the player just
        // damaged, so bullets pass through each other.
        if (coll.GetComponent<BullScr> () == null) {
            Destroy (this.gameObject);
        }
    }
    // Use this for initialization
    void Start () {
        
    }

    void FixedUpdate()
    {
        transform.right = rb2d.velocity.normalized;
        // Inside FixedUpdate, Time.deltaTime reports the fixed step.
        timeLive -= Time.deltaTime;
        if (timeLive < 0)
        {
            Destroy(this.gameObject);
        }
    }


    // Update is called once per frame
    void Update () {
    }
}
