/*
 * Tracks objects whose names contain "D_" inside a trigger volume and fires UnityEvents when the
 * tracked counts match the configured targets. Each entering object goes through AddCrates, which
 * checks the requirements. Each leaving object goes through RemoveCrates, which fires the exit
 * events only if the counts matched just before the removal.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class DynamicObjectsZone : MonoBehaviour
{
    public List<GameObject> crates;
    public List<GameObject> cars;

    public int Requiredcrates;
    int currentCrates;
    public int requiredCars;
    int currentCars;

    [SerializeField]
    public TriggerEvents TriggerEnterEvents;
    [SerializeField]
    public TriggerEvents TriggerExitEvents;

    [System.Serializable]
    public class TriggerEvents : UnityEvent { }

	void Start ()
    {
        
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.name.Contains("D_"))
        {
            AddCrates(col);
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.name.Contains("D_"))
        {
            RemoveCrates(col);
        }
    }

    public void AddCrates(Collider col)
    {
        // A List allows duplicates, so an object that enters twice is listed twice, and each
        // Remove takes out one instance.
        crates.Add(col.gameObject);
        CheckZoneRequirements();
    }

    public void RemoveCrates(Collider col)
    {
        Debug.Log("Remove Crates");
        // This is sampled before the removal so that exit fires only when the zone leaves the met
        // state. With Requiredcrates 2 and requiredCars 0, removing one of 2 crates fires it, but
        // removing one of 3 does not.
        bool wasMet = crates.Count == Requiredcrates && cars.Count == requiredCars;
        crates.Remove(col.gameObject);
        if (wasMet)
            TriggerExitEvents.Invoke();
    }

    public void CheckZoneRequirements()
    {
        // The counts must be exactly equal: a third crate against a target of 2 fires nothing.
        if (crates.Count == Requiredcrates && cars.Count == requiredCars)
        {
            TriggerEnterEvents.Invoke();
        }
    }
}
