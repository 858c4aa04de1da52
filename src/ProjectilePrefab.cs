using UnityEngine;
using System.Collections;

public class ProjectilePrefab : MonoBehaviour
{
    public float DestroyTime;
    // The W_ID of the weapon that fired it.
    [HideInInspector] public int W_ID;

    void Start ()
    {
        StartCoroutine ("DestroyProjectile");
    }

    /// <summary>
    /// Lifetime cap so misses do not accumulate in the scene.
    /// </summary>
    IEnumerator DestroyProjectile ()
    {
        yield return new WaitForSeconds (DestroyTime);
        Destroy (this.gameObject);
    }

    void OnTriggerEnter (Collider col)
    {
        if (col.CompareTag ("Enemy"))
        {
            if (col.GetComponent<EnemyAI_Alternate>())
            {
                EnemyAI_Alternate enemy = col.GetComponent<EnemyAI_Alternate>();
                PlayerScript PS = enemy.gameManager.player.GetComponent<PlayerScript> ();
                // Damage comes from the weapon that fired it, even if another is equipped by now.
                int damageAmount = PS.PlayerWeapons [W_ID].W_DamageAmount;
                bool showBlood = PS.PlayerWeapons [W_ID].W_ShowBlood;
                enemy.GetHit (damageAmount, showBlood);
                Destroy (gameObject);
            }
        }

        if (col.gameObject.layer == LayerMask.NameToLayer ("IgnoreWallClipping"))  // Destroys projectile if it collide to 'IgnoreWallClipping' layers
            Destroy (gameObject);
    }
}
