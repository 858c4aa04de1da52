/*
 * Drives the weapon HUD: it hides button groups, rebuilds and empties the rows of ammo slots, and
 * routes inventory presses to the player's weapons. Awake publishes the instance in a static
 * field. Start looks up PlayerScript through the GameManager object, so a press before the first
 * frame finds PS unset. Each ammo row is rebuilt whole from AmmoSlotPrefab and then emptied one
 * slot at a time by index.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// The weapon HUD: each weapon type's buttons, the ammo slot rows and the inventory's selection.
/// </summary>
public class PlayerWeaponButtonManager : MonoBehaviour
{
    /// <summary>
    /// Set by every Awake, so with several managers the last to wake wins.
    /// </summary>
    public static PlayerWeaponButtonManager PWBM_Instance;

    public GameObject HH_Button;
    public GameObject HH_SpecialAttack;
    public GameObject MW_UseButton;
    public GameObject MW_ButtonHolder;
    public GameObject RW_UseButton;
    public GameObject RW_ButtonHolder;
    public GameObject TW_UseButton;
    public GameObject TW_ButtonHolder;
    public Text RW_AmmoCount;

    [Header ("========== AMMO SLOTS ==========")]
    public Image AmmoSlotPrefab;
    public Sprite FullSlot_Sprite;
    public Sprite EmptySlot_Sprite;
    public Transform RW_AmmoSlotHolder;
    public Transform TW_AmmoSlotHolder;
    /// <summary>
    /// The slot copies now shown, replaced whole by InstantiateAmmoSlots.
    /// </summary>
    List<Image> RW_AmmoSlots = new List<Image> ();
    List<Image> TW_AmmoSlots = new List<Image> ();

    [Header ("========== INVENTORY SELECTION ==========")]
    public RectTransform SelectionUI;
    // A throwable is held beside the current weapon, so it has a highlight of its own.
    public RectTransform TW_SelectionUI;

    PlayerScript PS;

    void Awake ()
    {
        PWBM_Instance = this;
    }

    void Start ()
    {
        PS = GameObject.Find ("GameManager").GetComponent<GameManager> ().player.GetComponent<PlayerScript> ();
    }

    public void DisableAllButtons ()
    {
        HH_Button.SetActive (false);
        HH_SpecialAttack.SetActive (false);
        MW_ButtonHolder.SetActive (false);
        RW_ButtonHolder.SetActive (false);
        TW_ButtonHolder.SetActive (false);
    }

    public void Instantiate_RWAmmoSlots (int _Limit, int _Current)
    {
        InstantiateAmmoSlots (RW_AmmoSlots, RW_AmmoSlotHolder, _Limit, _Current);
    }

    public void Instantiate_TWAmmoSlots (int _Limit, int _Current)
    {
        InstantiateAmmoSlots (TW_AmmoSlots, TW_AmmoSlotHolder, _Limit, _Current);
    }

    // _Current is the count left after the shot, so it is also the index of the slot just used.
    public void Deplete_RWAmmoSlot (int _Limit, int _Current)
    {
        // Example: with a limit of 6 and 5 left, slot 5, the sixth, turns empty; _Current must be
        // below the number of slots built.
        RW_AmmoSlots [_Current].sprite = EmptySlot_Sprite;
    }

    public void Deplete_TWAmmoSlot (int _Limit, int _Current)
    {
        TW_AmmoSlots [_Current].sprite = EmptySlot_Sprite;
    }

    void InstantiateAmmoSlots (List<Image> _Slots, Transform _Holder, int _Limit, int _Current)
    {
        // Old copies are destroyed and the list cleared first, so repeated calls leave a single
        // row.
        foreach (Image slot in _Slots)
            Destroy (slot.gameObject);
        _Slots.Clear ();

        for (int i = 0; i < _Limit; i++)
        {
            Image slot = Instantiate (AmmoSlotPrefab, _Holder);
            // With a limit of 6 and 4 current, slots 0 to 3 are full and slots 4 and 5 are empty.
            slot.sprite = i < _Current ? FullSlot_Sprite : EmptySlot_Sprite;
            _Slots.Add (slot);
        }
    }

    public void OnInventoryItemPressed (int _ID, PlayerWeaponObject.WeaponType _WType, WS_InventoryItem.HandToHandType _HHType)
    {
        // A throwable, or putting one away, leaves the equipped weapon as it is.
        if (_WType != PlayerWeaponObject.WeaponType.ThrowableWeapon && _HHType != WS_InventoryItem.HandToHandType.HH_Throwable)
            PS.CurrentEquippedWeapon = _ID;

        // Switch runs on every press, throwables too, with the pressed ID even when
        // CurrentEquippedWeapon stays unchanged.
        PS.PlayerWeapons [_ID].Switch (_HHType);
    }

    public void SetSelectionUI (PlayerWeaponObject.WeaponType _WType, WS_InventoryItem.HandToHandType _HHType, RectTransform _Button)
    {
        // Throwables move their own highlight, so the equipped weapon's highlight stays where it
        // is.
        if (_WType == PlayerWeaponObject.WeaponType.ThrowableWeapon || _HHType == WS_InventoryItem.HandToHandType.HH_Throwable)
            TW_SelectionUI.position = _Button.position;
        else
            SelectionUI.position = _Button.position;
    }
}
