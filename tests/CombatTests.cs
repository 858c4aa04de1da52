/*
 * Exercises combat against one Level built for each test: a melee animation state that opens and
 * closes the hit window, throwing stars, the special fist, a sword, thrown stars and grenades, and
 * pistol bullets. Each test imitates physics by sending OnTriggerEnter with a chosen collider
 * straight to the attacking object. It then reads enemy or player health, the sounds played, or
 * whether the spawned object still exists. xUnit makes a new CombatTests, and with it a new Level,
 * for each Fact, so every test starts from the Level's defaults; the tests rely on the enemy
 * starting at 100 health.
 */
using UnityEngine;
using Xunit;

/// <summary>The example's level: melee, throwing stars, projectiles and what they hit.</summary>
public class CombatTests
{
    /// <summary>
    /// Rebuilt for each Fact, because xUnit creates a new instance per test. The constructor caches
    /// the enemy's AI and collider from it.
    /// </summary>
    readonly Level level = new Level ();
    readonly EnemyAI_Alternate enemy;
    readonly Collider enemyCollider;

    public CombatTests ()
    {
        enemy = level.Enemy.GetComponent<EnemyAI_Alternate> ();
        enemyCollider = level.Enemy.GetComponent<Collider> ();
    }

    /// <summary>
    /// Gives a bare box collider the Enemy tag so attacks treat it as a target. The layer is 0
    /// unless the caller passes one; the bullet test passes 14, the same layer the star test gives
    /// its Wall.
    /// </summary>
    static Collider Target (string _Name, int _Layer = 0) =>
        new GameObject (_Name) { tag = "Enemy", layer = _Layer }.AddComponent<BoxCollider> ();

    [Fact]
    public void MeleeAttackStateOpensAndClosesTheHitWindow ()
    {
        Animator animator = level.Player.GetComponent<Animator> ();
        // The window opens at normalized time 0.3 and closes at 0.6, and movement returns at 0.8.
        // The samples 0.2, 0.4, 0.7 and 0.9 each fall in a different one of these bands.
        MeleeAttack_StateScript attack = new MeleeAttack_StateScript { startDamage = 0.3f, endDamage = 0.6f, allowMovementAt = 0.8f };
        // Hands the state a chosen normalized time, as the animator would on each update of the
        // clip.
        void At (MeleeAttack_StateScript _State, Animator _Animator, float _Time) =>
            _State.OnStateUpdate (_Animator, new AnimatorStateInfo { normalizedTime = _Time }, 0);

        // A queued attack ID of 2 is expected to be cleared to 0 on entering the state, and the
        // player's swing sound played.
        animator.SetInteger ("MeleeAttackID", 2);
        // Movement starts locked so that the 0.9 sample can show the state giving it back.
        level.PS.canMove = false;
        attack.OnStateEnter (animator, new AnimatorStateInfo (), 0);
        Assert.Equal (0, animator.GetInteger ("MeleeAttackID"));
        Assert.Contains (level.PS.MeleeSwing_SFx, level.Player.GetComponent<AudioSource> ().played);
        At (attack, animator, 0.2f);
        Assert.False (level.PS.meleeHitting);
        At (attack, animator, 0.4f);
        Assert.True (level.PS.meleeHitting);
        At (attack, animator, 0.7f);
        // At 0.7 the window has closed, but 0.8 is not reached, so movement stays off.
        Assert.False (level.PS.meleeHitting || level.PS.canMove);
        At (attack, animator, 0.9f);
        Assert.True (level.PS.canMove);

        // The same state object, switched to the enemy character type, drives the enemy's
        // meleeHitting instead of the player's.
        Animator enemyAnimator = level.Enemy.AddComponent<Animator> ();
        attack.characterType = MeleeAttack_StateScript.CharacterType.EnemyAlternate_AI;
        At (attack, enemyAnimator, 0.4f);
        Assert.True (enemy.meleeHitting);
        At (attack, enemyAnimator, 0.7f);
        Assert.False (enemy.meleeHitting);
    }

    [Fact]
    public void ThrowingStarHitsByWhatItStrikes ()
    {
        // Spawns a new 50-damage star for each hit and returns true when the star is gone
        // afterwards, since a destroyed UnityEngine.Object converts to false.
        bool Hit (Collider _Col)
        {
            NinjaBlades star = new GameObject ("Star").AddComponent<NinjaBlades> ();
            star.damageAmnt = 50;
            star.gameObject.SendMessage ("OnTriggerEnter", _Col);
            return !star;
        }

        // 500 leaves room for both hits. The unaware enemy loses 200, four times the star's 50
        // (500 → 300), and once playerDetected is set it loses the plain 50 (300 → 250).
        enemy.health = 500;
        Assert.True (Hit (enemyCollider));
        Assert.Equal (300, enemy.health);
        enemy.playerDetected = true;
        Hit (enemyCollider);
        Assert.Equal (250, enemy.health);

        // With the enemy marked dead, its health stays at 250 and the PropHealth on the same
        // object is ruined instead.
        enemy.isDead = true;
        PropHealth prop = level.Enemy.AddComponent<PropHealth> ();
        Assert.True (Hit (enemyCollider));
        Assert.Equal (250, enemy.health);
        Assert.True (prop.isRuined);

        // Against the player, a layer-14 wall and an untagged bush, only the bush leaves the star
        // alive; the player's health is expected to end at 80.
        Assert.True (Hit (level.Player.GetComponent<Collider> ()));
        Assert.Equal (80, level.PS.vtdc.health);
        Assert.True (Hit (new GameObject ("Wall") { layer = 14 }.AddComponent<BoxCollider> ()));
        Assert.False (Hit (new GameObject ("Bush").AddComponent<BoxCollider> ()));
    }

    [Fact]
    public void SpecialMeleeHitsOnceASwingInsideTheWindow ()
    {
        GameObject fist = new GameObject ("Fist", typeof (AudioSource));
        PlayerAttackCheck check = fist.AddComponent<PlayerAttackCheck> ();
        check.ps = level.PS;
        check.targetTags = new System.Collections.Generic.List<string> { "Enemy" };
        check.hittingObject = PlayerAttackCheck.HittingObject.specialMelee;
        // Outside the melee window the touch does nothing, so the enemy keeps its starting 100.
        fist.SendMessage ("OnTriggerEnter", enemyCollider);
        Assert.Equal (100, enemy.health);

        // With the window open, only one of the two touches lands: 100 → 50.
        level.PS.SetMeleeHittingTrue ();
        fist.SendMessage ("OnTriggerEnter", enemyCollider);
        fist.SendMessage ("OnTriggerEnter", enemyCollider);
        Assert.Equal (50, enemy.health);
        // After a 0.6 s frame and a switch to the right hand, another touch leaves health at 50.
        Host.Frame (0.6f);
        check.hittingObject = PlayerAttackCheck.HittingObject.rightHand;
        fist.SendMessage ("OnTriggerEnter", enemyCollider);
        Assert.Equal (50, enemy.health);

        check.hittingObject = PlayerAttackCheck.HittingObject.specialMelee;
        // Target tags the crate Enemy, which is in targetTags, so the hit reaches its PropHealth
        // and leaves it at 2.
        Collider crate = Target ("Crate");
        PropHealth prop = crate.gameObject.AddComponent<PropHealth> ();
        fist.SendMessage ("OnTriggerEnter", crate);
        Assert.Equal (2, prop.health);

        // Two calls in a row play the swing sound only once.
        check.AttackSound ();
        check.AttackSound ();
        Assert.Single (fist.GetComponent<AudioSource> ().played);
    }

    [Fact]
    public void MeleeWeaponHitsInsideThePlayersWindow ()
    {
        PlayerWeaponObject sword = level.PS.PlayerWeapons [1];
        sword.W_ShowBlood = true;
        // Without meleeHitting set on the player, the sword leaves the enemy at 100.
        sword.gameObject.SendMessage ("OnTriggerEnter", enemyCollider);
        Assert.Equal (100, enemy.health);

        // Inside the window the sword deals 40 (100 → 60), starts the enemy's blood effect because
        // W_ShowBlood is on, and plays its hit sound.
        level.PS.meleeHitting = true;
        sword.gameObject.SendMessage ("OnTriggerEnter", enemyCollider);
        Assert.True (enemy.health == 60 && enemy.Blood_PFx.isPlaying);
        Assert.Contains (sword.W_SFx, sword.W_AudioSource.played);

        enemy.Blood_PFx.Stop ();
        // With GameVideoMode on, the next 40 still lands (60 → 20) but no blood plays, so the mode
        // holds back only the effect.
        level.GM.GameVideoMode = true;
        sword.gameObject.SendMessage ("OnTriggerEnter", enemyCollider);
        Assert.Equal (20, enemy.health);
        Assert.False (enemy.Blood_PFx.isPlaying);

        // A resource rock with one hit left is destroyed by a single strike, while the crate's
        // PropHealth ends at 2.
        Collider rock = Target ("Rock");
        rock.gameObject.AddComponent<ResourceCollectionItem> ().hitsLeft = 1;
        Collider crate = Target ("Crate");
        PropHealth prop = crate.gameObject.AddComponent<PropHealth> ();
        sword.gameObject.SendMessage ("OnTriggerEnter", rock);
        sword.gameObject.SendMessage ("OnTriggerEnter", crate);
        Assert.False (rock);
        Assert.Equal (2, prop.health);
    }

    [Fact]
    public void ThrowFliesStarsStraightAndLobsExplosives ()
    {
        PlayerWeaponObject stars = level.PS.PlayerWeapons [3];
        // Switching equips the stars first. A throw at 5 is expected to give the star a velocity
        // of (0, 0, 20), drop the ammo to 4 and show the empty sprite in slot index 4.
        stars.Switch (WS_InventoryItem.HandToHandType.None);
        stars.ThrowProjectile (5);
        Assert.Equal (new Vector3 (0, 0, 20), Object.FindObjectOfType<NinjaBlades> ().GetComponent<Rigidbody> ().velocity);
        Assert.Equal (4, stars.TW_CurrentAmmo);
        Assert.Equal ("empty", stars.PWBM.TW_AmmoSlotHolder.children [4].GetComponent<UnityEngine.UI.Image> ().sprite.name);

        // The grenade sits under the level's Prefabs and becomes the throwable; its
        // GenericExplosion lets the test find the thrown copy.
        GameObject grenade = new GameObject ("Grenade", typeof (Rigidbody), typeof (GenericExplosion));
        grenade.transform.parent = level.Prefabs.transform;
        stars.ThrowablePrefab = grenade;
        stars.ThrowProjectile (11.5f);
        GenericExplosion thrown = Object.FindObjectOfType<GenericExplosion> ();
        Vector3 velocity = thrown.GetComponent<Rigidbody> ().velocity;
        // At 11.5 the copy flies at about 9.9 with equal y and z components, an upward lob.
        // ThrowableDirection itself stays level, with a forward y of 0.
        Assert.Equal (9.9f, velocity.magnitude, 1);
        Assert.Equal (velocity.z, velocity.y, 3);
        Assert.Equal (0, stars.ThrowableDirection.forward.y, 3);

        Object.Destroy (thrown.gameObject);
        // Set to a smoke bomb, the same throw gives the copy zero velocity.
        grenade.GetComponent<GenericExplosion> ().itemType = GenericExplosion.ItemType.SmokeBomb;
        stars.ThrowProjectile (11.5f);
        Assert.Equal (0, Object.FindObjectOfType<GenericExplosion> ().GetComponent<Rigidbody> ().velocity.magnitude);
    }

    [Fact]
    public void ProjectileHitsTheEnemyWithTheEquippedWeaponsDamage ()
    {
        PlayerWeaponObject pistol = level.PS.PlayerWeapons [2];
        // Equipping index 2 makes the pistol's damage the one its bullets carry.
        level.PS.CurrentEquippedWeapon = 2;
        pistol.Switch (WS_InventoryItem.HandToHandType.None);
        ProjectilePrefab Shoot ()
        {
            pistol.ShootProjectile ();
            return Object.FindObjectOfType<ProjectilePrefab> ();
        }

        ProjectilePrefab bullet = Shoot ();
        // The bullet takes 25 (100 → 75) and destroys itself.
        bullet.gameObject.SendMessage ("OnTriggerEnter", enemyCollider);
        Assert.Equal (75, enemy.health);
        Assert.False (bullet);

        bullet = Shoot ();
        // A layer-14 target also destroys the bullet.
        bullet.gameObject.SendMessage ("OnTriggerEnter", Target ("Wall", 14));
        Assert.False (bullet);

        bullet = Shoot ();
        // The zero-length frame lets the bullet start. It still exists after 2.9 s and is gone
        // after 3.1 s, so its lifetime lies between the two.
        Host.Frame (0);
        Host.Frame (2.9f);
        Assert.True (bullet);
        Host.Frame (0.2f);
        Assert.False (bullet);
    }
}
