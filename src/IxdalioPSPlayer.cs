using UnityEngine;

/// <summary>
/// Ixdalio ps player.
/// </summary>
[System.Serializable]
public class IxdalioPSPlayer : MonoBehaviour
{
	private bool thrust;
	private bool loop;
	private float dropCounter;
	private float thrustCounter;
	
	[Tooltip ("Gravity when not controlling plane.")]
	public float gravityOff = 2;
	
	[Tooltip ("Gravity when controlling plane.")]
	public float gravityOn = 1;
	
	[Tooltip ("Airplane won't move without the engine running.")]
	public bool engineOn;
	
	[Tooltip ("How fast will the plane steer.")]
	public float steeringAngle = 250;
	
	[Tooltip ("Transform containing smoke trails.")]
	public Transform smokeTR;
	
	private ParticleSystem smokePS;
	
	private float life = 1;
	
	// Starting position of the rigidbody
	private Vector2 startPosition;
	
	[Tooltip ("How much damage taken on collisions.")]
	public float collisionMultiplier = 10;
	
	// checkpoint passed
	private IxdalioPSCheckpoint checkpoint;
	
	[Tooltip ("How high up can the plane fly.")]
	public float maxFlightHeight = 2;

	// drag of this object
	private float saveDrag;
	
	// has reached goal?
	private bool reachedGoal;
	
	// additional forward speed
	private float enginePower = 1;
	
	// changes in this checkpoint star counter
	private int checkPointStarCounter;
	
	// references
	[Tooltip ("Reference to the ghost recorder.")]
	public IxdalioPSRecorder recorder;
	
	// sound source
	[HideInInspector]
	public AudioSource sound;
	
	// rigidbody
	public Rigidbody2D cacheRB;

	// sounds
	[Tooltip ("Sound to play when player crashes into ground")]
	public AudioClip hitSound;
	private bool canPlayHitSound = true;
	[Tooltip ("Sound to play when player crashes and dies")]
	public AudioClip crashSound;
	[Tooltip ("Sound to play when engine is running")]
	public AudioClip engineSound;
	public float engineVolume = 0.25F;

	// invisible references, don't assign them
	// private references
	private IxdalioPSCamera cam;

	// reference to FX controller
    private IxdalioPSFXController FX;

	//reference to game controller
	private IxdalioPSGameController game;
	
	//additional functions
	// reference to itself
	[System.NonSerialized]
	public static IxdalioPSPlayer instance;
	
	void OnApplicationQuit ()
	{
		instance = null;
	}
	
	void Awake ()
	{
		if (instance)
		{
			Destroy (gameObject);
		}
		else
		{
			instance = this;
			DontDestroyOnLoad (gameObject);
		}
	}
	
	//called once at the start
	void Start ()
	{
		GetReferencesToSingletons ();
	
		cacheRB = (Rigidbody2D) GetComponent (typeof (Rigidbody2D));
		
		saveDrag = cacheRB.drag;
		
		//disable smoke
		smokePS = (ParticleSystem) smokeTR.GetComponent (typeof (ParticleSystem));
		smokePS.Stop ();
		
		// starting position
		startPosition = this.cacheRB.position;
		
		//audio source
		sound = (AudioSource) GetComponent (typeof (AudioSource));
		
		// set clip
		sound.audio.clip = engineSound;
		
		sound.Play ();
		
		sound.volume = 0;
		
		if (game)
		{
			gameObject.SetActive (false);
		}
	}
	
	public void GetReferencesToSingletons ()
	{
		cam = IxdalioPSCamera.instance;
		
		game = IxdalioPSGameController.instance;
		
		FX = IxdalioPSFXController.instance;
		
		recorder = IxdalioPSRecorder.instance;
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update ()
	{
		// input
		if (Input.GetButtonDown ("Jump") || Input.GetMouseButtonDown (0))
		{
			if (!reachedGoal)
			{
				if (game && game.mode == "Game" || !game)
				{
					thrust = true;
					
					if (!(life <= 0) && !engineOn)
					{
						cam.Follow (transform);
						
						if (Mathf.Abs (cam.transform.position.x - cacheRB.position.x - cam.cameraOffset.x) < 5)
						{
							engineOn = true;
							
							smokePS.Play ();
							
							if (game)
								game.level.StartTimer ();
							
							if (recorder)
								recorder.StartRecord ();
						}
					}
				}
			}
		}
		if (Input.GetButtonUp ("Jump") || Input.GetMouseButtonUp (0))
		{
			thrust = false;
		}
	}
	
	// calculations for forces every frame
	void FixedUpdate ()
	{
		if (engineOn)
		{
			// pitch modulation
			float mod = Mathf.Sin (Time.time * 50) * 0.5F;
			
			// maximum flight height
			if (thrust && !(cacheRB.position.y >= maxFlightHeight))
			{
				Throttle ();
				
				// sound
				sound.volume = engineVolume;
				sound.pitch = mod + 3;
			}
			else
			{
				// sound pitch
				sound.pitch = mod + 2.25F;
				
				// go down if user is not controlling
				dropCounter = Mathf.Clamp01 (dropCounter);
				
				if (!(cacheRB.rotation % 180 >= 180))
				{
					cacheRB.rotation = Mathf.LerpAngle (cacheRB.rotation, -45, Time.deltaTime * dropCounter * 5);
					loop = false;
					
					dropCounter += Time.deltaTime;
				}
				else
				{
					cacheRB.rotation = Mathf.LerpAngle (cacheRB.rotation, -135, Time.deltaTime * dropCounter * 6);
					loop = true;
					
					dropCounter += Time.deltaTime;
				}
				
				// gravity
				cacheRB.gravityScale = gravityOff;
				thrustCounter = 0;
			}
			
			// add speed
			cacheRB.AddForce (transform.right * 800 * enginePower * Time.deltaTime);
			
			if (reachedGoal)
			{
				enginePower -= Time.deltaTime;
				
				Mathf.Clamp01 (enginePower);
				
				if (enginePower <= 0)
				{
					engineOn = false;
					cacheRB.isKinematic = true;
				}
			}
			else
			{
				if (enginePower > 1)
				{
					enginePower -= Time.deltaTime;
					
					if (enginePower < 1)
						enginePower = 1;
				}
			}
		}
		else
		{
			sound.volume = Mathf.Clamp01 (sound.volume - Time.deltaTime);
		}
	}
	
	//flying up
	public void Throttle ()
	{
		// go down
		dropCounter -= Time.deltaTime * 2;
		
		// rotate
		thrustCounter = Mathf.Clamp01 (thrustCounter + Time.deltaTime * 4);
		cacheRB.rotation = cacheRB.rotation + steeringAngle * thrustCounter * Time.deltaTime;
		
		// gravity
		cacheRB.gravityScale = gravityOn;
		
		if (life < 1)
			life = Mathf.Clamp01 (life + Time.deltaTime);
	}
	
	// when hitting the ground or a platform
	void OnCollisionStay2D (Collision2D col)
	{
		if (col.transform.CompareTag ("Ground"))
		{
			life = Mathf.Clamp01 (life - Time.deltaTime * collisionMultiplier);
		}
		else if (col.transform.CompareTag ("Platform"))
		{
			// do a backflip
			if (engineOn)
			{
				cacheRB.AddForce (Vector2.right * Time.deltaTime * 100);
				cacheRB.rotation = cacheRB.rotation + 180 * Time.deltaTime * cacheRB.velocity.x;
			}
		}
		
		// player died, crashing
		if (life == 0 && engineOn)
		{
			Crash ();
		}
	}
	
	// crash sound and FX
	void OnCollisionEnter2D (Collision2D col)
	{
		if (canPlayHitSound)
		if (col.transform.CompareTag ("Ground"))
		{
			canPlayHitSound = false;
			Invoke ("CanPlayHit", 0.15F);
			
			// do FX
			FX.Play (1, cacheRB.position);
			
			SoundController.instance.Play (hitSound, Random.Range (0.75F, 1F), Random.Range (1.25F, 0.75F));
		}
	}
	
	// reactivates ability to play hit sound
	public void CanPlayHit ()
	{
		canPlayHitSound = true;
	}
	
	public void Crash ()
	{		
		// sound
		SoundController.instance.Play (crashSound);
		
		engineOn = false;
		cacheRB.drag = 0;
		cacheRB.gravityScale = 1;
		cacheRB.AddForce (new Vector2 (Random.Range (-500, 500), Random.Range (350, 750)));
		cacheRB.AddTorque (Random.Range (-50, 50));
		cacheRB.fixedAngle = false;
		
		FX.Play (0, cacheRB.position);
		
		//record to recorder
		if (recorder)
			recorder.SetDeathTime ();

		// remove current checkpoint stars
		if (game)
		game.level.starCounter = game.level.starCounter - checkPointStarCounter;
		
		// clear
		checkPointStarCounter = 0;
		
		// update stars
		if (game)
			game.level.UpdateStars ();
					
		if (game)
		{
			game.level.Crash ();
		}
		
		// can reset now
		Invoke ("Reset", 2);
	}
	
	// restart game with new scene
	public void Restart ()
	{
		// reset values to new stats
		checkpoint = null;
		
		ResetProperties ();
		
		engineOn = false;
		
		// camera follows plane
		cam.follow = transform;
		cam.StartPosition (cacheRB.position);

		if (recorder)
			recorder.Clear ();
	}
	
	//resets values to checkpoint or start values
	public void Reset ()
	{
		// wait to come to a halt
		if (cacheRB.velocity.sqrMagnitude > 1)
		{
			Invoke ("Reset", 1);
		}
		else
		{
			FX.Play (1, cacheRB.position);
			
			ResetProperties ();
		}
	}
	
	// resets rigidbody properties
	public void ResetProperties ()
	{
		cacheRB.drag = saveDrag;
	
		// rigidbody
		cacheRB.isKinematic = false;
		enginePower = 1;
		
		// FX particles
		smokePS.Stop ();
		
		// tell recorder to stop recording this time
		if (recorder)
			recorder.StopRecord ();
		
		// reset life and force
		life = 1;
		cacheRB.velocity = Vector2.zero;
		cacheRB.fixedAngle = true;
		cacheRB.gravityScale = 0;
		cacheRB.rotation = 0;
		
		reachedGoal = false;
		
		//position reset to checkpoint or start
		if (checkpoint)
		{
			checkpoint.Reset ();
		}
		else
		{
			cacheRB.position = startPosition;
		}
	}
	
	public void Goal ()
	{
		if (game)
			game.level.Goal ();

		reachedGoal = true;
		enginePower = 1;
	}

	// ON THIS INSTANCE OF COLLIDER
	void OnTriggerEnter2D (Collider2D col)
	{	
		if (life > 0)
		{
		
			if (col.transform.CompareTag ("Pickup"))
			{
				IxdalioPSPickup pickup = (IxdalioPSPickup) col.transform.GetComponent (typeof (IxdalioPSPickup));
				
				//remove it from the scene
				pickup.PickMeUp ();
				
				if (pickup.type == "Star")
				{
					// record to game controller
					if (game)
						game.level.starCounter = game.level.starCounter + 1;
					
					// record to checkPoint star counter
					checkPointStarCounter ++;
					
					// update UI
					if (game)
						game.level.UpdateStars ();
					return;
				}
				else if (pickup.type == "Speed")
				{
					cacheRB.AddForce (Vector2.right * pickup.boostPower);
					enginePower = pickup.enginePower;
					return;
				}
			}
			
			// when it enters a checkpoint, save its values
			if (col.transform.CompareTag ("Checkpoint"))
			{
				// disable last checkpoint
				if (checkpoint)
					checkpoint.Disable ();
				
				//get this as the current checkpoint
				checkpoint = (IxdalioPSCheckpoint) col.GetComponent (typeof (IxdalioPSCheckpoint));
				
				// tell ghost recorder
				if (recorder)
					recorder.Checkpoint ();
				
				
				checkpoint.Activate ();
					
				checkPointStarCounter = 0;
				
				return;
			}
			
			if (col.transform.CompareTag ("Goal"))
			{
				IxdalioPSCheckpoint c = (IxdalioPSCheckpoint) col.GetComponent (typeof (IxdalioPSCheckpoint));
				
				c.Activate ();
				
				Goal ();
			}
		}
		
		if (col.transform.CompareTag ("Bird"))
		{
			IxdalioPSBird bird = (IxdalioPSBird) col.GetComponent (typeof (IxdalioPSBird));
			
			bird.Activate ();
		}
	}
	
	void Main ()
	{
	}
}
