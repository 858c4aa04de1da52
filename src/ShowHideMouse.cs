/*
 * Holding V shows the canvas, cursor and first touch stick GUI; holding C hides them, and with
 * both held the hide wins because it runs second.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowHideMouse : MonoBehaviour {

	public Canvas _Canvas;
	public TouchController ControlFreak;
	// Use this for initialization
	void Start ()
	{
		// Show and hide fetch this CanvasGroup, so it must exist before Update runs.
		_Canvas.gameObject.AddComponent<CanvasGroup>();
		ControlFreak.sticks[0].disableGui = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetKey(KeyCode.V))
		{
			_ShowCanvasLocal();
		}
		
		if(Input.GetKey(KeyCode.C))
		{
			_HideCanvasLocal();
		}
	}
	public void _ShowCanvasLocal()
	{
		_Canvas.GetComponent<CanvasGroup>().alpha = 1;
		
			Cursor.visible = true;
		ControlFreak.sticks[0].disableGui = false;

	}
	public void _HideCanvasLocal()
	{
		_Canvas.GetComponent<CanvasGroup>().alpha = 0.001f;
		ControlFreak.sticks[0].disableGui = true;
			Cursor.visible = false;


	}
}
