using UnityEngine;

/// <summary>
/// The player's health, reached through PlayerScript.vtdc.
/// </summary>
public class PlayerHealth : MonoBehaviour
{
    public int health = 100;

    public void CustomDamage (int _Damage)
    {
        health -= _Damage;
    }
}
