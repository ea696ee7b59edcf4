/*
 * Drives one creature. Each frame of play it picks the nearest hostile target, wanders with random
 * turns and state changes, and chases and strikes when aggressive. At zero health it runs a
 * one-time death sequence that turns the body into loot, then sinks and destroys it. Update is the
 * hub: ChangeState and PlayAnimation keep the Animator in step with State, GetTarget caches its
 * pick for a second, and trigger and collision handlers interrupt wandering through wtmr. It
 * shares BotSpawnPoint.allBots with the spawn points and removes itself when far, out of bounds or
 * dead so they can refill the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(LootItem))]
public class BotController : MonoBehaviour {
	[Header("Тип бота")]
	public BotType Type;

	[Header("Тип анимации")]
	public bool WithAnimation;
	/// <summary>
	/// Chooses the legacy Animation component (played by clip name) over the Animator (driven by
	/// the State and Speed parameters) on AnimationObject; WithAnimation turns both off.
	/// </summary>
	public bool IsAnimation;
	public GameObject AnimationObject;

	public GameObject[] particleWhileAttack;

	[Header("Настройка бота")]
	public int Scores = 50;
	public int HealthMax = 10;
	public float MoveSpeed = 1f;
	public float FarDistance = 180f;
	public float DistanceToFollow = 60f;
	public float DistanceToAttack = 2.2f;
	public float ChanceToAttack = 100f;
	public int Damage = 2;
	public float AttackTime = 1.5f;

    public float HealthCurrent;
	[HideInInspector] public bool isAlive = true;
	public float WaterHeight;
	public Transform AttackingPlace;
	public float CurrentDistance;

	public bool canShoot;
	/// <summary>
	/// Backing field for isFriendly; writing it directly skips the layer switch the property
	/// performs.
	/// </summary>
	public bool _isFriendly;
	public bool isElite;

	/// <summary>
	/// Friendly bots move to the Arrow layer and hostile ones to Bot; GetTarget pairs bots whose
	/// flags differ, and only hostile bots also target the player.
	/// </summary>
	public bool isFriendly{
		get{ 
			return _isFriendly;
		}
		set{
			_isFriendly = value;
			if (_isFriendly){
				gameObject.layer = LayerMask.NameToLayer("Arrow");
			}else{
				gameObject.layer = LayerMask.NameToLayer("Bot");
			}
		}
	}

	public bool canMoveInWater;
	/// <summary>
	/// Seconds a corpse lies before sinking; cut to zero once the player is more than 100 units
	/// away.
	/// </summary>
	private float deadTimer = 60f;
	private bool canAttack = true;

	[Header("Звуки Атаки/Урона/Смерти")]
	public AudioSource soundAttack;
	public AudioSource soundGetHit;
	public AudioSource soundDeath;
	/// <summary>
	/// Only the death sound checks this flag; PlaySound itself skips any missing source.
	/// </summary>
	private bool hasSound;

	public BotState State = BotState.Walk;
	public BotAggressiveness BehaviourType = BotAggressiveness.Aggressive;

	/// <summary>
	/// Base speed: MoveSpeed/2 after OnEnable, MoveSpeed while a target is in follow range, and 0
	/// when very close. Walk moves at 2.5 times it and Run at 4.5 times, so MoveSpeed 1 gives 1.25
	/// units per second when wandering and 2.5 when walking in pursuit.
	/// </summary>
	private float runSpeed;
	/// <summary>
	/// Yaw rate in degrees per second, drawn as a whole number on each change to Walk or Run and
	/// zeroed on a turnaround.
	/// </summary>
	private float turnSpeed;

	private float attackTimer;
	/// <summary>
	/// Turnaround pause: counts down to exactly 0, and while it is above 0 both the random state
	/// changes and chasing are skipped.
	/// </summary>
	public float wtmr;
	private float tmr;
	/// <summary>
	/// Out-of-border timer: stays 0 until leaving a botBorder trigger seeds it, then grows; past 3
	/// seconds the bot drops from allBots.
	/// </summary>
	private float uwtmr;

	public float lastSeenPlayer;

	//здоровье бота и полоска здоровья
	private BotHealthBar botHealthBar;

	//Глобальное направление
	private Quaternion tq;

	//Звуки атаки и работы
	private AudioSource sound;

	//Анимация

	private Animator animatorbot;
	private Animation animationbot;

	//Физическое тело
	private Rigidbody rb;

	private float barTimer;

	public Image icon;
	public GameObject canvas;
	public Transform currentTarget;
	private float findNewEnemyTimer;
	private const float findNewEnemy = 1f;
	private Quaternion rotationOnDeath;
	public BotInformer informer;

	/// <summary>
	/// LootItem stays disabled while the bot is alive and is enabled in Death, so only the body can
	/// be looted.
	/// </summary>
	void Awake () {
		GetComponent<LootItem>().enabled = false;
		HealthCurrent = HealthMax;
		tq = transform.rotation;

		sound = GetComponent<AudioSource> ();

		if (soundAttack != null && soundDeath != null && soundGetHit != null){
			hasSound = true;
		}else{
			Debug.LogWarning ("some sounds not found");
		}

		if (IsAnimation) {
			animationbot = AnimationObject.GetComponent<Animation> ();
		} else {
			animatorbot = AnimationObject.GetComponent<Animator> ();
		}
		rb = GetComponent<Rigidbody> ();
	}

	void Start () 
	{

	}

	/// <summary>
	/// State is set before PlayAnimation because the Animator path reads State; runSpeed restarts
	/// at half speed for wandering.
	/// </summary>
	void OnEnable ()
	{
		State = BotState.Walk;
		PlayAnimation("walk");
		ChangeState(BotState.Walk);
		runSpeed = MoveSpeed/2;
	}

	/// <summary>
	/// Walk and Run draw a new turn rate; Idle, Attack and Death keep the previous one.
	/// </summary>
	void ChangeState(BotState a)
	{
		State = a;
		if (State == BotState.Idle) {
			PlayAnimation("idle");
		} else if (State == BotState.Walk) {
			PlayAnimation("walk");
			turnSpeed = Random.Range (-45, 45);
		} else if (State == BotState.Run) {
			PlayAnimation("run");
			turnSpeed = Random.Range (-65, 65);
		} else if (State == BotState.Attack) {
			PlayAnimation("attack");
		} else if (State == BotState.Death) {
			PlayAnimation("death");
		}
	}

	void Update ()
	{
		#region Поиск ближайшего для бота цели

		// The timer runs even outside play, so the first GetTarget after a pause rescans at once.
		findNewEnemyTimer += Time.deltaTime;

		#endregion
		
		if (GameController.Instance.playerData.gameState == GameController.GameState.Game)
		{
			if (isAlive) 
			{
				//здоровье
				if (HealthCurrent > 0) 
				{
					//Удаление мульков
					uwtmr = uwtmr <= 0 ? 0 : uwtmr + Time.deltaTime;
					if (uwtmr > 3 ) {
						if (BotSpawnPoint.allBots != null)
						if (BotSpawnPoint.allBots.Contains (gameObject)) {
							BotSpawnPoint.allBots.Remove (gameObject);
						}
					}

					//Возвращаем бота
					Vector3 pos = transform.position;
					// Falling below y = -1 resets the local position to zero, which puts a bot
					// parented to its spawn point back on that point.
					if (pos.y < -1) {
						transform.localPosition = Vector3.zero;
					}
					// дистанция

					var target = GetTarget();
					if (target){
						// Distance is measured from AttackingPlace, not from the pivot; with no
						// target it keeps its last value.
						CurrentDistance = Vector3.Distance (target.position, AttackingPlace.position);
						// Beyond FarDistance the bot leaves allBots, so it stops counting toward
						// BotSpawnPoint's scene cap, though the object stays.
						if (CurrentDistance > FarDistance) {
							if (BotSpawnPoint.allBots != null)
							if (BotSpawnPoint.allBots.Contains (gameObject)) {
								BotSpawnPoint.allBots.Remove (gameObject);
							}
						}
					}

					//если бот мал здоровья или пережил тяжелые времена
					if (HealthCurrent < HealthMax) {
						// Any damage escalates for good: Calm becomes Aggressive and Weak becomes
						// Flee.
						if (BehaviourType == BotAggressiveness.Calm) {
							BehaviourType = BotAggressiveness.Aggressive;
						} else if (BehaviourType == BotAggressiveness.Weak) {
							BehaviourType = BotAggressiveness.Flee;
						}
					} 

					if (State == BotState.Run) {
						// Only yaw is kept, so any pitch or roll from physics is cleared each
						// frame.
						transform.rotation = Quaternion.Euler (new Vector3 (0, transform.rotation.eulerAngles.y + turnSpeed * Time.deltaTime, 0));
						transform.position += transform.forward * (runSpeed * 4.5f) * Time.deltaTime;
					} else if (State == BotState.Walk) {
						transform.rotation = Quaternion.Euler (new Vector3 (0, transform.rotation.eulerAngles.y + turnSpeed * Time.deltaTime, 0));
						transform.position += transform.forward * (runSpeed * 2.5f) * Time.deltaTime;
					} else if (State == BotState.Idle) {
						transform.rotation = Quaternion.Euler (new Vector3 (0, transform.rotation.eulerAngles.y, 0));
					}

					//движение бота всегда
					wtmr = wtmr <= 0 ? 0 : wtmr - Time.deltaTime;
					// Every 2 seconds a number from 0 to 9 is drawn: 1 gives Walk (Idle for fish),
					// 2 gives Run, 3 gives Walk for non-fish, and any other value keeps the state,
					// so about seven draws in ten change nothing.
					if (wtmr == 0) {
						tmr += Time.deltaTime;
						if (tmr > 2) {
							tmr = 0;
							int state = Random.Range (0, 10);
							if (state == 1) {
								if (Type != BotType.Fish) {
									ChangeState (BotState.Walk);
								} else {
									ChangeState (BotState.Idle);
								}
							} else if (state == 2) {
								ChangeState (BotState.Run);
							} else if (state == 3 && Type != BotType.Fish) {
								ChangeState (BotState.Walk);
							}
						}
						//атакуя если игрок очень близко к нему
						if( CurrentDistance < DistanceToFollow && target != null)
						{
							//если бот agressive, то он начинает атаковать игрока
							if (BehaviourType == BotAggressiveness.Aggressive)
							{
								runSpeed = MoveSpeed;
								//если игрок в зоне действий бота, то он атакует
								tq = Quaternion.LookRotation (target.position - transform.position, Vector3.up);
								transform.rotation = Quaternion.Euler (new Vector3 (0, tq.eulerAngles.y, 0));
								// The cooldown counts down to exactly 0 and an attack resets it to
								// AttackTime, so with AttackTime 1.5 strikes land at most every
								// 1.5 seconds.
								attackTimer = attackTimer > 0 ? attackTimer - Time.deltaTime : 0;
								if (attackTimer == 0) {
									canAttack = true;
								} else {
									canAttack = false;
								}

								//кулдаун атаки 
								if (canAttack)
								{
									if (CanAttack())
									{										
										PlaySound (BotSounds.Attack);
										ChangeState (BotState.Attack);
										canAttack = false;

										attackTimer = AttackTime;
										// Damage goes to the player's data when the target has a
										// first-person controller, otherwise to another bot. If
										// that hit kills the bot, GetTarget is asked again, though
										// it returns the cached target until its one-second
										// rescan.
										if (currentTarget.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>()){
											GameController.Instance.playerData.ChangeHealth (-Damage, true, true, "enemy");
										}else if (currentTarget.GetComponent<BotController>()){
											if (currentTarget.GetComponent<BotController>().GetHit(Damage)){
												currentTarget = GetTarget();
											}
										}
									}
									else
									{
										// Out of reach, an attacking or idle bot goes back to
										// walking toward the target.
										if (State == BotState.Attack || State == BotState.Idle) {
											ChangeState (BotState.Walk);
										}

									}
								}

								//если он сильно рядом, то он останавливается
								if (CurrentDistance < DistanceToAttack * 0.5f) {
									runSpeed = 0f;
								} else {
									runSpeed = MoveSpeed;
								}
							}
							else
							{
								runSpeed = MoveSpeed;
							}
						}
					}
				} else {
					// Death runs once because it clears isAlive; the facing is stored so
					// DelayedDestroy can restore tq.
					rotationOnDeath = tq;
					Death ();
				}
			} else if (deadTimer > 0) {
				// The body lies deadTimer seconds, then sinks and goes.
				DelayedDestroy ();
			}
		}
	}

	/// <summary>
	/// Rescans at most once per findNewEnemy seconds and otherwise returns the cached
	/// currentTarget. Candidates are living bots of the opposite friendliness plus, for hostile
	/// bots, the player; the nearest by squared distance wins, and with none the result is null.
	/// </summary>
	private Transform GetTarget()
	{
		
		if (findNewEnemyTimer > findNewEnemy){
			findNewEnemyTimer = 0;

			List<Transform> enemies = new List<Transform>();
			var bots= FindObjectsOfType<BotController>();
			for (int i = 0; i < bots.Length; i++) {
				if (bots[i].isFriendly != isFriendly && bots[i].isAlive){
					enemies.Add(bots[i].transform);
				}
			}
			if (!isFriendly){
				enemies.Add(GameController.Instance.pltr);
			}

			float max = float.MaxValue;
			currentTarget = null;

			for (int i = 0; i < enemies.Count; i++) {
				float temp = (enemies[i].position - transform.position).sqrMagnitude;
				if (temp < max){
					max = temp;
					currentTarget = enemies[i];
				}
			}
		}

		return currentTarget;
	}

	/// <summary>
	/// Attack range check; subclasses can override it.
	/// </summary>
	protected virtual bool CanAttack()
	{
		return CurrentDistance < DistanceToAttack;
	}

	/// <summary>
	/// Shows the attack particle objects for 0.2 seconds, then hides them.
	/// </summary>
	private IEnumerator ParticleShoot(){
		for (int i = 0; i < particleWhileAttack.Length; i++) {
			particleWhileAttack [i].SetActive (true);
		}
		yield return new WaitForSeconds (0.2f);
		for (int i = 0; i < particleWhileAttack.Length; i++) {
			particleWhileAttack [i].SetActive (false);
		}
	}

	/// <summary>
	/// Restarts the chosen clip from the beginning if it is already playing; a missing source is
	/// skipped.
	/// </summary>
	private void PlaySound(BotSounds clip)
	{
		AudioSource sound = null;
		if (clip == BotSounds.Attack){
			sound = soundAttack;
		}else if (clip == BotSounds.GetHit){
			sound = soundGetHit;
		}else if (clip == BotSounds.Death){
			sound = soundDeath;
		}

		if (sound == null){
			return;
		}

		if (sound.isPlaying) {
			sound.Stop ();
		}
		sound.Play();
	}

	/// <summary>
	/// One-time switch from living creature to lootable corpse: hides the resource bar, awards
	/// Scores as XP, logs an analytics event and enables LootItem.
	/// </summary>
	private void Death()
	{
		if (GetComponent<SkillObject>()){
			GetComponent<SkillObject>().Destroy();
		}

		GameController.Instance.healthBarForResources.SetValue (-1, Color.red, isElite);
		isAlive = false;
		GameController.Instance.playerData.PlayerXPAdd (Scores);
		LANRIDORFlurry.Instance.pSetEventKeyVal("KillAnimal", gameObject.name);
		GetComponent<LootItem>().enabled = true;
		// A vertical capsule (direction 1, the Y axis) is grown by 1.2, laid along Z and lowered
		// by its new radius, then disabled.
		GetComponent<CapsuleCollider> ().radius *= 1.2f;
		GetComponent<CapsuleCollider> ().height *= 1.2f;
		if (GetComponent<CapsuleCollider> ().direction == 1) {
			GetComponent<CapsuleCollider> ().direction = 2;
			var tempDir =GetComponent<CapsuleCollider>().center;
			tempDir.y -= GetComponent<CapsuleCollider>().radius;
			GetComponent<CapsuleCollider>().center = tempDir ;
		}
		GetComponent<CapsuleCollider> ().enabled = false;

		// Child box colliders shrink to 1% of their size at the local origin.
		var cols = GetComponentsInChildren<BoxCollider> ();
		for (int i = 0; i < cols.Length; i++) {
			cols [i].center = Vector3.zero;
			cols [i].size *= 0.01f;
		}

		canvas.gameObject.SetActive (false);
		GetComponent<Rigidbody> ().useGravity = true;
		//animation
		State = BotState.Death;
		if (hasSound){
			PlaySound(BotSounds.Death);
		}
		PlayAnimation ("death");
		// The owner is informed one second later, after the death animation has started.
		StartCoroutine (LateInform ());
	}

	IEnumerator LateInform()
	{
		yield return new WaitForSeconds (1);
		if (informer != null) {
			informer.BotIsDead (this);
		}
	}

	/// <summary>
	/// The legacy path crossfades to the named clip and logs an error if the clip is missing. The
	/// Animator path sets State from the enum and Speed from the name (0.5 for walk, 1 for run, 0
	/// otherwise), so State must be assigned before this call.
	/// </summary>
	public void PlayAnimation(string name) 
	{
		if (WithAnimation) {
			if (IsAnimation) {
				//Animation
				if (animationbot [name]) {
					animationbot.CrossFade (name);
				} else {
					Debug.LogError ("А ну быстро запилил мне анимацию " + name + " на " + base.name + " боте!");
				}
			} else {
				animatorbot.SetInteger ("State", (int)State);
				//is this animator
				switch (name) {
				case "walk":
					animatorbot.SetFloat ("Speed", 0.5f);
					break;
				case "run":
					animatorbot.SetFloat ("Speed", 1.0f);
					break;
				case "idle":
				case "attack":
				case "death":
					animatorbot.SetFloat ("Speed", 0.0f);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Returns true when health ends at 0, including hits on a bot that is already dead. Being hit
	/// from beyond follow range starts Follow.
	/// </summary>
	public bool GetHit(float dmg)
	{
		bool status = false;
		HealthCurrent -= dmg;
		if (HealthCurrent <= 0) {
			HealthCurrent = 0;
			status = true;
		}
		PlaySound (BotSounds.GetHit);
		if (CurrentDistance > DistanceToFollow) {
			StartCoroutine (Follow ());
		}
		return status;
	}

	/// <summary>
	/// Widens DistanceToFollow to twice the current distance for 20 seconds: a bot hit at 90 with a
	/// range of 60 chases out to 180, then returns to 60.
	/// </summary>
	IEnumerator Follow()
	{
		print ("startFollow" );
		float saved = DistanceToFollow;
		DistanceToFollow = CurrentDistance*2;
		yield return new WaitForSeconds (20);
		DistanceToFollow = saved;
	}

	/// <summary>
	/// Called each frame after death while deadTimer is positive; once the timer reaches 0 Update
	/// stops calling it, so Disappear runs once.
	/// </summary>
	void DelayedDestroy() {
		rb.Sleep ();
		tq = rotationOnDeath;
		deadTimer -= Time.deltaTime;
		if (Vector3.Distance (transform.position, GameController.Instance.pltr.position) > 100) {
			deadTimer = 0;
		}
		if (deadTimer <= 0) {
			Disappear ();
		}

	}

	public void Disappear()
	{
		if (BotSpawnPoint.allBots.Contains (gameObject)) {
			BotSpawnPoint.allBots.Remove (gameObject);
		}
		//затонул
		StartCoroutine (LateDisappear ());

	}

	/// <summary>
	/// Makes the body kinematic and lowers it 1 unit in 50 steps about 0.03 seconds apart, then
	/// destroys it.
	/// </summary>
	IEnumerator LateDisappear()
	{
		GetComponent<Rigidbody> ().isKinematic = true;
		for (int i = 0; i < 50; i++) {
			transform.position += Vector3.down * 1f / 50;
			yield return new WaitForSeconds (0.03f);
		}
		Destroy (gameObject);
	}

	/// <summary>
	/// For bots that cannot swim, water makes a non-fish turn fully around and pause wandering for
	/// 5 seconds. For unanimated non-fish, any other non-player trigger gives a 10-second pause and
	/// a reverse turn with up to 50 degrees of jitter.
	/// </summary>
	private void OnTriggerEnter(Collider col)
	{
		if (!canMoveInWater) {
			if (col.tag != "Player" && HealthCurrent > 0) {
				if (col.gameObject.layer == LayerMask.NameToLayer ("Water") && Type != BotType.Fish) {
					wtmr = 5;
					turnSpeed = 0;
					tq = transform.rotation;
					transform.rotation = Quaternion.Euler (new Vector3 (0, tq.eulerAngles.y + 180, 0));
				} else {
					if (!WithAnimation) {
						if (Type != BotType.Fish) {
							wtmr = 10;
							turnSpeed = 0;
							tq = transform.rotation;
							transform.rotation = (Quaternion.Euler (new Vector3 (0, tq.eulerAngles.y + 180 + Random.Range (-50, 50), 0)));
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Leaving a botBorder trigger starts uwtmr, which removes the bot from allBots after 3
	/// seconds.
	/// </summary>
	private void OnTriggerExit(Collider col) 
	{
		if (!canMoveInWater) {
			if (col.tag != "Player" && HealthCurrent > 0) {
				if (col.tag == "botBorder" && Type != BotType.Fish) {
					uwtmr = Time.deltaTime;
				}
			}
		}
	}

	/// <summary>
	/// Bumping into something turns an unanimated non-fish around for 3 seconds, but only when no
	/// pause is already running.
	/// </summary>
	private void OnCollisionEnter(Collision col)
	{
		if (!canMoveInWater) {
			if (!WithAnimation) {
				if (Type != BotType.Fish && wtmr == 0) {
							wtmr = 3;
							turnSpeed = 0;
							tq = transform.rotation;
							transform.rotation = Quaternion.Euler (new Vector3 (0, tq.eulerAngles.y + 180 + Random.Range (-50, 50), 0));
				}
			}
		}
	}

	/// <summary>
	/// Only sets isAlive; it does not enable or disable the GameObject.
	/// </summary>
	public void SetActive(bool on)
	{
		isAlive = on;
	}

	/// <summary>
	/// Unregisters from the parent spawn point's lists.
	/// </summary>
	void OnDestroy()
	{
		var temp = GetComponentInParent<BotSpawnPoint>();
		if (temp != null){
			temp.RemoveBot(gameObject);
		}
	}
}
