/*
 * On enable, runs the flag-selected actions in order (unparent, add Rigidbody, add BoxCollider,
 * activate), then disables this component, so they repeat only when the component itself is
 * re-enabled.
 */
using UnityEngine;

public class MeBaghiHu : MonoBehaviour {

	public bool _b_MakeMeFather;
	public bool _b_AddRb;
	public bool _b_EnableCollider;
	public bool _b_MakeMeActiveTrue;

	void OnEnable ()
	{
		if(_b_MakeMeFather)
		fn_MakeMeFather();
		if(_b_AddRb)
		fn_AddRb();
		if(_b_EnableCollider)
		fn_EnableCollider();
		if (_b_MakeMeActiveTrue)
		fn_MakeMeActiveTrue();
		GetComponent<MeBaghiHu>().enabled = false;
	}
	public void fn_MakeMeActiveTrue()
	{
		this.gameObject.SetActive(true);
	}
	public void fn_MakeMeFather()
	{
		transform.parent = null;
	}
	public void fn_AddRb()
	{
		this.gameObject.AddComponent<Rigidbody>();
	}
	public void fn_EnableCollider()
	{
		// Adds a new BoxCollider rather than enabling an existing one.
		this.gameObject.AddComponent<BoxCollider>();
	}


}
