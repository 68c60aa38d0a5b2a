using UnityEngine;

public class PathFollow : MonoBehaviour {
	public Transform[] waypoints;
	public float speed = 1f;
	int current;

	// Update is called once per frame
	void Update () {
		transform.position = Vector3.MoveTowards(transform.position, waypoints[current].position, speed * Time.deltaTime);
		if ((waypoints[current].position - transform.position).magnitude < 0.01f) {
			// Back to the first waypoint after the last.
			current = (current + 1) % waypoints.Length;
		}
	}
}
