/*
 * Swims a fish in a straight local-space line and turns it roughly around when it strays past a
 * radius from where it started.
 */
using UnityEngine;

public class BotSimpleFish : MonoBehaviour
{
	public float maxDistanceFromStartPoint = 40;
	public float speed = 1;

	private Vector3 startPoint;
	private Vector3 direction;
	private float distanceFromStartPoint;
	private bool isFar;
	private const int STEPS_DELAY = 5;
	private int k;
	
	void Start()
	{
		// Start overrides inspector values: speed 1, radius 8, and direction right, which replaces
		// the forward assignment.
		startPoint = transform.position;
		direction = Vector3.forward;
		direction = Vector3.right;
		speed = 1;
		maxDistanceFromStartPoint = 8;
	}
	
	void Update()
	{
		//на всякий случай
		k++;
		// Distance is checked only every sixth frame. On the first check outside the radius the
		// fish turns 160 to 199 degrees, and isFar blocks further turns until it is back inside.
		if (k > STEPS_DELAY)
		{
			k = 0;
			distanceFromStartPoint = (transform.position - startPoint).magnitude;
			//если не даллеко
			if (distanceFromStartPoint < maxDistanceFromStartPoint)
			{
				isFar = false;
			}
			else
			{
				//если это первый раз, поворачиваем
				if (!isFar)
				{
					transform.Rotate(Vector3.up, Random.Range(160, 200));
					isFar = true;
				}
			}
		}

		// Translate is local, so the turn changes the heading.
		transform.Translate(direction * speed * Time.deltaTime);
	}
}
