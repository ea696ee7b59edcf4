// Plain stand-in for the third-party A* pathfinding package (AIPath, AstarPath), not the package:
// no graph is built; AIPath steers its object straight toward its target. As in the package's 3.x
// line, AIPath and AstarPath sit in the global namespace; the files also import Pathfinding.
using UnityEngine;

namespace Pathfinding
{
	public abstract class NavGraph { }
}

public class AIPath : MonoBehaviour
{
	public Transform target;
	public float speed = 3f, endReachedDistance = 0.2f;
	public bool canMove = true;

	void Update()
	{
		if (!canMove || target == null) return;
		var d = target.position - transform.position;
		float dist = d.magnitude;
		if (dist <= endReachedDistance) return;
		transform.position += d / dist * Mathf.Min(speed * Time.deltaTime, dist - endReachedDistance);
		d.y = 0f;
		if (d.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(d);
	}
}

// Scan rebuilds nothing here.
public class AstarPath : MonoBehaviour
{
	static AstarPath current, detached;
	// The scene's AstarPath (set in its Awake), else a detached one so calls never meet null.
	public static AstarPath active
	{
		get
		{
			if (current) return current;
			current = FindObjectOfType<AstarPath>();
			return current ? current : detached ?? (detached = new AstarPath());
		}
		set => current = value;
	}
	void Awake() => current = this;
	public void Scan() { }
}
