using UnityEngine;

public class Item_Gun : Item_Core
{
    public int ammo = 10;
    // Seconds between shots.
    public float ShootSpeed = 0.25f;
    // Animator "GunType" while held.
    public int gunAnimState = 1;
    public BullScr bullet;
    public float bulletSpeed = 20f;

    /// <summary>
    /// Uses one ammo and fires a bullet owned by owner, in its facing at its AimAngle plus the
    /// shooter's velocity; the bullet ignores the shooter's own collider.
    /// </summary>
    public void Shoot(Collider2D shooter, string enemy, Vector2 shooterVelocity, PlayerControl owner)
    {
        ammo--;
        BullScr b = Instantiate(bullet);
        b.transform.position = transform.position;
        b.Owner = owner;
        b.enemy = enemy;
        float facing = Mathf.Sign(owner.cController.transform.localScale.x);
        float angle = owner.cController.AimAngle * Mathf.Deg2Rad;
        b.rb2d.velocity = new Vector2(Mathf.Cos(angle) * facing, Mathf.Sin(angle)) * bulletSpeed + shooterVelocity;
        Physics2D.IgnoreCollision(b.GetComponent<Collider2D>(), shooter);
    }
}
