/*
 * Invokes the enter or exit event whenever a collider whose tag is in activatorTags enters or
 * leaves this trigger, and caches the scene's GameManager and its UIController at Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

public class OtherTriggerEntr : MonoBehaviour {



	public GameObject PointUI;
	public string[] PointText;
	private int storyIndex;
public 	List<string> activatorTags;
	
	public bool UpdateSummaryPoint;
	public string SummaryPoint;

	
	[SerializeField] public TriggerEvents TriggerEnter_Events;
	[SerializeField] public TriggerEvents TriggerExit_Events;
	[SerializeField] public TriggerEvents Trigger_ConversationDone_OK;	

	
	public UIController UIC;
	public GameManager GM;
	public bool DoNotCloseMiniMap;
	void Start ()
	{
		
		// Requires a scene object named exactly GameManager carrying that component, or Start
		// throws.
		GM = GameObject.Find ("GameManager").GetComponent<GameManager> ();
		UIC = GM.uicontroller;
	}
	
	public void OnTriggerEnter (Collider col)
	{
		if(activatorTags.Contains(col.gameObject.tag))
		{
				
			TriggerEnter_Events.Invoke();
		}
	}
	public void OnTriggerExit (Collider col)
	{
		if(activatorTags.Contains(col.gameObject.tag))
		{
			
			TriggerExit_Events.Invoke();
		}
	}

		
	
	[System.Serializable]
	public class TriggerEvents : UnityEvent
	{

	}
}
