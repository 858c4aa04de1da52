/*
 * Thrown blade that damages what it touches. Enemy-tagged objects take enemy or prop damage and
 * always destroy the blade. Player-tagged objects take 20 custom damage. Objects on the
 * IgnoreWallClipping layer just destroy it.
 */
using UnityEngine;

public class NinjaBlades : MonoBehaviour
{
    public int damageAmnt;

    void OnTriggerEnter (Collider col)
    {
        if (col.gameObject.CompareTag ("Enemy"))
        {
            // Only a living enemy AI is hit. An enemy that has not detected the player takes a
            // flat 200 instead of damageAmnt.
            if (col.gameObject.GetComponent<EnemyAI_Alternate> () && !col.gameObject.GetComponent<EnemyAI_Alternate> ().isDead)
            {
                // If Enemy is still ACTIVE in the game 
                if (col.gameObject.GetComponent<EnemyAI_Alternate>().playerDetected)
                    col.gameObject.GetComponent<EnemyAI_Alternate> ().GetHit (damageAmnt, true);
                else
                    col.gameObject.GetComponent<EnemyAI_Alternate>().GetHit(200, true);
            }

            if (col.gameObject.GetComponent<PropHealth> ())
            {
                col.gameObject.GetComponent<PropHealth> ().RuinThisObject ();
            }

            // This runs for any Enemy-tagged hit, even when neither component is present.
            Destroy (gameObject);                           // Destroy projectile after HIT! ENEMY
        }

        if (col.gameObject.CompareTag ("Player"))
        {
            col.gameObject.GetComponent<PlayerScript>().vtdc.CustomDamage(20);
            Destroy(gameObject);
        }

        if (col.gameObject.layer == LayerMask.NameToLayer ("IgnoreWallClipping"))
            Destroy(gameObject);
    }
}
