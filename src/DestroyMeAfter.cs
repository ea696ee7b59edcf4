/*
 * Counts down a lifetime each frame, then destroys or deactivates the object.
 */
using UnityEngine;

public class DestroyMeAfter : MonoBehaviour
{
	public float _timer;
	float t;
	public bool destroy = true;
	
	public float timer {
		get {
			return _timer;
		}
		set {
			_timer = value;
			// Setting timer restarts the countdown immediately, even mid-run.
			t = _timer;
		}
	}
	
	void OnEnable ()
	{
		t = timer;
	}
	
	void Update ()
	{
		t -= Time.deltaTime;
		
		if (t < 0) {
			if (destroy)
				Destroy (gameObject);
			else
				gameObject.SetActive (false);
		}
	}
}
