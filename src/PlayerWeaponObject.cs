/*
 * Sets up one player weapon and runs its use. On wake it looks up the game manager, UI controller,
 * player script and button manager, and loads or resets saved ranged ammo. Switch updates the
 * weapon buttons, sounds and looped effects when the weapon is drawn. Ranged weapons fire, reload
 * and save ammo through ShootProjectile, ReloadWeapon_Delay and UpdateTotalAmmoCount. Melee
 * weapons damage targets on trigger contact while the player's meleeHitting flag is set, and
 * throwables are launched by ThrowProjectile.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;

public class PlayerWeaponObject : MonoBehaviour
{
    #region DECLARATIONS::
    GameManager GM;
    UIController UIC;
    PlayerScript PS;

    [HideInInspector] public PlayerWeaponButtonManager PWBM;

    public enum WeaponType { HandToHand, MeleeWeapon, RangedWeapon, ThrowableWeapon };
    /// <summary>
    /// This is also the index into the player's PlayerWeapons list. Projectiles carry it, and
    /// ProjectilePrefab reads damage and blood settings from PS.PlayerWeapons[W_ID], so it must
    /// match this weapon's position in that list.
    /// </summary>
    public int W_ID;
    public WeaponType W_Type;
    public int W_DamageAmount;
    public int W_Animation_ID;
    public bool W_ShowBlood;
    public bool W_IsAvailable;
    public Sprite W_Icon;
    public List<string> TargetTags;
    public AudioClip W_SFx;
    public AudioClip W_Draw_SFx;
    public AudioClip W_Holster_SFx;
    public AudioClip W_Reload_SFx;
    public AudioClip W_Looped_SFx;
    public ParticleSystem W_PFx;
    public ParticleSystem W_Looped_PFx;
    public Transform Looped_PFx_SpawnPoint;
    /// <summary>
    /// Created on the first melee draw and kept as a child of this weapon. Switch stops it on every
    /// weapon and replays it on later draws.
    /// </summary>
    private ParticleSystem SpawnedLoopParticle;

    public Light SP_PointLight;
    public bool SP_DimDL;
    public AudioSource W_AudioSource;
    public Sprite W_ButtonSprite;

    [Header("========== HAND COMBAT SETTINGS ==========")]
    public bool HasSpecialAttack;

    [Header ("========== MELEE WEAPON SETTINGS ==========")]
    public int W_MeleeAttackID;
    public bool hasHealth;

    [Header ("========== RANGED WEAPON SETTINGS ==========")]
    public int RW_TotalAmmo;
    public int RW_AmmoSlotsLimit;
    public int RW_CurrentAmmo;
    public Transform ProjectileSpawnPoint;
    public Transform ProjectileDirection;
    public GameObject ProjectilePrefab;

    [Header ("========== THROWABLE WEAPON SETTINGS ==========")]
    public int W_ThrowAttackID;
    public int TW_TotalAmmo;
    public int TW_AmmoSlotsLimit;
    public int TW_CurrentAmmo;
    public Transform ThrowableDirection;
    public GameObject ThrowablePrefab;

    [Header("========== WEAPON PLAYERPREF SETTINGS ==========")]
    public string PlayerPref_ID;
    public bool ResetPlayerPref;
    public bool isPlayerPrefActive;
    #endregion ========== END OF DECLARATIONS ==========

    void OnEnable ()
    {
        // This runs on every enable, so the tag is appended again each time; the repeats do not
        // change the result of Contains.
        TargetTags.Add ("Pedestrian");
    }

    void Awake ()
    {
        // ---------- Assigned below as this WeaponObject is a prefab ---------- //
        GM = GameObject.Find ("GameManager").GetComponent<GameManager> ();
        UIC = GM.uicontroller;
        PS = GM.player.GetComponent<PlayerScript> ();
        PWBM = UIC.PWBM;

        // ---------- Player Preference Settings ---------- //
        if (PlayerPref_ID != "Null")
        {
            if (ResetPlayerPref)
            {
                // Writes a reserve of 50 and a full magazine to the saved keys and clears the
                // flag. RW_TotalAmmo and RW_CurrentAmmo keep their serialized values for this run.
                PlayerPrefs.SetInt ("TotalAmmo_" + PlayerPref_ID, 50);
                PlayerPrefs.SetInt ("CurrentAmmo_" + PlayerPref_ID, RW_AmmoSlotsLimit);
                ResetPlayerPref = false;
            }
            else
            {
                if (isPlayerPrefActive)
                {
                    // Missing keys fall back to a reserve of 50 and a full magazine.
                    RW_TotalAmmo = PlayerPrefs.GetInt ("TotalAmmo_" + PlayerPref_ID, 50);
                    RW_CurrentAmmo = PlayerPrefs.GetInt ("CurrentAmmo_" + PlayerPref_ID, RW_AmmoSlotsLimit);
                }
            }
        }

        if (W_Type == WeaponType.HandToHand)
        {
            if (HasSpecialAttack)
                PWBM.HH_SpecialAttack.SetActive (true);
            else
                PWBM.HH_SpecialAttack.SetActive (false);
        }
    }

    public void Switch (WS_InventoryItem.HandToHandType _HHType)
    {
        // Stops any looped effect left from an earlier draw so it does not keep playing on a
        // holstered weapon; a throwable is held beside the current weapon and leaves them on.
        if (W_Type != WeaponType.ThrowableWeapon && _HHType != WS_InventoryItem.HandToHandType.HH_Throwable)
            foreach (PlayerWeaponObject weapon in PS.PlayerWeapons)
            {
                // The point light is switched off only when a looped particle exists, matching the
                // melee draw that switches both on.
                if (weapon.SpawnedLoopParticle != null)
                {
                    weapon.SpawnedLoopParticle.Stop(withChildren: true);
                    if (weapon.SP_PointLight != null)
                        weapon.SP_PointLight.enabled = false;
                }
                // The source is stopped whenever the weapon has a looped clip, whatever it is
                // playing at that moment.
                if (weapon.W_Looped_SFx != null)
                    weapon.W_AudioSource.Stop ();
            }

        switch (W_Type)
        {
            case WeaponType.HandToHand:
                // With the HH_Throwable type, only the throwable buttons are hidden and the
                // current weapon's buttons stay. Any other type replaces every button with the
                // hand-to-hand one.
                if (_HHType == WS_InventoryItem.HandToHandType.HH_Throwable)
                    PWBM.TW_ButtonHolder.SetActive (false);
                else
                {
                    PWBM.DisableAllButtons ();
                    PWBM.HH_Button.GetComponent<Image> ().sprite = W_ButtonSprite;
                    PWBM.HH_Button.SetActive (true);

                    if (HasSpecialAttack)
                        PWBM.HH_SpecialAttack.SetActive (true);
                    else
                        PWBM.HH_SpecialAttack.SetActive (false);
                }

                if (W_Holster_SFx != null)
                    W_AudioSource.PlayOneShot (W_Holster_SFx);
                break;

            case WeaponType.MeleeWeapon:
                
                PWBM.DisableAllButtons ();
                PWBM.MW_UseButton.GetComponent<Image> ().sprite = W_ButtonSprite;
                PWBM.MW_ButtonHolder.SetActive (true);

                if (W_Draw_SFx != null)
                    W_AudioSource.PlayOneShot (W_Draw_SFx);

                if (W_Looped_PFx != null)
                {
                    // Spawn the looped particle only once
                    if (SpawnedLoopParticle == null)
                    {
                        SpawnedLoopParticle = Instantiate<ParticleSystem>(W_Looped_PFx, Looped_PFx_SpawnPoint.position,
                            Looped_PFx_SpawnPoint.rotation, transform);
                    }
                    SpawnedLoopParticle.Play(withChildren: true);
                    if (SP_PointLight != null)
                        SP_PointLight.enabled = true;
                }

                if (W_Looped_SFx != null)
                {
                    // Loops until a later Switch puts this weapon away.
                    W_AudioSource.clip = W_Looped_SFx;
                    W_AudioSource.loop = true;
                    W_AudioSource.playOnAwake = true;
                    W_AudioSource.Play ();
                }
                break;

            case WeaponType.RangedWeapon:
                
                PWBM.DisableAllButtons ();
                PWBM.RW_UseButton.GetComponent<Image> ().sprite = W_ButtonSprite;
                PWBM.RW_ButtonHolder.SetActive (true);
                // Rebuilds the magazine display from the slot limit and the rounds loaded, then
                // refreshes the reserve label and the saved values.
                PWBM.Instantiate_RWAmmoSlots (RW_AmmoSlotsLimit, RW_CurrentAmmo);
                UpdateTotalAmmoCount ();

                if (W_Draw_SFx != null)
                    W_AudioSource.PlayOneShot (W_Draw_SFx);
                break;

            case WeaponType.ThrowableWeapon:
                
                // There is no DisableAllButtons call here, so the throwable buttons appear
                // alongside the current weapon's buttons.
                PWBM.TW_UseButton.GetComponent<Image> ().sprite = W_ButtonSprite;
                PWBM.TW_ButtonHolder.SetActive (true);
                PWBM.Instantiate_TWAmmoSlots (TW_AmmoSlotsLimit, TW_CurrentAmmo);
                break;
        }
    }

    #region RANGED WEAPON:
    public void ShootProjectile ()
    {
        // With rounds left, one is fired. With an empty magazine, ranged use is stopped and the
        // player script is asked to reload instead.
        if (RW_CurrentAmmo > 0)
        {
            GameObject Projectile = Instantiate (this.ProjectilePrefab, ProjectileSpawnPoint.position, ProjectileDirection.rotation);
            // The speed is a fixed 20 units per second along the projectile's forward, which comes
            // from ProjectileDirection's rotation.
            Projectile.GetComponent<Rigidbody> ().velocity = Projectile.transform.forward * 20;
            Projectile.GetComponent<ProjectilePrefab> ().W_ID = W_ID;
            // Firing takes from the magazine only, so the reserve is untouched and only
            // CurrentAmmo is saved below.
            RW_CurrentAmmo -= 1;
            PWBM.Deplete_RWAmmoSlot (RW_AmmoSlotsLimit, RW_CurrentAmmo);

            if (W_SFx != null)
                W_AudioSource.PlayOneShot (W_SFx);
            if (W_PFx != null)
                Instantiate (W_PFx, ProjectileSpawnPoint.position, ProjectileSpawnPoint.rotation);

            //Save ammo counter to player pref
            if (isPlayerPrefActive)
                PlayerPrefs.SetInt ("CurrentAmmo_" + PlayerPref_ID, RW_CurrentAmmo);
        }
        else
        {
            PS.W_UseRangedWeapon (false);
            PS.W_Reload ();
        }
    }

    public void ShootProjectile (Transform Target)
    {
        if (RW_CurrentAmmo > 0)
        {
            GameObject Projectile = Instantiate (this.ProjectilePrefab, ProjectileSpawnPoint.position, ProjectileDirection.rotation);
            // Aims at a point half a unit above the target's pivot; the rest matches the
            // untargeted overload.
            Projectile.transform.LookAt (new Vector3(Target.position.x, Target.position.y + 0.5f, Target.position.z));
            Projectile.GetComponent<Rigidbody> ().velocity = Projectile.transform.forward * 20;
            Projectile.GetComponent<ProjectilePrefab> ().W_ID = W_ID;
            RW_CurrentAmmo -= 1;
            PWBM.Deplete_RWAmmoSlot (RW_AmmoSlotsLimit, RW_CurrentAmmo);

            if (W_SFx != null)
                W_AudioSource.PlayOneShot (W_SFx);
            if (W_PFx != null)
                Instantiate (W_PFx, ProjectileSpawnPoint.position, ProjectileSpawnPoint.rotation);

            //Save ammo counter to player pref
            if (isPlayerPrefActive)
                PlayerPrefs.SetInt ("CurrentAmmo_" + PlayerPref_ID, RW_CurrentAmmo);
        }
        else
        {
            PS.W_UseRangedWeapon (false);
            PS.W_Reload ();
        }
    }

    public void ReloadWeapon ()
    {
        // The refill happens half a second later. A second call inside that time starts another
        // coroutine, which finds the magazine full or the reserve empty unless ammo changed in
        // between.
        StartCoroutine ("ReloadWeapon_Delay");
    }

    IEnumerator ReloadWeapon_Delay ()
    {
        yield return new WaitForSeconds (0.5f);
        // Does nothing, and plays no sound, when the reserve is empty or the magazine is already
        // full.
        if (RW_TotalAmmo > 0 && RW_CurrentAmmo < RW_AmmoSlotsLimit)
        {
            // Example with a limit of 6 and 2 rounds loaded. A reserve of 10 takes this branch,
            // filling to 6 and leaving 10 − 4 = 6. A reserve of 3 takes the other branch, where
            // refill = min(4, 3) = 3, giving 5 loaded and 0 left.
            if (RW_TotalAmmo >= RW_AmmoSlotsLimit)
            {
                int prevCount = RW_CurrentAmmo;
                RW_CurrentAmmo = RW_AmmoSlotsLimit;
                // Mathf.Abs here equals the rounds added, because the check above keeps
                // RW_CurrentAmmo below the limit.
                RW_TotalAmmo -= Mathf.Abs (prevCount - RW_AmmoSlotsLimit);
                UpdateTotalAmmoCount ();
            }
            else
            {
                int refill = Mathf.Min (RW_AmmoSlotsLimit - RW_CurrentAmmo, RW_TotalAmmo);
                RW_CurrentAmmo += refill;
                RW_TotalAmmo -= refill;
                UpdateTotalAmmoCount ();
            }
            PWBM.Instantiate_RWAmmoSlots (RW_AmmoSlotsLimit, RW_CurrentAmmo);
            if (W_Reload_SFx != null)
                W_AudioSource.PlayOneShot (W_Reload_SFx);
        }
    }

    public void UpdateTotalAmmoCount ()
    {
        // With no button manager, both the label and the saved values are skipped.
        if (PWBM != null)
        {
            // Shows the reserve in parentheses, for example "(6)".
            PWBM.RW_AmmoCount.text = "(" + RW_TotalAmmo + ")";
            if (isPlayerPrefActive)
            {
                PlayerPrefs.SetInt ("TotalAmmo_" + PlayerPref_ID, RW_TotalAmmo);
                PlayerPrefs.SetInt ("CurrentAmmo_" + PlayerPref_ID, RW_CurrentAmmo);
            }
        }
    }

    public void AmmoIncrement (int WA_ID, int IncrementAmount)
    {
        // Pickups apply only to the weapon with the matching ID, and only while it is available.
        // They add to the reserve, not the magazine.
        if (WA_ID == W_ID && W_IsAvailable)
        {
            RW_TotalAmmo += IncrementAmount;
            UpdateTotalAmmoCount ();
        }
    }
    #endregion

    #region MELEE_WEAPON:
    public void SetWeaponAvailability (bool isAvailable)
    {
        W_IsAvailable = isAvailable;
    }

    void OnTriggerEnter (Collider col)
    {
        // The three checks are independent, so an object with several of these components gets
        // each effect; every one of them requires the player's meleeHitting flag.
        if (TargetTags.Contains(col.gameObject.tag))
        {
            if (col.gameObject.GetComponent<EnemyAI_Alternate>() && PS.meleeHitting)
            {
                ApplyMeleeWeaponDamage(col);
            }
            if (col.gameObject.GetComponent<ResourceCollectionItem>() && PS.meleeHitting)
            {
                col.gameObject.GetComponent<ResourceCollectionItem>().ApplyHitDamage(transform);
            }
            if (col.gameObject.GetComponent<PropHealth>() != null && PS.meleeHitting)
            {
                col.gameObject.GetComponent<PropHealth>().GetDamage();
            }
        }
    }

    void ApplyMeleeWeaponDamage (Collider col)
    {
        if (col.gameObject.GetComponent<EnemyAI_Alternate>())
        {
            col.gameObject.GetComponent<EnemyAI_Alternate> ().SetCanBeHit ();
            // In video mode, blood is switched off on the weapon's own field and stays off for
            // every later hit from this weapon.
            if (GM.GameVideoMode)
                W_ShowBlood = false;

            col.gameObject.GetComponent<EnemyAI_Alternate> ().GetHit (W_DamageAmount, W_ShowBlood);
            W_AudioSource.PlayOneShot (W_SFx);
        }
    }

    // For Animation Events Only!
    public void MeleeWeaponSwingSFx ()
    {
    }
    #endregion

    #region THROWABLE_WEAPON:
    public void ThrowProjectile (float _Distance)
    {
        // Spawns at ThrowableDirection with its current rotation, and takes one round from the
        // throwable count and its slot display.
        GameObject Projectile = Instantiate (ThrowablePrefab, ThrowableDirection.position, ThrowableDirection.rotation);
        TW_CurrentAmmo -= 1;
        PWBM.Deplete_TWAmmoSlot (TW_AmmoSlotsLimit, TW_CurrentAmmo);

        // Blades fly straight at 20 units per second; _Distance is used only for explosive
        // throwables.
        if (Projectile.GetComponent<NinjaBlades>())
        {
            Projectile.GetComponent<Rigidbody> ().velocity = Projectile.transform.forward * 20;
        }

        // Smoke bombs and other prefabs get no launch velocity here.
        if (Projectile.GetComponent<GenericExplosion> () && Projectile.GetComponent<GenericExplosion> ().itemType != GenericExplosion.ItemType.SmokeBomb)
        {
            float g = 9.8f;
            // Speed for a 45° launch to land about _Distance away, less 1.5 units: v =
            // sqrt(g·(d−1.5)); d 11.5 gives v ≈ 9.9 as an impulse. A distance under 1.5 gives none.
            float v = Mathf.Sqrt (g * Mathf.Max (_Distance - 1.5f, 0f));

            // Tilts the direction transform 45 degrees about its local x axis so that forward
            // points up and ahead, and restores it after the impulse. An impulse is divided by the
            // body's mass, so the distance calculation holds for a mass of 1.
            ThrowableDirection.localRotation = Quaternion.Euler(-45, 0, 0);
            Projectile.GetComponent<Rigidbody> ().AddForce (ThrowableDirection.forward * v, ForceMode.Impulse);
            ThrowableDirection.localRotation = Quaternion.Euler(0, 0, 0);   //Reset direction
        }
    }
    #endregion
}
