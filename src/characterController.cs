/*
 * Drives a 2D fighter. LateUpdate turns moveControl into horizontal velocity, ground checks and
 * jumps, and feeds speed, aim and attack values to the Animator. Shooting goes through the
 * equipped Item_Gun, with a cooldown counted down in FixedUpdate. Without a gun, Shoot advances a
 * melee combo whose damage is applied in Hit, which CharacterAnimator.HitAttack calls. Dead
 * disables the component, which stops its update callbacks; OnCollisionStay2D checks enabled
 * itself.
 */
using System;
using UnityEngine;


public class characterController : MonoBehaviour
{
    /// <summary>
    /// Only a landing contact in OnCollisionStay2D sets this true; LateUpdate can only keep it or
    /// clear it.
    /// </summary>
    bool grounded = false;

    public Transform groundCheck;
    public LayerMask whatIsGround;
    public LayerMask platformMask;

    public bool jumpDown;
    public bool jumpUp;

    /// <summary>
    /// Melee combo step, with 0 meaning idle. Gunless Shoot calls raise it, and
    /// CharacterAnimator.Attack overwrites it; LateUpdate sends it to the Animator.
    /// </summary>
    public int AttackFight = 0;

    public Collider2D Collide2d;

    public Vector2 moveControl;
    public float moveF;
    public float AimAngle;

    public Rigidbody2D rigidbody2D;
    public GameObject collide;
    public Animator animator;

    public Transform WeaponHand;

    public Item_Gun gun;
    float shootCoolDown = 0;

    public float maxSpeed = 10f;
    [NonSerialized]
    public float jumpForce = 15f;

    bool facingRight = true;

    public float groundRadius = 0.49f;



    public SurfaceEffector2D surfEffector;

    public void Dead()
    {
        Hit(0);
        // Picks one of the two death states with equal odds.
        PlayAnimation("Dead_" + (UnityEngine.Random.value > 0.5f ? "1" : "2"), 0.125f);
        animator.SetLayerWeight (1, 0);
        // The enabled guard means 1024 is subtracted from the effector's colliderMask only on the
        // first call.
        if (this.enabled) {
            surfEffector.colliderMask -= 1024;
        }
        this.enabled = false;
    }

    public void SetGun(Item_Gun inputGun)
    {
        // A gun with the same Name as the current one is ignored, keeping its remaining ammo; any
        // other input destroys the current gun object first.
        if (gun != null)
        {
            if (inputGun != null)
            {
                if (inputGun.Name == gun.Name)
                {
                    return;
                }
            }
            Destroy(gun.gameObject);
        }
        
        // Null leaves the character gunless with GunType 0, which sends Shoot to the melee branch.
        if (inputGun == null)
        {
            animator.SetInteger("GunType", 0);
            return;
        }
        gun = Instantiate(inputGun);
        gun.transform.SetParent(WeaponHand, false);
        animator.SetInteger("GunType", gun.gunAnimState);

        // The new gun must wait ShootSpeed seconds before its first shot.
        shootCoolDown = inputGun.ShootSpeed;

        // Remembers the starting ammo so Shoot can refill to it in infinity mode.
        MaxAmmo = gun.ammo;
    }

    PlayerControl _playerControl;

    void Awake ()
    {
        // Found on this object or a parent; it is passed to the gun and to TakeDamage as the
        // damage source.
        _playerControl = GetComponentInParent<PlayerControl> ();
    }

  void Start()
  {
      animator.SetLayerWeight(1, 1);
  }


  int MaxAmmo = 0;

    public CircleCollider2D[] collides;

  /// <summary>
  /// In infinity mode, emptying the gun sets a 3 second cooldown, and the next call after it
  /// refills ammo to MaxAmmo. Otherwise an emptied gun is removed through SetGun(null).
  /// </summary>
  public void Shoot(bool infinity = false)
  {       
      if (gun != null) {
          if (shootCoolDown <= 0) {
              if (infinity && gun.ammo == 0)
              {
                  gun.ammo = MaxAmmo;
              }

              gun.Shoot (Collide2d, string.Empty, rigidbody2D.velocity, _playerControl);

              if (gun.ammo == 0) {
                  if (infinity) {
                      shootCoolDown = 3f;
                  } else {
                      MaxAmmo = 0;
                      SetGun (null);
                  }
              } else {
                  shootCoolDown = gun.ShootSpeed;
              }
          }
      } else {
          // Only the first gunless press plays Attack_Fight1; later presses just raise
          // AttackFight.
          if (AttackFight == 0) {
              animator.CrossFade ("Attack_Fight1", 0.05f);
          }
          AttackFight++;
      }
  }

    void OnCollisionStay2D(Collision2D collision)
    {       
        if (!this.enabled) {
            return;
        }
        bool isGround = false;
        Vector2 colliderMoveDirection = rigidbody2D.velocity;

        // Landing is tested only while not moving upward. A contact grounds only if it lies below
        // the collide object and the groundCheck circle overlaps ground. While jumpDown is set,
        // only layers that are in both whatIsGround and platformMask count.
        if (colliderMoveDirection.y <= 0) {
            foreach (ContactPoint2D contact in collision.contacts) {
                // isGround becomes true only on the call where grounded changes from false, so
                // JumpEnd plays once per landing.
                if (!grounded) {					
                    grounded = (new Vector2 (collide.transform.position.x, collide.transform.position.y) - contact.point).y > 0 && Physics2D.OverlapCircle (groundCheck.position, groundRadius, !jumpDown ? whatIsGround.value : whatIsGround.value & platformMask.value);
                    isGround = grounded;
                }
            }
        }
        if (isGround) {
            animator.CrossFade ("JumpEnd", 0.05f);
        }
    }
    void FixedUpdate()
    {
        if (shootCoolDown > 0)
        {
            shootCoolDown -= Time.fixedDeltaTime;
        }
    }
    bool lastGround = false;
    void LateUpdate()
    {
        // On the first frame after grounded turns false, crossfades to JumpSet with an offset of
        // 0.5 at zero vertical speed. The offset reaches 1 at -3 and 0 at +3.
        if (!grounded && lastGround) {
            animator.CrossFade ("JumpSet", 0.5f, 0, Mathf.Clamp01 (0.5f - rigidbody2D.velocity.y / 6f));
        }
        lastGround = grounded;

        animator.SetFloat ("SpeedRun", 1 + Mathf.Abs (rigidbody2D.velocity.x) / 20f);
        animator.SetFloat ("Run", Mathf.Abs (rigidbody2D.velocity.x / 12f ));
        // When grounded, the angle is AimAngle plus up to 29, reached at a horizontal speed of 12;
        // in the air it is AimAngle alone.
        animator.SetFloat ("Angle", (lastGround ? Mathf.Clamp01 (Mathf.Abs (rigidbody2D.velocity.x / 12f)) * 29 - -AimAngle : AimAngle));
        animator.SetInteger ("Attack", AttackFight);

        _timeSinceLastJump += Time.deltaTime;
        TimeSinceLastDamageTaken += Time.deltaTime;

        if (grounded)
        {
            grounded = Physics2D.OverlapCircle(groundCheck.position, groundRadius, !jumpDown ? whatIsGround.value : whatIsGround.value & platformMask.value);

            // A jump needs over 0.3 s since the last jump, ground still under the circle, no
            // jumpDown, and up input above 0.5. The impulse is multiplied by mass, so vertical
            // velocity rises by jumpForce.
            if (_timeSinceLastJump > 0.3f && grounded && !jumpDown && moveControl.y > 0.5f)
            {
                _timeSinceLastJump = 0;
                rigidbody2D.AddForce(new Vector2(0f, jumpForce) * rigidbody2D.mass, ForceMode2D.Impulse);
                animator.CrossFade("JumpBegin", 0.125f);
                lastGround = false;
            }
        }

        // Eases moveF toward moveControl.x * maxSpeed by 10% of the gap per frame on the ground
        // and 7% in the air. For example, from 0 at full input with maxSpeed 10, it becomes 1
        // after one grounded frame.
        moveF += (moveControl.x * maxSpeed - moveF) * (grounded ? 0.1f : 0.07f);
        if (float.IsNaN(moveF)) {
            // A NaN is replaced by 7 pointing against the current facing, which triggers the Flip
            // below.
            moveF = facingRight ? -7 : 7;
        }
        // Speed drops to 20% after damage and recovers linearly to full at 1.25 s; for example,
        // 0.625 s gives 60%.
        float takenDamageSpeed = Mathf.Lerp(0.2f, 1f, TimeSinceLastDamageTaken / 1.25f);
        rigidbody2D.velocity = new Vector2(moveF * takenDamageSpeed, rigidbody2D.velocity.y);


        // Facing follows the sign of the eased moveF, so the sprite turns only once velocity
        // crosses zero.
        if (moveF > 0 && !facingRight || moveF < 0 && facingRight)
        {
            Flip();
        }
    }
    private void Flip()
    {
        facingRight = !facingRight;
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
    }
    /// <summary>
    /// fght selects collides[fght - 1], so 1 uses the first circle, while 0 does nothing. Every
    /// other rigidbody with a PlayerControl found by a 0.5 downward cast of that circle takes 1
    /// damage.
    /// </summary>
    internal void Hit(int fght)
    {
        if (fght == 0)
        {
            
        }
        else
        {
            CircleCollider2D c = collides[fght - 1];
            RaycastHit2D[] colliders = Physics2D.CircleCastAll(c.transform.position, c.radius, Vector2.down, 0.5f);
            foreach (RaycastHit2D coll in colliders) {
                if (coll.rigidbody == null) {
                    continue;
                }
                if (coll.rigidbody == rigidbody2D) {
                    continue;
                }
                PlayerControl p = coll.rigidbody.GetComponent<PlayerControl>();
                if (p != null)
                {
                    p.TakeDamage(1, _playerControl);
                }
            }
        }
    }
    float _timeSinceLastJump = 0;
    /// <summary>
    /// Starts above 1.25 so a fresh character moves at full speed; LateUpdate adds elapsed time to
    /// it.
    /// </summary>
    public float TimeSinceLastDamageTaken = 10f;

    internal void PlayAnimation(string p, float fadeTime = 0.125f, int layer = 0)
    {
        animator.CrossFade(p, fadeTime, layer);
    }

    public struct AnimatorEvent
    {
        public string aEvent;
    }
}
