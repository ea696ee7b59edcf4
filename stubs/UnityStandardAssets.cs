// Plain stand-in for the project's copy of Unity's Standard Assets (first-person controller and
// cross-platform input), not the package: the controller walks its object plainly by the axes.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;
		public static void SetAxis(string name, float value) => axes[name] = value;
	}
}

namespace UnityStandardAssets.Characters.FirstPerson
{
	using UnityStandardAssets.CrossPlatformInput;

	[RequireComponent(typeof(CharacterController))]
	[RequireComponent(typeof(AudioSource))]
	public class FirstPersonController : MonoBehaviour
	{
		public bool m_UseHeadBob = true;
		public float m_WalkSpeed = 5f, m_SwimSpeed = 4f;
		[NonSerialized] public bool isMoving;

		public void UpdateCameraPosition(float speed) { }

		// Walks along the level forward/right by the Horizontal and Vertical axes (Input plus
		// CrossPlatformInputManager), through the CharacterController when there is one.
		void Update()
		{
			float h = Mathf.Clamp(Input.GetAxis("Horizontal") + CrossPlatformInputManager.GetAxis("Horizontal"), -1f, 1f);
			float v = Mathf.Clamp(Input.GetAxis("Vertical") + CrossPlatformInputManager.GetAxis("Vertical"), -1f, 1f);
			Vector3 f = transform.forward, r = transform.right;
			f.y = 0f;
			r.y = 0f;
			var move = f.normalized * v + r.normalized * h;
			if (move.sqrMagnitude > 1f) move.Normalize();
			move *= m_WalkSpeed * Time.deltaTime;
			isMoving = move.sqrMagnitude > 0f;
			if (!isMoving) return;
			var cc = GetComponent<CharacterController>();
			if (cc == null) transform.position += move;
			else if (cc.enabled) cc.Move(move);
			else isMoving = false;
		}
	}
}
