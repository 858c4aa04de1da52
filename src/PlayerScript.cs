using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player: its weapons, the melee hit window and the weapon actions its Animator and weapons call.
/// </summary>
public class PlayerScript : MonoBehaviour
{
    // W_ID of each weapon is its index here.
    public List<PlayerWeaponObject> PlayerWeapons;
    public int CurrentEquippedWeapon;
    public PlayerHealth vtdc;
    public AudioClip MeleeSwing_SFx;

    // Weapons and fists deal damage only while this is on.
    public bool meleeHitting;
    // Control over movement, given back when an attack ends.
    public bool canMove = true;

    public void SetMeleeHittingTrue ()
    {
        meleeHitting = true;
    }

    public void SetMeleeHittingFalse ()
    {
        meleeHitting = false;
    }

    public void MeleeAttack_End ()
    {
        canMove = true;
    }

    public void W_MeleeWeaponSwing_SFx ()
    {
        GetComponent<AudioSource> ().PlayOneShot (MeleeSwing_SFx);
    }

    public void W_UseRangedWeapon (bool _Use)
    {
        GetComponent<Animator> ().SetBool ("UseRangedWeapon", _Use);
    }

    public void W_Reload ()
    {
        GetComponent<Animator> ().SetTrigger ("Reload");
        PlayerWeapons [CurrentEquippedWeapon].ReloadWeapon ();
    }
}
