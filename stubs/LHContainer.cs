// A small working replacement for the asset-store container LHToolkit.LHContainer: Activate opens it (the door
// that Open_Lock_Trigger unlocks).
using UnityEngine;

namespace LHToolkit
{
    public class LHContainer : MonoBehaviour
    {
        public bool isOpen;
        public void Activate() { isOpen = true; }
    }
}
