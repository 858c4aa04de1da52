using UnityEngine;

/// <summary>
/// Sits on the object named "GameManager", where the scripts find the UI, the player and the cash.
/// </summary>
public class GameManager : MonoBehaviour
{
    public UIController uicontroller;
    public GameObject player;
    // Video mode keeps blood off melee hits.
    public bool GameVideoMode;
    public float Cash;

    public void AddCash (float _Amount)
    {
        Cash += _Amount;
    }
}
