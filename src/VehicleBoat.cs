/*
 * A Vehicle the player steers as a boat. Enter and Exit extend the base class by setting weapon
 * and button visibility. They also make the rigidbody physics-driven while the player is aboard
 * and kinematic while the boat is left.
 */
using UnityEngine;
using UnityEngine.UI;
public class VehicleBoat : Vehicle
{

	[Header("BlackPirateShip")]
	public IslandTrigger island;
	public GameObject enterTheShipTrigger;

	public override void Enter ()
	{
		base.Enter ();
		WeaponController.Instance.handAnimator.gameObject.SetActive (false);

		GameController.Instance.ButtonAttack.SetActive (false);
		WeaponController.Instance.gunWeaponContainer.SetActive (false);
		GameController.Instance.exitVehicleButton.SetActive (true);
		rbVehicle.isKinematic = false;
	}

	public override void Exit ()
	{
		base.Exit ();

		WeaponController.Instance.handAnimator.gameObject.SetActive (true);
		// The current weapon type is applied again once the hand is shown.
		WeaponController.Instance.ChangeWeaponTo (WeaponController.Instance.currentWeaponType);
		WeaponController.Instance.gunWeaponContainer.SetActive (true);
		GameController.Instance.ButtonAttack.SetActive (true);
		GameController.Instance.exitVehicleButton.SetActive (false);

		rbVehicle.isKinematic = true;
	}

	public	void		ReturnToShip()
	{
		enterTheShipTrigger.SetActive( false );
		player.rotation = Quaternion.Euler(player.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, player.rotation.eulerAngles.z);
		player.position = outVehiclePosition.position;
		if (island != null) {
			// The island is cleared after MoveToShip, so a later call does not repeat it.
			island.MoveToShip();
			island = null;
		}
	}

	void FixedUpdate ()
	{
		if (inVehicle) {
			// movement comes from the base Update. Values of 0.3 or less on either axis are
			// ignored, so 0.2 gives no thrust and 1 gives a force of speed.
			if (Mathf.Abs (movement.y) > 0.3f) {
				rbVehicle.AddForce (transform.forward * speed * movement.y);
			}
			
			if (Mathf.Abs (movement.x) > 0.3f) {
				rbVehicle.AddTorque (transform.up * speedRot * movement.x);
			}
			
		}
	}

	
	
}
