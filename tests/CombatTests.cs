/*
 * Plays scripted matches through the Game host and checks combat: stick and shoot-button input on
 * the human, how the AI picks, chases, aims at and fires on a target, bullet ownership and
 * lifetime, picking up and dropping guns, punches, damage, death and bonus packs. Each test begins
 * with Match, moves fighters with Place or ParkAllBut, sends Unity messages through SendMessage or
 * Touch, and advances the game with Frames. It then reads fighter state and Play Games achievement
 * steps.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;
using static Game;

public class CombatTests
{
    /// <summary>
    /// Reads how far an achievement has advanced on the Play Games platform, so kills and deaths
    /// show up as step counts.
    /// </summary>
    static int Steps(string id) => PlayGamesPlatform.Instance.GetAchievement(id).CurrentSteps;

    [Fact]
    public void StickAndShootButtonDriveTheHuman()
    {
        var gm = Match();
        var human = gm._player;
        var cc = human.cController;
        // The human's first target is expected to be the fighter listed right after it in enemys,
        // and its aim starts level at 0 degrees.
        Assert.Same(gm.enemys[gm.enemys.IndexOf(human.gameObject) + 1].transform, human.AIMTarget);
        Assert.Equal(0f, cc.AimAngle);

        // Sends one collision contact to the human. A contact half a unit to the side at the
        // collider's own height must not end the jump, while one at height 0 under the human must
        // play JumpEnd.
        void Contact(float x, float y) => human.gameObject.SendMessage("OnCollisionStay2D", new Collision2D { contacts = new[] { new ContactPoint2D { point = new Vector2(x, y) } } });
        Contact(human.transform.position.x + 0.5f, cc.collide.transform.position.y);
        Assert.NotEqual("JumpEnd", cc.animator.state);
        Contact(human.transform.position.x, 0);
        Assert.Equal("JumpEnd", cc.animator.state);
        // A stick held to the left gives a move factor of -1 within one frame and flips the sprite
        // through a negative x scale.
        gm.SetX(-1);
        Frames(1);
        Assert.Equal(-1f, cc.moveF, 3);
        Assert.Equal(-1f, cc.transform.localScale.x);
        // After twenty frames of the stick held up, the body is expected to move upward at exactly
        // 15.
        gm.SetY(1);
        Frames(20);
        Assert.Equal(15f, cc.rigidbody2D.velocity.y);

        human.SetGun(gm.Gun("AK47"));
        var button = Object.FindObjectOfType<ButtonImage>();
        // Holding the on-screen button fires the AK47, leaving 25 to 29 rounds after ten frames.
        // After the button is released, ten more frames must not use any more ammo.
        button.OnPointerDown(null);
        Frames(10);
        var ammo = cc.gun.ammo;
        Assert.InRange(ammo, 25, 29);
        button.OnPointerUp(null);
        Frames(10);
        Assert.Equal(ammo, cc.gun.ammo);
    }

    [Fact]
    public void HumanDropsATargetThatFallsBehind()
    {
        var gm = Match();
        var human = gm._player;
        // Only the human and its current target stay in reach. Moving left for two frames must
        // leave the human with no target.
        gm.ParkAllBut(human, human.AIMTarget.GetComponent<PlayerControl>());
        gm.SetX(-1);
        Frames(2);
        Assert.True(human.AIMTarget == null);
    }

    [Fact]
    public void AiWandersThenLocksOnChasesAndAims()
    {
        var gm = Match();
        var ai = gm.Fighter(3);
        var target = gm.Opponents().First(p => p != ai);
        // With every other fighter parked out of reach, the AI has no target after 30 frames but
        // still walks with a stick of length 1.
        gm.ParkAllBut(ai);
        Frames(30);
        Assert.True(ai.AIMTarget == null);
        Assert.Equal(1f, ai.cController.moveControl.magnitude, 3);

        // Placing a fighter 3 units to the AI's left at height 3.5 makes the AI lock onto it
        // within two frames, aim at 45 degrees and walk left toward it.
        target.Place(ai.transform.position.x - 3, 3.5f);
        Frames(2);
        Assert.Same(target.transform, ai.AIMTarget);
        Assert.Equal(45f, ai.cController.AimAngle, 3);
        Assert.True(ai.cController.moveControl.x < 0);
    }

    [Fact]
    public void AiShootsOnlyAtATargetInFrontWithin7point5()
    {
        var gm = Match();
        var ai = gm.Fighter(3);
        var target = gm.Opponents().First(p => p != ai);
        gm.ParkAllBut(ai, target);
        ai.SetGun(gm.Gun("AK47"));
        // The fighters stand 10 units apart, beyond 7.5. The AI locks on but keeps all 30 rounds
        // for twenty frames.
        ai.Place(-7);
        target.Place(3);
        Frames(20);
        Assert.Same(target.transform, ai.AIMTarget);
        Assert.Equal(30, ai.cController.gun.ammo);
        // Now the target is 5 units away on the other side. One frame is too few for a shot, while
        // twenty are enough for at least one.
        ai.Place(0);
        target.Place(-5);
        Frames(1);
        Assert.Equal(30, ai.cController.gun.ammo);
        Frames(20);
        Assert.True(ai.cController.gun.ammo < 30);
    }

    [Fact]
    public void BulletsAreOwnedHitPlayersAndDieAfterTheirLifeTime()
    {
        var gm = Match();
        var human = gm._player;
        var victim = gm.Opponents()[0];
        human.SetGun(gm.Gun("Pistol"));
        // Holding fire with the pistol for 50 frames is expected to leave 10 rounds and two live
        // bullets. Each bullet is owned by the human and set to ignore the human's collider, so it
        // cannot hit its shooter.
        human.Shooter(true);
        Frames(50);
        Assert.Equal(10, human.cController.gun.ammo);
        var bullets = Object.FindObjectsOfType<BullScr>();
        Assert.Equal(2, bullets.Length);
        Assert.All(bullets, b => Assert.Same(human, b.Owner));
        Assert.True(Physics2D.GetIgnoreCollision(bullets[0].GetComponent<Collider2D>(), human.cController.Collide2d));

        // A Unity object converts to false once destroyed, so the asserts below check whether each
        // bullet still exists. Touching another bullet leaves the bullet alive.
        Touch(bullets[0], bullets[1].GetComponent<Collider2D>());
        Assert.True(bullets[0]);
        // With one life left, the victim dies on the hit, the bullet is destroyed, and the kill
        // counts toward the pistol achievement.
        victim.Lifes = 1;
        Touch(bullets[0], victim.cController.Collide2d);
        Assert.False(bullets[0]);
        Assert.Equal(0f, victim.Lifes);
        Assert.Equal(1, Steps("ACHIEVEMENT_ID_PISTOL_KILL_1"));

        // Cutting the remaining life to 0.1 seconds must destroy the other bullet within six
        // frames.
        bullets[1].timeLive = 0.1f;
        Frames(6);
        Assert.False(bullets[1]);
    }

    [Fact]
    public void SameGunKeepsItsAmmoAndAnEmptyGunIsDropped()
    {
        var gm = Match();
        var cc = gm._player.cController;
        gm._player.SetGun(gm.Gun("AK47"));
        // The six frames before Shoot let the gun fire once, leaving 29 rounds.
        Frames(6);
        cc.Shoot();
        var gun = cc.gun;
        // Picking up the same kind of gun again keeps the gun already held and its ammo rather
        // than replacing it. The animator's gun type stays 2.
        gm._player.SetGun(gm.Gun("AK47"));
        Assert.Same(gun, cc.gun);
        Assert.Equal(29, gun.ammo);
        Assert.Equal(2, cc.animator.GetInteger("GunType"));

        // Firing the last round drops the empty gun, so cc.gun converts to false and the gun type
        // falls back to 0.
        gun.ammo = 1;
        Frames(6);
        cc.Shoot();
        Assert.False(cc.gun);
        Assert.Equal(0, cc.animator.GetInteger("GunType"));
    }

    [Fact]
    public void UnarmedShootPunchesAndTheFistHitsANeighbour()
    {
        var gm = Match();
        var human = gm._player;
        var cc = human.cController;
        var victim = gm.Opponents()[0];
        // The victim stands 1 unit in front of the unarmed human, and a single frame of fire
        // starts the first punch animation.
        victim.Place(human.transform.position.x + 1);
        gm.Shooter(true);
        Frames(1);
        gm.Shooter(false);
        Assert.Equal("Attack_Fight1", cc.animator.state);
        // These are the messages the punch animation sends. Attack sets the combo step to 2, and
        // HitAttack takes one of the victim's 3 lives while the human keeps all 3.
        human.gameObject.SendMessage("Attack", 2);
        Assert.Equal(2, cc.AttackFight);
        human.gameObject.SendMessage("HitAttack", 1);
        Assert.Equal(2f, victim.Lifes);
        Assert.Equal(3f, human.Lifes);
    }

    [Fact]
    public void DamageFlashesAndShrinksTheBarAndDeathIsCountedOnce()
    {
        var gm = Match();
        var human = gm._player;
        var victim = gm.Opponents()[0];
        // One point of damage out of 3 lives shrinks the 20-unit bar to 20 × 2/3 ≈ 13.333. Within
        // one frame it also flashes the body, giving a red channel of 0.85.
        victim.TakeDamage(1, human);
        Frames(1);
        Assert.Equal(20f * 2 / 3, victim.lifeimg.rectTransform.sizeDelta.x, 3);
        Assert.Equal(0.85f, victim.mRender.material.color.r, 3);

        // The 2 points bring the lives to 0. The extra point after death must not count a second
        // kill.
        victim.TakeDamage(2, human);
        victim.TakeDamage(1, human);
        Assert.Equal(0f, victim.Lifes);
        Assert.StartsWith("Dead_", victim.cController.animator.state);
        // The dead fighter's bar holder is hidden and the fighter moves from enemys into
        // DeadBodyes exactly once, though its object still exists.
        Assert.False(victim.lifeimg.transform.parent.parent.gameObject.activeSelf);
        Assert.DoesNotContain(victim.gameObject, gm.enemys);
        Assert.Single(gm.DeadBodyes, victim.gameObject);
        Assert.True(victim.gameObject);
        Assert.Equal(1, Steps("ACHIEVEMENT_ID_KILL_1"));

        // The human's own death advances the death achievement, but the opponent's kill must not
        // add to the human's kill count.
        human.TakeDamage(3, gm.Opponents()[0]);
        Assert.Equal(1, Steps("ACHIEVEMENT_ID_DEATH"));
        Assert.Equal(1, Steps("ACHIEVEMENT_ID_KILL_1"));
    }

    [Fact]
    public void BonusPackFallsAndGivesItsGunToAnEnabledFighter()
    {
        var gm = Match();
        // After 500 frames a bonus pack is on the field. It carries one of three guns, and that
        // gun sits under the pack's ItemSpawn.
        Frames(500);
        var pack = Object.FindObjectOfType<BonusPack>();
        Assert.Contains(pack.item.Name, new[] { "Pistol", "AK47", "ShotGun" });
        Assert.Same(pack.ItemSpawn, pack.item.transform.parent);
        var human = gm._player;
        // The human's touch destroys the pack and hands the human a gun of the same name.
        Touch(pack, human.cController.Collide2d);
        Assert.False(pack);
        Assert.Equal(pack.item.Name, human.cController.gun.Name);

        // A spawn time of 0 brings a new pack on the next frame. After End, an opponent's touch
        // leaves the pack in place, and starting a new match removes it.
        gm.ItemSpawnTime = 0;
        Frames(1);
        pack = Object.FindObjectOfType<BonusPack>();
        gm.End();
        Touch(pack, gm.Opponents()[0].cController.Collide2d);
        Assert.True(pack);
        gm.StartGame();
        Assert.False(pack);
    }
}
