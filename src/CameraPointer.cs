/*
 * Turns this object each frame to the pointer's heading relative to the main camera's yaw, with
 * pitch fixed at 90 degrees, and shows cameraPointer only while this component is enabled.
 */
using UnityEngine;
public class CameraPointer : MonoBehaviour {

	public Transform pointer;
	public Transform playerCamera;
	public Transform cameraPointer;

	Pointer point;


	void OnEnable()
	{
		cameraPointer.gameObject.SetActive (true);
	}

	void OnDisable()
	{
		cameraPointer.gameObject.SetActive (false);
	}

	void Start () 
	{
		point = pointer.GetComponent<Pointer>();
		playerCamera = Camera.main.transform;
	}
	

	void Update () 
	{
		var angles = pointer.transform.rotation.eulerAngles;
		// A pointer yaw of 120 with a camera yaw of 30 leaves a yaw of 90.
		angles.y -=playerCamera.rotation.eulerAngles.y;
		angles.x =90;
		transform.rotation = Quaternion.Euler(angles);
	}
}
