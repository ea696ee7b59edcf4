// Plain stand-in for Unity's Transform and RectTransform (not the engine): a parent hierarchy
// with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 lp, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;

		protected internal Transform() { }

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Quaternion localRotation { get => lr; set => lr = value; }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 position
		{
			get => parentT == null ? lp : parentT.TransformPoint(lp);
			set => lp = parentT == null ? value : parentT.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentT == null ? lr : parentT.rotation * lr;
			set => lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
		public Vector3 lossyScale => parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls);
		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;

		public Transform parent { get => parentT; set => SetParent(value, true); }
		public Transform root { get { var t = this; while (t.parentT != null) t = t.parentT; return t; } }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => new List<Transform>(children).GetEnumerator();

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, parentT)) return;
			bool before = go.InScene && go.activeInHierarchy;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				var ps = p == null ? Vector3.one : p.lossyScale;
				if (ps.x != 0 && ps.y != 0 && ps.z != 0) ls = new Vector3(ws.x / ps.x, ws.y / ps.y, ws.z / ps.z);
			}
			bool after = go.InScene && go.activeInHierarchy;
			if (before != after) Engine.ActiveChanged(go, after);
		}

		public Transform Find(string n)
		{
			var t = this;
			foreach (var part in n.Split('/'))
			{
				var f = t.children.Find(c => c.name == part);
				if (f == null) return null;
				t = f;
			}
			return t;
		}
		public Transform FindChild(string n) => Find(n);

		public Vector3 TransformPoint(Vector3 p)
		{
			var v = lp + lr * Vector3.Scale(ls, p);
			return parentT == null ? v : parentT.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var q = parentT == null ? p : parentT.InverseTransformPoint(p);
			var d = Quaternion.Inverse(lr) * (q - lp);
			return new Vector3(d.x / ls.x, d.y / ls.y, d.z / ls.z);
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;

		public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
		public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);
		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			var d = worldPosition - position;
			if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
		}

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			var q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) lr = lr * q; else rotation = q * rotation;
		}
		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self) => Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
		{
			var q = Quaternion.AngleAxis(angle, axis);
			if (relativeTo == Space.Self) lr = lr * q; else rotation = q * rotation;
		}
		public void Translate(Vector3 translation, Space relativeTo = Space.Self) => position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
		public void Translate(float x, float y, float z, Space relativeTo = Space.Self) => Translate(new Vector3(x, y, z), relativeTo);
	}

	/// <summary>
	/// Holds only anchoredPosition and sizeDelta as plain fields, which no position or size
	/// calculation here reads, unlike Unity, where anchors, pivot and these values lay out the
	/// rectangle.
	/// </summary>
	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition, sizeDelta;
	}
}
