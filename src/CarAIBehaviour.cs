/*
 * Pauses the parent's hoMove while a player, pedestrian, enemy or another auto car is inside this
 * trigger, resumes it on exit, and turns an attached AudioSource on and off to match.
 */
using UnityEngine;

public class CarAIBehaviour : MonoBehaviour
{
    hoMove _homove;

	void Start ()
    {
        // hoMove is read from the parent transform, so this object must be a child of the object
        // carrying it.
        _homove = transform.parent.GetComponent<hoMove>();
	}

    public void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player" || col.gameObject.tag == "Pedestrian"
            || col.gameObject.tag == "Enemy" || col.gameObject.tag == "AutoCar")
        {
            _homove.Pause();

            if(GetComponent<AudioSource>())
            {
                GetComponent<AudioSource>().enabled = true;
            }
        }
    }

    public void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Player" || col.gameObject.tag == "Pedestrian" 
            || col.gameObject.tag == "Enemy" || col.gameObject.tag == "AutoCar")
        {
            _homove.Resume();

            if (GetComponent<AudioSource>())
            {
                GetComponent<AudioSource>().enabled = false;
            }
        }
    }

    void somewaitplease()
    {
        _homove.Resume();
    }
}
