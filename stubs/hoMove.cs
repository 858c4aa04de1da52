// A small working replacement for the asset-store path mover hoMove, as CarAIBehaviour uses it: it moves its
// object along its waypoints at speed, each frame, unless it is paused.
using UnityEngine;

public class hoMove : MonoBehaviour
{
    public Vector3[] waypoints;
    public float speed = 5;
    int current;
    bool paused;

    public void Pause() { paused = true; }
    public void Resume() { paused = false; }

    void Update()
    {
        if (paused || waypoints.Length == 0) return;
        Vector3 toNext = waypoints[current] - transform.position;
        float step = speed * Time.deltaTime;
        if (toNext.magnitude <= step)
        {
            transform.position = waypoints[current];
            current = (current + 1) % waypoints.Length;
        }
        else
            transform.position += toNext.normalized * step;
    }
}
