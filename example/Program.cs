/*
 * Plays the level as a host would and prints each result: the story panel until it closes, the
 * pistol equipped by its inventory button, one shot more than its slot limit and ten frames for
 * the reload, a bullet hitting the enemy, and the player reaching the cash.
 */
using System;
using UnityEngine;

// Does the host's part: builds the level, runs frames on the stand-in's clock and feeds a player's input.
Level level = new Level ();
PlayerWeaponObject pistol = level.PS.PlayerWeapons [2];
EnemyAI_Alternate enemy = level.Enemy.GetComponent<EnemyAI_Alternate> ();

Console.WriteLine ("-- The story panel types its messages; Return moves on.");
In_Game_Instructions story = level.StoryPanel.GetComponent<In_Game_Instructions> ();
while (level.StoryPanel.activeSelf)
{
    // Forty frames of 0.05 s give two seconds before Return is held for one frame, which
    // Input.GetKeyDown counts as a new press; the loop ends only once the panel turns itself off.
    for (int f = 0; f < 40; f++)
        Host.Frame (0.05f);
    Console.WriteLine ("Panel: \"" + story.txt.text + "\"");
    Host.Frame (0.05f, KeyCode.Return);
}
Console.WriteLine ("Objective: " + level.Objective.text + "; cash shown: " + level.Cash.activeSelf);

Console.WriteLine ("-- The pistol's inventory button is pressed.");
level.Inventory.ItemButtons [pistol.W_ID].OnItemButtonPressed ();
Console.WriteLine ("Equipped: " + level.PS.PlayerWeapons [level.PS.CurrentEquippedWeapon].gameObject.name + ", ammo " + pistol.RW_CurrentAmmo + " " + level.PWBM.RW_AmmoCount.text);

Console.WriteLine ("-- Shots at the enemy until the magazine is empty, and the reload.");
// The shot count runs from 0 to the limit inclusive: 7 shots for a limit of 6.
for (int shot = 0; shot <= pistol.RW_AmmoSlotsLimit; shot++)
{
    pistol.ShootProjectile (level.Enemy.transform);
    Console.WriteLine ("Ammo: " + pistol.RW_CurrentAmmo + " " + level.PWBM.RW_AmmoCount.text);
}
for (int f = 0; f < 10; f++)
    Host.Frame (0.1f);
Console.WriteLine ("Reloaded: " + pistol.RW_CurrentAmmo + " " + level.PWBM.RW_AmmoCount.text);

Console.WriteLine ("-- A projectile reaches the enemy.");
pistol.ShootProjectile (level.Enemy.transform);
// The template under Prefabs is inactive, so only a fired copy is found.
ProjectilePrefab bullet = UnityEngine.Object.FindObjectOfType<ProjectilePrefab> ();
Console.WriteLine ("Projectile velocity: " + bullet.GetComponent<Rigidbody> ().velocity);
bullet.gameObject.SendMessage ("OnTriggerEnter", level.Enemy.GetComponent<Collider> ());
Console.WriteLine ("Enemy health: " + enemy.health);

Console.WriteLine ("-- The player walks into the cash.");
Host.Frame (0.1f);
level.Cash.SendMessage ("OnTriggerEnter", level.Player.GetComponent<Collider> ());
Console.WriteLine ("Cash: " + level.GM.Cash);
