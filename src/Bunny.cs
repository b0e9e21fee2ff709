/*
 * Controls the player character in four modes. InMenu only dresses it. InGame steers by held tap
 * or Space, turning the body's angle into a clamped velocity, while LateUpdate drags the camera
 * and parallax layers along. InHouse walks and jumps on tap, and InMovie only levels rotation.
 * Collisions end the game on enemies or side impacts and reset jumps on ground-like surfaces.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween.Core;
using Holoville.HOTween;
using ExtensionMethods;

public enum BunnyMode { InMenu, InGame, InHouse, InMovie }
public enum BunnyDirection { Left, Right }
public enum SpeedStatus { Nothing, SlowDown, SpeedUp }

public class Bunny : MonoBehaviour {
	public float forcedXPos;
	private Vector3 oldPos;
	public float lastRotateTime;
	public float jumpDebounce;
	public float jumpTime;
	public float speed;
	public float thrust;
	public float targetThrust;
	public float calculatedRotSpeed;
	public float rotSpeed;
	public float rotSpeedMax;
	public float rotSpeedIncrease;
	private Manager manager;
	public new tk2dSpriteAnimator animation;
	private GameStatus oldStatus;
	public int jumpCount;
	public int maxJumpCount;
	public BunnyMode mode;
	/// <summary>
	/// Set in Awake only by an InGame instance.
	/// </summary>
	public static Bunny sharedBunny;
	public ParticleSystem[] magic;
	public Sleigh sleigh;
	public BunnyDirection direction;
	public List<GameObject> clothesOn;
	public Quaternion finalRotation;
	public Schoorsteen lastTouchedSchoorsteen;
	public bool justCameInHouse;
	
	public bool betweenSchoorsteen;
	public bool isShowingInstructions;
	public Game game;

	public bool flying;
	public GameObject backdrop1;
	public GameObject backdrop2;
	public GameObject topCloud1;
	public GameObject topCloud2;
	public GameObject topCloudColor;
	public GameObject backdropColor;
	public GameObject rotationTracker;
	
	public GameObject holder;
	public Vector3 defaultPos;
	private Vector3 cl1OrigPos;
	private Vector3 cl2OrigPos;
	private Vector3 clColorOrigPos;
	public Vector3 groundPposition;
	private Vector3 degrees;
	public bool goingUp;
	public AudioSource hitSound;
	public AudioSource jumpSound;

	/// <summary>
	/// Grows the longer a tap is held and resets on each press, so spinning speeds up over the
	/// hold.
	/// </summary>
	private float rotateSmooth;

	public SpeedStatus speedStatus;

	public Vector3 backdropOrigPos1;
	public Vector3 backdropOrigPos2;
	public Vector3 backdropColorOrigPos1;
	
	void Start() {
		clothesOn = new List<GameObject>();
		manager = Singleton<Manager>.Instance;
		ScreenSizeDidChange(Screen.width, Screen.height, 0, 0);
	
		// Saved before anything changes it, so DoFly can restore thrust to this value on every
		// press.
		originalTargetThrust = targetThrust;
		defaultPos = transform.position;
		
		animation = GetComponent<tk2dSpriteAnimator>();

		if (mode != BunnyMode.InMenu) {
			jumpSound = GameObject.Find("jump").GetComponent<AudioSource>();
			hitSound = GameObject.Find("hit").GetComponent<AudioSource>();
		}

		// CheckCamera offsets the parallax layers from these start positions, so they must be read
		// before the camera first moves.
		if (mode == BunnyMode.InGame) {
			cl1OrigPos = topCloud1.transform.position;
			cl2OrigPos = topCloud2.transform.position;
			clColorOrigPos = topCloudColor.transform.position;
			backdropOrigPos1 = backdrop1.transform.position;
			backdropOrigPos2 = backdrop2.transform.position;
			backdropColorOrigPos1 = backdropColor.transform.position;
		}
		
		PutOnClothes();
	}

	void OnDisable () {
		Responsive.screenSizeDidChange -= ScreenSizeDidChange;
	}

	public void ResetPos () {
		transform.position = defaultPos;
	}
	
	void Awake() {
		if( mode == BunnyMode.InGame) {
			sharedBunny = this;
		}
	}

	/// <summary>
	/// Coroutines end when the object is deactivated, so every enable starts them again.
	/// </summary>
	void OnEnable () {
		Responsive.screenSizeDidChange += ScreenSizeDidChange;
		if (mode == BunnyMode.InGame) {
			if (justCameInHouse) {
				StartCoroutine(ResetJustCameInHouse());
			}
			StartCoroutine(CalculateThrust());
			StartCoroutine(CheckCarrotsYouCouldHave());
		}
	}
	
	/// <summary>
	/// Every half second while playing, this box-casts a 1×3 box and handles each newly seen hit
	/// once. A house gets a random destination scene for its Schoorsteen, and a fuel pickup becomes
	/// a trigger and adds its increase to fuelYouCouldHave.
	/// </summary>
	IEnumerator CheckCarrotsYouCouldHave () {
		int len = 5;
		// Layers 8 and 12, the two handled below.
		int mask = 1 << 8 | 1 << 12;
		Vector2 size = new Vector2(1.0f, 3.0f);
		
		RaycastHit2D[] results = new RaycastHit2D[len];
		while (true) {
			yield return new WaitForSeconds(0.5f);
			if (manager.gameStatus == GameStatus.Playing) {
				Vector2 origin = new Vector2(transform.position.x, transform.position.y);
				// The cast sweeps diagonally up and right with no distance limit, and the
				// five-entry buffer keeps at most five hits.
				Vector2 dir = new Vector2(0.01f, 0.01f);
				float dist = Mathf.Infinity;


				int amountOfHits = Physics2D.BoxCastNonAlloc(origin, size, 0.0f, dir, results, dist, mask);
				for (int i = 0; i < amountOfHits; i++) {
					RaycastHit2D hit = results[i];
					CarrotsYouCouldHaveManager c = hit.transform.GetComponent<CarrotsYouCouldHaveManager>();
					if (!c.hasBeenSeen) {
						c.hasBeenSeen = true;
						if (hit.transform.gameObject.layer == 8) {
							//it's a house
							Schoorsteen s = hit.transform.gameObject.GetComponentInChildren<Schoorsteen>();
							if (s != null) {
								// Int Range excludes the upper bound, giving 0 to houseScenes−1.
								s.goesToHouseNumber = UnityEngine.Random.Range(0, Singleton<Manager>.Instance.houseScenes);
							}
							if (manager.shouldShowSchoorsteenInstructies) {
								manager.shouldShowSchoorsteenInstructies = false;
								isShowingInstructions = true;
								StartCoroutine(SlowDown());
								game.schoorsteenInstructions.callback = delegate { StartCoroutine(SpeedUp()); };
								game.schoorsteenInstructions.Fade(true);
							}
						} else if (hit.transform.gameObject.layer == 12) {
							hit.transform.gameObject.collider2D.isTrigger = true;
							ElfFuel fuel = hit.transform.GetComponent<ElfFuel>();
							manager.fuelYouCouldHave += fuel.increase;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// After 0.1 s this stops the character, places it one unit right of and above the last touched
	/// Schoorsteen, and re-enables that Schoorsteen's collider.
	/// </summary>
	IEnumerator ResetJustCameInHouse () {
		yield return new WaitForSeconds(0.1f);
		Vector3 pos = transform.position;
		rigidbody2D.velocity = Vector2.zero;
		pos.y = lastTouchedSchoorsteen.transform.position.y + 1;
		pos.x = lastTouchedSchoorsteen.transform.position.x + 1;
		transform.position = pos;
		justCameInHouse = false;
		lastTouchedSchoorsteen.collider2D.enabled = true;
	}
	
	void ScreenSizeDidChange (int width, int height, int oldWidth, int oldHeight) {
		forcedXPos = 0;
	}
	
	/// <summary>
	/// Destroys the previous clothes, then clones holder as a child once per worn item. Each clone
	/// sits 0.1 further along negative Z (first -0.1, second -0.2), which stacks them in the order
	/// they are worn.
	/// </summary>
	public void PutOnClothes () {
		foreach (var item in clothesOn) {
			Destroy(item);
		}
		clothesOn.Clear();
		
		List<Clothe> cc = SaveFile.current.WearingClothes();
		
		for (var i = 0; i < cc.Count; i++) {
			Clothe c = cc[i];
			GameObject instance = Instantiate(holder) as GameObject;
			instance.transform.parent = transform;
			instance.SetActive(true);
			instance.transform.localPosition = new Vector3(0, 0, -0.1f * (i+1));
			tk2dSprite s = instance.GetComponent<tk2dSprite>();
			s.spriteId = c.spriteID;
			clothesOn.Add(instance);
		}
	}

	/// <summary>
	/// The camera always follows X, and follows Y only above 0.3. Backdrops move by 5% or 20% of
	/// the camera's height and clouds by 8% or 5%. Example: a camera at y 10 lifts backdrop1 by 0.5
	/// and backdrop2 by 2.
	/// </summary>
	void CheckCamera () {
		if (mode == BunnyMode.InGame) {
			Vector3 camPos = Camera.main.transform.position;
			camPos.x = transform.position.x;
			if (transform.position.y > 0.3f) {
				camPos.y = transform.position.y;
				backdrop1.transform.position = new Vector3(backdrop1.transform.position.x, backdropOrigPos1.y + (Camera.main.transform.position.y * 0.05f), backdrop1.transform.position.z);
				backdrop2.transform.position = new Vector3(backdrop2.transform.position.x, backdropOrigPos2.y + (Camera.main.transform.position.y * 0.2f), backdrop2.transform.position.z);
				backdropColor.transform.position = new Vector3(backdropColor.transform.position.x, backdropColorOrigPos1.y + (Camera.main.transform.position.y * 0.2f), backdropColor.transform.position.z);
			}
			
			Vector3 cloudPos = topCloud1.transform.position;
			cloudPos.x = camPos.x;
			cloudPos.y = cl1OrigPos.y + (Camera.main.transform.position.y * 0.08f);
			topCloud1.transform.position = cloudPos;
			
			cloudPos = topCloud2.transform.position;
			cloudPos.x = camPos.x;
			cloudPos.y = cl2OrigPos.y + (Camera.main.transform.position.y * 0.05f);
			topCloud2.transform.position = cloudPos;
			
			cloudPos = topCloudColor.transform.position;
			cloudPos.x = camPos.x;
			cloudPos.y = clColorOrigPos.y + (Camera.main.transform.position.y * 0.05f);
			topCloudColor.transform.position = cloudPos;
			
			Camera.main.transform.position = camPos;
		}
	}
	
	/// <summary>
	/// Clears flying so FixedUpdate levels the body again, and zeroes vertical speed so a release
	/// stops a climb at once.
	/// </summary>
	void TouchUp () {
		flying = false;
		Vector2 v = rigidbody2D.velocity;
		v.y = 0;
		rigidbody2D.velocity = v;
	}
	
	float originalTargetThrust;
	/// <summary>
	/// Overwrites thrust with targetThrust every 0.01 s, so any direct assignment elsewhere lasts
	/// only until the next tick.
	/// </summary>
	IEnumerator CalculateThrust () {
		while (true) {
			thrust = targetThrust;
			yield return new WaitForSeconds(0.01f);
		}
	}
	
	/// <summary>
	/// Runs every frame while held. Rotation speed climbs toward rotSpeedMax, the body turns by
	/// that speed, and velocity is set from the new angle.
	/// </summary>
	void TouchHold () {
		flying = true;
		
		foreach (var item in magic) {
			item.enableEmission = true;
		}
		
		lastRotateTime = Time.deltaTime;
		jumpDebounce = Time.time+0.5f;
		
		rotateSmooth += Time.deltaTime * 0.6f;
		
		calculatedRotSpeed = Mathf.Min(calculatedRotSpeed + (rotSpeedIncrease * rotateSmooth), rotSpeedMax);
		degrees = transform.eulerAngles;
		degrees.z += calculatedRotSpeed * Time.deltaTime;
		transform.eulerAngles = degrees;
		
		Vector2 v = rigidbody2D.velocity;
		
		//180 is the middelvalue of degrees, degrees will spin around this point
		v.y = (180-degrees.z) * thrust;
		// Clamps to ±thrust. Example with thrust 5: z 90 gives 450, clipped to 5, and z 270 gives
		// -5. Only within one degree of 180 is the result below the cap.
		if (v.y > thrust) {
			v.y = thrust;
		}
		
		if (v.y < -thrust) {
			v.y = -thrust;
		}
		
		//180 is the middelvalue of degrees, degrees will spin around this point
		v.x = (180-degrees.z) * thrust;
		if (v.x > thrust) {
			v.x = thrust;
		}
		
		if (v.x < -(thrust)) {
			v.x = -(thrust);
		}
		rigidbody2D.velocity = v;
		
		jumpTime = Time.time;
	}
	
	/// <summary>
	/// A press resets rotation speed, smoothing and thrust, a hold calls TouchHold every frame, and
	/// a release zeroes thrust and vertical speed. Mouse button 0 and Space act the same.
	/// </summary>
	void DoFly () {
			if (mode == BunnyMode.InGame && !manager.shouldBlockGameControls) {
			if (manager.gameStatus == GameStatus.Playing) {
				if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space)) {
					calculatedRotSpeed = rotSpeed;
					rotateSmooth = 0;
					thrust = originalTargetThrust;
				}
				
				if (Input.GetMouseButton(0) || Input.GetKey(KeyCode.Space)) {
					TouchHold();
				}
				
				if (Input.GetMouseButtonUp(0) || Input.GetKeyUp(KeyCode.Space)) {
					thrust = 0;
					TouchUp();
				}
			}
		}
	}
	
	void Update () {
		if (mode == BunnyMode.InMenu) {
			return;
		}

		// Input and flight are skipped during first-time instructions and while a fade runs.
		if (manager.isDoingFirstTimeInstructions) {
			return;
		}
		if (AutoFade.Fading) {
			return;
		}
		if (mode == BunnyMode.InHouse && !betweenSchoorsteen && !manager.shouldBlockGameControls) {
			if (Input.GetMouseButtonDown(0)) {
				TouchDown();
			}
		}

		DoFly();
		
		if (oldStatus != manager.gameStatus) {
			oldStatus = manager.gameStatus;
		}
	}

	/// <summary>
	/// Runs after physics and Update, so the camera uses the character's final position for the
	/// frame.
	/// </summary>
	void LateUpdate () {
		if (mode == BunnyMode.InMenu) {
			return;
		}
		CheckCamera();
	}
	
	void FixedUpdate () {
		if (mode == BunnyMode.InMenu) {
			return;
		}
		if (betweenSchoorsteen) {
			return;
		}
		Vector3 pos = transform.position;
		Vector2 v = rigidbody2D.velocity;
		
		// Compares against the position stored on the previous physics step.
		goingUp = oldPos.y < pos.y;
		oldPos = pos;



		// In movie and house modes the body slerps back to level, at 5 × fixedDeltaTime per step,
		// once 0.5 s have passed since the last jump.
		if (mode == BunnyMode.InMovie) {
			Quaternion euler = transform.rotation;

			if (jumpTime + 0.5f < Time.time) {

				finalRotation = Quaternion.Euler(Vector3.zero);
				euler = Quaternion.Slerp(euler, finalRotation, Time.fixedDeltaTime * 5);
			}
			rigidbody2D.velocity = v;
			rigidbody2D.angularVelocity = 0;
			transform.rotation = euler;
		} else if (mode == BunnyMode.InHouse) {
			// Horizontal speed is forced to ±speed by direction, and vertical speed is left to
			// physics.
			if (direction == BunnyDirection.Left) {
				v.x = speed * -1;
			} else {
				v.x = speed;
			}
			rigidbody2D.velocity = v;
			Quaternion euler = transform.rotation;
			
			if (jumpTime + 0.5f < Time.time) {
				
				finalRotation = Quaternion.Euler(Vector3.zero);
				euler = Quaternion.Slerp(euler, finalRotation, Time.fixedDeltaTime * 5);
			}
			transform.rotation = euler;
		} else if (mode == BunnyMode.InGame) {
			// Only a released character is levelled, because TouchHold owns rotation while flying.
			if (flying == false) {
				Quaternion euler = transform.rotation;
				
				finalRotation = Quaternion.Euler(Vector3.zero);
				euler = Quaternion.Slerp(euler, finalRotation, Time.fixedDeltaTime * 5);
				rigidbody2D.velocity = v;
				rigidbody2D.angularVelocity = 0;
				transform.rotation = euler;
			}
		}
	}
	
	/// <summary>
	/// In game mode, leaving every camera's view ends the game. The isPlaying and activeInHierarchy
	/// checks keep editor and deactivation events from ending it.
	/// </summary>
	void OnBecameInvisible () {
		if (Application.isPlaying) {
			if (gameObject.activeInHierarchy) {
				if (mode == BunnyMode.InGame) {
					Singleton<Manager>.Instance.gameStatus = GameStatus.GameOver;
					rigidbody2D.velocity = Vector2.zero;
				}
			}
		}
	}
	
	/// <summary>
	/// Lowers timeScale by 0.1 every 0.05 s of scaled time until it reaches 0.2 or SpeedUp takes
	/// over, then allows the Schoorsteen instructions to close.
	/// </summary>
	IEnumerator SlowDown () {
		speedStatus = SpeedStatus.SlowDown;
		while (Time.timeScale > 0.2f && speedStatus == SpeedStatus.SlowDown) {
			Time.timeScale -= 0.1f;
			yield return new WaitForSeconds(0.05f);
		}
		SpotlightFocus f = game.schoorsteenInstructions;
		f.allowClose = true;
	}
	
	/// <summary>
	/// Raises timeScale in 0.1 steps, then sets exactly 1 to remove float drift, and sets the
	/// shouldShowSchoorsteenInstructies pref to 1.
	/// </summary>
	IEnumerator SpeedUp () {
		speedStatus = SpeedStatus.SpeedUp;
		while (Time.timeScale < 1 && speedStatus == SpeedStatus.SpeedUp) {
			Time.timeScale += 0.1f;
			yield return new WaitForSeconds(0.05f);
		}
		Time.timeScale = 1;
		isShowingInstructions = false;
		PlayerPrefs.SetInt("shouldShowSchoorsteenInstructies", 1);
	}
	
	
	/// <summary>
	/// Allows up to maxJumpCount jumps before landing resets the count. Each jump clears velocity,
	/// pushes up with force 400 and tilts the body 30°, or -30° when facing left in house or movie
	/// mode. Example: with maxJumpCount 2, a third press only increments the count.
	/// </summary>
	public void TouchDown () {
		if (Singleton<Manager>.Instance.gameStatus == GameStatus.GameOver) {
			return;
		}
		
		jumpCount++;
		if (jumpCount <= maxJumpCount) {
			lastRotateTime = Time.deltaTime;
			jumpDebounce = Time.time+0.5f;
			
			rigidbody2D.velocity = Vector2.zero;
			rigidbody2D.AddForce(new Vector2(0, 400));
			
			int angle = 30;
			if ((mode == BunnyMode.InHouse || mode == BunnyMode.InMovie)) {
				if (direction == BunnyDirection.Left) {
					angle *= -1;
				}
			}
			
			transform.rotation = Quaternion.AngleAxis( angle, Vector3.forward );
			
			jumpTime = Time.time;

			jumpSound.ManagedPlay();
		}
	}
	
	/// <summary>
	/// Detects a side hit: the character's right edge is within 0.05 of the obstacle's left edge
	/// while its bottom is more than 0.25 below the obstacle's top. Example: with an obstacle top
	/// of 2, a bottom of 1.5 ends the game, and a bottom of 1.8 does not.
	/// </summary>
	void CheckDeath (Collision2D collision) {
		if (mode == BunnyMode.InGame) {
			Bounds bunBounds = gameObject.renderer.bounds;
			Bounds enBounds = collision.collider.renderer.bounds;

			float bunRight = bunBounds.max.x;
			float enLeft = enBounds.min.x;

			float bunBottom = bunBounds.min.y;
			float enTop = enBounds.max.y;

			float distXMax = Mathf.Abs(enLeft - bunRight);
			float howMuchOver = 0.25f;
			if (distXMax < 0.05f && (bunBottom < enTop-howMuchOver)) {
				hitSound.ManagedPlay();
				Singleton<Manager>.Instance.gameStatus = GameStatus.GameOver;
			}
		}
	}
	
	void OnCollisionEnter2D(Collision2D collision) {
		// Returning once the game is over keeps sounds and status changes from repeating after
		// death.
		if (Singleton<Manager>.Instance.gameStatus == GameStatus.GameOver) {
			return;
		}
		CheckDeath(collision);
		
		if (collision.collider.tag == "BasicEnemy") {
			hitSound.ManagedPlay();
			Singleton<Manager>.Instance.gameStatus = GameStatus.GameOver;
		} else if (collision.gameObject.name == "Floors") {
			//bunny lands on floor

			Vector3 screenPoint = Camera.main.WorldToViewportPoint(transform.position);
			// Counts as landing only in the lower half of the viewport.
			if (screenPoint.y < 0.5) {
				//i landed
				jumpCount = 0;
				groundPposition = transform.position;
			}
		} else if (collision.gameObject.tag == "CustomPlatform") {
			jumpCount = 0;
		} else if (collision.gameObject.tag == "Grass") {
			jumpCount = 0;
		} else if (collision.gameObject.tag == "FrontImpactEnemy") {
			jumpCount = 0;
		}  else if (collision.gameObject.tag == "House") {
			jumpCount = 0;
		} else if (collision.gameObject.name == "Walls") {
			// Hitting Walls reverses direction and mirrors the body with rotation, while children
			// are mirrored by scale only, and each child needs a tk2dSprite.
			if (direction == BunnyDirection.Left) {
				direction = BunnyDirection.Right;
			} else {
				direction = BunnyDirection.Left;
			}
			GetComponent<tk2dSprite>().HFlip(true);
			foreach (Transform item in transform) {
				item.GetComponent<tk2dSprite>().HFlip(false);
			}
		}
	}
}
