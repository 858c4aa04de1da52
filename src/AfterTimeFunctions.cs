/*
 * Fires the inspector-configured event once, Delay seconds after Start, using a coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;


public class AfterTimeFunctions : MonoBehaviour {

	[SerializeField]public MyTriggerEvents ActicateThese;
	[SerializeField]public float Delay;	

	void Start ()
	{
		// The coroutine is looked up by its name string, so renaming ActivateTheseOne breaks this
		// call.
		StartCoroutine("ActivateTheseOne",Delay);
	}
	public IEnumerator ActivateTheseOne(float delay)
	{
		yield return new WaitForSeconds(delay);
		ActicateThese.Invoke();
	}
	
	[System.Serializable]
	public class MyTriggerEvents : UnityEvent
	{
		
	}

}
