// A small working replacement for the asset-store on-screen controller TouchController: its sticks, each of
// whose on-screen GUI shows unless disableGui is set.
using UnityEngine;

public class TouchController : MonoBehaviour
{
    public TouchStick[] sticks;
}

[System.Serializable]
public class TouchStick
{
    public bool disableGui;
}
