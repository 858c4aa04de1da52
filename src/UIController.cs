/*
 * Holds the weapon HUD manager for code that reaches it through GameManager.
 */
using UnityEngine;

public class UIController : MonoBehaviour
{
    public PlayerWeaponButtonManager PWBM;
}
