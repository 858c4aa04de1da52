/*
 * Animator state behaviour that drives a melee hit window from the state's normalized playback
 * time. It sends each call to the player or the alternate enemy AI component, as chosen by
 * characterType. On entering the state, the player's attack ID is reset and the swing sound plays.
 * On each update, hitting is switched on inside the damage window and off after it, and once past
 * allowMovementAt the player's attack is ended.
 */
using UnityEngine;

public class MeleeAttack_StateScript : StateMachineBehaviour
{
    public float startDamage;
    public float endDamage;
    public float allowMovementAt;

    public enum CharacterType { Player, EnemyAlternate_AI };
    public CharacterType characterType;

    public override void OnStateEnter
    (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (characterType == CharacterType.Player)
        {
            animator.SetInteger ("MeleeAttackID", 0);
            animator.GetComponent<PlayerScript> ().W_MeleeWeaponSwing_SFx ();
        }
    }

    public override void OnStateUpdate
    (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The thresholds are fractions of the clip. With startDamage 0.3, endDamage 0.6 and
        // allowMovementAt 0.8, a time of 0.45 sets hitting on and 0.7 sets it off. From 0.8 on,
        // the end calls repeat on every update for as long as the state plays.
        if (stateInfo.normalizedTime >= startDamage && stateInfo.normalizedTime <= endDamage)
        {
            if (characterType == CharacterType.Player)
                animator.GetComponent<PlayerScript> ().SetMeleeHittingTrue ();
            if (characterType == CharacterType.EnemyAlternate_AI)
                animator.GetComponent<EnemyAI_Alternate>().SetMeleeHittingTrue();
        }
        else if (stateInfo.normalizedTime > endDamage)
        {
            if (characterType == CharacterType.Player)
                animator.GetComponent<PlayerScript> ().SetMeleeHittingFalse ();
            if (characterType == CharacterType.EnemyAlternate_AI)
                animator.GetComponent<EnemyAI_Alternate>().SetMeleeHittingFalse();
        }

        if (stateInfo.normalizedTime > allowMovementAt)
        {
            if (characterType == CharacterType.Player)
                animator.GetComponent<PlayerScript>().MeleeAttack_End();
            if (characterType == CharacterType.EnemyAlternate_AI)
                animator.GetComponent<EnemyAI_Alternate>().SetMeleeHittingFalse();
        }
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
    {
    }
}
