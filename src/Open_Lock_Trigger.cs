/*
 * When the player enters this trigger, it fires the inspector-assigned events, activates the door
 * container and deactivates itself, so it runs once until enabled again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using System;
using LHToolkit;

public class Open_Lock_Trigger : MonoBehaviour 
{
    [SerializeField]
    public LPTriggers OnEnterEvenst;
    public LHContainer DoorObj;

    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == "Player")
        {
            OnEnterEvenst.Invoke();
            DoorObj.Activate();
            this.gameObject.SetActive(false);
        }
    }

    IEnumerator WaitToFade()
    {
        yield return new WaitForSeconds(1f);
    }


    [Serializable]
    public class LPTriggers : UnityEvent { }
}
