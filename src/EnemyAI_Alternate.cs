/*
 * Holds an enemy's health and the flags that other scripts set while hitting it; GetHit takes
 * damage, plays blood when asked and marks death at zero.
 */
using UnityEngine;
using System.Collections;

public class EnemyAI_Alternate : MonoBehaviour
{
    public GameManager gameManager;
    public int health = 100;
    public bool isDead;
    public bool playerDetected;
    public bool canBeHit = true;
    public bool meleeHitting;
    public ParticleSystem Blood_PFx;

    void Awake ()
    {
        // An active object named GameManager must exist before this wakes; otherwise Find gives
        // null and GetComponent throws.
        gameManager = GameObject.Find ("GameManager").GetComponent<GameManager> ();
    }

    public void GetHit (int _Damage, bool _ShowBlood)
    {
        health -= _Damage;
        if (_ShowBlood && Blood_PFx != null)
            Blood_PFx.Play ();

        if (health <= 0)
        {
            // Clamped: 100 less three 40-point hits gives -20, which is stored as 0.
            health = 0;
            isDead = true;
        }
    }

    /// <summary>
    /// Keeps one swing from hitting twice: hits are off for half a second.
    /// </summary>
    public void SetCanBeHit ()
    {
        canBeHit = false;
        StartCoroutine ("CanBeHitAgain");
    }

    IEnumerator CanBeHitAgain ()
    {
        yield return new WaitForSeconds (0.5f);
        canBeHit = true;
    }

    public void SetMeleeHittingTrue ()
    {
        meleeHitting = true;
    }

    public void SetMeleeHittingFalse ()
    {
        meleeHitting = false;
    }
}
