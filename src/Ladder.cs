/*
 * Moves the player in a straight line between two points over travelTime, with gravity off.
 * StartTravel picks the direction and snaps the player to the start. Update then interpolates each
 * frame until progress passes 1, restores gravity and snaps the player to the end point.
 */
using UnityEngine;

public class Ladder : MonoBehaviour 
{
	public	float		travelTime;
	public  Transform   downPoint;
	public  Transform   upPoint;
	
	private Transform   from;
	private Transform   to;

	private float       progress;
	private	float		startedTime;

	private Transform	player;
	private	bool		isClimb;

	public void		StartTravel( bool toDown )
	{

		if( toDown )
		{
			from = upPoint;
			to	 = downPoint;
		}else
		{
			from = downPoint;
			to	 = upPoint;
		}
		isClimb = true;
		player = GameController.Instance.playerController.transform;
		player.GetComponent<Rigidbody> ().useGravity    = false;
		player.position = from.position;
		startedTime = Time.time;
		progress = 0f;
	}

	void Update () 
	{
		if( isClimb )
		{
			// With travelTime 2, one second after the start progress is 0.5 and the player is
			// halfway.
			progress = (Time.time - startedTime)/travelTime;
			player.position = from.position + (to.position - from.position)*progress;

			if( progress > 1 )
			{
				isClimb = false;
				player.GetComponent<Rigidbody> ().useGravity = true;
				player.position = to.position;
			}

		}
		
		
	}
}
