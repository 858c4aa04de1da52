/*
 * Pickup that adds amount to the GameManager's cash when a Player-tagged collider enters. It then
 * hides itself, disables the collider so it does not pay again, and is destroyed two seconds
 * later.
 */
using UnityEngine;

public class MoneyScript : MonoBehaviour
{
    public float amount;

    private GameManager gm;

    // Use this for initialization
    void Start()
    {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Player"))
        {
            gm.AddCash(amount);
            GetComponent<Renderer>().enabled = false;
            GetComponentInParent<Collider>().enabled = false;
            Destroy(gameObject, 2f);
        }
    }
}
