/*
 * Base class for vehicles the player can board. Start caches the player and this rigidbody, then
 * calls the Init hook. Enter turns off the player's gravity, CharacterController and
 * FirstPersonController, aligns their yaw to the vehicle and seats them. Exit reverses this and
 * places them at outVehiclePosition. While inVehicle, Update records input into movement for
 * subclasses to apply and re-seats the player every frame through SetPlayerTransform.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.CrossPlatformInput;

public class Vehicle : MonoBehaviour 
{
	protected Rigidbody rbVehicle;
	protected Transform player;

	/// <summary>
	/// The car and airplane scripts use this as the rate applied to Time.time when easing the
	/// player's rotation.
	/// </summary>
	public const float LERP_SPEED = 0.0025f;
	protected Vector2 movement = new Vector2();
	public    float speed = 8;
	public    float speedRot = 14;

	[Header("References")]
	public	 GameObject enterButton;
	public   GameObject exitButton;
	public   Transform  inVehiclePosition;
	[Tooltip("position on exit")]
	public   Transform  outVehiclePosition;

	[Header("Stats")]
	public   bool inVehicle = false;

	public	virtual void Enter () {
		GameController.Instance.ShowJumpButton(false);
		GameController.Instance.playerController.fps.UpdateCameraPosition(0);
        inVehicle = true;	
		player.GetComponent<Rigidbody> ().useGravity = false;
		player.GetComponent<CharacterController> ().enabled = false;
		player.GetComponent<FirstPersonController> ().enabled = false;

		// Only the yaw is taken from the vehicle; the player's pitch and roll stay as they were.
		player.rotation = Quaternion.Euler(player.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, player.rotation.eulerAngles.z);
		player.position = inVehiclePosition.position;
		// The controller is switched off inside the helm's zone, which then never hears the player leave.
		enterButton.SetActive(false);
	}
	
	public virtual void	Exit()
	{
        GameController.Instance.ShowJumpButton(true);
        GameController.Instance.playerController.fps.UpdateCameraPosition(0);
        inVehicle = false;
		player.GetComponent<Rigidbody> ().useGravity = true;
		player.GetComponent<CharacterController> ().enabled = true;
		player.GetComponent<FirstPersonController> ().enabled = true;

		player.rotation = Quaternion.Euler(player.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, player.rotation.eulerAngles.z);
		enterButton.SetActive(true);
		player.position = outVehiclePosition.position;	}
	
	public virtual void			SetPlayerTransform()
	{
		player.position = inVehiclePosition.position;
	}

	void Start ()
	{
		player = GameController.Instance.pltr;
		rbVehicle = GetComponent <Rigidbody>();
		Init ();
	}

	public virtual void Init() { }

	void Update ()
	{
		if (inVehicle) {
			// Keyboard and cross-platform axes are added together, so each component of movement
			// can range from -2 to 2 when both are held.
			float v = Input.GetAxis ("Vertical") + CrossPlatformInputManager.GetAxis ("Vertical");
			float h = Input.GetAxis ("Horizontal") + CrossPlatformInputManager.GetAxis ("Horizontal");
			movement = new Vector2(h, v);
			SetPlayerTransform();
		}
	}
}
