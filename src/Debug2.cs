/*
 * Each frame, logs the look rotation toward tr, tr's own rotation, and the yaw gap between this
 * object and that look direction.
 */
using UnityEngine;

public class Debug2 : MonoBehaviour {
	public Transform tr;

	void Update () {
		var q = Quaternion.LookRotation (tr.position - transform.position, Vector3.up);
		// Adding 720 keeps the value positive before the modulo: a yaw of 10 and a look yaw of 350
		// give (10 - 350 + 720) % 360 = 20.
		var ang = (transform.rotation.eulerAngles.y - q.eulerAngles.y + 720f) % 360;
		print (q.eulerAngles + " " + tr.rotation.eulerAngles+" -- "+ang);
	}
}
