using UnityEngine;

/// <summary>
/// A resource gathered by hitting it; it is gone once its hits are used up.
/// </summary>
public class ResourceCollectionItem : MonoBehaviour
{
    public int hitsLeft = 3;

    public void ApplyHitDamage (Transform _Hitter)
    {
        hitsLeft -= 1;
        if (hitsLeft <= 0)
            Destroy (gameObject);
    }
}
