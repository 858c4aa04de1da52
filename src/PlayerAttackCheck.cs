/*
 * Hit volume on a player body part or weapon that damages objects whose tag is in targetTags.
 * Contacts count only for the specialMelee slot, and only while the player script's meleeHitting
 * flag is set. ApplyDamage then hits an enemy AI if one is present, and otherwise a prop with
 * health.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerAttackCheck : MonoBehaviour
{
    public enum HittingObject { rightHand, leftHand, rightFoot, leftFoot, specialMelee };
    public HittingObject hittingObject;

    public PlayerScript ps;
    public List<string> targetTags;
    public int damage = 50;
    public bool showBlood = true;

    public int MeleeAttack_ID;

    public bool isAvailable;
    public bool activateRagdoll;
    public Sprite weaponSprite;
    public AudioClip[] attackClips;

    public void ApplyDamage (Collider col)
    {
        if (col.gameObject.GetComponent<EnemyAI_Alternate>())
        {
            // Enemies are damaged only while their canBeHit flag is true; props have no such
            // check.
            if (col.gameObject.GetComponent<EnemyAI_Alternate>().canBeHit)
            {
                col.gameObject.GetComponent<EnemyAI_Alternate>().SetCanBeHit();
                col.gameObject.GetComponent<EnemyAI_Alternate>().GetHit(damage, showBlood);
            }
        }
        else if (col.gameObject.GetComponent<PropHealth>())
        {
            col.gameObject.GetComponent<PropHealth>().GetDamage();
        }
    }

    public void AttackSound ()
    {
        // The call is skipped while the clip is still playing, so repeated calls do not restart
        // it.
        if (!GetComponent<AudioSource> ().isPlaying)
        {
            GetComponent<AudioSource> ().Play ();
            Debug.Log ("Sound");
        }
    }

    void OnTriggerEnter (Collider col)
    {
        if (targetTags.Contains(col.gameObject.tag))
        {
            if (hittingObject == HittingObject.specialMelee && ps.meleeHitting)
                ApplyDamage(col);
        }
    }
}
