/*
 * Flies a plane that the player boards by touching it. OnTriggerEnter seats a tagged Player when
 * timer is 0 and shows the exit button by scaling it up. SetInCarFalse lets the player off, hides
 * the button and starts a 5-second timer before boarding works again. While the player is aboard,
 * FixedUpdate reads input and a ground raycast and applies flight or ground physics. Update keeps
 * the player pinned to playerPlace.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.CrossPlatformInput;

public class VehicleAirplane : MonoBehaviour
{

	public  float      timer       = 0;
	public  bool       inAirplane;
	public	bool	   inAir;
	
	public  float      speed;
	public	float	   speedRot;
	
	public	Transform  wheel            ;
	public  Transform  playerPlace      ;
	
	private Rigidbody  rb               ;
	private Transform  pltr             ;
	private GameObject btn              ;
	
	private	float	   lerpSpeed;
	
	private	float		h;
	private	float		v;
	private	float		acc;
	private float		acct;
	private float		accc;
	private float		qe;
	
	private	Vector3	  vdown	= new Vector3(0,-1,0);

	
	public void	SetInCarFalse	()
	{
		timer            =          5;
		inAirplane       =      false;
		
		pltr.GetComponent<AudioSource>                	 ().enabled       			= true;
		pltr.GetComponent<Rigidbody>                  	 ().useGravity       		= true;
		pltr.GetComponent<FirstPersonController>		 ().m_UseHeadBob     		= true;
		pltr.GetComponent<CharacterController> 			 ().enabled       			= true;
		btn.transform.localScale  							 = new Vector3(0,0,0);
		
		pltr.rotation = Quaternion.Euler(0f, pltr.rotation.eulerAngles.y, 0f);
	}
	
	void Awake()
	{
		lerpSpeed = Vehicle.LERP_SPEED;
		// Both objects are found by name in Awake, so the scene needs objects named
		// ButtonExitFromVehicle and FPSController.
		btn       = GameObject.Find("ButtonExitFromVehicle");
		pltr      = GameObject.Find("FPSController").transform;
		rb        = GetComponent<Rigidbody>();
	}
	
	void OnTriggerEnter(Collider col)
	{
		
		if (col.tag == "Player" && timer == 0)
		{
			inAirplane                                              = true;
			pltr.GetComponent<CharacterController> 					().enabled       			= false;
			pltr.GetComponent<AudioSource>                   	 	().enabled       			= false;
			pltr.GetComponent<Rigidbody>                           	().useGravity    			= false;
			pltr.GetComponent<FirstPersonController>				().m_UseHeadBob    			= false;
			btn.transform.localScale  							 	= new Vector3(1,1,1);
			
			pltr.rotation = Quaternion.Euler(pltr.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, pltr.rotation.eulerAngles.z);
		}
		
	}
	
	void FixedUpdate()
	{
		h 							= CrossPlatformInputManager.GetAxis("Horizontal");
		v 							= CrossPlatformInputManager.GetAxis("Vertical");
		acc							= CrossPlatformInputManager.GetAxis("Acceleration");
		qe							= CrossPlatformInputManager.GetAxis("QE");                                                                                                          
		// A 1-unit ray down from the wheel decides inAir; it runs whether or not anyone is aboard.
		if(Physics.Raycast(wheel.position,-wheel.up,1))
		{
			inAir					= false;
		}else
		{
			inAir					= true;
		}

		if (inAirplane)
		{
			if (inAir){
				
				rb.drag = 3f;
				
				if    (Mathf.Abs (v) > 0.1f){
					transform.Rotate(speedRot * v * 0.75f * Time.fixedDeltaTime,0, 0);
				}
				
				if    (Mathf.Abs (h) > 0.1f){
					transform.Rotate(0, 0, speedRot * h *-2f * Time.fixedDeltaTime);
				}
				if    (Mathf.Abs (qe) > 0.1f){
					transform.Rotate(0, speedRot * qe * 0.8f * Time.fixedDeltaTime, 0);
				}
				if    (Mathf.Abs (acc) > 0.1f){
					// accc climbs by fixed time while throttle is held and caps at 5 after 5
					// seconds. It falls at a quarter of that rate when released, so draining from
					// 5 takes 20 seconds.
					accc+= Time.fixedDeltaTime;
					if (accc>5)accc=5;
					rb.AddForce (transform.up * accc/4.5f);
					transform.Rotate(speedRot * -0.011f * Time.fixedDeltaTime,0, 0);
				}else{
					accc-= Time.fixedDeltaTime*0.25f;
					if (accc<0)accc=0;
				}
				
				// In the air, thrust is speed times 0.5 plus speed times accc over 5, so at accc 5
				// the forward force is 1.5 times speed.
				rb.AddForce (transform.forward * speed * 0.5f);
				rb.AddForce (transform.forward * speed * accc/5f);
				
			}else{
				
				rb.drag = 2.5f;
				if    (Mathf.Abs (v) > 0.1f){
					rb.AddTorque(transform.right * speedRot * v*0.002f);
				}
				
				if    (Mathf.Abs (h) > 0.1f){
					// Ground turning scales with squared velocity, so a stopped plane cannot turn.
					transform.Rotate(0, speedRot* h*0.04f * rb.velocity.sqrMagnitude * Time.fixedDeltaTime, 0);
				}
				if    (Mathf.Abs (acc) > 0.1f){
					accc+= Time.fixedDeltaTime;
					if (accc>5)accc=5;
					rb.AddForce (transform.up * rb.velocity.sqrMagnitude * 0.15f *acc);
					rb.AddTorque(transform.right * speedRot * -0.07f);
				}else
				{
					accc-= Time.fixedDeltaTime*0.25f;
					if (accc<0)accc=0;
				}
				// On the ground only the accc term pushes forward; there is no base thrust.
				rb.AddForce (transform.forward * speed * accc/5f);
			}
		}
		
	}
	void Update()
	{
		if(timer>0)
		{
			timer-=Time.deltaTime;
			
		}else
		{
			// Clamping to exactly 0 is needed because OnTriggerEnter boards only when timer equals
			// 0.
			timer	=0;
		}
		
		
		if (inAirplane)
		{
			// Lerp's t is Time.time times 0.0025, clamped to 1, so it grows with total play time:
			// t is 0.25 at 100 seconds, and the rotation snaps fully after 400.
			pltr.rotation = Quaternion.Lerp(pltr.rotation,playerPlace.rotation,Time.time*lerpSpeed);
			pltr.position=playerPlace.position;
		}
		
		
	}
}
