using UnityEngine;

/// <summary>
/// A breakable prop: each hit takes one off its health, and it is ruined at zero.
/// </summary>
public class PropHealth : MonoBehaviour
{
    public int health = 3;
    public bool isRuined;

    public void GetDamage ()
    {
        health -= 1;
        if (health <= 0)
            RuinThisObject ();
    }

    public void RuinThisObject ()
    {
        health = 0;
        isRuined = true;
    }
}
