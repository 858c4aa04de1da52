/*
 * Checks objects entering or leaving this trigger collider against inspector-edited lists of tags
 * and names.
 */
using UnityEngine;
using System.Collections.Generic;
public class OnTrigger : MonoBehaviour {
	public List<string> tagsToDetect = new List<string>();
	public List<string>NameToDetect = new List<string>();
	private void OnTriggerEnter(Collider col)
	{
		// The condition holds when the tag is absent from tagsToDetect but the name appears in
		// NameToDetect.
		if (!tagsToDetect.Contains(col.gameObject.tag)&&NameToDetect.Contains(col.gameObject.name))
			return;
	}
	private void OnTriggerExit(Collider col)
	{
		if (!tagsToDetect.Contains(col.gameObject.tag)&&NameToDetect.Contains(col.gameObject.name))
			return;
		
	}
}
