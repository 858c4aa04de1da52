using UnityEngine;

/// <summary>
/// A thrown explosive; all but the smoke bomb are lobbed.
/// </summary>
public class GenericExplosion : MonoBehaviour
{
    public enum ItemType { Grenade, Molotov, SmokeBomb };
    public ItemType itemType;
}
