/*
 * Toggles this object's own Animator and the Animators in AnimToPlay, and applies AnimSpeed to its
 * own Animator at Start.
 */
using UnityEngine;

public class CutSceneAnimator : MonoBehaviour {

	//-Transform refrences
	public Animator[] AnimToPlay;

	///-boolian checks
		public bool InitialAnim;

	///-floats
	 public float AnimSpeed;

	// Use this for initialization
	void Start ()
	{
		gameObject.GetComponent<Animator>().speed = AnimSpeed;
	}

	
	// Update is called once per frame
	void Update ()
	{

	}
	public void Initial()
	{
		// When InitialAnim is false, the inner check takes the else branch, disabling the Animator
		// and reapplying its speed; when true, nothing changes.
		if(!InitialAnim)
		{

			if(InitialAnim)
			{
				gameObject.GetComponent<Animator>().enabled = true;
			}
			
			else
			{
				gameObject.GetComponent<Animator>().enabled = false;
			}
			gameObject.GetComponent<Animator>().speed = AnimSpeed;
		}
		
	}
	public void AnimStop()
	{
		// Hands playback over: own Animator off, each listed Animator on.
		gameObject.GetComponent<Animator>().enabled = false;
	
		for(int i = 0; i<AnimToPlay.Length;i++)
		{
			AnimToPlay[i].enabled = true;
		}
		
	}
	public void EndFrameWorking()
	{
		gameObject.GetComponent<Animator>().enabled = true;
		
		for(int i = 0; i<AnimToPlay.Length;i++)
		{
			AnimToPlay[i].enabled = true;
		}
	}

}
