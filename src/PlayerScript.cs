using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class PlayerScript : MonoBehaviour {	
	//Global Constants
	public static float unitSizeInPixels = 32; //The size of a grid block
	public static float pixelToUnitFactor = 1 / unitSizeInPixels;
	
	//Bounds Checking
	private float deltaStep;
	//Bounds Checking
	private float playerXPrevious = 0;
	private float playerYPrevious = 0;
	private int playerLeftPrevious = 0;
	private int playerTopPrevious = 0;
	private int playerRightPrevious = 0;
	private int playerBottomPrevious = 0;
	private float playerXRound;
	private float playerYRound;
	private float playerX;
	private float playerY;
	private int playerLeft;
	private int playerRight;
	private int playerTop;
	private int playerBottom;
	private int tBoxLeft;
	private int tBoxTop;
	private int tBoxRight;
	private int tBoxBottom;
	private float tBoxWidth;
	private float tBoxHeight;
	private float tBoxAngle;
	private float tBoxAngleCeiling; //Used for ceilings only
	private int cBoxLeft;
	private int cBoxTop;
	private int cBoxRight;
	private int cBoxBottom;
	private float cBoxAngle;
	private float cBoxAngleCeiling; //Used for ceilings only
	private float cBoxShowAngle;
	private float cBoxShowAngleCeiling; //Used for ceilings only
	
	//Setup
	public int playerStartDelayInSeconds; //The amount of time to wait before player actually starts moving
	public InitialiseGame zoneObject; //Reference to the game's setup script for this zone.
	public Animation attachedAnim; //The attached animation
	public Transform attachedMesh; //The attached player mesh
	public Transform attachedSpindashMesh; //The attached player mesh for the spin dash
	
	public Transform lostRingObject; //Lost ring prefab
	
	//Reference
	public CameraFollow cameraFollow; //The main camera follower script
	public FadeScript fade; //The fade script
	public ParticleEmitter particles1; //Particles that are emitted when player it the ground, on the left side of the 3D particle effect
	public ParticleEmitter particles2; //Particles that are emitted when player it the ground, on the right side of the 3D particle effect
	public ParticleEmitter spindashParticles1; //Spindash particles that are emitted when player it the ground, on the left side of the 3D particle effect
	public ParticleEmitter spindashParticles2; //Spindash particles that are emitted when player it the ground, on the right side of the 3D particle effect
	public TrailRenderer trail; //Trail that is emitted during spindash
	public PlayerAudioScript soundEffect; //The attached player audio script
	
	//Constants
	//Default Physics Constants
	private float accel;
	private float decel;
	private float friction;
	private float topSpeed;
	private float maxVelocity;
	
	//Action Thresholds
	private float runThreshold;
	private float dashThreshold;
	private float brakeThreshold;
	private float slideThreshold;
	private float ceilLandThreshold;
	private float rollThreshold;
	private float rollOutThreshold;
	
	//Other Physics Constants
	private float airAccel;
	private float rollDecel;
	private float rollFriction;
	private float jumpForce;
	private float jumpReleaseForce;
	private float grav;
	private float hurtGrav;
	private float runSlopeFactor;
	private float rollUphillSlopeFactor;
	private float rollDownhillSlopeFactor;
	private float spinDashSpeed;
	private float airDragFactor;
	
	//Collider/hitbox
	private float xRadius;
	private float yRadius;
	private float yRadiusTop;
		
	//Abstraction
	private float xSpeed;
	private float ySpeed;
	private float groundSpeed;
	private float facingDirection;
	
	//Angle-ness
	private float angleReturnStep;
	
	//Boolean Checks
	private bool onGround;
	private bool onGuide;
	private int onCliff;
	
	//ASSIGNED BY INTERNAL VARIABLES
	//Terrain
	public LayerMask terrainLayer; //The layer where terrain objects and this player will collide
	
	//Zone Follow
	public LayerMask zFollowLayer;
	
	//Spring
	public LayerMask springLayer;
	
	//Collision
	public Vector3 groundHeight;
	public float ceilingLevel;
	public float wallLevel;
	public float wallDirection;
	public float groundAngle;
	public float groundAngleDegrees;
	public int groundLayer = 1;
	public int groundLevel;
	public float angleMode = 0;
	public float apparentAngle;
	public float turnAngle = 90;
	public float corkscrewAngle;
	public Collider fieldCollider;
	public bool hitCeiling;
	public bool hitWall;
	public bool hitFloor;
	public float ceilAngle;
	public float ceilAngleDegrees;
	public Collider[] blockCollisionArray;
	
	//States
	public bool debugModeOn = false; //We can just switch player behaviours through here for testing purposes
	
	//References
	private Vector3 groundNormal = Vector3.up;
	private Vector3 guideNormal = -Vector3.forward;
	private Vector3 ceilNormal = -Vector3.up;
	private GameObject groundID;
	
	//State(s)
	private Action state;
	private Action animState;
	
	//Ring count
	private int ringCount;
	
	//Input control locks
	private float hControlLock; //While this timer is > 0, forces can act on player and ignores input
	
	//Timers (automatically active)
	
	//START: Variables used to count down delayed start state
	private float delayTimer;
	private bool timerActive = false;
	private float timer = 0;
	//END: Variables used to count down delayed start state
	
	//Mesh
	public GameObject playerMeshNormal;
	public GameObject playerMeshSpindash;
	
	//Environment Matching
	private float zDepthNeutral;
	
	//"Elapsed" Angles
	private float apparentAngle2;
	
	//FrameBools
	private bool spinning = false;
	private int didRoll = 0; //Did we roll this frame? (-1 = Changed to false this frame, 0 = Nothing changed, 1 = Changed to true this frame)
	private bool jumpCanRelease; //If we're jumping and this is true, we can shorten the jump
	private float flashing = 0; //Countdown for when it's time to ease back into mesh and hit actions
	private float noRingGet = 0; //Turned on when taking damage so we can't regather rings from the ring loss spray for a bit
	private bool hurtFlashOn = true; //This flag's realtime value is used to determine whether or not player object is visible
	private bool didSpring = false; //Spring bool
	private float turning = 0; //Countdown for when we're finished turning
	private int didTurn = 0; //Did we turn this frame? (-1 = Changed to false this frame, 0 = Nothing changed, 1 = Changed to true this frame)
	private float sliding = 0; //Countdown for when we're finished sliding
	private int didSlide = 0; //Did we slide this frame? (-1 = Changed to false this frame, 0 = Nothing changed, 1 = Changed to true this frame)
	private bool braking = false; //True when we're braking
	private int didBrake = 0; //Did we brake this frame? (-1 = Changed to false this frame, 0 = Nothing changed, 1 = Changed to true this frame)
	private int groundMode = 0; //0 = Stand; 1 = Walk; 2 = Run; 3 = Dash
	private int didChangeGroundMode = 0; //Did we change our ground event? (0 = Nothing changed, 1 = Stand, 2 = Walk, 3 = Run, 4 = Dash)
	private int tipping = 0; //Countdown for when we're finished tipping
	private int didTip = 0; //Did we tip this frame? (-1 = Changed to false this frame, 0 = Nothing changed, 1 = Changed to true this frame)
	private float pushing = 0; //Countdown for when we're finished pushing
	private int didPush = 0; //Did we push this frame? (-1 = Changed to false this frame, 0 = Nothing changed, 1 = Changed to true this frame)
	private int looking = 0; //1 = Looking Down; -1 = Looking Up
	private int didLook = 0; //Did we look this frame? (-1 = Changed to false this frame, 1 = Changed to look down this frame, 2 = Changed to look up this frame)
	private float lookTimer = 0; //Countdown for when we should move the camera during looking up or down
	private int spinDashing = 0; //0 = Done charging; 1 = In the process of charging
	private int didSpinDash = 0; //Did we spin dash this frame? (-1 = Changed to false this frame, 0 = Nothing changed, 1 = Changed to true this frame)
	private int spinDashStrength = 0; //0 = done charging; 1-12 depending on charge strength
	
	//START: Variables used in detecting spring blocks
	private TerrainBlockInit cBlockWallID;
	private TerrainBlockInit cBlockFloorID;
	private TerrainBlockInit cBlockCeilingID;
	//END: Variables used in detecting spring blocks
	
	//HUD Bools
	public GUIStyle hudGUIStyleYellow;
	public GUIStyle hudGUIStyleWhite;
	public Rect hudTimeLabelRect;
	public Rect hudRingsLabelRect;
	public Rect hudTimeRect;
	public Rect hudRingsRect;
	
	public PlayerScript() {
		turnAngle = 90;
		
		groundNormal = Vector3.up;
		guideNormal = -Vector3.forward;
		ceilNormal = -Vector3.up;
		
		debugModeOn = false;
		
		hurtFlashOn = true;
	}
	
	public void OnDrawGizmos(){
		Gizmos.color = new Color(0,1,0,.5f);
		Gizmos.DrawWireSphere(transform.position, 2);
		
		Gizmos.DrawCube(transform.position, new Vector3(xRadius*2, yRadius*2, xRadius*2));
		Gizmos.DrawCube(transform.position, new Vector3(yRadius*2, xRadius*2, xRadius*2));
	}
	
	public void Main(){
		soundEffect = GetComponent<PlayerAudioScript>();
	}
	
    // Use this for initialization
	public void Start(){
		//Assign some constants
		InitPlayerConstants();
		
		//Assign player mesh
		ChangeModel(playerMeshNormal);
		
		facingDirection = 1;
		
		xRadius = 10 * pixelToUnitFactor;
		yRadius = 20 * pixelToUnitFactor;
		yRadiusTop = 12 * pixelToUnitFactor;
		
		//Remember check point
		if (InitialiseGame.checkPointNumber > 0){
			transform.position = InitialiseGame.checkPointPosition;
		}
		
		onGround = true;
		angleMode = 0;
		
		//Start with waitDelay until StartGround occurs
		state = StateDelay;
		delayTimer = playerStartDelayInSeconds * 60;
		
		animState = AnimStateStand;
		attachedAnim.Play("idle");
		
		//Set up some initial matching information
		zDepthNeutral = transform.position.z;
	}
	
	//START: Swap player model
	public void ChangeModel(GameObject arg){
		//Get rid of prev mesh if it exists
		if (attachedMesh != null){
			Destroy(attachedMesh.gameObject);
		}
		
		GameObject newMesh = (GameObject)Instantiate(arg, transform.position, Quaternion.identity);
		attachedMesh = newMesh.transform;
		attachedMesh.parent = transform;
		
		attachedAnim = attachedMesh.animation;
	}
	//END: Swap player model
	
	public void InitPlayerConstants(){
		//Speed Constants
		accel = 0.046875f 		* pixelToUnitFactor;
		decel = 0.5f 			* pixelToUnitFactor;
		friction = 0.046875f 	* pixelToUnitFactor;
		topSpeed = 6 			* pixelToUnitFactor;
		maxVelocity = 16 		* pixelToUnitFactor;
		
		//Action Thresholds
		runThreshold = 6 		* pixelToUnitFactor;	//The speed at which walking animation switches to running animation
		dashThreshold = 10 		* pixelToUnitFactor;	//The speed above which the dash effect should occur
		brakeThreshold = 4.5f 	* pixelToUnitFactor;	//The speed below which the player will start braking
		rollThreshold = 1.03125f * pixelToUnitFactor;	//The speed above which the player will roll
		rollOutThreshold = 0.5f * pixelToUnitFactor;
		
		//Other Constants
		airAccel = 0.09375f 	* pixelToUnitFactor;
		rollDecel = 0.1484375f  * pixelToUnitFactor;
		rollFriction = 0.0234375f * pixelToUnitFactor;
		jumpForce = 6.5f 		* pixelToUnitFactor;
		jumpReleaseForce = 4    * pixelToUnitFactor;
		grav = 0.21875f 	    * pixelToUnitFactor;
		hurtGrav = 0.1875f 	    * pixelToUnitFactor;
		runSlopeFactor = 0.125f * pixelToUnitFactor;
		rollUphillSlopeFactor = 0.078125f * pixelToUnitFactor;
		rollDownhillSlopeFactor = 0.3125f * pixelToUnitFactor;
		airDragFactor = 0.03125f;
		spinDashSpeed = 8      * pixelToUnitFactor;
		slideThreshold = 2.5f  * pixelToUnitFactor;
		ceilLandThreshold = 4 * pixelToUnitFactor;
		//Ceiling Thresholds
		angleReturnStep = 2.8125f;
	}
	
	public void ChangePlayerConstants(string typeOfConstants){
		switch (typeOfConstants){
			case "Default":
				InitPlayerConstants();
				break;
			case "Underwater":
				//Speed Constants
				accel = 0.0234375f    	* pixelToUnitFactor;
				decel = 0.25f 			* pixelToUnitFactor;
				friction = 0.0234375f 	* pixelToUnitFactor;
				topSpeed = 3 			* pixelToUnitFactor;
				
				//Other Constants
				airAccel = 0.046875f 	* pixelToUnitFactor;
				rollDecel = 0.1484375f  * pixelToUnitFactor;
				rollFriction = 0.01171875f * pixelToUnitFactor;
				jumpForce = 3.5f 		* pixelToUnitFactor;
				jumpReleaseForce = 2    * pixelToUnitFactor;
				grav = 0.0625f 	    	* pixelToUnitFactor;
				hurtGrav = 0.0625f 	    * pixelToUnitFactor;
				break;
			case "SpeedUp":
				break;
			case "Super":
				break;
			default:
				break;
		}
	}
	
	// Update is called once per frame
	public void FixedUpdate(){
		// deltaStep scales per-frame constants to the elapsed time: at 60 updates per second it is
		// 1, at 30 it is 2, so every speed and timer below is in pixels or ticks of a 60 Hz frame.
		deltaStep = Time.deltaTime * 60;
		if (timerActive){
			timer += Time.deltaTime;
			// The clock stops at 599.99 seconds, just under ten minutes, so the display never
			// reaches 10:00:00; running out starts the death sequence once because timerActive is
			// cleared first.
			if (timer >= 599.99f){
				timer = 599.99f;
				timerActive = false;
				StartCoroutine(StartDie());
			}
		}
		
		// The terrain candidates are gathered once per update in a sphere of radius 2 units (64
		// pixels); every motion routine below only tests blocks in this array, so a block farther
		// than that from the centre is never collided with.
		blockCollisionArray = Physics.OverlapSphere(transform.position, 2, terrainLayer);
		
		// Per-frame "did" flags and block references must be cleared before the state runs,
		// because the state and anim functions read them as "changed this frame".
		ResetUpdateFlags();
		if (!debugModeOn){ //If we're debugging, don't run main state function - debug will assume positions itself for testing
			// The movement state runs before the animation state so the animation reacts to this
			// frame's speed, ground and flag changes.
			ExecuteState(state);
			ExecuteState(animState);
			
			//In some cases in this game, turnAngle should be factored as a pull towards 90 or 270 - try to do this
			if (state != (Action)StateDead){
				if (facingDirection == 1){
					if (turnAngle != 90){
						// Turning eases 20 degrees per 60 Hz tick, so a full 180 degree turn takes
						// 9 ticks.
						turnAngle -= 20*deltaStep;
						if (turnAngle < 90){
							turnAngle = 90;
						}
					}
				}
				else{
					if (turnAngle != 270){
						turnAngle += 20*deltaStep;
						if (turnAngle > 270){
							turnAngle = 270;
						}
					}
				}
			}
			//Smooth out characters Angle and attitute
			if (!onGround){
				//Angle Adjusting Section
				if (apparentAngle != 0){
					// Below 180 the angle shrinks to 0 and above it grows to 360 (wrapped to 0),
					// so the mesh always levels out the shorter way round.
					if (apparentAngle < 180){
						apparentAngle -= angleReturnStep * deltaStep;
						if (apparentAngle < 0){
							apparentAngle = 0;
						}
					}
					else{
						apparentAngle += angleReturnStep * deltaStep;
						if (apparentAngle >= 360){
							apparentAngle = 0;
						}
					}
				}
				//Attitude Adjusting Section
	            if (corkscrewAngle != 0){
					if (corkscrewAngle < 180){
						corkscrewAngle -= angleReturnStep * deltaStep;
						if (corkscrewAngle < 0){
							corkscrewAngle = 0;
						}
					}
					else{
						corkscrewAngle += angleReturnStep * deltaStep;
						if (corkscrewAngle >= 360){
							corkscrewAngle = 0;
						}
					}
				}	
			}
			
			//Smooth out the animation of rotating towards slopes
			float apparentAngle2t = Mathf.Clamp(Mathf.Abs(groundSpeed) / maxVelocity, 0.1f, 1);
			if (!onGround){apparentAngle2t = 1;} //DEFAULT Fast angle smoothing
			apparentAngle2 = Mathf.LerpAngle(apparentAngle2, apparentAngle, apparentAngle2t);
			
			//Literally just careful managing Euler angles
			attachedMesh.rotation = Quaternion.Euler(0,0,0);
			attachedMesh.Rotate(Vector3.up, turnAngle, Space.World);
			attachedMesh.Rotate(Vector3.forward, apparentAngle2, Space.World);
			attachedMesh.Rotate(Vector3.right, corkscrewAngle, Space.World);
			
			//Adjust attachedMesh's center point so we're looking at rotating around the sprite's bottom-center
			float yAdjust = -0.26f * Mathf.Cos(apparentAngle2 * Mathf.Deg2Rad);
			attachedMesh.transform.localPosition = new Vector3(attachedMesh.transform.localPosition.x, yAdjust, attachedMesh.transform.localPosition.z);
			float xAdjust = 0.26f * Mathf.Sin(apparentAngle2 * Mathf.Deg2Rad);
			attachedMesh.transform.localPosition = new Vector3(xAdjust, attachedMesh.transform.localPosition.y, attachedMesh.transform.localPosition.z);
			
			// Zone clamping comes after the state has moved the player so it corrects this frame's
			// position.
			StayInsideZoneBoundaries();
			if (!(state == (Action)StateDead)){
				GetZDepth();
			}
			
			// Dust particles follow run speed only while grounded: 6 pixels per tick or more.
			var emit = (onGround && (Mathf.Abs(groundSpeed) >= runThreshold));
			particles1.emit = emit;
			particles2.emit = emit;
		}
		else{
			StateDebug();
		}
	}
	
	/// <summary>
	/// Both the movement state and the animation state are stored as Action delegates and run
	/// through this.
	/// </summary>
	public void ExecuteState(object stateFunction){
		((Action)stateFunction)();
	}
	
	public void ResetUpdateFlags(){
		didBrake = 0;
		didTurn = 0;
		didSlide = 0;
		didRoll = 0;
		didChangeGroundMode = 0;
		didTip = 0;
		didPush = 0;
		didSpring = false;	
		
		cBlockWallID = null;
		cBlockFloorID = null;
		cBlockCeilingID = null;
		
		hitCeiling = false;
		hitFloor = false;

		onCliff = 0;
		
		// pushing counts up by deltaStep for every frame that ended against a wall and resets to 0
		// otherwise; the push animation needs more than 2.
		if (hitWall){
			pushing += deltaStep;
		}
		else{
			pushing = 0;
		}
		hitWall = false;
		
		// sliding and hControlLock are countdowns in 60 Hz ticks; sliding = 32 ends a slide after
		// about half a second.
		if (sliding != 0){
			sliding -= deltaStep;
			if (sliding <= 0){
				StopSlide();
			}
		}
		
		if (hControlLock > 0){
			hControlLock -= deltaStep;
			if (hControlLock <= 0){
				hControlLock = 0;
			}
		}
		
		//Returning from flashing damage state
		if ((flashing != 0) && (state != (Action)StateHurt)){
			flashing -= deltaStep;
			//Do simple flop back and forth to imply flashing sprites
			hurtFlashOn = !hurtFlashOn;
			if (flashing <= 0){
				flashing = 0;
				hurtFlashOn = true;
			}
			//Flop its flob :D
			foreach (Transform subobject in attachedMesh.transform){
				if (subobject.renderer){
					subobject.renderer.enabled = hurtFlashOn;
				}
			}
		}
		
		// Rings cannot be gathered until this 64 tick countdown ends, so the spray from LoseRings
		// is not picked up at once.
		if (noRingGet != 0){
			noRingGet -= deltaStep;
			if (noRingGet <= 0){
				noRingGet = 0;
			}
		}
	}

	//START: Anim State Controllers
	public void AnimStateStand(){
		//Prioritizing general ground movement as more important than these end ground movement states
		if (groundSpeed != 0){
			animState = AnimStateWalk;
			attachedAnim.CrossFade("walk", 0.1f);
			Debug.Log("Animation Changed: Walk");
			AnimStateWalk();
		}
			
		else if (onCliff != 0){
			animState = AnimStateBalance;
				
			//Check to see how steep slope is
			if (Mathf.Abs(onCliff) > 4){
				attachedAnim.CrossFade("balanceEdge", 0.1f);
				//Player looks into the cliff if it's too close to the edge :D
				facingDirection = Mathf.Sign(onCliff);
			}
			else{
				if (Mathf.Sign(onCliff) == facingDirection){
					attachedAnim.CrossFade("balance", 0.1f);
				}
				else{
					attachedAnim.CrossFade("balanceBack", 0.1f);
				}
			}
			
			Debug.Log("Animation Changed: Balance");
			AnimStateBalance();
		}
		
		else if (pushing > 2){
			animState = AnimStatePush;
			attachedAnim.CrossFade("push", 0.1f);
			Debug.Log("Animation Changed: Push");
			AnimStatePush();
		}
		else if (looking != 0){
			animState = AnimStateLook;
			if (looking == -1){
				attachedAnim.CrossFade("lookUp", 0.1f);
			}
			else{
				attachedAnim.CrossFade("lookDown", 0.1f);
			}
			Debug.Log("Animation Changed: Look");
			AnimStateLook();
		}
	}
	
	public void AnimStateBalance(){
		//Prioritizing general ground movement as more important than these end ground movement states
		if (groundSpeed != 0){
			animState = AnimStateWalk;
			attachedAnim.CrossFade("walk", 0.1f);
			Debug.Log("Animation Changed: Walk");
			AnimStateWalk();
		}
		else if (onCliff == 0){
			animState = AnimStateStand;
			attachedAnim.CrossFade("idle", 0.1f);
			Debug.Log("Animation Changed: Stand");
			AnimStateStand();
		}
		else if (looking != 0){
			animState = AnimStateLook;
			if (looking == -1){
				attachedAnim.CrossFade("lookUp");
			}
			else{
				attachedAnim.CrossFade("lookDown");
			}
			Debug.Log("Animation Changed: Look");
			AnimStateLook();
		}
	}
	
	public void AnimStateLook(){
		//Prioritizing general ground movement as more important than these end ground movement states
		if (groundSpeed != 0){
			animState = AnimStateWalk;
			attachedAnim.CrossFade("walk", 0.1f);
			Debug.Log("Animation Changed: Walk");
			AnimStateWalk();
		}
			
		else if (looking == 0){
			animState = AnimStateStand;
			attachedAnim.CrossFade("idle", 0.1f);
			Debug.Log("Animation Changed: Stand");
			AnimStateStand();
		}
	}
	
	public void AnimStatePush(){
		if (pushing < 2){
			animState = AnimStateStand;
			attachedAnim.CrossFade("idle", 0.1f);
			Debug.Log("Animation Changed: Stand");
			AnimStateStand();
		}
	}
	
	public void AnimStateWalk(){
		//PRIORITY SECTION
		//If we're not moving at all, stand up
		if (groundSpeed == 0){
			animState = AnimStateStand;
			attachedAnim.CrossFade("idle", 0.1f);
			Debug.Log("Animation Changed: Stand");
			AnimStateStand();
		}
		
		else if (braking){
			animState = AnimStateBrake;
			attachedAnim.CrossFade("brake", 0.1f);
			Debug.Log("Animation Changed:Brake");
			AnimStateBrake();
		}
		
		//If we move faster than our ground_run_speed, play animation for running
		else if (Mathf.Abs(groundSpeed) >= runThreshold){
			animState = AnimStateRun;
			attachedAnim.CrossFade("run", 0.1f);
			Debug.Log("Animation Changed: Run");
			AnimStateRun();
		}
		
		//THEN ACTION CORRECTIONS SECTION
		//If we're already walking, just set animation to walking speed
		else{
			// Walk playback speed scales with ground speed: at 3 px per tick with a run threshold
			// of 6 it is 1.0, clamped to 0.5..1.5.
			attachedAnim["walk"].speed = Mathf.Clamp(Mathf.Abs(groundSpeed * 2) / runThreshold, 0.5f, 1.5f);
		}
	}	
	
	public void AnimStateRun(){
		//PRIORITY SECTION
		//If we're not moving at all, stand up (from walking state)
		if (groundSpeed == 0){
			animState = AnimStateStand;
			attachedAnim.CrossFade("idle", 0.1f);
			Debug.Log("Animation Changed: Stand");
			AnimStateStand();
		}
		else if (braking == true){
			animState = AnimStateBrake;
			attachedAnim.CrossFade("brake", 0.1f);
			Debug.Log("Animation Changed:Brake");
			AnimStateBrake();
		}
		
		else if (Mathf.Abs(groundSpeed) < runThreshold){
			animState = AnimStateWalk;
			attachedAnim.CrossFade("walk", 0.1f);
			Debug.Log("Animation Changed: Walk");
			AnimStateWalk();
		}	
	}
	
	public void AnimStateBrake(){
		//PRIORITY SECTION
		if (!braking){
			//If we're not moving at all, stand up (from walking state)
			if (groundSpeed == 0){
				animState = AnimStateStand;
				attachedAnim.CrossFade("idle", 0.1f);
				Debug.Log("Animation Changed: Stand");
				AnimStateStand();
			}
			else{
				animState = AnimStateWalk;
				attachedAnim.CrossFade("walk", 0.1f);
				Debug.Log("Animation Changed: Walk");
				AnimStateWalk();
			}
		}
	}
	
	public void AnimStateRoll(){
		//Priority Sections
		if (didRoll == -1){
			animState = AnimStateStand;
			attachedAnim.Play("idle");
			Debug.Log("Animation Changed: Stand");
			AnimStateStand();
		}
		//Action Corrections Section
		else{
			// Spin playback reaches full speed at the run threshold and is capped at 1.
			attachedAnim["spin"].speed = Mathf.Min(Mathf.Abs(groundSpeed) / runThreshold, 1);
		}
	}
	
	public void AnimStateJump(){
		if (onGround){
			animState = AnimStateStand;
			attachedAnim.Play("idle");
			Debug.Log("Animation Changed: Stand");
			AnimStateStand();
		}
		else{
			attachedAnim["spin"].speed = 1;
		}
	}
	
	public void AnimStateSpring(){
		if (onGround){
			animState = AnimStateStand;
			attachedAnim.Play("idle");
			Debug.Log("Animation Changed: Stand");
			AnimStateStand();
		}
		else{
			// ySpeed is positive going up, so the spring pose switches to the drop once the player
			// starts falling.
			if (ySpeed < 0){
				animState = AnimStateFall;
				attachedAnim.CrossFade("drop");
			}
		}
	}
	
	public void AnimStateFall(){
		// Braking cannot continue in the air; it is cleared here so landing does not resume the
		// brake pose.
		if (braking){
			attachedAnim.CrossFade("walk", 0.1f);
			attachedAnim["walk"].speed = 1;
			braking = false;
		}
		
		if (onGround){
			var grndSpeed = Mathf.Abs(groundSpeed);
			if (grndSpeed >= runThreshold){
				attachedAnim.Play("run");
				animState = AnimStateRun;
				Debug.Log("Animation Changed: Run");
				AnimStateRun();
			}
			else if (grndSpeed > 0){
				attachedAnim.Play("walk");
				animState = AnimStateWalk;
				Debug.Log("Animation Changed: Walk");
				AnimStateWalk();
			}
			else{
				//Priority Section
				attachedAnim.Play("idle");
				animState = AnimStateStand;
				Debug.Log("Animation Changed: Stand");
				AnimStateStand();
			}
		}
	}
	
	public void AnimStateSpindash(){
		//Empty State Function
		//Spindash animation automatically handles its own state change
	}
	//END: Anim State Controllers
	
	//START: State Controllers
	public void StateDebug(){
		groundSpeed = 0;
		ySpeed = 0;
		xSpeed = 0;
		var speed = 0.125f;
		// Debug mode moves the player freely, ignoring terrain, at 0.125 units per tick or 0.5
		// with right shift.
		if (Input.GetKey(KeyCode.RightShift)){
			speed = 0.5f;
		}
		var x = transform.position.x + speed * deltaStep * Input.GetAxis("X Axis");
		transform.position = new Vector3(x, transform.position.y, transform.position.z);
		var y = transform.position.y + speed * deltaStep * -Input.GetAxis("Y Axis");
		transform.position = new Vector3(transform.position.x, y, transform.position.z);
	}
	
	public void StateGround(){
		// Input is ignored while hControlLock is above 0 so springs can push the player without
		// being cancelled.
		if (Input.GetAxis("X Axis") < 0 && hControlLock == 0){ //Player is pressing left
			//Right-side Brake
			if (groundSpeed > 0){
				// While sliding, pressing against the motion does not decelerate.
				if (sliding == 0){
				//Sliding lock check
				
				//Braking Priority Check
				if ((groundSpeed > brakeThreshold) && !braking){
					StartBrake();
				}
				//Deceleration
				groundSpeed -= decel * deltaStep;
				// Crossing zero sets a small speed the other way instead of leaving it at zero, so
				// the player turns around on the same frame: decel 0.5 px gives -0.5 px.
				if (groundSpeed <= 0){
					groundSpeed = -decel * deltaStep;
				}
				}
			}
			//Left-side Run
			else if (groundSpeed > -topSpeed){
				groundSpeed -= accel * deltaStep;
				if (groundSpeed < -topSpeed){
					groundSpeed = -topSpeed;
				}
				//Stop braking if we're running towards left now
				if (braking){
					StopBrake();
				}
				//Turn around at turning threshold
				if (facingDirection == 1){
					StartTurn();
				}
			}
		}
		else if(Input.GetAxis("X Axis") > 0 && hControlLock == 0){ //Player is pressing right
			//Left-side Brake
			if(groundSpeed < 0){
				if (sliding == 0){
				//Sliding lock check
				
				//Braking Priority Check
				if ((groundSpeed < -brakeThreshold) && !braking){
					StartBrake();
				}
	            //Deceleration
				groundSpeed += decel * deltaStep;
				if (groundSpeed >= 0){
					groundSpeed = decel * deltaStep;
				}
				}
			}
			//Right-side Run
			else if (groundSpeed < topSpeed){
				groundSpeed += accel * deltaStep;
				if(groundSpeed > topSpeed){
					groundSpeed = topSpeed;
				}
				//Stop braking if we're running towards right now
				if (braking){
					StopBrake();
				}
				//Turn around at turning threshold
				if (facingDirection == -1){
					StartTurn();
				}
			}
		}
		else{ //Neither left nor right pressed
			ApplyFriction (friction);
			
			if (groundSpeed == 0 && braking){
				StopBrake();
			}
		}
		
		// GroundMotion moves and snaps the player first, then the slope factor is applied to the
		// new groundAngle.
		GroundMotion();	//Have player ride the ground
		ApplySlopeFactor();	//Add act of sliding down slopes
		
		// When GroundMotion lost the floor, the remaining ground actions are skipped.
		if (!onGround){StartFall();}
		else{
			//Do Spring Check
			if (cBlockFloorID != null && cBlockFloorID.isSpring){
				StartSpring((TerrainBlockInit)cBlockFloorID);
				if (didSpring){return;}
			}
			if (cBlockWallID != null && cBlockWallID.isSpring){
				StartSpringHorizontal((TerrainBlockInit)cBlockWallID);
				if (didSpring){return;}
			}
			
			//START: Prioritize ground actions that lock player with either left or right
			if (CustomInput.GetButtonDown(CustomInput.btnA) != 0){StartJump();} //Jump command
			
			//When idle, player looks down when pressing down
			else if (Input.GetAxis ("Y Axis") > 0){
				// Down while faster than 1.03125 px per tick rolls; slower only looks down.
				if (Mathf.Abs(groundSpeed) > rollThreshold){
					StartRoll();
				}
				else{
					StartLookDown();
				}
			}
			//When idle, player looks up when pressing up
			else if (Input.GetAxis ("Y Axis") < 0 && Mathf.Abs(groundSpeed) < rollThreshold){
				StartLookUp();
			}
			//END: Prioritize ground actions that lock player with either left or right
			
			else{
				var speed = Mathf.Abs(groundSpeed);
				//Keep the current ground mode while braking
				if (braking){
					return;
				}
				//Dashing / Preliminary Rolling
				else if (speed >= dashThreshold){
					StartDash();
				}
				// Running
				else if (speed >= runThreshold){
					StartRun();
				}
				// Walking
				else if (speed > 0){
					StartWalk();
				}
				else{
					StartStand();
				}
			}
		}
	}
	
	public void StatePush(){
		
	}
	
	public void StateAir(){
		if (Input.GetAxis("X Axis") < 0 && hControlLock == 0){ //Moving left
			
			if (xSpeed > -topSpeed){
				xSpeed -= airAccel * deltaStep;
				if (xSpeed < -topSpeed){
					xSpeed = -topSpeed;
				}
				if (facingDirection == 1){
					StartTurn();
				}
			}			
		}
		else if (Input.GetAxis("X Axis") > 0 && hControlLock == 0){ //Moving right
			
			if (xSpeed < topSpeed){
				xSpeed += airAccel * deltaStep;
				if (xSpeed > topSpeed){
					xSpeed = topSpeed;
				}
				if (facingDirection == -1){
					StartTurn();
				}
			}			
		}
		
		AirMotion(); //Have player get immediately influenced by forces
		
		// Releasing jump early caps upward speed at 4 px per tick; jumpCanRelease makes this
		// happen at most once per jump.
		if(CustomInput.GetButtonUp(CustomInput.btnA) != 0){
			if ((ySpeed > jumpReleaseForce) && jumpCanRelease == true){
				ySpeed = jumpReleaseForce;
				jumpCanRelease = false;
			}
		}
		// Air drag applies only while rising slower than the release speed: each tick removes 1/32
		// of xSpeed.
		if ((ySpeed > 0) && (ySpeed < jumpReleaseForce)){
			xSpeed -= xSpeed * airDragFactor * deltaStep;
		}
		ApplyGravity(grav); //Have player get immediately influenced by the gravitational constant of the game
		
		//Check for approaching spring
		
		if (cBlockFloorID != null && cBlockFloorID.isSpring){
			// The floor spring only fires once the block actually catches the player, on landing
			// or on a ceiling hit.
			if (onGround || hitCeiling){
				StartSpring((TerrainBlockInit)cBlockFloorID);
			}
		}
		if (cBlockWallID != null && cBlockWallID.isSpring && hitWall){
			StartSpringHorizontal((TerrainBlockInit)cBlockWallID);
		}
		
		//Controls are handled in GroundMotion
		//Handle landing if we're lying on the ground
		if (onGround){
			StartLand();
		}
	}
	
	public void StateRoll(){
		if (Input.GetAxis ("X Axis") < 0 && hControlLock == 0){ //Player pressing left
			//Moving right, brake if needed (NOTE: Very different from walking braking for some reason)
			if (groundSpeed > 0){
				groundSpeed -= rollDecel * deltaStep;
				//Stop braking at 0
				if (groundSpeed < 0){
					groundSpeed = 0;
				}
			}
			else{
				ApplyFriction(rollFriction);
			}
		}
		else if (Input.GetAxis ("X Axis") > 0 && hControlLock == 0){ //Player pressing right
			//Moving left, brake if needed
			if (groundSpeed < 0){
				groundSpeed += rollDecel * deltaStep;
				//Stop braking at 0
				if (groundSpeed > 0){
					groundSpeed = 0;
				}
			}
			else{
				ApplyFriction(rollFriction);
			}
		}
		else{
			ApplyFriction(rollFriction);
		}
		
		GroundMotion();	//Have player ride the ground
		ApplySlopeFactor();	//Add act of sliding down slopes
		
		if (!onGround){StartFall();}
		else{
			//Do Spring Check
			if (cBlockFloorID != null && cBlockFloorID.isSpring){
				StartSpring((TerrainBlockInit)cBlockFloorID);
				if (didSpring){return;}
			}
			if (cBlockWallID != null && cBlockWallID.isSpring){
				StartSpringHorizontal((TerrainBlockInit)cBlockWallID);
				if (didSpring){return;}
			}
			//Prioritize ground actions that lock player with either left or right
			if (CustomInput.GetButtonDown(CustomInput.btnA) != 0){StartJump();} //Jump command	
			else if (Mathf.Abs(groundSpeed) < rollOutThreshold){
				StopRoll();
			}
		}
	}
	
	public void StateLookUp(){
		ApplyFriction(friction);
		
		GroundMotion();	//Have player ride the ground
		ApplySlopeFactor();	//Add act of sliding down slopes
		
		if (!onGround){StartFall();}
		else{
			//Do Spring Check
			if (cBlockFloorID != null && cBlockFloorID.isSpring){
				StartSpring((TerrainBlockInit)cBlockFloorID);
				if (didSpring){return;}
			}
			if (cBlockWallID != null && cBlockWallID.isSpring){
				StartSpringHorizontal((TerrainBlockInit)cBlockWallID);
				if (didSpring){return;}
			}
			//START: Prioritize ground actions that lock player with either left or right
			if (CustomInput.GetButtonDown(CustomInput.btnA) != 0){StartJump();} //Jump command
			
			else if (Input.GetAxis("Y Axis") >= 0){StopLook();}
			//END: Prioritize ground actions that lock player with either left or right
		}
	}
	
	public void StateLookDown(){
		ApplyFriction(friction);
		
		GroundMotion();	//Have player ride the ground
		ApplySlopeFactor();	//Add act of sliding down slopes
		
		if (!onGround){StartFall();}
		else{
			//Do Spring Check
			if (cBlockFloorID != null && cBlockFloorID.isSpring){
				StartSpring((TerrainBlockInit)cBlockFloorID);
				if (didSpring){return;}
			}
			if (cBlockWallID != null && cBlockWallID.isSpring){
				StartSpringHorizontal((TerrainBlockInit)cBlockWallID);
				if (didSpring){return;}
			}
			//START: Prioritize ground actions that lock player with either left or right
			if (CustomInput.GetButtonDown(CustomInput.btnA) != 0){StartSpinDash();} //Spin Dash command
			
			else if (Input.GetAxis("Y Axis") <= 0){StopLook();}
			//END: Prioritize ground actions that lock player with either left or right
		}
	}
	
	public void StateSpinDash(){
		// The player cannot move while charging, but GroundMotion still runs so springs and
		// falling are detected.
		groundSpeed = 0;
		GroundMotion();
		
		if (!onGround){
			// Losing ground or hitting a spring cancels the charge without launching.
			StopSpinDash(true);
			StartFall();
		}
		else{
			//Do Spring Check
			if (cBlockFloorID != null && cBlockFloorID.isSpring){
				StartSpring((TerrainBlockInit)cBlockFloorID);
				if (didSpring){
					StopSpinDash(true);
					return;
				}
			}
			if (cBlockWallID != null && cBlockWallID.isSpring){
				StartSpringHorizontal((TerrainBlockInit)cBlockWallID);
				if (didSpring){
					StopSpinDash(true);
					return;
				}
			}
			//Continue to charge
			if (CustomInput.GetButtonDown(CustomInput.btnA) != 0){
				// Each press adds one up to 12; starting at 8, strength 12 launches at 12 px per
				// tick.
				if (spinDashStrength < 12){
					spinDashStrength += 1;
				}
				soundEffect.Play(soundEffect.spinDashRev, 1f, 1 + (spinDashStrength - 8) * 0.125f);
				attachedAnim.Play("squash");
				attachedAnim.CrossFadeQueued("idle");
			}
			//Letting go of down releases the spin dash, start Roll
			if (Input.GetAxis("Y Axis") <= 0){
				StopSpinDash(false);
			}
		}
	}
	
	public void StateHurt(){
		AirMotion(); //Have player get immediately influenced by forces
		ApplyGravity(hurtGrav); //Have player get immediately influenced by the gravitational constant of the game
		
		//Check for approaching spring
		if (cBlockFloorID != null && cBlockFloorID.isSpring){
			StartSpring((TerrainBlockInit)cBlockFloorID);		
		}
		if (cBlockWallID != null && cBlockWallID.isSpring){
			StartSpringHorizontal((TerrainBlockInit)cBlockWallID);
		}
		
		//Controls are handled in GroundMotion
		//Handle landing if we're lying on the ground
		if (onGround){
			// A hurt player lands with all speed removed.
			groundSpeed = 0;
			ySpeed = 0;
			xSpeed = 0;
			StartLand();
		}
	}
	
	public void StateDead(){
		// The dead player ignores terrain and only drifts, falls and moves back in z by 10 units
		// per second.
		float xLocation = transform.position.x + (xSpeed * deltaStep);
		transform.position = new Vector3(xLocation, transform.position.y, transform.position.z);
		
		float yLocation = transform.position.y + (ySpeed * deltaStep);
		transform.position = new Vector3(transform.position.x, yLocation, transform.position.z);
		
		float zLocation = transform.position.z - (10 * Time.deltaTime);
		transform.position = new Vector3(transform.position.x, transform.position.y, zLocation);
		
		ApplyGravity(grav); //Have player get immediately influenced by the gravitational constant of the game
	}
	
	public void StateCorkscrew(){
		//Eliminate acceleration (won't always be the case, but for in this game's code, this is how it should be)
		if (Input.GetAxis("X Axis") < 0){ //Moving left
			//Deceleration Section
			if (groundSpeed > 0){
				groundSpeed -= decel * deltaStep;
			}
			//Acceleration Section
			else if (groundSpeed > -topSpeed){
				groundSpeed -= accel * deltaStep;
				if (groundSpeed < -topSpeed){
					groundSpeed = -topSpeed;
				}
			}
		}
		else if (Input.GetAxis("X Axis") > 0){ //Moving right
			//Deceleration Section
			if (groundSpeed < 0){
				groundSpeed += decel * deltaStep;
			}
			//Acceleration Section
			else if (groundSpeed < topSpeed){
				groundSpeed += accel * deltaStep;
				if (groundSpeed > topSpeed){
					groundSpeed = topSpeed;
				}
			}
		}
		else{
			ApplyFriction(friction);
		}
		//Nix ySpeed
		xSpeed = groundSpeed;
		float xLocation = transform.position.x + (xSpeed * deltaStep);
		transform.position = new Vector3(xLocation, transform.position.y, transform.position.z);
		
		// With no field collider the player leaves the corkscrew into the ground or roll state.
		if (fieldCollider == null){ //If we've somehow messed up, eject us back to regular physics
			corkscrewAngle = 0;
			if (spinning == false){
				state = StateGround;
			}
			else{
				state = StateRoll;
			}
			Debug.Log("Escaped Corkscrew!");
		}
		else{
			//Setting corkscrew angle
			var percentageBetweenClosestToCenterOfCorkscrew = (transform.position.x - fieldCollider.bounds.min.x) / fieldCollider.bounds.size.x;
			percentageBetweenClosestToCenterOfCorkscrew = Mathf.Clamp01(percentageBetweenClosestToCenterOfCorkscrew);
			
			corkscrewAngle = percentageBetweenClosestToCenterOfCorkscrew * fieldCollider.gameObject.GetComponent<CorkscrewScript>().twists;
			
			//Readjust with sine adjuster to make the Y player position move really nice over half a tube
			float corkscrewAngleToRad = corkscrewAngle * Mathf.Deg2Rad;
			// The height follows the tube wall: angle 0 puts the player at the bottom, radius
			// minus yRadius below centre, and 180 at the top.
			float yLocation = fieldCollider.bounds.center.y + ((fieldCollider.bounds.extents.y - yRadius) * -Mathf.Cos(corkscrewAngleToRad));
			transform.position = new Vector3(transform.position.x, yLocation, transform.position.z);
			
			//Needed if we're coming from the top of the tube
			yLocation = transform.position.y + 0.125f;
			transform.position = new Vector3(transform.position.x, yLocation, transform.position.z);
		
			//NOTE: Sonic2 did this weird hack where he would check if a 'player has been riding in the same collision box for longer than 4 watch ticks
			//For our purposes, we should be checking to make sure the player has been travelling slow enough for a certain threshold in the corkscrew state
			if (Mathf.Abs(groundSpeed) < slideThreshold){
				ySpeed = 0;
				StartFall();
				Debug.Log("Fell from Corkscrew!");
			}
			else{
				// fieldCollider is cleared each frame so leaving the trigger ends the corkscrew;
				// OnTriggerStay sets it again while inside.
				fieldCollider = null;
			}
			
		}
	}
	
	public void StateDelay(){	
		// delayTimer is counted in 60 Hz ticks: a 3 second delay is 180.
		delayTimer -= deltaStep;
		if (delayTimer <= 0){ //Change to controllable state
			state = StateGround;
			//Start timer
			timerActive = true;
		}
	}
	
	//START: State Transitions
	public void StartFall(){
		state = StateAir;
		angleMode = 0;
		jumpCanRelease = false;
		animState = AnimStateFall;
	}
	
	public void StartLand(){
		spinning = false;
		didRoll = -1;
		braking = false;

		var grndSpeed = Mathf.Abs(groundSpeed);
		//Sliding Check
		if (((groundAngleDegrees > 45) && (groundAngleDegrees < 315)) && !(hitCeiling) && (grndSpeed < slideThreshold)){
			StartSlide();
		}
		
		state = StateGround;
		
		//Set default angle mode from the landing angle
		if (((groundAngleDegrees > 45) && (groundAngleDegrees < 180))){
			angleMode = 90;
		}
		else if (((groundAngleDegrees > 180) && (groundAngleDegrees < 315))){
			angleMode = 270;
		}
		
		corkscrewAngle = 0;
	}
	
	public void StartLandOnCeiling(){
	}
	
	public void StartRoll(){
		braking = false;
		spinning = true;
		didRoll = 1;
		looking = 0;
		didLook = -1;
		lookTimer = 0;
		state = StateRoll;
		animState = AnimStateRoll;
		attachedAnim.Play("spin");
		Debug.Log("Animation Changed: Roll");
		soundEffect.Play(soundEffect.roll);
	}
	
	public void StopRoll(){
		spinning = false;
		didRoll = -1;
		state = StateGround;
	}
	
	public void StartJump(){
		spinning = true;
		braking = false;
		jumpCanRelease = true;
		looking = 0;
		didLook = -1;
		lookTimer = 0;
		state = StateAir;
		angleMode = 0;
		apparentAngle = 0;
		apparentAngle2 = 0;
		// The jump launches along the ground normal: on flat ground all of jumpForce goes up, on a
		// 90 degree wall it goes sideways.
		ySpeed += jumpForce * Mathf.Cos(groundAngle);
		xSpeed -= jumpForce * Mathf.Sin(groundAngle);
		onGround = false;
		//Play statekind to account for rolling jumps
		animState = AnimStateJump;
		attachedAnim.Play("spin");
		Debug.Log("Animation Changed: Jump");
		soundEffect.Play(soundEffect.jump);
	}
	
	public void StartHurt(float otherx){
		spinning = false;
		braking = false;
		looking = 0;
		didLook = -1;
		lookTimer = 0;
		angleMode = 0;
		state = StateHurt;
		animState = AnimStateFall;
		attachedAnim.Play("hurt");
		Debug.Log("Animation Changed: Hurt");
		//Set facing direction and deal with angle modes
		var oldpos = Mathf.Sign(transform.position.x - otherx);
		ySpeed = 4 * pixelToUnitFactor;
		xSpeed = 2 * pixelToUnitFactor * oldpos;
		facingDirection = -oldpos;
		onGround = false;
		soundEffect.Play(soundEffect.ringLoss);
		// Flashing lasts 120 ticks and ring pickup is blocked for 64.
		flashing = 120;
		noRingGet = 64;
	}
	
	public IEnumerator StartDie() { //Activated as a result of time over or death ;)
		animState = AnimStateFall;
		attachedAnim.Play("die");
		Debug.Log("Animation Changed: Die");
		ySpeed = 7 * pixelToUnitFactor;
		xSpeed = 0;
		onGround = false;
		state = StateDead;
		timerActive = false;
		//Extra actions besides statedead:
		soundEffect.Play(soundEffect.hurt);
		// The collider is destroyed so no more triggers reach the dead player.
		Destroy(collider);
		cameraFollow.cameraTarget = null;
		
		turnAngle = 180; //Set attitude
		
		// The scene reloads about 4 seconds after death; the checkpoint statics on InitialiseGame
		// decide where Start places the player.
		yield return new WaitForSeconds(2f);
		fade.FadeOut();
		yield return new WaitForSeconds(2f);
		Application.LoadLevel(Application.loadedLevel);	
	}
	
	public void StartSpring(TerrainBlockInit id){
		// On floor or ceiling a spring needs a vertical force; on walls it needs a horizontal one.
		if (angleMode == 0 || angleMode == 180){
			if (id.springYForce != 0){
				ySpeed = id.springYForce * pixelToUnitFactor;
				if (id.springXForce != 0){
					// A sideways push locks input for 16 ticks so the player cannot cancel it.
					hControlLock = 16;
					xSpeed = id.springXForce * pixelToUnitFactor;
				}
				didSpring = true;
			}
		}
		else{
			if (id.springXForce != 0){
				xSpeed = id.springXForce * pixelToUnitFactor;
				hControlLock = 16;
				if (id.springYForce != 0){
					ySpeed = id.springYForce * pixelToUnitFactor;
				}
				didSpring = true;
			}
		}
		if (didSpring){
			onGround = false;
			jumpCanRelease = false;
			state = StateAir;
			apparentAngle = 0;
			apparentAngle2 = 0;
			braking = false;
			spinning = false;
			angleMode = 0;
			var springState = "spring";
			if (id.springXForce != 0){
				facingDirection = Mathf.Sign(xSpeed);
				springState = "springSpin";
			}
			animState = AnimStateSpring;
			attachedAnim.Play(springState);
			Debug.Log("Animation Changed: Spring");
			soundEffect.Play(soundEffect.springBoard);
			
			//Animate springs
			Collider[] target = Physics.OverlapSphere(transform.position, 1, springLayer);
			foreach (Collider curTarget in target){
				//We only expect one target, but in case we get multiples, do them all
				curTarget.animation.Play("SpringHit");
			}	
		}
	}
	
	public void StartSpringHorizontal(TerrainBlockInit id){
		if (angleMode == 0 || angleMode == 180){
			if (id.springYForce == 0){
				xSpeed = id.springXForce * pixelToUnitFactor;
				hControlLock = 16;
				// Only a grounded player has groundSpeed set; on a ceiling the sign is flipped
				// because ground direction is reversed there.
				if (onGround){
					groundSpeed = xSpeed;
					if (angleMode == 180){
						groundSpeed *= -1;
					}
				}
				didSpring = true;
			}
		}
		else{
			if (id.springXForce == 0){
				ySpeed = id.springYForce * pixelToUnitFactor;
				if (onGround){
					hControlLock = 16;
					groundSpeed = ySpeed;
					if (angleMode == 270){
						groundSpeed *= -1;
					}
				}
				didSpring = true;
			}
		}
		if (didSpring){
			braking = false;
			// Facing follows the push: groundSpeed on the ground, xSpeed in the air.
			facingDirection = Mathf.Sign(onGround ? groundSpeed : xSpeed);
			soundEffect.Play(soundEffect.springBoard);
			
			//Animate springs
			Collider[] target = Physics.OverlapSphere(transform.position, 1, springLayer);
			foreach (Collider curTarget in target){
				//We only expect one target, but in case we get multiples, do them all
				curTarget.animation.Play("SpringHit");
			}	
		}
	}
	
	public void StartTurn(){
		turning = 16;
		didTurn = 1;
		facingDirection = -facingDirection;
	}
	public void StopTurn(){
		turning = 0;
		didTurn = -1;
	}
	public void StartSlide(){
		sliding = 32;
		didSlide = 1;
	}
	public void StopSlide(){
		sliding = 0;
		didSlide = -1;
	}
	public void StartBrake(){
		braking = true;
		didBrake = 1;
		
		soundEffect.Play(soundEffect.brake, 1f, 1f);
	}
	public void StopBrake(){
		braking = false;
		didBrake = -1;
	}
	public void StartStand(){
		if (groundMode != 0){
			// didChangeGroundMode stores the previous mode plus one so 0 can mean no change.
			didChangeGroundMode = groundMode + 1;
			groundMode = 0;
		}
	}
	public void StartWalk(){
		if (groundMode != 1){
			didChangeGroundMode = groundMode + 1;
			groundMode = 1;
		}
	}
	public void StartRun(){
		if (groundMode != 2){
			didChangeGroundMode = groundMode + 1;
			groundMode = 2;
		}
	}
	public void StartDash(){
		if (groundMode != 3){
			didChangeGroundMode = groundMode + 1;
			groundMode = 3;
		}
	}
	public void StartTip(){
		tipping = 1;
		didTip = 1;
	}
	public void StopTip(){
		tipping = 0;
		didTip = -1;
	}
	public void StartPush(){
		pushing = 1;
		didPush = 1;
		braking = false;
	}
	public void StopPush(){
		pushing = 0;
		didPush = -1;
	}	
	public void StartLookUp(){
		looking = -1;
		didLook = 2;
		state = StateLookUp;
		lookTimer = 0;
	}
	public void StartLookDown(){
		looking = 1;
		didLook = 1;
		state = StateLookDown;
		lookTimer = 0;
	}
	public void StopLook(){
		looking = 0;
		didLook = -1;
		lookTimer = 0;
		state = StateGround;
	}
	public void StartSpinDash(){
		looking = 0;
		didLook = -1;
		lookTimer = 0;
		spinDashing = 1;
		didSpinDash = 1;
		spinning = true;
		state = StateSpinDash;
		spinDashStrength = 8;		
		ChangeModel(playerMeshSpindash);
		animState = AnimStateSpindash;
		attachedAnim.Play("squash");
		attachedAnim.PlayQueued("idle");
		Debug.Log("Animation Changed: Spindash");
		soundEffect.Play(soundEffect.spinDashRev);
	}
	public void StopSpinDash(bool dontLaunch){
		spinDashing = 0;
		didSpinDash = -1;
		ChangeModel(playerMeshNormal);
		spinning = false;
		if (!dontLaunch){
			// Launch speed is strength in px per tick in the facing direction: strength 10 gives
			// 10 px.
			groundSpeed = spinDashStrength * pixelToUnitFactor * facingDirection;
			StartRoll();
			soundEffect.Play(soundEffect.spinDashRelease);
		}
	}
	//END: State Transitions
	
	//START: Control Abstraction
	public void GroundMotion(){
		// The mode is read before the motion call so thresholds are tested against the routine
		// that just ran; each mode switches at 45 degree boundaries around its own angle.
		var currentAngleMode = angleMode;
		if (currentAngleMode == 0){
			GroundMotionFloor();
			
			if (((groundAngleDegrees > 45) && (groundAngleDegrees < 180))){
				angleMode = 90;
			}
			else if (((groundAngleDegrees > 180) && (groundAngleDegrees < 315))){
				angleMode = 270;
			}		
		}
		else if (currentAngleMode == 90){
			GroundMotionRWall();
			
			if (groundAngleDegrees > 135){
				angleMode = 180;
			}
			else if (groundAngleDegrees < 45){
				angleMode = 0;
			}
		}
		else if (currentAngleMode == 180){
			GroundMotionCeiling();
			
			if (groundAngleDegrees > 225){
				angleMode = 270;
			}
			else if (groundAngleDegrees < 135){
				angleMode = 90;
			}
		}
		else if (currentAngleMode == 270){
			GroundMotionLWall();
			
			if (groundAngleDegrees > 315){
				angleMode = 0;
			}
			else if (groundAngleDegrees < 225){
				angleMode = 180;
			}
			
		}
	}
	
	public void GroundMotionFloor(){
		//Random Bools for this semi-polymorph to pass back
		bool snapPosition = false;
		//Floor Motion Section
		xSpeed = groundSpeed * Mathf.Cos(groundAngle);
		ySpeed = groundSpeed * Mathf.Sin(groundAngle);
		
		//Bounds Checking
		var xpPos = transform.position.x + (xSpeed * deltaStep); //Provisional horizontal position for bounds testing
		transform.position = new Vector3(xpPos, transform.position.y, transform.position.z);
		var ypPos = transform.position.y + (ySpeed * deltaStep); //Provisional vertical position for bounds testing
		transform.position = new Vector3(transform.position.x, ypPos, transform.position.z);
		
		playerXPrevious = playerXRound;
		playerYPrevious = playerYRound;
		playerLeftPrevious = playerLeft;
		playerTopPrevious = playerTop;
		playerRightPrevious = playerRight;
		playerBottomPrevious = playerBottom;
		
		// All collision runs in whole pixels of a 32 px unit.
		playerX = transform.position.x * unitSizeInPixels;
		playerY = transform.position.y * unitSizeInPixels;
		playerXRound = Mathf.Floor(playerX);
		playerYRound = Mathf.Floor(playerY);
		// The floor box is 20 px wide and reaches 40 px below centre, reaching past the 20 px
		// radius to keep contact on downhill slopes.
		playerLeft = (int)(playerXRound - 10);
		playerTop = (int)(playerYRound + 20);
		playerRight = (int)Mathf.Ceil(transform.position.x * unitSizeInPixels + 10);
		playerBottom = (int)(playerYRound - 40);
		//Prepare for event by blanking out boxLeft, boxRight as high and low pivots
		//Player box should be surrounded by tips of the triangles if there's no wall left or right
		var boxLeft = playerLeft;
		var boxRight = playerRight;
		
		// Only blocks carrying TerrainBlockInit and sharing a bit with groundLayer can collide.
		foreach (Component block in blockCollisionArray){
			
			//Get box measurements
			tBoxLeft = (int)Mathf.Floor(block.collider.bounds.min.x * unitSizeInPixels);
			tBoxTop = (int)Mathf.Floor(block.collider.bounds.max.y * unitSizeInPixels);
			tBoxRight = (int)Mathf.Floor(block.collider.bounds.max.x * unitSizeInPixels);
			tBoxBottom = (int)Mathf.Floor(block.collider.bounds.min.y * unitSizeInPixels);
			
			//Build check for type of zone
			var blockInfo = (TerrainBlockInit)block.GetComponent(typeof(TerrainBlockInit));
			if (blockInfo == null){
				continue;
			}
			
			//If we're hitting this block
			if((playerLeft <= tBoxRight) && (playerRight >= tBoxLeft)
			&& (playerTop >= tBoxBottom) && (playerBottom <= tBoxTop)
			&& ((blockInfo.blockLayer & groundLayer) != 0)){

				//START: Wall stuff
   				if ((blockInfo.type == TerrainBlockInit.potentialBlockTypes.SOLID && ((tBoxTop >= playerYRound) || blockInfo.stop != 0))
					|| (blockInfo.type == TerrainBlockInit.potentialBlockTypes.L && playerLeftPrevious > tBoxRight && blockInfo.stop != 0)
					|| (blockInfo.type == TerrainBlockInit.potentialBlockTypes.TR && playerRightPrevious < tBoxLeft && blockInfo.stop != 0)){
					
         			//Legacy Code Says " another trick: if the bottom of the block is close to the top, ignore it"
					if (!(tBoxTop <= playerYRound - 19)
          				&& blockInfo.type != TerrainBlockInit.potentialBlockTypes.TL
          				&& blockInfo.type != TerrainBlockInit.potentialBlockTypes.R){
						if (cBlockWallID == null) {
							cBlockWallID = blockInfo;
							cBoxLeft = tBoxLeft;
							cBoxRight = tBoxRight;
						}
						else if (groundSpeed > 0 && tBoxLeft < cBoxLeft) {
							cBlockWallID = blockInfo;
							cBoxLeft = tBoxLeft;
						}
						else if (groundSpeed < 0 && tBoxRight > cBoxRight) {
							cBlockWallID = blockInfo;
							cBoxRight = tBoxRight;
						}
						
						hitWall = true;
						continue;
					}
				}
				//END: Wall stuff
				
				//START: Floor stuff
				//Check to see if this entry was even aligned with the player
				if (tBoxTop < (playerYRound - 20) && blockInfo.drop != 0){
					continue;
				}
				
				float slopeRatio = 0;
				if (blockInfo.type == TerrainBlockInit.potentialBlockTypes.L){
					tBoxWidth = block.collider.bounds.size.x * unitSizeInPixels;
					tBoxHeight = block.collider.bounds.size.y * unitSizeInPixels;
					// For an L slope the surface height follows the player's right edge: half way
					// across a 32 px block the top is lowered by 16 px.
					slopeRatio = (playerRight - tBoxLeft) / tBoxWidth;
					tBoxAngle = blockInfo.angle;
					// Beyond the slope end the top is capped, and unless terminal the angle
					// becomes the current mode's flat angle.
					if (slopeRatio > 1){
						slopeRatio = 1;
						if (!blockInfo.terminal){
							tBoxAngle = angleMode * Mathf.Deg2Rad;
						}
					}
					tBoxTop = (int)(tBoxTop - tBoxHeight * (1 - slopeRatio));
				}
				else if (blockInfo.type == TerrainBlockInit.potentialBlockTypes.TR){
					tBoxWidth = block.collider.bounds.size.x * unitSizeInPixels;
					tBoxHeight = block.collider.bounds.size.y * unitSizeInPixels;
					slopeRatio = (playerLeft - tBoxLeft) / tBoxWidth;
					tBoxAngle = blockInfo.angle;
					if (slopeRatio < 0){
						slopeRatio = 0;
						if (!blockInfo.terminal){
							tBoxAngle = angleMode * Mathf.Deg2Rad;
						}
					}
					tBoxTop = (int)(tBoxTop - tBoxHeight * slopeRatio);
				}
				else{
					tBoxAngle = angleMode * Mathf.Deg2Rad;
				}
			
				// The highest surface reaching into the box becomes the floor.
				if (tBoxTop >= playerBottom){
					if (cBlockFloorID == null || tBoxTop > cBoxTop){
						cBlockFloorID = blockInfo;
						cBoxTop = tBoxTop;
						cBoxBottom = tBoxBottom;
						cBoxAngle = tBoxAngle;
						cBoxShowAngle = blockInfo.showAngle;
					}
					//Horizontal Bounds Check;
					if (tBoxLeft < boxRight){ //Legacy Code Says "loosen ground boundaries"
						boxRight = tBoxLeft;
					}
					if (tBoxRight > boxLeft){ //Legacy Code Says "loosen ground boundaries"
						boxLeft = tBoxRight;
					}
					hitFloor = true;
				}
				//END: Floor stuff
			}
		}
		
		//Use shortest directional distance and set left and right radii to that amount
		if (hitWall){
			if (groundSpeed < 0){
				// Walls snap the player 11 px off the face, one pixel beyond the 10 px half width,
				// so the next frame does not hit it again.
				playerX = cBoxRight + 11;
				playerLeft = (int)(playerX - 10);
				playerRight = (int)(playerX + 10);
				snapPosition = true;
				
				groundSpeed = 0;
				wallDirection = 1;
			}
			else if (groundSpeed > 0){
				playerX = cBoxLeft - 11;
				playerLeft = (int)(playerX - 10);
				playerRight = (int)(playerX + 10);	
				snapPosition = true;
				
				groundSpeed = 0;		
				wallDirection = -1;
			}
		}
		
		if (hitFloor){
			// The player centre sits 20 px above the floor surface.
			playerY = cBoxTop + 20;
			playerTop = (int)(playerY + 20);
			playerBottom = (int)(playerY - 40);
			snapPosition = true;
			
			onGround = true;
			groundAngle = cBoxAngle;
			groundAngleDegrees = groundAngle * Mathf.Rad2Deg;
			//ground edge check
			while (groundAngleDegrees < 0){
				groundAngleDegrees += 360;
			}
			while (groundAngleDegrees >= 360){
				groundAngleDegrees -= 360;
			}
	
			//NOTE: Very important part about apparentAngle
			//Set up apparentAngle determining factors
			if (cBoxShowAngle != 0){
				// showAngle stores a display angle plus one so 0 can mean none.
				apparentAngle = cBoxShowAngle - 1;
			}
			else{
				apparentAngle = groundAngleDegrees;
			}
			//Cliff Detection for visual cut-off
			if (apparentAngle == angleMode){ 
				onCliff = 0;
				if (playerX < boxRight){
					onCliff = (int)(playerX - boxRight);
				}
				if (playerX > boxLeft){
					onCliff = (int)(playerX - boxLeft);
				}
			}
		}
		else{
			onGround = false;
		}
		
		//INELEGANT SOLUTION: Moves our player back to where he should be after snapping to terrain he missed previously
		if (snapPosition){
			xpPos = playerX / unitSizeInPixels;
			transform.position = new Vector3(xpPos, transform.position.y, transform.position.z);
			ypPos = playerY / unitSizeInPixels;
			transform.position = new Vector3(transform.position.x, ypPos, transform.position.z);
		}
	}
	
	public void GroundMotionRWall(){
		//Random Bools for this semi-polymorph to pass back
		bool snapPosition = false;
		//Floor Motion Section
		xSpeed = groundSpeed * Mathf.Cos(groundAngle);
		ySpeed = groundSpeed * Mathf.Sin(groundAngle);
		
		//Bounds Checking
		var xpPos = transform.position.x + (xSpeed * deltaStep); //Provisional horizontal position for bounds testing
		transform.position = new Vector3(xpPos, transform.position.y, transform.position.z);
		var ypPos = transform.position.y + (ySpeed * deltaStep); //Provisional vertical position for bounds testing
		transform.position = new Vector3(transform.position.x, ypPos, transform.position.z);
		
		playerXPrevious = playerXRound;
		playerYPrevious = playerYRound;
		playerLeftPrevious = playerLeft;
		playerTopPrevious = playerTop;
		playerRightPrevious = playerRight;
		playerBottomPrevious = playerBottom;
		
		playerX = transform.position.x * unitSizeInPixels;
		playerY = transform.position.y * unitSizeInPixels;
		playerXRound = Mathf.Floor(playerX);
		playerYRound = Mathf.Floor(playerY);
		playerLeft = (int)(playerXRound - 20);
		// Wall modes swap the box axes: 20 px tall and reaching 40 px toward the wall side.
		playerTop = (int)(Mathf.Ceil(transform.position.y * unitSizeInPixels) + 10);
		playerRight = (int)(playerXRound + 40);
		playerBottom = (int)(playerYRound - 10);
		//Prepare for event by blanking out boxBottom, boxTop as high and low pivots
		var boxBottom = playerBottom;
		var boxTop = playerTop;		

		foreach (Component block in blockCollisionArray){
			
			//Get box measurements
			tBoxLeft = (int)Mathf.Floor(block.collider.bounds.min.x * unitSizeInPixels);
			tBoxTop = (int)Mathf.Floor(block.collider.bounds.max.y * unitSizeInPixels);
			tBoxRight = (int)Mathf.Floor(block.collider.bounds.max.x * unitSizeInPixels);
			tBoxBottom = (int)Mathf.Floor(block.collider.bounds.min.y * unitSizeInPixels);
			
			//Build check for type of zone
			var blockInfo = (TerrainBlockInit)block.GetComponent(typeof(TerrainBlockInit));
			if (blockInfo == null){
				continue;
			}
			
			//If we're hitting this block
			if((playerLeft <= tBoxRight) && (playerRight >= tBoxLeft)
			&& (playerTop >= tBoxBottom) && (playerBottom <= tBoxTop)
			&& ((blockInfo.blockLayer & groundLayer) != 0) && blockInfo.thru == false){

				//START: Wall stuff
   				if ((blockInfo.type == TerrainBlockInit.potentialBlockTypes.SOLID && ((tBoxLeft <= playerXRound) || blockInfo.stop != 0))
					|| (blockInfo.type == TerrainBlockInit.potentialBlockTypes.TL && playerBottomPrevious > tBoxTop && blockInfo.stop != 0)
					|| (blockInfo.type == TerrainBlockInit.potentialBlockTypes.L && playerTopPrevious < tBoxBottom && blockInfo.stop != 0)){
					
         			//Legacy Code Says " another trick: if the bottom of the block is close to the top, ignore it"
					if (!(tBoxLeft >= playerXRound + 19)
          				&& blockInfo.type != TerrainBlockInit.potentialBlockTypes.R
          				&& blockInfo.type != TerrainBlockInit.potentialBlockTypes.TR){
						if (cBlockWallID == null) {
							cBlockWallID = blockInfo;
							cBoxBottom = tBoxBottom;
							cBoxTop = tBoxTop;
						}
						else if (groundSpeed > 0 && tBoxBottom < cBoxBottom) {
							cBlockWallID = blockInfo;
							cBoxBottom = tBoxBottom;
						}
						else if (groundSpeed < 0 && tBoxTop > cBoxTop) {
							cBlockWallID = blockInfo;
							cBoxTop = tBoxTop;
						}
						hitWall = true;
						continue;
					}
				}
				//END: Wall stuff
				
				//START: Floor stuff
				//Check to see if this entry was even aligned with the player
				if (tBoxLeft > (playerXRound + 20) && blockInfo.drop != 0){
					continue;
				}
				
				float slopeRatio = 0;
				if (blockInfo.type == TerrainBlockInit.potentialBlockTypes.L){
					tBoxWidth = block.collider.bounds.size.x * unitSizeInPixels;
					tBoxHeight = block.collider.bounds.size.y * unitSizeInPixels;
					slopeRatio = (playerBottom - tBoxBottom) / tBoxHeight;
					tBoxAngle = blockInfo.angle;
					if (slopeRatio < 0){
						slopeRatio = 0;
						if (!blockInfo.terminal){
							tBoxAngle = angleMode * Mathf.Deg2Rad;
						}
					}
					tBoxLeft = (int)(tBoxLeft + tBoxWidth * slopeRatio);
				}
				else if (blockInfo.type == TerrainBlockInit.potentialBlockTypes.TL){
					tBoxWidth = block.collider.bounds.size.x * unitSizeInPixels;
					tBoxHeight = block.collider.bounds.size.y * unitSizeInPixels;
					slopeRatio = (playerTop - tBoxBottom) / tBoxHeight;
					tBoxAngle = blockInfo.angle;
					if (slopeRatio > 1){
						slopeRatio = 1;
						if (!blockInfo.terminal){
							tBoxAngle = angleMode * Mathf.Deg2Rad;
						}
					}
					tBoxLeft = (int)(tBoxLeft + tBoxWidth * (1 - slopeRatio));
				}
				else{
					tBoxAngle = angleMode * Mathf.Deg2Rad;
				}
			
				if (tBoxLeft <= playerRight){
					if (cBlockFloorID == null || tBoxLeft < cBoxLeft){
						cBlockFloorID = blockInfo;
						cBoxLeft = tBoxLeft;
						cBoxRight = tBoxRight;
						cBoxAngle = tBoxAngle;
						cBoxShowAngle = blockInfo.showAngle;
					}
					//Vertical Bounds Check;
					if (tBoxTop < boxTop){ //Legacy Code Says "loosen ground boundaries"
						boxTop = tBoxTop;
					}
					if (tBoxBottom > boxBottom){ //Legacy Code Says "loosen ground boundaries"
						boxBottom = tBoxBottom;
					}
					hitFloor = true;
				}
				//END: Floor stuff
			}
		}
		
		//Use shortest directional distance and set top and bottom radii to that amount
		if (hitWall){
			if (groundSpeed < 0){
				playerY = cBoxTop + 11;
				playerBottom = (int)(playerY - 10);
				playerTop = (int)(playerY + 10);
				snapPosition = true;
				
				groundSpeed = 0;
				wallDirection = 1;
			}
			else if (groundSpeed > 0){
				playerY = cBoxBottom - 11;
				playerBottom = (int)(playerY - 10);
				playerTop = (int)(playerY + 10);		
				snapPosition = true;
				
				groundSpeed = 0;		
				wallDirection = -1;
			}
		}
		
		if (hitFloor){
			playerX = cBoxLeft - 20;
			playerLeft = (int)(playerX - 20);
			playerRight = (int)(playerX + 40);
			snapPosition = true;
			
			onGround = true;
			groundAngle = cBoxAngle;
			groundAngleDegrees = groundAngle * Mathf.Rad2Deg;
			//ground edge check
			while (groundAngleDegrees < 0){
				groundAngleDegrees += 360;
			}
			while (groundAngleDegrees >= 360){
				groundAngleDegrees -= 360;
			}
			
			//NOTE: Very important part about apparentAngle
			//Set up apparentAngle determining factors
			if (cBoxShowAngle != 0){
				apparentAngle = cBoxShowAngle - 1;
			}
			else{
				apparentAngle = groundAngleDegrees;
			}
			//Cliff Detection for visual cut-off
			if (groundAngleDegrees == angleMode){ 
				onCliff = 0;
				if (playerY < boxTop){
					onCliff = -1;
				}
				if (playerY > boxBottom){
					onCliff = 1;
				}
			}
		}
		else{
			onGround = false;
		}
		
		//INELEGANT SOLUTION: Moves our player back to where he should be after snapping to terrain he missed previously
		if (snapPosition){
			xpPos = playerX / unitSizeInPixels;
			transform.position = new Vector3(xpPos, transform.position.y, transform.position.z);
			ypPos = playerY / unitSizeInPixels;
			transform.position = new Vector3(transform.position.x, ypPos, transform.position.z);
		}
		
		// On a wall under 2.5 px per tick the player falls off unless the surface is still under
		// 90 degrees, where it slides instead.
		if (Mathf.Abs(groundSpeed) >= slideThreshold){ }
		else if (groundAngleDegrees >= 90){this.onGround = false;}
		else{StartSlide();}
	}
	
	public void GroundMotionCeiling(){
		//Random Bools for this semi-polymorph to pass back
		bool snapPosition = false;
		//Floor Motion Section
		xSpeed = groundSpeed * Mathf.Cos(groundAngle);
		ySpeed = groundSpeed * Mathf.Sin(groundAngle);
		
		//Bounds Checking
		var xpPos = transform.position.x + (xSpeed * deltaStep); //Provisional horizontal position for bounds testing
		transform.position = new Vector3(xpPos, transform.position.y, transform.position.z);
		var ypPos = transform.position.y + (ySpeed * deltaStep); //Provisional vertical position for bounds testing
		transform.position = new Vector3(transform.position.x, ypPos, transform.position.z);
		
		playerXPrevious = playerXRound;
		playerYPrevious = playerYRound;
		playerLeftPrevious = playerLeft;
		playerTopPrevious = playerTop;
		playerRightPrevious = playerRight;
		playerBottomPrevious = playerBottom;
		
		playerX = transform.position.x * unitSizeInPixels;
		playerY = transform.position.y * unitSizeInPixels;
		playerXRound = Mathf.Floor(playerX);
		playerYRound = Mathf.Floor(playerY);
		playerLeft = (int)(playerXRound - 10);
		playerTop = (int)(playerYRound + 40);
		playerRight = (int)(Mathf.Ceil(transform.position.x * unitSizeInPixels) + 10);
		playerBottom = (int)(playerYRound - 20);
		//Prepare for event by blanking out boxLeft, boxRight as high and low pivots
		//Player box should be surrounded by tips of the triangles if there's no wall left or right
		var boxRight = playerRight;
		var boxLeft = playerLeft;
		
		foreach (Component block in blockCollisionArray){
			
			//Get box measurements
			tBoxLeft = (int)Mathf.Floor(block.collider.bounds.min.x * unitSizeInPixels);
			tBoxTop = (int)Mathf.Floor(block.collider.bounds.max.y * unitSizeInPixels);
			tBoxRight = (int)Mathf.Floor(block.collider.bounds.max.x * unitSizeInPixels);
			tBoxBottom = (int)Mathf.Floor(block.collider.bounds.min.y * unitSizeInPixels);
			
			//Build check for type of zone
			var blockInfo = (TerrainBlockInit)block.GetComponent(typeof(TerrainBlockInit));
			if (blockInfo == null){
				continue;
			}
			
			//If we're hitting this block
			if((playerLeft <= tBoxRight) && (playerRight >= tBoxLeft)
			&& (playerTop >= tBoxBottom) && (playerBottom <= tBoxTop)
			&& ((blockInfo.blockLayer & groundLayer) != 0) && blockInfo.thru == false){
				
				//START: Wall stuff
   				if ((blockInfo.type == TerrainBlockInit.potentialBlockTypes.SOLID && ((tBoxBottom <= playerYRound) || blockInfo.stop != 0))
					|| (blockInfo.type == TerrainBlockInit.potentialBlockTypes.TL && playerLeftPrevious > tBoxRight && blockInfo.stop != 0)
					|| (blockInfo.type == TerrainBlockInit.potentialBlockTypes.R && playerRightPrevious < tBoxLeft && blockInfo.stop != 0)){
					
         			//Legacy Code Says " another trick: if the bottom of the block is close to the top, ignore it"
					if (!(tBoxBottom >= playerYRound + 19)
          				&& blockInfo.type != TerrainBlockInit.potentialBlockTypes.L
          				&& blockInfo.type != TerrainBlockInit.potentialBlockTypes.TR){
						if (cBlockWallID == null) {
							cBlockWallID = blockInfo;
							cBoxLeft = tBoxLeft;
							cBoxRight = tBoxRight;
						}
						else if (groundSpeed < 0 && tBoxLeft < cBoxLeft) {
							cBlockWallID = blockInfo;
							cBoxLeft = tBoxLeft;
						}
						else if (groundSpeed > 0 && tBoxRight > cBoxRight) {
							cBlockWallID = blockInfo;
							cBoxRight = tBoxRight;
						}
						
						hitWall = true;
						continue;
					}
				}
				//END: Wall stuff
				
				//START: Ceiling floor stuff
				//Check to see if this entry was even aligned with the player
				if (tBoxBottom > (playerYRound + 20) && blockInfo.drop != 0){
					continue;
				}
				
				float slopeRatio = 0;
				if (blockInfo.type == TerrainBlockInit.potentialBlockTypes.TL){
					tBoxWidth = block.collider.bounds.size.x * unitSizeInPixels;
					tBoxHeight = block.collider.bounds.size.y * unitSizeInPixels;
					slopeRatio = (playerRight - tBoxLeft) / tBoxWidth;
					tBoxAngle = blockInfo.angle;
					if (slopeRatio > 1){
						slopeRatio = 1;
						if (!blockInfo.terminal){
							tBoxAngle = angleMode * Mathf.Deg2Rad;
						}
					}
					tBoxBottom = (int)(tBoxTop - tBoxHeight * slopeRatio);
				}
				else if (blockInfo.type == TerrainBlockInit.potentialBlockTypes.R){
					tBoxWidth = block.collider.bounds.size.x * unitSizeInPixels;
					tBoxHeight = block.collider.bounds.size.y * unitSizeInPixels;
					slopeRatio = (playerLeft - tBoxLeft) / tBoxWidth;
					tBoxAngle = blockInfo.angle;
					if (slopeRatio < 0){
						slopeRatio = 0;
						if (!blockInfo.terminal){
							tBoxAngle = angleMode * Mathf.Deg2Rad;
						}
					}
					tBoxBottom = (int)(tBoxTop - tBoxHeight * (1 - slopeRatio));
				}
				else{
					tBoxAngle = angleMode * Mathf.Deg2Rad;
				}
				
				if (tBoxBottom <= playerTop){
					if (cBlockFloorID == null || tBoxBottom < cBoxBottom){
						cBlockFloorID = blockInfo;
						cBoxTop = tBoxTop;
						cBoxBottom = tBoxBottom;
						cBoxAngle = tBoxAngle;
						cBoxShowAngle = blockInfo.showAngle;
					}
					//Horizontal Bounds Check;
					if (tBoxLeft < boxRight){ //Legacy Code Says "loosen ground boundaries"
						boxRight = tBoxLeft;
					}
					if (tBoxRight > boxLeft){ //Legacy Code Says "loosen ground boundaries"
						boxLeft = tBoxRight;
					}
					hitFloor = true;
				}
				//END: Ceiling floor stuff
			}
		}
		
		//Use shortest directional distance and set left and right radii to that amount
		if (hitWall){
			if (groundSpeed > 0){
				playerX = cBoxRight + 11;
				playerLeft = (int)(playerX - 10);
				playerRight = (int)(playerX + 10);
				snapPosition = true;
				
				groundSpeed = 0;
				wallDirection = 1;
			}
			else if (groundSpeed < 0){
				playerX = cBoxLeft - 11;
				playerLeft = (int)(playerX - 10);
				playerRight = (int)(playerX + 10);	
				snapPosition = true;
				
				groundSpeed = 0;		
				wallDirection = -1;
			}
		}
		
		if (hitFloor){
			playerY = cBoxBottom - 20;
			playerTop = (int)(playerY + 40);
			playerBottom = (int)(playerY - 20);
			snapPosition = true;
			
			onGround = true;
			groundAngle = cBoxAngle;
			groundAngleDegrees = groundAngle * Mathf.Rad2Deg;
			//ground edge check
			while (groundAngleDegrees < 0){
				groundAngleDegrees += 360;
			}
			while (groundAngleDegrees >= 360){
				groundAngleDegrees -= 360;
			}
			
			//NOTE: Very important part about apparentAngle
			//Set up apparentAngle determining factors
			if (cBoxShowAngle != 0){
				apparentAngle = cBoxShowAngle - 1;
			}
			else{
				apparentAngle = groundAngleDegrees;
			}
			//Cliff Detection for visual cut-off
			if (groundAngleDegrees == angleMode){ 
				onCliff = 0;
				if (playerX < boxLeft){
					onCliff = -1;
				}
				if (playerX > boxRight){
					onCliff = 1;
				}
			}
		}
		else{
			onGround = false;
		}
		
		//INELEGANT SOLUTION: Moves our player back to where he should be after snapping to terrain he missed previously
		if (snapPosition){
			xpPos = playerX / unitSizeInPixels;
			transform.position = new Vector3(xpPos, transform.position.y, transform.position.z);
			ypPos = playerY / unitSizeInPixels;
			transform.position = new Vector3(transform.position.x, ypPos, transform.position.z);
		}
		
		// On a ceiling under 2.5 px per tick the player always falls.
		if (Mathf.Abs(groundSpeed) >= slideThreshold){ }
		else{this.onGround = false;}
	}

	public void GroundMotionLWall(){
		//Random Bools for this semi-polymorph to pass back
		bool snapPosition = false;
		//Floor Motion Section
		xSpeed = groundSpeed * Mathf.Cos(groundAngle);
		ySpeed = groundSpeed * Mathf.Sin(groundAngle);
		
		//Bounds Checking
		var xpPos = transform.position.x + (xSpeed * deltaStep); //Provisional horizontal position for bounds testing
		transform.position = new Vector3(xpPos, transform.position.y, transform.position.z);
		var ypPos = transform.position.y + (ySpeed * deltaStep); //Provisional vertical position for bounds testing
		transform.position = new Vector3(transform.position.x, ypPos, transform.position.z);
		
		playerXPrevious = playerXRound;
		playerYPrevious = playerYRound;
		playerLeftPrevious = playerLeft;
		playerTopPrevious = playerTop;
		playerRightPrevious = playerRight;
		playerBottomPrevious = playerBottom;
		
		playerX = transform.position.x * unitSizeInPixels;
		playerY = transform.position.y * unitSizeInPixels;
		playerXRound = Mathf.Floor(playerX);
		playerYRound = Mathf.Floor(playerY);
		playerLeft = (int)(playerXRound - 40);
		playerTop = (int)(Mathf.Ceil(transform.position.y * unitSizeInPixels) + 10);
		playerRight = (int)(playerXRound + 20);
		playerBottom = (int)(playerYRound - 10);
		//Prepare for event by blanking out boxTop, boxBottom as high and low pivots
		var boxTop = playerTop;
		var boxBottom = playerBottom;		
		
		foreach (Component block in blockCollisionArray){
			
			//Get box measurements
			tBoxLeft = (int)Mathf.Floor(block.collider.bounds.min.x * unitSizeInPixels);
			tBoxTop = (int)Mathf.Floor(block.collider.bounds.max.y * unitSizeInPixels);
			tBoxRight = (int)Mathf.Floor(block.collider.bounds.max.x * unitSizeInPixels);
			tBoxBottom = (int)Mathf.Floor(block.collider.bounds.min.y * unitSizeInPixels);
			
			//Build check for type of zone
			var blockInfo = (TerrainBlockInit)block.GetComponent(typeof(TerrainBlockInit));
			if (blockInfo == null){
				continue;
			}
			
			//If we're hitting this block
			if((playerLeft <= tBoxRight) && (playerRight >= tBoxLeft)
			&& (playerTop >= tBoxBottom) && (playerBottom <= tBoxTop)
			&& ((blockInfo.blockLayer & groundLayer) != 0) && blockInfo.thru == false){
				
				//START: Wall stuff
   				if ((blockInfo.type == TerrainBlockInit.potentialBlockTypes.SOLID && ((tBoxRight >= playerXRound) || blockInfo.stop != 0))
					|| (blockInfo.type == TerrainBlockInit.potentialBlockTypes.R && playerBottomPrevious > tBoxTop && blockInfo.stop != 0)
					|| (blockInfo.type == TerrainBlockInit.potentialBlockTypes.TR && playerTopPrevious < tBoxBottom && blockInfo.stop != 0)){
					
         			//Legacy Code Says " another trick: if the bottom of the block is close to the top, ignore it"
					if (!(tBoxRight <= playerXRound - 19)
          				&& blockInfo.type != TerrainBlockInit.potentialBlockTypes.L
          				&& blockInfo.type != TerrainBlockInit.potentialBlockTypes.TL){
						if (cBlockWallID == null) {
							cBlockWallID = blockInfo;
							cBoxBottom = tBoxBottom;
							cBoxTop = tBoxTop;
						}
						else if (groundSpeed < 0 && tBoxBottom < cBoxBottom) {
							cBlockWallID = blockInfo;
							cBoxBottom = tBoxBottom;
						}
						else if (groundSpeed > 0 && tBoxTop > cBoxTop) {
							cBlockWallID = blockInfo;
							cBoxTop = tBoxTop;
						}
						hitWall = true;
						continue;
					}
				}
				//END: Wall stuff
				
				//START: Floor stuff
				//Check to see if this entry was even aligned with the player
				if (tBoxRight < (playerXRound - 20) && blockInfo.drop != 0){
					continue;
				}
				
				float slopeRatio = 0;
				if (blockInfo.type == TerrainBlockInit.potentialBlockTypes.R){
					tBoxWidth = block.collider.bounds.size.x * unitSizeInPixels;
					tBoxHeight = block.collider.bounds.size.y * unitSizeInPixels;
					slopeRatio = (playerTop - tBoxBottom) / tBoxHeight;
					tBoxAngle = blockInfo.angle;
					if (slopeRatio > 1){
						slopeRatio = 1;
						if (!blockInfo.terminal){
							tBoxAngle = angleMode * Mathf.Deg2Rad;
						}
					}
					tBoxRight = (int)(tBoxLeft + tBoxWidth * slopeRatio);
				}
				else if (blockInfo.type == TerrainBlockInit.potentialBlockTypes.TR){
					tBoxWidth = block.collider.bounds.size.x * unitSizeInPixels;
					tBoxHeight = block.collider.bounds.size.y * unitSizeInPixels;
					slopeRatio = (playerBottom - tBoxBottom) / tBoxHeight;
					tBoxAngle = blockInfo.angle;
					if (slopeRatio < 0){
						slopeRatio = 0;
						if (!blockInfo.terminal){
							tBoxAngle = angleMode * Mathf.Deg2Rad;
						}
					}
					tBoxRight = (int)(tBoxLeft + tBoxWidth * (1 - slopeRatio));
				}
				else{
					tBoxAngle = angleMode * Mathf.Deg2Rad;
				}
				
				if (tBoxRight >= playerLeft){
					if (cBlockFloorID == null || tBoxRight > cBoxRight){
						cBlockFloorID = blockInfo;
						cBoxLeft = tBoxLeft;
						cBoxRight = tBoxRight;
						cBoxAngle = tBoxAngle;
						cBoxShowAngle = blockInfo.showAngle;
					}
					//Vertical Bounds Check;
					if (tBoxBottom > boxBottom){ //Legacy Code Says "loosen ground boundaries"
						boxBottom = tBoxBottom;
					}
					if (tBoxTop < boxTop){ //Legacy Code Says "loosen ground boundaries"
						boxTop = tBoxTop;
					}
					hitFloor = true;
				}
				//END: Floor stuff
			}
		}
		
		//Use shortest directional distance and set top and bottom radii to that amount
		if (hitWall){
			if (groundSpeed > 0){
				playerY = cBoxTop + 11;
				playerBottom = (int)(playerY - 10);
				playerTop = (int)(playerY + 10);
				snapPosition = true;
				
				groundSpeed = 0;
				wallDirection = 1;
			}
			else if (groundSpeed < 0){
				playerY = cBoxBottom - 11;
				playerBottom = (int)(playerY - 10);
				playerTop = (int)(playerY + 10);		
				snapPosition = true;
				
				groundSpeed = 0;		
				wallDirection = -1;
			}
		}
		
		if (hitFloor){
			playerX = cBoxRight + 20;
			playerLeft = (int)(playerX - 40);
			playerRight = (int)(playerX + 20);
			snapPosition = true;
			
			onGround = true;
			groundAngle = cBoxAngle;
			groundAngleDegrees = groundAngle * Mathf.Rad2Deg;
			//ground edge check
			while (groundAngleDegrees < 0){
				groundAngleDegrees += 360;
			}
			while (groundAngleDegrees >= 360){
				groundAngleDegrees -= 360;
			}
			
			//NOTE: Very important part about apparentAngle
			//Set up apparentAngle determining factors
			if (cBoxShowAngle != 0){
				apparentAngle = cBoxShowAngle - 1;
			}
			else{
				apparentAngle = groundAngleDegrees;
			}
			//Cliff Detection for visual cut-off
			if (groundAngleDegrees == angleMode){ 
				onCliff = 0;
				if (playerY < boxBottom){
					onCliff = -1;
				}
				if (playerY > boxTop){
					onCliff = 1;
				}
			}
		}
		else{
			onGround = false;
		}
		
		//INELEGANT SOLUTION: Moves our player back to where he should be after snapping to terrain he missed previously
		if (snapPosition){
			xpPos = playerX / unitSizeInPixels;
			transform.position = new Vector3(xpPos, transform.position.y, transform.position.z);
			ypPos = playerY / unitSizeInPixels;
			transform.position = new Vector3(transform.position.x, ypPos, transform.position.z);
		}
		
		if (Mathf.Abs(groundSpeed) >= slideThreshold){ }
		else if (groundAngleDegrees <= 270){this.onGround = false;}
		else{StartSlide();}
	}
	
	public void AirMotion(){
		//Random Bools for this semi-polymorph to pass back
		bool snapPosition = false;
		bool forceLand = false;
		
		//Bounds Checking
		var xpPos = transform.position.x + (xSpeed * deltaStep); //Provisional horizontal position for bounds testing
		transform.position = new Vector3(xpPos, transform.position.y, transform.position.z);
		var ypPos = transform.position.y + (ySpeed * deltaStep); //Provisional vertical position for bounds testing
		transform.position = new Vector3(transform.position.x, ypPos, transform.position.z);
		
		playerXPrevious = playerXRound;
		playerYPrevious = playerYRound;
		playerLeftPrevious = playerLeft;
		playerTopPrevious = playerTop;
		playerRightPrevious = playerRight;
		playerBottomPrevious = playerBottom;
		
		playerX = transform.position.x * unitSizeInPixels;
		playerY = transform.position.y * unitSizeInPixels;
		playerXRound = Mathf.Floor(playerX);
		playerYRound = Mathf.Floor(playerY);
		playerLeft = (int)(playerXRound - 10);
		playerTop = (int)(playerYRound + 20);
		playerRight = (int)Mathf.Ceil(transform.position.x * unitSizeInPixels + 10);
		playerBottom = (int)(playerYRound - 20);
		//Prepare for event by blanking out boxLeft, boxRight as high and low pivots
		//Player box should be surrounded by tips of the triangles if there's no wall left or right
		var boxLeft = playerLeft;
		var boxRight = playerRight;
		
		//Walls first
		foreach (Component block in blockCollisionArray){
			
			//Get box measurements
			tBoxLeft = (int)Mathf.Floor(block.collider.bounds.min.x * unitSizeInPixels);
			tBoxTop = (int)Mathf.Floor(block.collider.bounds.max.y * unitSizeInPixels);
			tBoxRight = (int)Mathf.Floor(block.collider.bounds.max.x * unitSizeInPixels);
			tBoxBottom = (int)Mathf.Floor(block.collider.bounds.min.y * unitSizeInPixels);
			
			//Build check for type of zone
			var blockInfo = (TerrainBlockInit)block.GetComponent(typeof(TerrainBlockInit));
			if (blockInfo == null){
				continue;
			}
			
			//If we're hitting this block at our center height
			if((playerLeft <= tBoxRight) && (playerRight >= tBoxLeft)
			&& (playerYRound >= tBoxBottom) && (playerYRound <= tBoxTop)
			&& ((blockInfo.blockLayer & groundLayer) != 0) && blockInfo.thru == false){

				//Blocks that can be collided with (have not been cancelled from a prev pass)
				tBoxWidth = block.collider.bounds.size.x * unitSizeInPixels;
				tBoxHeight = block.collider.bounds.size.y * unitSizeInPixels;
				
				// At centre height slopes are tested as walls, moving their edges by the slope
				// fraction.
				float slopeRatio = (tBoxTop - playerY) / tBoxHeight;
				var blockType = blockInfo.type;
						
				if (blockType == TerrainBlockInit.potentialBlockTypes.L){
					tBoxLeft = (int)(tBoxLeft + tBoxWidth * (1 - slopeRatio));
				}
				else if (blockType == TerrainBlockInit.potentialBlockTypes.TL){
					tBoxLeft = (int)(tBoxLeft + tBoxWidth * slopeRatio);
				}
				else if (blockType == TerrainBlockInit.potentialBlockTypes.R){
					tBoxRight = (int)(tBoxLeft + tBoxWidth * (1 - slopeRatio));
				}
				else if (blockType == TerrainBlockInit.potentialBlockTypes.TR){
					tBoxRight = (int)(tBoxLeft + tBoxWidth * slopeRatio);
				}
				
				if ((tBoxLeft <= playerRight) && (tBoxRight >= playerLeft)){
					if (cBlockWallID == null){
						cBlockWallID = blockInfo;
						cBoxLeft = tBoxLeft;
						cBoxRight = tBoxRight;
					}
					else if (xSpeed > 0 && tBoxLeft < cBoxLeft){
						cBlockWallID = blockInfo;
						cBoxLeft = tBoxLeft;
					}
					else if (xSpeed < 0 && tBoxRight > cBoxRight){
						cBlockWallID = blockInfo;
						cBoxRight = tBoxRight;
					}
					hitWall = true;
				}
			}
		}
		
		//Wall Stuffs
		if (hitWall){
			// Only the side moved into snaps and zeroes xSpeed.
			if (xSpeed < 0){
				playerX = cBoxRight + 11;
				playerXRound = playerX;
				playerLeft = (int)(playerX - 10);
				playerRight = (int)(playerX + 10);
				snapPosition = true;
				
				xSpeed = 0;
				wallDirection = 1;
			}
			else if (xSpeed > 0){
				playerX = cBoxLeft - 11;
				playerXRound = playerX;
				playerLeft = (int)(playerX - 10);
				playerRight = (int)(playerX + 10);	
				snapPosition = true;
				
				xSpeed = 0;		
				wallDirection = -1;
			}
		}
		//Floors and ceilings last
		foreach (Component block in blockCollisionArray){
			
			//Get box measurements
			tBoxLeft = (int)Mathf.Floor(block.collider.bounds.min.x * unitSizeInPixels);
			tBoxTop = (int)Mathf.Floor(block.collider.bounds.max.y * unitSizeInPixels);
			tBoxRight = (int)Mathf.Floor(block.collider.bounds.max.x * unitSizeInPixels);
			tBoxBottom = (int)Mathf.Floor(block.collider.bounds.min.y * unitSizeInPixels);
			
			//Build check for type of zone
			var blockInfo = (TerrainBlockInit)block.GetComponent(typeof(TerrainBlockInit));
			if (blockInfo == null){
				continue;
			}
			if((playerLeft <= tBoxRight) && (playerRight >= tBoxLeft)
			&& (playerTop >= tBoxBottom) && (playerBottom <= tBoxTop)
			&& ((blockInfo.blockLayer & groundLayer) != 0)){
				
				float slopeRatio = 0;
				tBoxWidth = block.collider.bounds.size.x * unitSizeInPixels;
				tBoxHeight = block.collider.bounds.size.y * unitSizeInPixels;
				var blockType = blockInfo.type;
						
				if (blockType == TerrainBlockInit.potentialBlockTypes.L){
					slopeRatio = (playerX + 10 - tBoxLeft) / tBoxWidth;
					tBoxAngleCeiling = Mathf.PI;
					tBoxAngle = blockInfo.angle;
					if (slopeRatio > 1){
						slopeRatio = 1;
						if (!blockInfo.terminal){
							tBoxAngle = 0;
						}
					}
					tBoxTop = (int)(tBoxTop - (tBoxHeight * (1 - slopeRatio)));
				}
				else if (blockType == TerrainBlockInit.potentialBlockTypes.TL){
					slopeRatio = (playerX + 10 - tBoxLeft) / tBoxWidth;
					tBoxAngle = 0;
					tBoxAngleCeiling = blockInfo.angle;
					if (slopeRatio > 1){
						slopeRatio = 1;
						if (!blockInfo.terminal){
							tBoxAngleCeiling = Mathf.PI;
						}
					}
					tBoxBottom = (int)(tBoxTop - (tBoxHeight * slopeRatio));
				}
				else if (blockType == TerrainBlockInit.potentialBlockTypes.R){
					slopeRatio = (playerX - 10 - tBoxLeft) / tBoxWidth;
					tBoxAngle = 0;
					tBoxAngleCeiling = blockInfo.angle;
					if (slopeRatio < 0){
						slopeRatio = 0;
						if (!blockInfo.terminal){
							tBoxAngleCeiling = Mathf.PI;
						}
					}
					tBoxBottom = (int)(tBoxTop - (tBoxHeight * (1 - slopeRatio)));
				}
				else if (blockType == TerrainBlockInit.potentialBlockTypes.TR){
					slopeRatio = (playerX - 10 - tBoxLeft) / tBoxWidth;
					tBoxAngleCeiling = Mathf.PI;
					tBoxAngle = blockInfo.angle;
					if (slopeRatio < 0){
						slopeRatio = 0;
						if (!blockInfo.terminal){
							tBoxAngle = 0;
						}
					}
					tBoxTop = (int)(tBoxTop - (tBoxHeight * slopeRatio));
				}
				else{
					tBoxAngleCeiling = Mathf.PI;
					tBoxAngle = 0;
				}
						
				if ((playerTop >= tBoxBottom) && (playerBottom <= tBoxTop)){
					//Pass-through blocks only catch us when we fall onto them from above
					if (blockInfo.thru && (playerYRound <= tBoxTop || ySpeed > 0)){
						continue;
					}
					if(cBlockCeilingID == null || tBoxBottom < cBoxBottom){	
						cBlockCeilingID = blockInfo;
						cBoxBottom = tBoxBottom;
						cBoxAngleCeiling = tBoxAngleCeiling;
						cBoxShowAngleCeiling = blockInfo.showAngle;
					}
					if(cBlockFloorID == null || tBoxTop > cBoxTop){
						cBlockFloorID = blockInfo;
						cBoxTop = tBoxTop;
						cBoxAngle = tBoxAngle;
						cBoxShowAngle = blockInfo.showAngle;
					}
					//Horizontal Bounds Check
					if(tBoxLeft < boxRight){
						boxRight = tBoxLeft;
					}
					if(tBoxRight > boxLeft){
						boxLeft = tBoxRight;
					}	
					hitFloor = true;
				}	
			}
		}
		
		if (hitFloor){
			// Centre above the surface means a landing, centre below the block's bottom a ceiling
			// hit.
			if(playerYRound > cBoxTop){
				// Normal Landing
				if (ySpeed < 0 || forceLand){
					playerY = cBoxTop + 20;
					playerTop = (int)(playerY + 20);
					playerBottom = (int)(playerY - 20);
					snapPosition = true;
					groundAngle = cBoxAngle;
					groundAngleDegrees = groundAngle * Mathf.Rad2Deg;
					//ground edge check
					while (groundAngleDegrees < 0){
						groundAngleDegrees += 360;
					}
					while (groundAngleDegrees >= 360){
						groundAngleDegrees -= 360;
					}
					onGround = true;
					
					//Transfer air speeds into ground speed depending on the landing angle
					if ((groundAngleDegrees >= 45) && (groundAngleDegrees <= 315)){
						if (Mathf.Abs(xSpeed) > Mathf.Abs(ySpeed)){
							groundSpeed = xSpeed;
						}
						else{
							groundSpeed = ySpeed * Mathf.Sign(Mathf.Sin(groundAngle));
						}
					}
					else if ((groundAngleDegrees >= 22.5f) && (groundAngleDegrees <= 337.5f)){
						if (Mathf.Abs(xSpeed) > Mathf.Abs(ySpeed)){
							groundSpeed = xSpeed;
						}
						else{
							groundSpeed = ySpeed * Mathf.Sign(Mathf.Sin(groundAngle)) * 0.5f;
						}
					}
					else{
						groundSpeed = xSpeed;
					}
					
					//Set up apparentAngle determining factors
					if (cBoxShowAngle != 0){
						apparentAngle = cBoxShowAngle - 1;
					}
					else{
						apparentAngle = groundAngleDegrees;
					}
					//Cliff Detection for visual cut-off
					if (groundAngleDegrees == angleMode){ 
						onCliff = 0;
						if (playerX < boxRight){
							onCliff = -1;
						}
						if (playerX > boxLeft){
							onCliff = 1;
						}
					}					
				}
			}
			else if(playerYRound < cBoxBottom){
				//Ceiling Landing
				if (ySpeed > 0 || forceLand
					|| (Mathf.Abs(xSpeed) >= 1)){
					playerY = cBoxBottom - 20;
					playerTop = (int)(playerY + 20);
					playerBottom = (int)(playerY - 20);
					snapPosition = true;
					
					// The speed is projected onto the ceiling angle and then back to x and y, then
					// groundSpeed is cleared because the player stays airborne.
					groundSpeed = xSpeed * Mathf.Cos(cBoxAngleCeiling);
					groundSpeed += ySpeed * Mathf.Sin(cBoxAngleCeiling);
					xSpeed = groundSpeed * Mathf.Cos(cBoxAngleCeiling);
					ySpeed = groundSpeed * Mathf.Sin(cBoxAngleCeiling);
					groundSpeed = 0;
					//onground uses floor angle, onceiling uses ceiling angle
					hitCeiling = true;
					hitFloor = false;
					onGround = false;
				}
			}
		}
		else{
			onGround = false;
		}
		
		
		//INELEGANT SOLUTION: Moves our player back to where he should be after snapping to terrain he missed previously
		if (snapPosition){
			xpPos = playerX * pixelToUnitFactor;
			transform.position = new Vector3(xpPos, transform.position.y, transform.position.z);
			ypPos = playerY * pixelToUnitFactor;
			transform.position = new Vector3(transform.position.x, ypPos, transform.position.z);
		}
	}
	
	public void ApplyFriction(float fr){
		if (groundSpeed != 0){
			// Friction never overshoots past zero.
			groundSpeed -= Mathf.Min(Mathf.Abs(groundSpeed), (fr * deltaStep)) * (Mathf.Sign (groundSpeed)); //Descriptively: This is standard ground friction
		}
	}
	public void ApplyGravity(float gr){
		ySpeed -= gr * deltaStep;
		// Fall speed is capped at 16 px per tick.
		if (ySpeed < -maxVelocity){ //minimum ySpeed deceleration is 16 (was 15.75)
			ySpeed = -maxVelocity;
		}
	}
	
	public void ApplySlopeFactor(){
		float forceActionSpeedToGroundSpeed;
		float currentRadianToDegree;
		float defaultFriction;
		
		forceActionSpeedToGroundSpeed = 0;
		defaultFriction = 0;
		
		currentRadianToDegree = 0;
		// Calculate the current radian to degree
		currentRadianToDegree = Mathf.Sin(groundAngle);
		
		//If there's an effect that would force our player to go faster or slower based on the incline
		if (spinning){
			// Rolling uses the larger factor downhill and the smaller uphill.
			if ((Mathf.Sign (currentRadianToDegree)) != (Mathf.Sign (groundSpeed))){
				forceActionSpeedToGroundSpeed = rollDownhillSlopeFactor;
			}
			else{
				forceActionSpeedToGroundSpeed = rollUphillSlopeFactor;
			}
			defaultFriction = rollFriction;
		}
		else{
			forceActionSpeedToGroundSpeed = runSlopeFactor;
			defaultFriction = friction;
		}
		
		// Get the inversed product of the ground force with gravity, as it is really the slope facor we're interest in
		forceActionSpeedToGroundSpeed *= -currentRadianToDegree;
		
		//We want the factors of the slope effecting the player to be bigger than our default ground friction, otherwise he's going to be hanging on inclines
		if (Mathf.Abs (forceActionSpeedToGroundSpeed) < defaultFriction){
			return;
		}
		
		//Apply deltaStep to the above equation based on the time elapsed since last bundlestep and apply it to the current
		//groundspeed
		groundSpeed += forceActionSpeedToGroundSpeed * deltaStep;
		groundSpeed = Mathf.Clamp (groundSpeed, -maxVelocity, maxVelocity);
	}
	public void CheckForTransfer(){
	}
	//END: Control Abstraction
	
	public void GetZDepth(){
		// A line 4 units forward finds the surface to follow in depth; the player sits 1 unit in
		// front of it, or at the start depth if none is hit.
		Vector3 cast = transform.position;
		Vector3 dest = cast + transform.forward * 4;
		bool hit;
		RaycastHit info;
		float z;
		Debug.DrawLine(cast, dest);
		hit = Physics.Linecast(cast, dest, out info, zFollowLayer);
		if (hit){
			z = info.point.z - 1;
		}
		else{
			z = zDepthNeutral;
		}
		var zLocation = z;
		transform.position = new Vector3(transform.position.x, transform.position.y, zLocation);
	}
	
	public void StayInsideZoneBoundaries(){//Bounds check for zone (respects zone GameObject)
		if (state == (Action)StateDead){return;}
		
		var newXPos = 0.0f;
		var newYPos = 0.0f;
		
		if (transform.position.x < zoneObject.ZoneBoundaries.xMin){
			newXPos = zoneObject.ZoneBoundaries.xMin;
			transform.position = new Vector3(newXPos, transform.position.y, transform.position.z);
			xSpeed = 0;
			groundSpeed = 0;
		}
		else if (transform.position.x > zoneObject.ZoneBoundaries.xMax){
			newXPos = zoneObject.ZoneBoundaries.xMax;
			transform.position = new Vector3(newXPos, transform.position.y, transform.position.z);
			xSpeed = 0;
			groundSpeed = 0;
		}
		// Touching the bottom boundary kills the player.
		if (transform.position.y < zoneObject.ZoneBoundaries.yMin){
			newYPos = zoneObject.ZoneBoundaries.yMin;
			transform.position = new Vector3(transform.position.x, newYPos, transform.position.z);
			ySpeed = 0;
			groundSpeed = 0;
			//Kill player on zone boundary touch
			StartCoroutine(StartDie());
		}
		else if (transform.position.y > zoneObject.ZoneBoundaries.yMax){
			newYPos = zoneObject.ZoneBoundaries.yMax;
			transform.position = new Vector3(transform.position.x, newYPos, transform.position.z);
			ySpeed = 0;
			groundSpeed = 0;
		}
	}
	
	//START: Event Handlers
	public void OnTriggerStay(Collider other){
		if (debugModeOn){return;}
		Component component = null;
		component = other.GetComponent(typeof(EndSignScript));
		if (component != null){
			timerActive = false;
			// Touching the end sign stops the clock and keeps the player within 300 px left of the
			// sign.
			zoneObject.ZoneBoundaries.xMin = other.transform.position.x - (300 * pixelToUnitFactor);
			StartCoroutine(((EndSignScript)component).HitByPlayer());
		}
		else{
			component = other.GetComponent(typeof(LevelEventTriggerScript));
			if (component != null){
				((LevelEventTriggerScript)component).HitByPlayer();
			}
			else{
				component = other.GetComponent(typeof(CheckPointScript));
				if (component != null){
					// Touching the same checkpoint again does nothing.
					if (((CheckPointScript)component).number != InitialiseGame.checkPointNumber){
						InitialiseGame.checkPointNumber = (int)((CheckPointScript)component).number;
						InitialiseGame.checkPointPosition = other.transform.position;
						InitialiseGame.checkPointPosition.z = zDepthNeutral;
						((CheckPointScript)component).HitByPlayer();
					}
				}
				else{
					if (other.gameObject.CompareTag("Layer Switch")){
						component = other.GetComponent(typeof(LayerSwitchScript));
						if (!component){return;}
						
						// Layer switches choose the layer by which side of the trigger the player
						// is on.
						if (transform.position.x > other.transform.position.x && groundLayer != ((LayerSwitchScript)component).LayerOnRight){
							groundLayer = ((LayerSwitchScript)component).LayerOnRight;
						}
						else if (transform.position.x < other.transform.position.x && groundLayer != ((LayerSwitchScript)component).LayerOnLeft){
							groundLayer = ((LayerSwitchScript)component).LayerOnLeft;
						}
					}
					else{
						component = other.GetComponent(typeof(RingScript));
						if (component != null){
							if (noRingGet == 0){
								((RingScript)component).Gathered();
								ringCount += 1;
							}
						}
						else{
							component = other.GetComponent(typeof(BadnikScript));
							if (component != null){
								// Rolling or jumping into an enemy destroys it.
								if (spinning){
									//Don't bounce off the enemy while rolling on the ground
									if (onGround){
									}	//Do jump bounce if we're about to hit the enemy
									else if (transform.position.y > other.transform.position.y && ySpeed < 0){
										// Holding the button on a hit bounces back up at the full
										// fall speed; otherwise at most the release speed.
										if (Input.GetButton("A Button")){
											ySpeed *= -1; //Bounce higher, less accurate to S3 rules but it's jussttt fun to do!! <3
										}
										else{
											ySpeed = Mathf.Min(jumpReleaseForce, -ySpeed);
										}
										jumpCanRelease = true;
									}
									//Nudge up and out from floor a bit if we didn't to keep player from getting stuck in loop
									else{
										ySpeed -= pixelToUnitFactor * Mathf.Sign(ySpeed);
									}
									
									((BadnikScript)component).HitByPlayer();
								}
								else{
									// A hit during flashing is ignored; with no rings the player
									// dies.
									if (flashing == 0){		
										if (ringCount == 0){
											StartCoroutine(StartDie());
										}
										else{
											StartHurt(other.transform.position.x);
											LoseRings();
										}
										return;
									}
								}
							}
							//END: React to encountering the badnik mode
							
							//START: React to entering a corkscrew
							if (other.gameObject.CompareTag("Corkscrew")){
								//If player isn't part of the corkscrew, enter corkscrew state
								if (state != (Action)StateCorkscrew){
									//Ignore if we're not on ground at all, too slow or braking
									if (!onGround || (Mathf.Abs(groundSpeed) < brakeThreshold) || braking){
										return;
									}
		
									state = StateCorkscrew; //Default
									ySpeed = 0;
								}
		
								fieldCollider = other;
							}
						}
					}
				}
			}
		}
	}
	
	//START: Event Functions
	public void LoseRings(){
		int lostRings = ringCount;
		// At most 32 rings are spawned, but all rings are lost.
		if (lostRings > 32){
			lostRings = 32;
		}
		ringCount = 0;
		
		//START: Releasing rings in a spread CCW -> CW twirling around the player
		var dir = 101 * Mathf.Deg2Rad;
		var delta = 22.5f * Mathf.Deg2Rad;
		var speed = 4f * pixelToUnitFactor;
		
		int j = 0;
		
		bool bounceState = false; //This bool keeps track of what spawn side our rings will be one (going in order counter and clockwise)
		for (var i = 0; i < lostRings; i++) //Lost rings cap out at 32
		{
			var ringObject = (Transform)Instantiate(lostRingObject, transform.position, Quaternion.identity); //Remember: Transform = x,y location
			var lostRing = (LostRingScript)ringObject.GetComponent(typeof(LostRingScript));
			
			Destroy(lostRing.gameObject, 4.2f);
			
			//Send out the ring at a certain trajectory and speed for a certain amount of time
			lostRing.ySpeed = Mathf.Sin(dir) * speed;
			lostRing.xSpeed = Mathf.Cos(dir) * speed;
			
			//Every other ring is mirrored and the spread widens
			if (bounceState == true){
				lostRing.xSpeed *= -1;

				dir = dir + delta;
			}
			
			//Flips back and forth every iteration loop step
			if (bounceState == true){
				bounceState = false;
			}
			else{
				bounceState = true;
			}
			
			//Check to see if we're already at second set of lost rings, in which case, slow down trajectory
			j += 1;
			// After 16 rings a second, slower ring at 2 px per tick restarts from 101 degrees.
			if (j == 16)
			{
				speed = 2 * pixelToUnitFactor;
				
				dir = 101 * Mathf.Deg2Rad;
			}
		}
	}
	//END: Event Functions
	
	//START: HUD Display GUI Elements
	public void OnGUI(){
		//Time Calculations
		float minutes;
		float seconds;
		float mseconds;
		
		minutes =  Mathf.Floor(timer / 60);
		// Timer 75.4 s gives 1:15:40, with hundredths in the last field.
		seconds = Mathf.Repeat(Mathf.Floor(timer), 60);
		mseconds = Mathf.Repeat(Mathf.Floor(timer * 100), 100);
		
		var timeDisplay = "";
		timeDisplay += "" + minutes + ":";
		if (seconds < 10){timeDisplay += "0";}
		
		timeDisplay += "" + seconds + ":";
		if (mseconds < 10){timeDisplay += "0";}
		timeDisplay += "" + mseconds;
		//END: Time Calculations
		GUI.Label(hudTimeLabelRect, "TIME", hudGUIStyleYellow);
		GUI.Label(hudRingsLabelRect, "RINGS", hudGUIStyleYellow);
		
		GUI.Label(hudTimeRect, "" + timeDisplay, hudGUIStyleWhite);
		GUI.Label(hudRingsRect, "" + ringCount, hudGUIStyleWhite);
	}
	//END: HUD Display GUI Elements
}
