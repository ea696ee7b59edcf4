/*
 * Draws a line to tr in the Scene view whenever tr is assigned.
 */
using UnityEngine;

public class LineTo : MonoBehaviour {

	public Transform tr;
	public Color color;
	
	void OnDrawGizmos () {
		if (tr) {
			Debug.DrawLine(transform.position,tr.position, color);
		}
	}
}
