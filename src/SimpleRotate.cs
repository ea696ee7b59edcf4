/*
 * Rocks the object about its local x axis along a sine of time, by at most range degrees per
 * frame, and stops when timeScale is 0.
 */
using UnityEngine;

public class SimpleRotate : MonoBehaviour {
	public float range = 0.035f;
	public float speed = 1;
	void Update () {
		transform.Rotate(Mathf.Sin(Time.time*speed)*range*Time.timeScale, 0,0, Space.Self);
	}

	
}
