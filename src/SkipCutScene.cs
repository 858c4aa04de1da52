using UnityEngine;
using UnityEngine.UI;

public class SkipCutScene : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
		uicontroller = FindObjectOfType<UIController>();
	}
private	UIController uicontroller;
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetKey(KeyCode.D))
		{
			Debug.Log("cur scewdvnfoehvfebvit");
			// Disabling stops Update, so the key acts once until re-enabled.
			this.enabled = false;
		}

	}
}
