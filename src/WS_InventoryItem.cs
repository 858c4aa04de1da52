/*
 * Inventory button that holds a weapon's ID and types, set by InitializeItemButton. On press it
 * passes them to the button manager singleton, which selects the weapon and moves the selection
 * marker to this button.
 */
using UnityEngine;
using UnityEngine.UI;

public class WS_InventoryItem : MonoBehaviour 
{
    public enum HandToHandType { None, HH_MeleeRanged, HH_Throwable };
    public HandToHandType HH_Type;

    public PlayerWeaponObject.WeaponType W_Type;
    public int Item_ID;
    public Image Item_Icon;

    public PlayerWeaponButtonManager PWBM;

	void Start ()
    {
        PWBM = PlayerWeaponButtonManager.PWBM_Instance;
	}

    public void InitializeItemButton (int _ID, Sprite _Icon, PlayerWeaponObject.WeaponType _WType, HandToHandType _HHType)
    {
        Item_ID = _ID;
        // Item_Icon must be assigned on the prefab. PWBM is not used here, so this can run right
        // after instantiation, before Start.
        Item_Icon.sprite = _Icon;
        W_Type = _WType;
        HH_Type = _HHType;
    }

    public void OnItemButtonPressed ()
    {
        PWBM.OnInventoryItemPressed (Item_ID, W_Type, HH_Type);
        PWBM.SetSelectionUI (W_Type, HH_Type, gameObject.GetComponent<RectTransform> ());
    }
}
