/*
 * Builds a working scene from the game's scripts in an order that matters, because adding a script
 * to an active object runs its Awake at once. The GameManager object and its weapon HUD come
 * first. The player follows, and each of its four weapons also gets an inventory button. An enemy,
 * the cash and the story panel come last. Weapons and the story panel stay inactive until their
 * fields are filled, and the public fields hand the built objects to the host.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One small level built in code from the game's classes, with the values a designer would set in the
/// Inspector. Blank sprites and clips stand in for the art and sound. What lies under the inactive
/// "Prefabs" object is a prefab, as an asset is in Unity: its copies are made active.
/// </summary>
public class Level
{
    /// <summary>
    /// Root for templates, kept inactive: whatever sits under it is inactive in the hierarchy, so
    /// GameObject.Find and FindObjectOfType skip it, and its scripts wake only in the active copies
    /// that Instantiate makes.
    /// </summary>
    public GameObject Prefabs;
    public GameManager GM;
    public PlayerWeaponButtonManager PWBM;
    public PlayerScript PS;
    public WS_InventoryContent Inventory;
    public GameObject Player, Enemy, Cash, StoryPanel;
    public Text Objective;
    GameObject ItemButtonPrefab;

    public Level ()
    {
        // Clears any earlier scene, the clock and the stored PlayerPrefs, so every Level starts at
        // frame 0 with prefs at their defaults.
        Host.NewScene ();
        Prefabs = new GameObject ("Prefabs");
        Prefabs.SetActive (false);

        // ---------- The object named "GameManager": the UI, the weapon HUD and the game ---------- //
        GameObject gameManager = new GameObject ("GameManager");
        // Added first, and its Awake sets the static PWBM_Instance; its Start waits for the first
        // Host.Frame, by which time GM.player is set below.
        PWBM = gameManager.AddComponent<PlayerWeaponButtonManager> ();
        PWBM.HH_Button = UI<Image> ("HH_Button").gameObject;
        PWBM.HH_SpecialAttack = UI<Image> ("HH_SpecialAttack").gameObject;
        PWBM.MW_ButtonHolder = new GameObject ("MW_ButtonHolder");
        PWBM.MW_UseButton = UI<Image> ("MW_UseButton", PWBM.MW_ButtonHolder.transform).gameObject;
        PWBM.RW_ButtonHolder = new GameObject ("RW_ButtonHolder");
        PWBM.RW_UseButton = UI<Image> ("RW_UseButton", PWBM.RW_ButtonHolder.transform).gameObject;
        PWBM.RW_AmmoSlotHolder = new GameObject ("RW_AmmoSlots").transform;
        PWBM.RW_AmmoCount = new GameObject ("RW_AmmoCount").AddComponent<Text> ();
        PWBM.TW_ButtonHolder = new GameObject ("TW_ButtonHolder");
        PWBM.TW_UseButton = UI<Image> ("TW_UseButton", PWBM.TW_ButtonHolder.transform).gameObject;
        PWBM.TW_AmmoSlotHolder = new GameObject ("TW_AmmoSlots").transform;
        PWBM.AmmoSlotPrefab = UI<Image> ("AmmoSlot", Prefabs.transform);
        PWBM.FullSlot_Sprite = new Sprite { name = "full" };
        PWBM.EmptySlot_Sprite = new Sprite { name = "empty" };
        PWBM.SelectionUI = (RectTransform)UI<Image> ("SelectionUI").transform;
        PWBM.TW_SelectionUI = (RectTransform)UI<Image> ("TW_SelectionUI").transform;
        UIController uicontroller = gameManager.AddComponent<UIController> ();
        uicontroller.PWBM = PWBM;
        // EnemyAI_Alternate.Awake and PlayerWeaponButtonManager.Start find the object named
        // GameManager and read this component, so it must exist before the enemy is built and
        // before the first frame.
        GM = gameManager.AddComponent<GameManager> ();
        GM.uicontroller = uicontroller;

        // ---------- The player ---------- //
        Player = new GameObject ("Player") { tag = "Player" };
        Player.AddComponent<BoxCollider> ();
        Player.AddComponent<Animator> ();
        // PlayerScript reaches its Animator and AudioSource with GetComponent, which searches only
        // its own object, so they go on the player and not on a weapon child.
        Player.AddComponent<AudioSource> ();
        PS = Player.AddComponent<PlayerScript> ();
        PS.vtdc = Player.AddComponent<PlayerHealth> ();
        PS.MeleeSwing_SFx = new AudioClip { name = "swing" };
        PS.PlayerWeapons = new List<PlayerWeaponObject> ();
        GM.player = Player;

        GameObject content = new GameObject ("InventoryContent");
        Inventory = content.AddComponent<WS_InventoryContent> ();
        Inventory.ItemButtons = new List<WS_InventoryItem> ();
        // The button template goes under Prefabs before WS_InventoryItem is added, so that script
        // wakes only in each copy; Item_Icon points at the template's own Image, and Instantiate
        // remaps it to each copy's Image.
        Image itemButton = UI<Image> ("ItemButton", Prefabs.transform);
        itemButton.gameObject.AddComponent<WS_InventoryItem> ().Item_Icon = itemButton;
        ItemButtonPrefab = itemButton.gameObject;

        // W_ID follows the order of adding: Hands 0, Sword 1, Pistol 2, Stars 3, which is why
        // Program takes the pistol as PlayerWeapons[2].
        AddWeapon ("Hands", PlayerWeaponObject.WeaponType.HandToHand, w => w.HasSpecialAttack = true);
        AddWeapon ("Sword", PlayerWeaponObject.WeaponType.MeleeWeapon, w =>
        {
            w.W_DamageAmount = 40;
            w.W_Looped_PFx = new GameObject ("SwordGlow", typeof (ParticleSystem)).GetComponent<ParticleSystem> ();
            w.W_Looped_PFx.transform.parent = Prefabs.transform;
            w.Looped_PFx_SpawnPoint = w.transform;
            w.SP_PointLight = w.gameObject.AddComponent<Light> ();
            // Turned off while the weapon is still inactive, so when AddWeapon activates it the
            // light gets Awake but no OnEnable.
            w.SP_PointLight.enabled = false;
            w.W_Looped_SFx = new AudioClip ();
        });
        AddWeapon ("Pistol", PlayerWeaponObject.WeaponType.RangedWeapon, w =>
        {
            w.W_DamageAmount = 25;
            w.RW_AmmoSlotsLimit = 6;
            // Overrides the "Null" default set in AddWeapon, since _Set runs after those defaults.
            w.PlayerPref_ID = "Pistol";
            w.isPlayerPrefActive = true;
            // The weapon sits at the player's origin with no rotation, so its forward is (0, 0,
            // 1), pointing at the enemy placed at z = 10.
            w.ProjectileSpawnPoint = w.ProjectileDirection = w.transform;
            w.ProjectilePrefab = Prefab ("Bullet", typeof (Rigidbody), typeof (ProjectilePrefab));
            w.ProjectilePrefab.GetComponent<ProjectilePrefab> ().DestroyTime = 3;
        });
        AddWeapon ("Stars", PlayerWeaponObject.WeaponType.ThrowableWeapon, w =>
        {
            w.TW_AmmoSlotsLimit = w.TW_CurrentAmmo = 5;
            w.ThrowableDirection = w.transform;
            w.ThrowablePrefab = Prefab ("Star", typeof (Rigidbody), typeof (NinjaBlades));
            w.ThrowablePrefab.GetComponent<NinjaBlades> ().damageAmnt = 50;
        });

        // ---------- One enemy and a cash pickup ---------- //
        Enemy = new GameObject ("Enemy", typeof (BoxCollider)) { tag = "Enemy" };
        Enemy.transform.position = new Vector3 (0, 0, 10);
        EnemyAI_Alternate enemy = Enemy.AddComponent<EnemyAI_Alternate> ();
        enemy.Blood_PFx = Enemy.AddComponent<ParticleSystem> ();

        Cash = new GameObject ("Cash", typeof (Renderer), typeof (BoxCollider));
        Cash.AddComponent<MoneyScript> ().amount = 100;

        // ---------- The story panel, in the canvas ---------- //
        GameObject canvas = new GameObject ("Canvas", typeof (RectTransform), typeof (Canvas));
        GameObject storyHolder = new GameObject ("StoryHolder", typeof (RectTransform));
        storyHolder.transform.parent = canvas.transform;
        Objective = UI<Text> ("Objective", canvas.transform);
        StoryPanel = new GameObject ("StoryPanel", typeof (RectTransform));
        // The panel goes inactive before its script is added and filled, so In_Game_Instructions
        // wakes only at the SetActive(true) below, with Story, txt and the other fields already
        // set.
        StoryPanel.SetActive (false);
        StoryPanel.transform.parent = storyHolder.transform;
        In_Game_Instructions story = StoryPanel.AddComponent<In_Game_Instructions> ();
        story.Story = new[] { "A sword, a pistol and stars.", "Take the cash." };
        story.txt = UI<Text> ("StoryText", StoryPanel.transform);
        story.NextBtn = UI<Image> ("NextBtn", StoryPanel.transform).gameObject;
        story.Current_Text = Objective;
        story.Objective = "Find the cash";
        story.ObjectToActivate = new[] { Cash };
        story.ObjectToDeActivate = new GameObject[0];
        StoryPanel.SetActive (true);
    }

    /// <summary>
    /// Adds a weapon to the player and lists it in the inventory; its Awake runs once it is set.
    /// </summary>
    public PlayerWeaponObject AddWeapon (string _Name, PlayerWeaponObject.WeaponType _Type, Action<PlayerWeaponObject> _Set)
    {
        GameObject weapon = new GameObject (_Name);
        weapon.SetActive (false);
        weapon.transform.parent = Player.transform;
        PlayerWeaponObject w = weapon.AddComponent<PlayerWeaponObject> ();
        w.W_ID = PS.PlayerWeapons.Count;
        w.W_Type = _Type;
        w.W_IsAvailable = true;
        w.TargetTags = new List<string> { "Enemy" };
        w.PlayerPref_ID = "Null";
        w.W_AudioSource = weapon.AddComponent<AudioSource> ();
        w.W_Icon = w.W_ButtonSprite = new Sprite { name = _Name };
        w.W_SFx = new AudioClip { name = _Name + " hit" };
        w.W_Draw_SFx = new AudioClip { name = _Name + " draw" };
        w.W_Holster_SFx = new AudioClip { name = _Name + " holster" };
        _Set (w);
        weapon.SetActive (true);
        PS.PlayerWeapons.Add (w);
        Inventory.AddItemButton (w.W_ID, w.W_Icon, _Type, ItemButtonPrefab,
            _Type == PlayerWeaponObject.WeaponType.HandToHand ? WS_InventoryItem.HandToHandType.HH_MeleeRanged : WS_InventoryItem.HandToHandType.None);
        return w;
    }

    /// <summary>
    /// The constructor adds _Components while the object still has no parent and is active, so
    /// their Awake and OnEnable run once on the template itself before it is moved under Prefabs.
    /// </summary>
    GameObject Prefab (string _Name, params Type[] _Components)
    {
        GameObject prefab = new GameObject (_Name, _Components);
        prefab.transform.parent = Prefabs.transform;
        return prefab;
    }

    static T UI<T> (string _Name, Transform _Parent = null) where T : Component
    {
        GameObject ui = new GameObject (_Name, typeof (RectTransform), typeof (T));
        ui.transform.parent = _Parent;
        return ui.GetComponent<T> ();
    }
}
