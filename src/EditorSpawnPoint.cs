/*
 * Draws a 4-unit cross at the point in the Scene view, only while it has no children such as
 * spawned bots.
 */
using UnityEngine;

public class EditorSpawnPoint : MonoBehaviour {
	public Color color;

	void OnDrawGizmos () {
		if (transform.childCount == 0) {
			var p = transform.position;
			Debug.DrawLine (p-new Vector3 (2f, 0, 0), p+new Vector3 (2f, 0, 0), color);	
			Debug.DrawLine (p+new Vector3 (0, 0, 2f), p-new Vector3 (0, 0, 2f), color);	
		}
	}
}
