// Plain stand-in for Unity's physics (not the engine): colliders as world-space boxes (AABBs),
// trigger enter/stay/exit on overlap, rays against boxes, and rigidbodies integrated plainly
// (forces, gravity, drag; no collision response and no collision messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class Collider : Component
	{
		bool on = true;
		public bool enabled { get => on; set => on = value; }
		public bool isTrigger;
		public Rigidbody attachedRigidbody { get { for (var t = transform; t != null; t = t.parentT) { var r = t.go.GetComponent<Rigidbody>(); if (r != null) return r; } return null; } }
		internal virtual void Local(out Vector3 center, out Vector3 extents) { center = Vector3.zero; extents = Vector3.one * 0.5f; }
		public Bounds bounds
		{
			get
			{
				Local(out var c, out var e);
				var t = transform;
				var r = t.rotation;
				var s = t.lossyScale;
				var se = new Vector3(Math.Abs(s.x * e.x), Math.Abs(s.y * e.y), Math.Abs(s.z * e.z));
				Vector3 ax = r * Vector3.right, ay = r * Vector3.up, az = r * Vector3.forward;
				var ext = new Vector3(
					Math.Abs(ax.x) * se.x + Math.Abs(ay.x) * se.y + Math.Abs(az.x) * se.z,
					Math.Abs(ax.y) * se.x + Math.Abs(ay.y) * se.y + Math.Abs(az.y) * se.z,
					Math.Abs(ax.z) * se.x + Math.Abs(ay.z) * se.y + Math.Abs(az.z) * se.z);
				return new Bounds(t.TransformPoint(c), ext * 2f);
			}
		}
		internal static Vector3 Capsule(int direction, float radius, float height)
		{
			var e = Vector3.one * radius;
			e[Mathf.Clamp(direction, 0, 2)] = Math.Max(height / 2f, radius);
			return e;
		}
	}
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override void Local(out Vector3 c, out Vector3 e) { c = center; e = size * 0.5f; }
	}
	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2f;
		public int direction = 1;
		internal override void Local(out Vector3 c, out Vector3 e) { c = center; e = Capsule(direction, radius, height); }
	}
	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2f;
		[NonSerialized] public bool isGrounded;
		[NonSerialized] public Vector3 velocity;
		internal override void Local(out Vector3 c, out Vector3 e) { c = center; e = Capsule(1, radius, height); }
		/// <summary>
		/// Moves by the full motion with no collision test and always returns CollisionFlags.None,
		/// unlike Unity, which slides against colliders and reports contacts. isGrounded is never
		/// set by this method.
		/// </summary>
		public CollisionFlags Move(Vector3 motion)
		{
			if (!enabled) return CollisionFlags.None;
			transform.position += motion;
			velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
			return CollisionFlags.None;
		}
	}

	public class Rigidbody : Component
	{
		Vector3 v;
		public Vector3 velocity { get => v; set { v = value; sleeping = false; } }
		public Vector3 angularVelocity;
		public float mass = 1f, drag, angularDrag = 0.05f, maxAngularVelocity = 7f;
		public bool useGravity = true, isKinematic;
		[NonSerialized] bool sleeping;
		[NonSerialized] Vector3 force, torque;
		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
		{
			sleeping = false;
			if (mode == ForceMode.Force) force += f;
			else if (mode == ForceMode.Acceleration) force += f * mass;
			else if (mode == ForceMode.Impulse) v += f / mass;
			else v += f;
		}
		public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force)
		{
			sleeping = false;
			if (mode == ForceMode.Force) torque += t;
			else if (mode == ForceMode.Acceleration) torque += t * mass;
			else if (mode == ForceMode.Impulse) angularVelocity += t / mass;
			else angularVelocity += t;
		}
		public void Sleep() { sleeping = true; v = angularVelocity = Vector3.zero; }
		public void WakeUp() => sleeping = false;
		public bool IsSleeping() => sleeping;

		internal void Integrate(float dt)
		{
			if (!isKinematic && !sleeping)
			{
				v += (force / mass + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
				v *= 1f / (1f + drag * dt);
				transform.position += v * dt;
				var w = (angularVelocity + torque / mass * dt) * (1f / (1f + angularDrag * dt));
				if (w.magnitude > maxAngularVelocity) w = w.normalized * maxAngularVelocity;
				angularVelocity = w;
				if (w.sqrMagnitude > 0f) transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * transform.rotation;
			}
			force = torque = Vector3.zero;
		}
	}

	public struct Ray
	{
		Vector3 d;
		public Vector3 origin;
		public Vector3 direction { get => d; set => d = value.normalized; }
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; d = direction.normalized; }
		public Vector3 GetPoint(float distance) => origin + d * distance;
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
		public Transform transform => rigidbody != null ? rigidbody.transform : collider != null ? collider.transform : null;
	}

	public class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;
		public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
		public GameObject gameObject => collider != null ? collider.gameObject : null;
		public Transform transform => collider != null ? collider.transform : null;
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 4, DefaultRaycastLayers = -5, AllLayers = -1;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		internal static bool Valid(Collider c) => !c.destroyed && c.enabled && c.go.activeInHierarchy && c.go.InScene;

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => Raycast(origin, direction, out _, maxDistance, layerMask);
		public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => Raycast(ray.origin, ray.direction, out _, maxDistance, layerMask);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		// Nearest enabled non-trigger collider box on the ray's layers; boxes holding the origin are not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default;
			var d = direction.normalized;
			if (d.sqrMagnitude == 0f) return false;
			float best = maxDistance;
			bool found = false;
			foreach (var c in Engine.colliders)
			{
				if (c.isTrigger || (layerMask & (1 << c.go.layer)) == 0 || !Valid(c)) continue;
				var b = c.bounds;
				if (b.Contains(origin) || !Hit(origin, d, b, out float t, out Vector3 n) || t > best) continue;
				best = t;
				found = true;
				hitInfo = new RaycastHit { collider = c, distance = t, point = origin + d * t, normal = n };
			}
			return found;
		}
		static bool Hit(Vector3 o, Vector3 d, Bounds b, out float tmin, out Vector3 normal)
		{
			tmin = float.MinValue;
			normal = Vector3.zero;
			float tmax = float.MaxValue, sign = 0f;
			int axis = -1;
			Vector3 mn = b.min, mx = b.max;
			for (int k = 0; k < 3; k++)
			{
				if (Math.Abs(d[k]) < 1e-9f) { if (o[k] < mn[k] || o[k] > mx[k]) return false; continue; }
				float t1 = (mn[k] - o[k]) / d[k], t2 = (mx[k] - o[k]) / d[k], s = -1f;
				if (t1 > t2) { (t1, t2) = (t2, t1); s = 1f; }
				if (t1 > tmin) { tmin = t1; axis = k; sign = s; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (axis < 0 || tmin < 0f) return false;
			normal[axis] = sign;
			return true;
		}

		// One fixed step: bodies move, then trigger messages for pairs that start, stay or stop overlapping.
		static HashSet<(Collider, Collider)> pairs = new HashSet<(Collider, Collider)>();
		internal static void Clear() => pairs.Clear();
		internal static void Simulate(float dt)
		{
			foreach (var r in Engine.bodies.ToArray()) if (!r.destroyed && r.go.activeInHierarchy && r.go.InScene) r.Integrate(dt);
			var cs = new List<Collider>();
			var bs = new List<Bounds>();
			var rbs = new List<Rigidbody>();
			foreach (var c in Engine.colliders) if (Valid(c)) { cs.Add(c); bs.Add(c.bounds); rbs.Add(c.attachedRigidbody); }
			var now = new HashSet<(Collider, Collider)>();
			// Intersects' test along x first, on plain arrays: most pairs fail it, and this is cheap.
			var cx = bs.ConvertAll(b => b.center.x).ToArray();
			var ex = bs.ConvertAll(b => b.extents.x).ToArray();
			for (int i = 0; i < cs.Count; i++)
			{
				// A trigger pair here needs no Rigidbody on either collider, while Unity only
				// raises trigger events when at least one of the two has one.
				if (!cs[i].isTrigger) continue;
				for (int j = 0; j < cs.Count; j++)
				{
					if (Math.Abs(cx[i] - cx[j]) > ex[i] + ex[j] || i == j || (cs[j].isTrigger && j < i) || cs[i].go == cs[j].go || (rbs[i] != null && ReferenceEquals(rbs[i], rbs[j]))) continue;
					if (bs[i].Intersects(bs[j])) now.Add(cs[i].id < cs[j].id ? (cs[i], cs[j]) : (cs[j], cs[i]));
				}
			}
			var events = new List<(string, Collider, Collider)>();
			foreach (var p in pairs) if (!now.Contains(p) && Valid(p.Item1) && Valid(p.Item2)) events.Add(("OnTriggerExit", p.Item1, p.Item2));
			foreach (var p in now) events.Add((pairs.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter", p.Item1, p.Item2));
			pairs = now;
			foreach (var (m, a, b) in events) { Tell(a, m, b); Tell(b, m, a); }
		}
		// A collider's messages go to its object's scripts and to those of its Rigidbody's object.
		static void Tell(Collider self, string message, Collider other)
		{
			if (self.destroyed || !self.go.activeInHierarchy) return;
			Engine.SendAll(self.go, message, other);
			var r = self.attachedRigidbody;
			if (r != null && r.go != self.go && r.go.activeInHierarchy) Engine.SendAll(r.go, message, other);
		}
	}
}
