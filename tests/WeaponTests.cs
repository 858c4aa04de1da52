/*
 * Tests the game manager's cash, trigger events, the player's weapons and the inventory, each Fact
 * against a new Level. The tests use weapon index 0 as hand-to-hand, 1 as a sword, 2 as the pistol
 * and 3 as throwing stars. Each test switches or sets up a weapon and calls its shoot, reload,
 * ammo or availability methods. It then checks the HUD in level.PWBM, the values saved in
 * PlayerPrefs and the player's Animator. Slots turns an ammo slot holder into its child images'
 * sprite names, full or empty, so a magazine can be compared as a sequence.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The example's level: the game manager, the weapon HUD, the player's weapons and the inventory.</summary>
public class WeaponTests
{
    readonly Level level = new Level ();
    /// <summary>
    /// The tests expect the pistol to start with 6 rounds loaded and 50 in reserve.
    /// </summary>
    readonly PlayerWeaponObject pistol;

    public WeaponTests ()
    {
        pistol = level.PS.PlayerWeapons [2];
    }

    IEnumerable<string> Slots (Transform _Holder) =>
        _Holder.children.Select (slot => slot.GetComponent<Image> ().sprite.name);

    [Fact]
    public void CashPickupPaysThePlayerOnceAndGoes ()
    {
        // An enemy collider pays nothing. The player's collider adds 100 and at once disables the
        // cash's renderer and collider; the object still exists at 1.9 s and is destroyed by 2.1
        // s.
        GameObject cash = level.Cash;
        cash.SetActive (true);
        Host.Frame (0);
        cash.SendMessage ("OnTriggerEnter", level.Enemy.GetComponent<Collider> ());
        Assert.Equal (0, level.GM.Cash);

        cash.SendMessage ("OnTriggerEnter", level.Player.GetComponent<Collider> ());
        Assert.Equal (100, level.GM.Cash);
        Assert.False (cash.GetComponent<Renderer> ().enabled);
        Assert.False (cash.GetComponent<Collider> ().enabled);
        Host.Frame (1.9f);
        Assert.True (cash);
        Host.Frame (0.2f);
        Assert.False (cash);
    }

    [Fact]
    public void TriggerEventsFindTheGameAndFireForActivatorTags ()
    {
        OtherTriggerEntr zone = new GameObject ("Zone").AddComponent<OtherTriggerEntr> ();
        zone.activatorTags = new List<string> { "Player" };
        zone.TriggerEnter_Events = new OtherTriggerEntr.TriggerEvents ();
        zone.TriggerExit_Events = new OtherTriggerEntr.TriggerEvents ();
        string seen = "";
        zone.TriggerEnter_Events.AddListener (() => seen += "enter ");
        zone.TriggerExit_Events.AddListener (() => seen += "exit");
        // After one frame the zone's UIC is the game manager's uicontroller, so the zone finds the
        // game by itself.
        Host.Frame (0);
        Assert.Same (level.GM.uicontroller, zone.UIC);

        // Only Player is an activator, so the enemy's enter adds nothing and seen records one
        // enter and one exit.
        zone.gameObject.SendMessage ("OnTriggerEnter", level.Enemy.GetComponent<Collider> ());
        zone.gameObject.SendMessage ("OnTriggerEnter", level.Player.GetComponent<Collider> ());
        zone.gameObject.SendMessage ("OnTriggerExit", level.Player.GetComponent<Collider> ());
        Assert.Equal ("enter exit", seen);
    }

    [Fact]
    public void WeaponLoadsSavedAmmoOrResetsIt ()
    {
        // With no saved prefs the pistol keeps its defaults, and the hand-to-hand special attack
        // button is shown.
        Assert.Equal (50, pistol.RW_TotalAmmo);
        Assert.Equal (6, pistol.RW_CurrentAmmo);
        Assert.True (level.PWBM.HH_SpecialAttack.activeSelf);

        // With isPlayerPrefActive set, the values saved under TotalAmmo_ and CurrentAmmo_ plus the
        // PlayerPref_ID replace the weapon's defaults.
        PlayerPrefs.SetInt ("TotalAmmo_Pistol", 7);
        PlayerPrefs.SetInt ("CurrentAmmo_Pistol", 3);
        PlayerWeaponObject saved = level.AddWeapon ("Saved", PlayerWeaponObject.WeaponType.RangedWeapon, w =>
        {
            w.PlayerPref_ID = "Pistol";
            w.isPlayerPrefActive = true;
        });
        Assert.Equal (7, saved.RW_TotalAmmo);
        Assert.Equal (3, saved.RW_CurrentAmmo);

        // With ResetPlayerPref also on, the weapon keeps its own total of 1. The prefs are
        // rewritten: TotalAmmo_Pistol to 50 and CurrentAmmo_Pistol to the slot limit of 8.
        PlayerWeaponObject reset = level.AddWeapon ("Reset", PlayerWeaponObject.WeaponType.RangedWeapon, w =>
        {
            w.PlayerPref_ID = "Pistol";
            w.isPlayerPrefActive = w.ResetPlayerPref = true;
            w.RW_AmmoSlotsLimit = 8;
            w.RW_TotalAmmo = 1;
        });
        Assert.Equal (1, reset.RW_TotalAmmo);
        Assert.Equal (50, PlayerPrefs.GetInt ("TotalAmmo_Pistol"));
        Assert.Equal (8, PlayerPrefs.GetInt ("CurrentAmmo_Pistol"));

        // Adding a HandToHand weapon hides the special attack button.
        level.AddWeapon ("Fists", PlayerWeaponObject.WeaponType.HandToHand, w => { });
        Assert.False (level.PWBM.HH_SpecialAttack.activeSelf);
    }

    [Fact]
    public void SwitchShowsEachWeaponTypesButtons ()
    {
        PlayerWeaponButtonManager hud = level.PWBM;
        List<PlayerWeaponObject> weapons = level.PS.PlayerWeapons;
        Host.Frame (0);
        // The pistol shows only the ranged holder, puts its sprite on the use button, fills all
        // six slots, shows the reserve as (50) and plays its draw sound.
        pistol.Switch (WS_InventoryItem.HandToHandType.None);
        Assert.True (hud.RW_ButtonHolder.activeSelf);
        Assert.False (hud.HH_Button.activeSelf || hud.MW_ButtonHolder.activeSelf);
        Assert.Same (pistol.W_ButtonSprite, hud.RW_UseButton.GetComponent<Image> ().sprite);
        Assert.Equal (Enumerable.Repeat ("full", 6), Slots (hud.RW_AmmoSlotHolder));
        Assert.Equal ("(50)", hud.RW_AmmoCount.text);
        Assert.Contains (pistol.W_Draw_SFx, pistol.W_AudioSource.played);

        // Fists with HH_MeleeRanged show the HH button and special attack and play the holster
        // sound. The stars keep the HH button beside the TW holder, and fists with HH_Throwable
        // hide that holder.
        weapons [0].Switch (WS_InventoryItem.HandToHandType.HH_MeleeRanged);
        Assert.True (hud.HH_Button.activeSelf && hud.HH_SpecialAttack.activeSelf);
        Assert.Contains (weapons [0].W_Holster_SFx, weapons [0].W_AudioSource.played);
        weapons [3].Switch (WS_InventoryItem.HandToHandType.None);
        Assert.True (hud.TW_ButtonHolder.activeSelf && hud.HH_Button.activeSelf);
        weapons [0].Switch (WS_InventoryItem.HandToHandType.HH_Throwable);
        Assert.False (hud.TW_ButtonHolder.activeSelf);

        PlayerWeaponObject sword = weapons [1];
        // The sword hides the HH button and starts its first child's particles, its point light
        // and its audio. Switching back to the pistol stops all three.
        sword.Switch (WS_InventoryItem.HandToHandType.None);
        Assert.False (hud.HH_Button.activeSelf);
        ParticleSystem glow = sword.transform.children [0].GetComponent<ParticleSystem> ();
        Assert.True (glow.isPlaying && sword.SP_PointLight.enabled && sword.W_AudioSource.isPlaying);
        pistol.Switch (WS_InventoryItem.HandToHandType.None);
        Assert.False (glow.isPlaying || sword.SP_PointLight.enabled || sword.W_AudioSource.isPlaying);
    }

    [Fact]
    public void ShootSpawnsAProjectileAndUsesARound ()
    {
        level.PS.CurrentEquippedWeapon = 2;
        pistol.Switch (WS_InventoryItem.HandToHandType.None);
        // Aimed at the enemy, the bullet still travels at 20 but rises with y/z = 0.05. One slot
        // shows empty, and CurrentAmmo_Pistol is saved as 5.
        pistol.ShootProjectile (level.Enemy.transform);
        ProjectilePrefab aimed = Object.FindObjectOfType<ProjectilePrefab> ();
        Vector3 velocity = aimed.GetComponent<Rigidbody> ().velocity;
        Assert.Equal (20, velocity.magnitude, 3);
        Assert.Equal (0.05f, velocity.y / velocity.z, 3);
        Assert.Equal (new[] { "full", "full", "full", "full", "full", "empty" }, Slots (level.PWBM.RW_AmmoSlotHolder));
        Assert.Equal (5, PlayerPrefs.GetInt ("CurrentAmmo_Pistol"));

        Object.Destroy (aimed.gameObject);
        // Without a target the bullet flies straight along +z at 20.
        pistol.ShootProjectile ();
        Assert.Equal (new Vector3 (0, 0, 20), Object.FindObjectOfType<ProjectilePrefab> ().GetComponent<Rigidbody> ().velocity);

        Animator animator = level.Player.GetComponent<Animator> ();
        animator.SetBool ("UseRangedWeapon", true);
        // With no rounds loaded, a shot is expected to trade UseRangedWeapon for Reload, and after
        // 0.6 s the magazine is full at 6.
        pistol.RW_CurrentAmmo = 0;
        pistol.ShootProjectile ();
        Assert.False (animator.GetBool ("UseRangedWeapon"));
        Assert.True (animator.GetBool ("Reload"));
        Host.Frame (0.6f);
        Assert.Equal (6, pistol.RW_CurrentAmmo);
    }

    [Fact]
    public void ReloadRefillsTheMagazineFromTheReserve ()
    {
        // Reload sets both counts, checks that nothing has changed after 0.4 s, then waits 0.2 s
        // more for the refill and returns (loaded, reserve).
        pistol.Switch (WS_InventoryItem.HandToHandType.None);
        (int, int) Reload (int _Current, int _Total)
        {
            pistol.RW_CurrentAmmo = _Current;
            pistol.RW_TotalAmmo = _Total;
            pistol.ReloadWeapon ();
            Host.Frame (0.4f);
            Assert.Equal (_Current, pistol.RW_CurrentAmmo);
            Host.Frame (0.2f);
            return (pistol.RW_CurrentAmmo, pistol.RW_TotalAmmo);
        }

        // 2 loaded with 10 in reserve moves 4 rounds, giving (6, 6), and the HUD then shows (6)
        // with all six slots full.
        Assert.Equal ((6, 6), Reload (2, 10));
        Assert.Equal ("(6)", level.PWBM.RW_AmmoCount.text);
        Assert.Equal (Enumerable.Repeat ("full", 6), Slots (level.PWBM.RW_AmmoSlotHolder));
        // 2 loaded with 3 in reserve moves all 3, giving (5, 0). An empty reserve changes nothing,
        // and a full magazine of 6 keeps the reserve at 10.
        Assert.Equal ((5, 0), Reload (2, 3));
        Assert.Equal ((5, 0), Reload (5, 0));
        Assert.Equal ((6, 10), Reload (6, 10));
    }

    [Fact]
    public void AmmoPickupFillsTheAvailableWeaponWithItsId ()
    {
        // Id 2 adds 10 to the pistol (50 → 60) and updates the HUD. Id 1 and, once the pistol is
        // unavailable, id 2 again both leave it at 60.
        pistol.AmmoIncrement (2, 10);
        Assert.Equal (60, pistol.RW_TotalAmmo);
        Assert.Equal ("(60)", level.PWBM.RW_AmmoCount.text);
        pistol.AmmoIncrement (1, 10);
        pistol.SetWeaponAvailability (false);
        pistol.AmmoIncrement (2, 10);
        Assert.Equal (60, pistol.RW_TotalAmmo);
    }

    [Fact]
    public void InventoryButtonsEquipAndSwitchTheirWeapon ()
    {
        // After one frame each item button is a child of the inventory with its index as Item_ID,
        // and uses its own Image as the icon, showing the matching weapon's W_Icon.
        List<WS_InventoryItem> items = level.Inventory.ItemButtons;
        Host.Frame (0);
        WS_InventoryItem stars = items [3];
        Assert.Same (level.Inventory.transform, stars.transform.parent);
        Assert.Equal (3, stars.Item_ID);
        Assert.Same (stars.GetComponent<Image> (), stars.Item_Icon);
        Assert.Same (level.PS.PlayerWeapons [3].W_Icon, stars.Item_Icon.sprite);

        // Pressing the pistol's button equips index 2, shows the ranged holder and moves
        // SelectionUI to the button's x of 5.
        items [2].transform.position = new Vector3 (5, 0, 0);
        items [2].OnItemButtonPressed ();
        Assert.Equal (2, level.PS.CurrentEquippedWeapon);
        Assert.True (level.PWBM.RW_ButtonHolder.activeSelf);
        Assert.Equal (5, level.PWBM.SelectionUI.position.x);

        // Pressing the stars' button keeps index 2 equipped and the ranged holder shown, adds the
        // throwable holder, and moves only TW_SelectionUI, to 7.
        stars.transform.position = new Vector3 (7, 0, 0);
        stars.OnItemButtonPressed ();
        Assert.Equal (2, level.PS.CurrentEquippedWeapon);
        Assert.True (level.PWBM.TW_ButtonHolder.activeSelf && level.PWBM.RW_ButtonHolder.activeSelf);
        Assert.Equal (7, level.PWBM.TW_SelectionUI.position.x);
        Assert.Equal (5, level.PWBM.SelectionUI.position.x);
    }

    [Fact]
    public void SkipKeyLogsAndDisablesTheScript ()
    {
        SkipCutScene skip = new GameObject ("Skip").AddComponent<SkipCutScene> ();
        // A frame with no key leaves the script enabled; pressing D during a frame disables it.
        Host.Frame (0.1f);
        Assert.True (skip.enabled);
        Host.Frame (0.1f, KeyCode.D);
        Assert.False (skip.enabled);
    }
}
