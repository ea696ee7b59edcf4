/*
 * Drives a car that the player boards by touching it, in the same way as the airplane script. A
 * tagged Player is seated when timer is 0, and SetInCarFalse lets them off with a 5-second
 * re-boarding delay. FixedUpdate applies ground driving forces, and Update pins the player to
 * playerPlace with the same eased rotation.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;

public class VehicleCar : MonoBehaviour
{
	public  float      timer       = 0;
	public	bool	   inCar=false;
	public  bool       inAir;

	public  float      speed;
	public	float	   speedRot;

	public  Transform  wheel            ;
	public  Transform  playerPlace      ;

	private Rigidbody  rb;
	private Transform  pltr             ;
	private GameObject btn;

	private	Vector3	  vdown	= new Vector3(0,-1,0);
	private float	  lerpSpeed;

	private	float		h;
	private	float		v;
	
	public void		SetInCarFalse()
	{
		timer			=		5;
		inCar=false;
		pltr.GetComponent<AudioSource>                          ().enabled       = true;
		pltr.GetComponent<Rigidbody>                            ().useGravity    = true;
		pltr.GetComponent<FirstPersonController>				().m_UseHeadBob  = true;
		btn.transform.localScale  							    = new Vector3(0,0,0);
		pltr.rotation = Quaternion.Euler(0f, pltr.rotation.eulerAngles.y, 0f);

	}	
	void		Awake()
	{
		
		lerpSpeed 				=		Vehicle.LERP_SPEED;
		btn						= GameObject.Find("ButtonExitFromVehicle");
		pltr 					= GameObject.Find("FPSController").transform;
		rb 						= GetComponent<Rigidbody>();
	}
	void        OnTriggerEnter(Collider col)
	{
		// timer reaches exactly 0 only through the clamp in Update, and this equality depends on
		// it.
		if (col.tag == "Player" && timer == 0)
		{
			inCar   = true;
			pltr.GetComponent<AudioSource>                          ().enabled       = false;
			pltr.GetComponent<Rigidbody>                            ().useGravity    = false;
			pltr.GetComponent<FirstPersonController>				().m_UseHeadBob  = false;

			btn.transform.localScale  							    = new Vector3(1,1,1);
			
			pltr.rotation = Quaternion.Euler(pltr.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, pltr.rotation.eulerAngles.z);

		}

	}

	void		FixedUpdate()
	{
		h 										= CrossPlatformInputManager.GetAxis("Horizontal");
		v 										= CrossPlatformInputManager.GetAxis("Vertical");
		if(Physics.Raycast(wheel.position,-wheel.up,1))
		{
			inAir								= false;
		}else
		{
			inAir								= true;
		}

		if (inCar)
		{	
			
			// No force is applied while the wheel ray finds no ground within 1 unit.
			if (!inAir)
			{
				if    (Mathf.Abs (v) > 0.1f){
					if (v<0){
						// Reverse input is cut to 70%, so a full reverse v of -1 pushes with -0.7
						// times speed.
						v *= 0.7f;
					}
					rb.AddForce (transform.forward * speed * v);
				}
				
				if    (Mathf.Abs (h) > 0.1f){
					// Torque is multiplied by v, so steering flips direction in reverse and fades
					// to nothing as v nears 0; h of 1 with v of -1 gives -0.7 times speedRot.
					rb.AddTorque(transform.up * speedRot* h*v);
				}
				
			}
		}
		
		
		
	}
	void		Update()
	{
		if(timer>0)
		{
			timer-=Time.deltaTime;

		}else
		{
			timer	=0;
		}
		
		
		if (inCar)
		{
			pltr.rotation = Quaternion.Lerp(pltr.rotation,playerPlace.rotation,Time.time*lerpSpeed);
			pltr.position=playerPlace.position;
			
			
		}
	}
}
