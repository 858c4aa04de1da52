/*
 * Inventory list that creates item buttons as children of this object. It resets each button's
 * scale to one, records it in ItemButtons, and passes it the weapon ID, icon, weapon type and
 * hand-to-hand type.
 */
using UnityEngine;
using System.Collections.Generic;

public class WS_InventoryContent : MonoBehaviour 
{
    public PlayerWeaponButtonManager PWBM;
    public List<WS_InventoryItem> ItemButtons;

    void Start ()
    {
        PWBM = PlayerWeaponButtonManager.PWBM_Instance;
    }

    public void AddItemButton (int _ID, Sprite _Icon, PlayerWeaponObject.WeaponType _WType, 
        GameObject _ButtonPrefab, WS_InventoryItem.HandToHandType _HHType)
    {
        GameObject newItem = Instantiate (_ButtonPrefab, transform);
        newItem.transform.localScale = Vector3.one;
        ItemButtons.Add (newItem.GetComponent<WS_InventoryItem> ());
        newItem.GetComponent<WS_InventoryItem> ().InitializeItemButton (_ID, _Icon, _WType, _HHType);
    }
}
