/*
 * Handles each shot fired from the scope. Shoot sorts the aim into a boss, enemy, drone, innocent,
 * scenery or empty case. Most cases start a coroutine that waits out the bullet's travel time,
 * applies the hit and the ammo effect, then clears takingShot so the scope can fire again. A kill
 * that ends the mission instead plays a bullet-camera sequence: a coroutine spawns a real bullet,
 * Update steps time scale, field of view and blur as the bullet closes in, forces the kill near
 * the target, and CompleteShotForSpecial reports mission complete. Tagging mode collects enemies
 * first and later kills them with one guided bullet or a chain of quick shots, with
 * Time.timeScale, Time.fixedDeltaTime and fakeTimeScale shared by every slow-motion step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Player_Fire : MonoBehaviour {

	/// <summary>
	/// Sibling components fetched in Start from this same GameObject, so they must all sit on it.
	/// </summary>
	Player_Scoping thePS;
	Player_UI thePUI;
	Player_Guns thePG;
	Player_Enemy_Stats thePES;
	public Music_Manager theMM;

	/// <summary>
	/// takingShot blocks Shoot and the Q key until the completion coroutine for the current shot
	/// clears it. bossShot stays true from the start of a cinematic kill until
	/// CompleteShotForSpecial finishes.
	/// </summary>
	public bool takingShot,bossShot;
	/// <summary>
	/// Set once a cinematic bullet has been spawned. While it is true, Update measures lastBullet
	/// against lastTargetEnemy each frame.
	/// </summary>
	bool bulletReleased;

	/// <summary>
	/// Camera used only for the cinematic shot. It is off at start and switched on when a
	/// mission-ending shot begins.
	/// </summary>
	public Camera bulletCam;
	public Simple_Follow theFollower;
	/// <summary>
	/// bulletCamInit is the anchor the follower is put back to before every shot and on resets.
	/// </summary>
	public Transform bulletSpawnPoint,bulletCamInit;
	/// <summary>
	/// Read once from the current gun in Start. It sets both the travel delay of normal hits and
	/// the speed of spawned bullets.
	/// </summary>
	public float bulletMuzzleVelocity;
	public GameObject lastBullet;
	public GameObject bulletPrefab;
	/// <summary>
	/// Range to the target at the moment of firing. It sets the travel delay and the three
	/// slow-motion bands in Update.
	/// </summary>
	[SerializeField] float lastDistFromEnemy;
	public float camBulletDistance=2;
	/// <summary>
	/// Blood prefabs picked at random by the hit part's name. Random.Range with int bounds excludes
	/// the upper one, so each array needs at least one entry.
	/// </summary>
	public GameObject[] headBloods,bodyBloods,nullBloods;
	public GameObject enemyBlood;
	public GameObject bulletMark,bloodDecal;
	public Animator scopeAnime;
	public AudioSource metalHit,stoneHit,bodyHit;
	public GameObject explosionObj,fireObj,suckObj,gravityObj;
	/// <summary>
	/// Average position of the tagged enemies, set by FindCOMOfTagged before the guided bullet
	/// flies.
	/// </summary>
	Vector3 theCentre=Vector3.zero;
	/// <summary>
	/// Filled by Shoot in tagging mode. Each tag appends with no check for an entry already
	/// present, and the list is cleared when a tagged sequence finishes.
	/// </summary>
	public List<GameObject> taggedEnemies;
	public bool shootingAtTagged,quickShootingAtTagged;
	/// <summary>
	/// The single bullet of a guided tagged sequence. Update points it at a new target every frame.
	/// </summary>
	GameObject taggedBullet;
	/// <summary>
	/// Physics step recorded in Start. It is used to scale Time.fixedDeltaTime with Time.timeScale
	/// and to restore it. For example, a step of 0.02 at time scale 0.2 becomes 0.004.
	/// </summary>
	float initFDT;
	/// <summary>
	/// Delay handed to the screenshot camera whenever a cinematic or decoy kill lands.
	/// </summary>
	public float screenShotDelay=0.1f;
	/// <summary>
	/// Magnitude of the push given to a ragdoll, applied along the normalised shot direction.
	/// </summary>
	public float bulletImpact=5;

	/// <summary>
	/// lastTaggedTarget is the quick-shot target being aimed at, and tempLastTaggedTarget is the
	/// last one fired on. A new quick shot fires only when the two differ.
	/// </summary>
	Transform lastTaggedTarget,tempLastTaggedTarget;
	/// <summary>
	/// Gate for the next quick tag shot. It opens after a one-second first aim and after each quick
	/// shot's sequence, and stays closed while one runs.
	/// </summary>
	public bool allowedToQuickShot;
	Gun_Script currentGun;
	/// <summary>
	/// Latch that stops one-off calls in the tagged modes from repeating each frame. Shoot clears
	/// it each time an enemy is tagged.
	/// </summary>
	bool calledOnce;
	public bool shootingDecoy;
	/// <summary>
	/// playerMesh is shown only for the length of a cinematic shot.
	/// </summary>
	public GameObject decoyMine,playerMesh;
	/// <summary>
	/// The one live fire-ammo effect. A new fire hit destroys the old one before spawning its own.
	/// </summary>
	GameObject fireGO;
	/// <summary>
	/// droneShot routes a cinematic finish to the drone version. slightMoveFollower drifts the
	/// bullet camera forward while a cinematic shot waits to fire.
	/// </summary>
	bool droneShot,slightMoveFollower;
	/// <summary>
	/// Cleared when a shot lands on scenery or nothing. It is set again if an enemy turns out to be
	/// in the line when such a shot resolves.
	/// </summary>
	[HideInInspector]
	public bool fullAccurate=true;
	/// <summary>
	/// Root transform of the enemy or drone the current shot resolves against. lastTargetEnemyAI is
	/// null for a special drone shot, and lastTargetBodyPart is null when no part is known.
	/// </summary>
	public Transform lastTargetEnemy;
	Enemy_AI lastTargetEnemyAI;
	Rigidbody lastTargetBodyPart;
	/// <summary>
	/// Motion blur is eased from 0.74 down to 0.3 as the cinematic bullet closes in.
	/// </summary>
	public UnityStandardAssets.ImageEffects.MotionBlur iEs;
	/// <summary>
	/// Set once the cinematic bullet comes within 2 units of the target. The kill fires on a frame
	/// where the mark is set and the distance is above 1.3.
	/// </summary>
	bool markedForForcefulKilling;
	/// <summary>
	/// Set true in Start and cleared when a cinematic kill lands.
	/// </summary>
	[HideInInspector]
	public bool allowFPSSampling;
	/// <summary>
	/// Counted by WillShotKill on every head hit, killing or not, and reset on the next level.
	/// </summary>
	[HideInInspector]
	public int headShotsThisRound;
	/// <summary>
	/// Counts up in Update while stopTimer is false. A mission-ending shot stops it.
	/// </summary>
	public float timerTime;
	[HideInInspector]
	public bool stopTimer;
	/// <summary>
	/// Copied from the scope at each shot. When true, the cinematic finish also kills the scope's
	/// second aimed enemy.
	/// </summary>
	public bool doubleShot;
	/// <summary>
	/// Makes sure the approach sound starts only once per cinematic shot. CompleteShotForSpecial
	/// resets it.
	/// </summary>
	bool startedSwoosh;
	AudioSource swoosh;
	/// <summary>
	/// fakeTimeScale is kept in step with Time.timeScale, except in Update's last slow-motion band,
	/// where it reports 0.1 while real time runs at 1.
	/// </summary>
	public Game_Time_Manager theGTM;
	/// <summary>
	/// Shot counter capped at 2, so it separates no shot, one shot and more than one. It is reset
	/// on the next level.
	/// </summary>
	[HideInInspector]
	public int singleBulletKill;
	[Tooltip("Since we needed to increase slow mo effect speed as according to the distance between the player and the enemy , we take base distance as the origin for perfect timing")]
	public float baseDistanceSlowMo=25;
	/// <summary>
	/// Captures the sibling components, the gun's spawn point and muzzle velocity, and the base
	/// physics step once. It leaves the bullet camera off and the timer stopped until a shot
	/// starts.
	/// </summary>
	void Start () {
		thePS = GetComponent<Player_Scoping>();
		thePUI = GetComponent<Player_UI>();
		thePG = GetComponent<Player_Guns>();
		thePES = GetComponent<Player_Enemy_Stats>();

		theFollower.StopFollowing();

		bulletSpawnPoint = thePG.currentGun.gunSpawnPoint;
		bulletMuzzleVelocity=thePG.currentGun.gunStats.muzzleVelocity;
		bulletCam.enabled = false;

		currentGun = thePG.currentGun;

		initFDT = Time.fixedDeltaTime;

		allowFPSSampling = true;
		timerTime = 0;
		stopTimer = true;

		headShotsThisRound = 0;
		fullAccurate=true;
		swoosh = theMM.GetTimeIndependentSound("Before_Hit");
		startedSwoosh = false;
	}

	/// <summary>
	/// Fires once per call unless a shot is already in progress, and the ammo count drops even when
	/// only tagging. In tagging mode the aimed enemy is added to the tag list and nothing resolves
	/// yet. Otherwise the scope's aim flags pick exactly one branch, which starts either a delayed
	/// completion coroutine or the cinematic sequence.
	/// </summary>
	public void Shoot()
	{
		if(takingShot)
			return;
		thePUI.bulletsRemaining--;

		// Stops at 2: 0 becomes 1, 1 becomes 2, and 2 stays 2.
		if(singleBulletKill<2)
			singleBulletKill++;
		if(thePUI.taggingEnemies)
		{
			// A new tag re-arms the once-only steps in Update's tagged modes.
			calledOnce = false;
			if(thePS.aimingAtEnemy)
			{
				thePS.aimedEnemy.GetComponent<Enemy_Script>().TagEnemy(this.transform);
				if(taggedEnemies==null)
					taggedEnemies = new List<GameObject>();
				taggedEnemies.Add(thePS.aimedEnemy.gameObject);
			}
			
		}
		else
		{
			takingShot=true;
			markedForForcefulKilling=false;
			// Captured now, so later steps use the range at the moment of firing rather than the
			// moving target's current range.
			lastDistFromEnemy = thePUI.targetDistance;

			// The bullet camera starts every shot from its fixed anchor.
			theFollower.transform.position = bulletCamInit.position;
			theFollower.transform.eulerAngles=bulletCamInit.eulerAngles;

			doubleShot = thePS.doubleShot;
			if(doubleShot)
			{
				Debug.Log("TOOK A DOUBLE KILL !");
			}
			
			// lastTargetEnemyAI and lastTargetBodyPart must be set before WillShotKill, which
			// reads the target's health and the hit part's name. Only a killing shot on the boss
			// gets the cinematic; a non-killing one resolves like a normal hit.
			if(thePS.aimingAtEnemy == true && thePS.isEnemyBoss == true && thePS.aimingAtDrone==false) // first entry
			{
				
				lastTargetEnemyAI = thePS.aimedEnemy.GetComponent<Enemy_AI>();
				if(lastTargetEnemyAI == null)
				{
					//random part is the target , now step out of it
					Debug.Log("SOME BODY PART WAS LURKING OUT THE BODY !");
					// Hit colliders can sit on child parts with no Enemy_AI, so the owning enemy
					// is found by walking up the parents.
					lastTargetEnemyAI = FindParentWithAI(thePS.aimedEnemy.gameObject).GetComponent<Enemy_AI>();

				}
				lastTargetEnemy = lastTargetEnemyAI.transform;
				lastTargetBodyPart = thePS.aimedBody;

				if(WillShotKill())
				{
					
					Debug.Log("Took a shot on boss enemy!");

					// Game over is held off while the cinematic plays. The enemy is frozen,
					// gameplay cameras and other UI go off, and the bullet camera takes over from
					// its anchor.
					thePUI.canGameOver = false;

					
					stopTimer = true;
					bossShot=true;
					playerMesh.SetActive(true);
					lastTargetEnemyAI.FreezeEnemy();
					thePS.DisableAllCams();
					thePUI.TurnOtherUIOff(true);

					bulletCam.enabled = true;
					theFollower.transform.position = bulletCamInit.position;
					theFollower.transform.eulerAngles=bulletCamInit.eulerAngles;
					slightMoveFollower = true;


					// The bullet spawns after 0.6 s of game time, and the follower drifts forward
					// meanwhile.
					StartCoroutine(BulletSpecialEffect(0.6f));

				}
				else
				{
					// The scope stays locked until the completion coroutine turns the scope
					// cameras back on.
					thePS.allowScopeMovement = false;
					BulletNormalEnemyEffect();
				}
				
			}
			else if(thePS.aimingAtEnemy == true && thePS.isEnemyBoss == false && thePS.aimingAtDrone==false) // first entry
			{
				// A double shot that takes the last two living enemies counts as mission-ending
				// and gets the cinematic with no WillShotKill check. Any other enemy shot resolves
				// through BulletNormalEnemyEffect.
				if(doubleShot && thePES.aliveEnemies == 2)
				{
					Debug.Log("Killing last 2 enemies with a double shot !");
					lastTargetEnemyAI = thePS.aimedEnemy.GetComponent<Enemy_AI>();
					if(lastTargetEnemyAI == null)
						lastTargetEnemyAI = FindParentWithAI(thePS.aimedEnemy.gameObject).GetComponent<Enemy_AI>();
					lastTargetEnemy = lastTargetEnemyAI.transform;
					lastTargetBodyPart = thePS.aimedBody;

					thePUI.canGameOver = false;

					
					stopTimer = true;
					bossShot=true;
					playerMesh.SetActive(true);
					lastTargetEnemyAI.FreezeEnemy();
					thePS.DisableAllCams();
					thePUI.TurnOtherUIOff(true);

					bulletCam.enabled = true;
					theFollower.transform.position = bulletCamInit.position;
					theFollower.transform.eulerAngles=bulletCamInit.eulerAngles;
					slightMoveFollower = true;


					StartCoroutine(BulletSpecialEffect(0.6f));
				}
				else
				{
					Debug.Log("Took a shot on simple enemy!" + lastTargetEnemy);
					
					lastTargetEnemyAI = thePS.aimedEnemy.GetComponent<Enemy_AI>();
					if(lastTargetEnemyAI == null)
					{
						
						//random part is the target , now step out of it
						Debug.Log("SOME BODY PART WAS LURKING OUT THE BODY !");
						lastTargetEnemyAI = FindParentWithAI(thePS.aimedEnemy.gameObject).GetComponent<Enemy_AI>();

					}
					lastTargetEnemy = lastTargetEnemyAI.transform;
					lastTargetBodyPart = thePS.aimedBody;

					thePS.allowScopeMovement = false;
					BulletNormalEnemyEffect();
				}
			}
			else if(thePS.aimingAtEnemy == true && thePS.aimingAtDrone == true)
			{
				Debug.Log("Took a shot on drone!");
				// Only drones flagged special get the cinematic. droneShot makes
				// CompleteSpecialShotAfter take its drone finish, and plain drones take the
				// delayed path.
				if(thePS.aimedEnemy.GetComponent<Drone_Script>().isSpecial == true)
				{

					thePUI.canGameOver = false;

					
					lastTargetEnemy=thePS.aimedEnemy;
					lastTargetEnemyAI = null;

					playerMesh.SetActive(true);
					lastTargetEnemy.GetComponent<Drone_Script>().FreezeDrone();
					thePS.DisableAllCams();
					thePUI.TurnOtherUIOff(true);

					bulletCam.enabled = true;
					theFollower.transform.position = bulletCamInit.position;
					theFollower.transform.eulerAngles=bulletCamInit.eulerAngles;
					slightMoveFollower = true;
					droneShot = true;

					StartCoroutine(BulletDroneDestructionEffectSpecial(0.6f));
				}
				else
				{
					BulletDroneDestructionEffect();
				}
				
			}
			else if(thePS.aimingAtInnocent)
			{
				// The branches above cover every case where aimingAtEnemy is true, so this one
				// runs only for an innocent aim without the enemy flag. The target is read
				// straight off aimedEnemy with no parent lookup. If the hit kills and the scope
				// still reports an innocent when it lands, CompleteNormalEnemyShotAfter ends the
				// game.
				Debug.Log("Took a shot on innocent!");
				lastTargetEnemyAI = thePS.aimedEnemy.GetComponent<Enemy_AI>();
				lastTargetEnemy = lastTargetEnemyAI.transform;
				lastTargetBodyPart = thePS.aimedBody;
				
				BulletNormalEnemyEffect();
			}
			else if(thePS.aimingAtSomething == true && thePS.aimingAtEnemy == false)
			{
				Debug.Log("Took a shot on " + thePS.aimedObject);
				BulletSimpleEffect();
				// Hits on scenery or on nothing count against full accuracy.
				fullAccurate=false;

			}
			else if(thePS.aimingAtSomething == false)
			{
				Debug.Log("Took a shot on nothing!");
				fullAccurate=false;
				BulletNoHit();
			}
		}
		// The boost's charge is spent once the hit is worked out with it.
		thePG.ReduceActiveBuff();
	}
	/// <summary>
	/// Each frame handles the keyboard fire, the mission timer, the camera drift, cinematic bullet
	/// tracking and the two tagged modes. Only one of the two tagged modes runs in a frame.
	/// </summary>
	void Update () {

				
		// Keyboard fire for non-device play. It is accepted only when no shot is running and the
		// scope is free to move.
		if(Input.GetKeyDown(KeyCode.Q) && takingShot==false && thePS.allowScopeMovement == true && thePS.playingOnDevice == false)
		{
			Shoot();

		}

		if(!stopTimer)
			timerTime+=Time.deltaTime;
		// Drifts the camera 0.5 units per second of game time along its forward axis while the
		// cinematic bullet is not yet out.
		if(slightMoveFollower)
			theFollower.transform.position += theFollower.transform.forward*Time.deltaTime*0.5f;

		if(bulletReleased && lastBullet!=null)
		{
			// The approach sound is started once per shot. PlayBeforeHit waits in real time.
			if(startedSwoosh==false)
			{
				StartCoroutine(PlayBeforeHit(0f));
				startedSwoosh = true;
			}

			float dist = Vector3.Distance(lastBullet.transform.position,lastTargetEnemy.position);
			

			// Slow motion is staged by how much of the starting range remains. With
			// lastDistFromEnemy 40, a bullet farther than 30 gives time scale about 0.5 and FOV
			// 30. From 30 down to 20 it gives about 0.2 and FOV 10. Under 20, real time runs at 1
			// while fakeTimeScale reports 0.1.
			if(dist>2)
			{
				if(dist > lastDistFromEnemy*(3f/4))
				{
					theFollower.UpdateFOV(30);
					theFollower.currentAngle = theFollower.primaryAngle;
					// The loop finishes inside this frame, so the time scale drops straight to the
					// band limit. Once it is below the limit, later frames leave it alone.
					while(Time.timeScale>0.5f)
					{
						Time.timeScale-=0.05f;
					}
					theGTM.fakeTimeScale = Time.timeScale;
					
					Time.fixedDeltaTime = initFDT*Time.timeScale;

					// Bullet speed scales with the starting range. A range of 40 over a base of 25
					// gives 100 × 1.6 = 160.
					lastBullet.GetComponent<bulletScript>().muzzleVelocity = 100*(lastDistFromEnemy/baseDistanceSlowMo);

					iEs.blurAmount=0.74f;
				}
				else if(dist <= lastDistFromEnemy*(3f/4) && dist> lastDistFromEnemy*(1f/2))
				{
					theFollower.UpdateFOV(10);
					theFollower.currentAngle = theFollower.secondaryAngle;
					while(Time.timeScale>0.2f)
					{
						Time.timeScale-=0.05f;
					}
					Time.fixedDeltaTime = initFDT*Time.timeScale;
					theGTM.fakeTimeScale = Time.timeScale;

					lastBullet.GetComponent<bulletScript>().muzzleVelocity = 100*(lastDistFromEnemy/baseDistanceSlowMo);
					iEs.blurAmount=0.65f;

				}
				else if(dist <= lastDistFromEnemy*(1f/2))
				{
					// In the last band the bullet goes back to the gun's own muzzle velocity and
					// physics runs at the base step.
					theFollower.UpdateFOV(20);
					theFollower.currentAngle = theFollower.tertiaryAngle;

					theGTM.fakeTimeScale = 0.1f;
					Time.timeScale = 1;
					Time.fixedDeltaTime = initFDT*Time.timeScale;

					lastBullet.GetComponent<bulletScript>().muzzleVelocity = bulletMuzzleVelocity;

					iEs.blurAmount=0.53f;
				}
			}
			else if(dist <= 2)
			{
				Debug.Log("Minimum Distance Reached!");

				// Pitch climbs by one per second of game time near the target.
				// CompleteShotForSpecial sets it back to 1.
				swoosh.pitch+=Time.deltaTime;
				theFollower.UpdateFOV(20);
				
				iEs.blurAmount=0.3f;

				// The stare applies only when the target carries an Enemy_Script. The body to
				// stare at is read through lastTargetEnemyAI.
				if(lastTargetEnemy.GetComponent<Enemy_Script>()!=null)
				theFollower.StareAtTarget(lastTargetEnemyAI.GetComponent<Enemy_Script>().attachableBody.transform);
				markedForForcefulKilling = true;

			}

			// Two traces. If the bullet first lands at 1.8, it is marked and killed in the same
			// frame. If a frame jumps it from 2.5 to 1.0, it is marked but the kill waits until
			// the distance rises above 1.3 again. The mark is cleared first, and
			// CompleteSpecialShotAfter ends tracking by clearing bulletReleased.
			if(markedForForcefulKilling && dist > 1.3f)
			{
				markedForForcefulKilling = false;
				// A null lastTargetEnemyAI marks a drone shot, since the drone branch clears it.
				if(lastTargetEnemyAI!=null)
					lastTargetEnemyAI.KillEnemy();
				else
					lastTargetEnemy.GetComponent<Drone_Script>().DestroyDrone();
				CompleteSpecialShotAfter();
				Debug.Log("Forcefully killing enemy");
			}
		}

		// Guided tagged bullet. Once it is within 10 units of the tagged centre, the third-person
		// camera zooms to FOV 10 and eases toward a point 0.1 above the centre. It watches the
		// bullet until the last kill, then the last enemy in the list.
		if(shootingAtTagged)
		{
			Transform t = thePS.thirdPersonCam.transform;
				if(Vector3.Distance(taggedBullet.transform.position,theCentre)<10f)
				{
					thePS.thirdPersonCam.fieldOfView = 10;
					t.position = Vector3.Lerp(t.position,theCentre+new Vector3(0,0.1f,0),Time.deltaTime*10f);
					if(!calledOnce)
					{
						t.LookAt(taggedBullet.transform);
					}
					else
					{
						t.LookAt(taggedEnemies[taggedEnemies.Count-1].transform);
					}
				}
			// The next target index is Count minus the living count, which follows list order when
			// enemies die in that order. With three tagged and one dead, a is 2 and the bullet
			// steers to index 1.
			int a = 0;
			foreach(GameObject e in taggedEnemies)
			{
				if(e.GetComponent<Enemy_AI>().isDead==false)
					a++;
			}
			if(a>0)
			{
				
				taggedBullet.transform.LookAt(taggedEnemies[taggedEnemies.Count-a].GetComponent<Enemy_Script>().attachableBody.transform);
				taggedBullet.GetComponent<bulletScript>().taggedTarget = taggedEnemies[taggedEnemies.Count-a].transform;
				// The blood of the hit goes on the tagged target.
				lastTargetEnemyAI = taggedEnemies[taggedEnemies.Count-a].GetComponent<Enemy_AI>();
				lastTargetBodyPart = null;
			}
			else
			{
				// Completion starts once, when no tagged enemy is left alive.
				if(calledOnce == false)
				{
					Debug.Log("Killed Last");
					StartCoroutine(CompleteTaggedShot());
					calledOnce=true;
				}
				
				
			}
			
		}
		else if(quickShootingAtTagged)
		{
					// Quick tag mode uses the same live count and index rule, but turns the gun
					// itself.
					int a = 0;
			foreach(GameObject e in taggedEnemies)
			{
				if(e.GetComponent<Enemy_AI>().isDead==false)
					a++;
			}
			if(a>0)
			{
				// While every tagged enemy lives, the gun snaps to the first one's head with a
				// small fixed offset, and the first shot is held back for one second.
				if(a==taggedEnemies.Count)
				{
					lastTaggedTarget = taggedEnemies[0].transform;
					
					currentGun.transform.LookAt(lastTaggedTarget.GetComponent<Enemy_Script>().head.position + new Vector3(0.1f,-0.033f,0));
					if(!calledOnce)
					{
						StartCoroutine(AllowQuickShootingAfter(1f));
						calledOnce = true;
					}
					
					

				}
				else
				{
					lastTaggedTarget = taggedEnemies[taggedEnemies.Count-a].transform;

					// Later targets are turned to gradually: each frame Slerp covers a fraction of
					// twice the frame time of the remaining rotation.
					Quaternion qTo = Quaternion.LookRotation(lastTaggedTarget.GetComponent<Enemy_Script>().head.position + new Vector3(0.1f,-0.033f,0) - currentGun.transform.position);
					currentGun.transform.rotation = Quaternion.Slerp(currentGun.transform.rotation, qTo, Time.deltaTime*2);
					
					

				}
				
			}
			else
			{
				// Ends the mode once all tagged enemies are dead.
				CompleteQuickTagShot();
				
			}
			// A shot fires when the aimed target differs from the last one fired on and the gate
			// is open. CompleteQuickShotAfter closes the gate at once, so each change of target
			// fires at most one shot.
			if(tempLastTaggedTarget == null || tempLastTaggedTarget!= lastTaggedTarget)
			{
				if(allowedToQuickShot)
				{

					tempLastTaggedTarget = lastTaggedTarget;
					Debug.Log("Taking quick tag shot");
					foreach(ParticleSystem p in currentGun.gunStats.fireParticles)
					{
						p.gameObject.SetActive(true);
					}
					currentGun.fireLight.enabled = true;
					if(currentGun.fireSound.isPlaying==false)
						currentGun.fireSound.Play();
					
					
					// The hit waits for the bullet's travel time. For example, 50 units at a
					// muzzle velocity of 250 gives 0.2 s.
					float d = Vector3.Distance(this.transform.position,lastTaggedTarget.position);
					StartCoroutine(CompleteQuickShotAfter(d/bulletMuzzleVelocity));

					
				
				}
			}
		}

		
	}
	/// <summary>
	/// Guided tagged shot. It closes the scope, hides the UI, centres the camera target on the
	/// tagged group and spawns one bullet flagged as tagged, whose target Update keeps re-pointing.
	/// </summary>
	void ShootAtTaggedEnemies()
	{
		if(thePS.scoping)
			thePS.Scope();
		thePUI.scopeZoomSlider.value=0;
		takingShot=true;
		
		if(currentGun.fireSound.isPlaying==false)
			currentGun.fireSound.Play();
			thePS.HideUI(true);
			thePUI.HideSlider(true);
			// Must run before shootingAtTagged is set, because Update reads theCentre from the
			// next frame on.
			FindCOMOfTagged(taggedEnemies);
			shootingAtTagged = true;
			foreach(ParticleSystem p in currentGun.gunStats.fireParticles)
			{
				p.gameObject.SetActive(true);
			}
			currentGun.fireLight.enabled = true;
			taggedBullet = Instantiate(bulletPrefab,bulletSpawnPoint.position,bulletSpawnPoint.rotation);
			taggedBullet.GetComponent<bulletScript>().thePF=this;
			taggedBullet.GetComponent<bulletScript>().taggedShot = true;
			taggedBullet.GetComponent<bulletScript>().muzzleVelocity = bulletMuzzleVelocity;
	}


	/// <summary>
	/// The bullet freezes and time runs at 0.2 for 0.5 s of scaled time, which is 2.5 s of real
	/// time. Normal speed then runs for 2 s before cleanup. Tagging mode ends and the tagged list is
	/// cleared here, so the next tagging round starts empty.
	/// </summary>
	IEnumerator CompleteTaggedShot()
	{
		taggedBullet.GetComponent<bulletScript>().FreezeBullet();
		Time.timeScale = 0.2f;
		Time.fixedDeltaTime = initFDT*0.2f;
		theGTM.fakeTimeScale = 0.2f;
		yield return new WaitForSeconds(0.5f);
		Time.timeScale = 1;
		Time.fixedDeltaTime = initFDT;
		theGTM.fakeTimeScale = 1f;
		yield return new WaitForSeconds(2f);
		Debug.Log("Tag Shot Completed!");
		shootingAtTagged = false;
		thePUI.CompleteTaggedShot();
		Destroy(taggedBullet);
		taggedEnemies.Clear();
		thePS.ResetThirdPersonCam();
		thePS.HideUI(false);
		thePUI.HideSlider(false);

		takingShot = false;
		// An empty magazine reloads only after takingShot has been cleared.
		if(thePUI.bulletsRemaining == 0)
			thePUI.Reload();
	}
	/// <summary>
	/// Picks the quick-shot or guided-bullet mode from the UI setting. Both modes read the tag list
	/// built by Shoot.
	/// </summary>
	public void StartTaggedShooting()
	{
		if(thePUI.quickShot)
		{
			QuickShootTaggedEnemies();
		}
		else
		{
			ShootAtTaggedEnemies();
		}
	}
	/// <summary>
	/// Quick mode only arms its state here. Update does the aiming and firing from the next frame
	/// on.
	/// </summary>
	void QuickShootTaggedEnemies()
	{
		if(thePS.scoping)
			thePS.Scope();
		thePUI.scopeZoomSlider.value=0;
		takingShot=true;

		quickShootingAtTagged = true;

	}
	/// <summary>
	/// Called from Update when no tagged enemy is left. It clears the list and hands control back,
	/// reloading on an empty magazine.
	/// </summary>
	public void CompleteQuickTagShot()
	{
		Debug.Log("Quick Tag Shot Completed!");
		quickShootingAtTagged = false;
		taggedEnemies.Clear();
		takingShot = false;
		thePUI.CompleteTaggedShot();

		if(thePUI.bulletsRemaining == 0)
			thePUI.Reload();
	}

	//original special shot effect methods below

	IEnumerator PlayBeforeHit(float t)
	{
		// Waits in real time, so slow motion does not stretch the delay.
		yield return new WaitForSecondsRealtime(t);
		if(swoosh.isPlaying==false)
		swoosh.Play();


	}

	/// <summary>
	/// Cinematic bullet launch, timed in game seconds. After f, time drops to 0.1 and the muzzle
	/// flash shows. After 0.01 s more (0.1 s real), the bullet spawns aimed at the scope's hit
	/// point. After 0.1 s more (1 s real), time is restored and the follower chases the bullet, and
	/// bulletReleased hands control to Update.
	/// </summary>
	IEnumerator BulletSpecialEffect(float f)
	{
		yield return new WaitForSeconds(f);

		Time.timeScale = 0.1f;
		theGTM.fakeTimeScale = 0.1f;
		// Scales the current step rather than initFDT. The step is set back to initFDT once the
		// bullet is away.
		Time.fixedDeltaTime*=0.1f;
		
		foreach(ParticleSystem p in currentGun.gunStats.fireParticles)
		{
			p.gameObject.SetActive(true);
		}
		currentGun.fireLight.enabled = true;
		if(currentGun.fireSound.isPlaying==false)
			currentGun.fireSound.Play();
		yield return new WaitForSeconds(0.01f);

		

		Vector3 dir=(thePS.aimedPoint - bulletSpawnPoint.position).normalized;
		lastBullet = Instantiate(bulletPrefab,bulletSpawnPoint.position,bulletSpawnPoint.rotation);
		

		bulletScript theBS = lastBullet.GetComponent<bulletScript>();

		theBS.thePF=this;
		theBS.muzzleDirection= dir;
		theBS.lookAtPoint = thePS.aimedPoint;
		theBS.muzzleVelocity = bulletMuzzleVelocity;
		thePUI.ForceThunder();


		yield return new WaitForSeconds(0.1f);

		Time.timeScale = 1;
		theGTM.fakeTimeScale = 1f;
		Time.fixedDeltaTime = initFDT;

		theFollower.StartFollowing(lastBullet.transform);
		bulletReleased = true;

		slightMoveFollower=false;
	}

	/// <summary>
	/// Used when a shot meant for scenery finds a boss in the line as it lands. It follows the same
	/// boss logic as Shoot, but a non-killing hit resolves at once through
	/// CompleteNoKillEnemyShotAfter.
	/// </summary>
	void BulletSpecialAfterNormal()
	{
		lastTargetEnemyAI = thePS.aimedEnemy.GetComponent<Enemy_AI>();
				if(lastTargetEnemyAI == null)
				{
					//random part is the target , now step out of it
					Debug.Log("SOME BODY PART WAS LURKING OUT THE BODY !");
					lastTargetEnemyAI = FindParentWithAI(thePS.aimedEnemy.gameObject).GetComponent<Enemy_AI>();

				}
				lastTargetEnemy = lastTargetEnemyAI.transform;
				lastTargetBodyPart = thePS.aimedBody;

				if(currentGun.fireSound.isPlaying==false)
			currentGun.fireSound.Play();
				
		if(WillShotKill())
		{
			Debug.Log("Took a shot on boss enemy!");

			thePUI.canGameOver = false;

			
			stopTimer = true;
			bossShot=true;
			playerMesh.SetActive(true);
			lastTargetEnemyAI.FreezeEnemy();
			thePS.DisableAllCams();
			thePUI.TurnOtherUIOff(true);

			bulletCam.enabled = true;
			theFollower.transform.position = bulletCamInit.position;
			theFollower.transform.eulerAngles=bulletCamInit.eulerAngles;
			slightMoveFollower = true;

			StartCoroutine(BulletSpecialEffect(0.6f));

		}
		else
		{
			StartCoroutine(CompleteNoKillEnemyShotAfter(0f));
		}
	}

	/// <summary>
	/// Plain enemy hit. The hit waits for travel time unless high-velocity ammo is active; 300
	/// units at 600 per second gives 0.5 s. WillShotKill then picks the kill or the damage
	/// coroutine, and each of its calls with a known part also updates stored hit statistics.
	/// </summary>
	void BulletNormalEnemyEffect()
	{
			
		if(currentGun.fireSound.isPlaying==false)
			currentGun.fireSound.Play();
			
		float delay = 0;
				if(!thePUI.highVelocity)
				{
					delay = lastDistFromEnemy/bulletMuzzleVelocity;
				}
				if(WillShotKill())
						StartCoroutine(CompleteNormalEnemyShotAfter(delay));
				else
					StartCoroutine(CompleteNoKillEnemyShotAfter(delay));

				
	}
	/// <summary>
	/// Plain drone hit with the same travel delay. The aim is checked again when the delay ends.
	/// </summary>
	void BulletDroneDestructionEffect()
	{
			
		if(currentGun.fireSound.isPlaying==false)
			currentGun.fireSound.Play();
			
		float delay = 0;
				if(!thePUI.highVelocity)
				{
					delay = lastDistFromEnemy/bulletMuzzleVelocity;
				}
				
				StartCoroutine(CompleteDroneShotAfter(delay));
	}

	/// <summary>
	/// Drone version of BulletSpecialEffect, with the same timing and the same hand-over to Update.
	/// </summary>
	IEnumerator BulletDroneDestructionEffectSpecial(float f)
	{
		yield return new WaitForSeconds(f);

		Time.timeScale = 0.1f;
		theGTM.fakeTimeScale = 0.1f;
		Time.fixedDeltaTime*=0.1f;
		
		foreach(ParticleSystem p in currentGun.gunStats.fireParticles)
		{
			p.gameObject.SetActive(true);
		}
		currentGun.fireLight.enabled = true;
		if(currentGun.fireSound.isPlaying==false)
			currentGun.fireSound.Play();
		yield return new WaitForSeconds(0.01f);

		lastBullet = Instantiate(bulletPrefab,bulletSpawnPoint.position,bulletSpawnPoint.rotation);
		
		bulletScript theBS = lastBullet.GetComponent<bulletScript>();
		theBS.thePF=this;
		Vector3 dir=(thePS.aimedPoint - bulletSpawnPoint.position).normalized;
		theBS.muzzleDirection= dir;
		theBS.lookAtPoint = thePS.aimedPoint;
		theBS.muzzleVelocity = bulletMuzzleVelocity;
		thePUI.ForceThunder();

		yield return new WaitForSeconds(0.1f);

		Time.timeScale = 1;
		theGTM.fakeTimeScale = 1f;

		Time.fixedDeltaTime = initFDT;

		theFollower.StartFollowing(lastBullet.transform);
		bulletReleased = true;

		slightMoveFollower=false;
	}

	/// <summary>
	/// Scenery hit after the travel delay. CompleteNonEnemyShotAfter re-checks whether an enemy
	/// stepped into the line.
	/// </summary>
	void BulletSimpleEffect()
	{
		if(currentGun.fireSound.isPlaying==false)
			currentGun.fireSound.Play();
			
		float delay = 0;
				if(!thePUI.highVelocity)
				{
					delay = lastDistFromEnemy/bulletMuzzleVelocity;
				}
				
				StartCoroutine(CompleteNonEnemyShotAfter(delay));
	}
	/// <summary>
	/// A miss has no travel delay and only runs the short reload cycle.
	/// </summary>
	void BulletNoHit()
	{
		//no need of scope zoom in
			
		if(currentGun.fireSound.isPlaying==false)
			currentGun.fireSound.Play();

		StartCoroutine(CompleteNoHitShot());

				
	}

	/// <summary>
	/// Final step of a cinematic kill, reached from Update's forced kill. On the non-drone path the
	/// target plays a standing or walking death, or ragdolls, and a double shot's second enemy
	/// mirrors it. Then the bullet and follower stop, time returns to normal, a screenshot is
	/// scheduled, and the ammo type chooses the hit effect.
	/// </summary>
	public void CompleteSpecialShotAfter()
	{
		if(!droneShot)
		{		Debug.Log("Completing Special Shot");
			
			if(lastTargetEnemyAI.useDeathAnimation == true)
			{
				if(lastTargetEnemyAI.isMoving == false)
				{
					// With a known part, the death animation is told the part's name; the second
					// enemy of a double shot always gets an empty name.
					if(lastTargetBodyPart==null)
					{
						lastTargetEnemyAI.PlayDeath(string.Empty);
						if(doubleShot)
							thePS.aimedEnemyDouble.GetComponent<Enemy_AI>().PlayDeath(string.Empty);
					}
					else
					{
						lastTargetEnemyAI.PlayDeath(lastTargetBodyPart.name );
						if(doubleShot)
							thePS.aimedEnemyDouble.GetComponent<Enemy_AI>().PlayDeath(string.Empty);
					}
						
				}
				else
				{
					lastTargetEnemyAI.PlayDeathWalking();
					if(doubleShot)
							thePS.aimedEnemyDouble.GetComponent<Enemy_AI>().PlayDeathWalking();
				}
					
						
			}
			else
			{
				ApplyRagDollOnEnemy();
			}
					 		

			StopCoroutine(BulletSpecialEffect(0));

			theFollower.StopFollowing();
			Destroy(lastBullet.gameObject);
			bulletReleased=false;

			Time.timeScale = 1;
			Time.fixedDeltaTime=initFDT;
			theGTM.fakeTimeScale = 1f;
			allowFPSSampling=false;
			bulletCam.GetComponent<Screenshot_Camera>().TakeScreenshotAfterSome(screenShotDelay);

			currentGun.fireLight.enabled = false;
			// Only the plain branch at the end turns off colliders and sets isDead here.
			if(thePUI.explosiveBullets)
			{
				GameObject expEffect = Instantiate(explosionObj,thePS.aimedPoint+Vector3.up*0.1f,Quaternion.identity);
				List<Enemy_AI> eais = thePES.FindEnemiesNearPoint(thePS.aimedPoint,20f);
				foreach(Enemy_AI eai in eais)
				{
					eai.ExplosiveBlow(thePS.aimedPoint);
				}
				Destroy(expEffect,2f);
				
			}
			else if(thePUI.fireBullets)
			{
				// Only one fire effect lives at a time: an existing one is destroyed before the
				// new one spawns, and each new one is removed after 10 s.
				if(fireGO == null)
				fireGO = Instantiate(fireObj, thePS.aimedPoint+Vector3.up*0.1f , Quaternion.Euler(0,0,270));
				else
				{
				Destroy(fireGO);
				fireGO = Instantiate(fireObj, thePS.aimedPoint+Vector3.up*0.1f , Quaternion.Euler(0,0,270));
				}
				
				
				Destroy(fireGO,10);
			}
			else if(thePUI.suckBullets)
			{
				GameObject expEffect = Instantiate(suckObj,thePS.aimedPoint+Vector3.up*0.1f,Quaternion.identity);
				List<Enemy_AI> eais = thePES.FindEnemiesNearPoint(thePS.aimedPoint,20f);
				foreach(Enemy_AI eai in eais)
				{
					eai.SuckTogether(thePS.aimedPoint);
				}
				Destroy(expEffect,8f);
			}
			else if(thePUI.antiGravity)
			{
				GameObject expEffect = Instantiate(gravityObj,thePS.aimedEnemy.position+Vector3.up*0.1f,Quaternion.identity);
				
					thePS.aimedEnemy.GetComponent<Enemy_AI>().Anti_Gravity_Flight();

				Destroy(expEffect,2f);
			}
			else
			{
					// Blood is picked by the hit part: a part named head uses headBloods, any
					// other named part uses bodyBloods, and no part or an empty name uses
					// nullBloods.
					if(lastTargetBodyPart != null)
					{
						if(lastTargetBodyPart.name=="head")
						{
							enemyBlood = headBloods[Random.Range(0,headBloods.Length)];
						}
						else if(!string.IsNullOrEmpty(lastTargetBodyPart.name))
						{
							enemyBlood = bodyBloods[Random.Range(0,bodyBloods.Length)];
						}
						else
						enemyBlood = nullBloods[Random.Range(0,nullBloods.Length)];
					}
					else
					{
						enemyBlood = nullBloods[Random.Range(0,nullBloods.Length)];
					}

					Instantiate(enemyBlood,thePS.aimedPoint,Quaternion.identity);
					if(doubleShot)
					{
						Instantiate(enemyBlood,thePS.aimedEnemyDouble.GetComponent<Enemy_Script>().attachableBody.transform.position,Quaternion.identity);
					}

					GameObject stain = Instantiate(bloodDecal,thePS.aimedPoint, Quaternion.LookRotation(thePS.aimedDirection));

					// The decal is parented so it moves with the hit part, or with
					// explosionEffectBody when no part was recorded.
					if(lastTargetBodyPart != null)
						stain.transform.parent = lastTargetBodyPart.transform;
					else
						stain.transform.parent = lastTargetEnemyAI.explosionEffectBody.transform;
					
					lastTargetEnemy.GetComponent<Collider>().enabled = false;
					if(doubleShot)
						thePS.aimedEnemyDouble.GetComponent<Collider>().enabled = false;
					if(lastTargetEnemyAI.isDead==false)
						lastTargetEnemyAI.isDead = true;
					if(doubleShot)
						thePS.aimedEnemyDouble.GetComponent<Enemy_AI>().isDead = true;
			}
			bodyHit.Play();
			
				// Enemies within 20 units of the landing point are alerted, and civilians within
				// 25 units run.
				List<Enemy_AI> eais2 = thePES.FindEnemiesNearPoint(thePS.aimedPoint,20f);
				foreach(Enemy_AI eai in eais2)
				{
					eai.MakeEnemyAlert();
				}
			MakeCiviliansNearPointRun(thePS.aimedPoint, 25f);
			// Hands off to CompleteShotForSpecial, which releases the shot and later completes the
			// mission.
			StartCoroutine(CompleteShotForSpecial(0.1f));
			
		}
		else
		{

			CompleteSpecialDroneShotAfter();
		}
	}
	/// <summary>
	/// Drone finish of a cinematic shot. It stops the chase and slows time to 0.15, applies any
	/// explosive, suck or anti-gravity effect, then blows up and destroys the aimed drone. Fire
	/// ammo adds nothing to a drone.
	/// </summary>
	public void CompleteSpecialDroneShotAfter()
	{
		Debug.Log("Completing Special Shot");
			
		currentGun.fireLight.enabled = false;

		StopCoroutine(BulletSpecialEffect(0));
		theFollower.StopFollowing();
		Destroy(lastBullet.gameObject);
		bulletReleased=false;

		// Time.timeScale stays at 0.15 until CompleteShotForSpecial changes it, while
		// fakeTimeScale is set back to 1 further down.
		Time.timeScale = 0.15f;

		Time.fixedDeltaTime*=0.15f;
		bulletCam.GetComponent<Screenshot_Camera>().TakeScreenshotAfterSome(screenShotDelay);

		if(thePUI.explosiveBullets)
			{
				GameObject expEffect = Instantiate(explosionObj,thePS.aimedPoint+Vector3.up*0.1f,Quaternion.identity);
				List<Enemy_AI> eais = thePES.FindEnemiesNearPoint(thePS.aimedPoint,20f);
				foreach(Enemy_AI eai in eais)
				{
					eai.ExplosiveBlow(thePS.aimedPoint);
					

				}
				Destroy(expEffect,2f);	
			}
			else if(thePUI.suckBullets)
			{
				GameObject expEffect = Instantiate(suckObj,thePS.aimedPoint+Vector3.up*0.1f,Quaternion.identity);
				List<Enemy_AI> eais = thePES.FindEnemiesNearPoint(thePS.aimedPoint,20f);
				foreach(Enemy_AI eai in eais)
				{
					eai.SuckTogether(thePS.aimedPoint);
				}
				Destroy(expEffect,8f);
			}
			else if(thePUI.antiGravity)
			{
				GameObject expEffect = Instantiate(gravityObj,thePS.aimedEnemy.position+Vector3.up*0.1f,Quaternion.identity);
				
					thePS.aimedEnemy.GetComponent<Drone_Script>().AntiGravityDestroyDrone();

				Destroy(expEffect,2f);
			}
		
		metalHit.Play();
		GameObject expEffect2 = Instantiate(explosionObj,thePS.aimedEnemy.position+new Vector3(0,2,0),Quaternion.identity);
		thePS.aimedEnemy.GetComponent<Drone_Script>().DestroyDrone();
		Destroy(expEffect2,1.5f);

		theGTM.fakeTimeScale = 1f;
		List<Enemy_AI> eais2 = thePES.FindEnemiesNearPoint(thePS.aimedPoint,20f);
				foreach(Enemy_AI eai in eais2)
				{
					eai.MakeEnemyAlert();
				}
		MakeCiviliansNearPointRun(thePS.aimedPoint, 25f);
		StartCoroutine(CompleteShotForSpecial(0.1f));
			
		
	

	}

	/// <summary>
	/// Normal kill after travel time f. The aim is read again here, so a target that has left the
	/// reticle turns the shot into a scenery hit or a miss. A live target gets the hit sound, its
	/// collider off, the ammo effect or a death with blood, then KillEnemy, alerts and the reload
	/// cycle.
	/// </summary>
	IEnumerator CompleteNormalEnemyShotAfter(float f)
	{
		yield return new WaitForSeconds(f);
		
		currentGun.fireLight.enabled = false;
		if(thePS.aimedEnemy != null)
		{
			lastTargetEnemyAI = thePS.aimedEnemy.GetComponent<Enemy_AI>();
						if(lastTargetEnemyAI == null)
						{
							//random part is the target , now step out of it
							Debug.Log("SOME BODY PART WAS LURKING OUT THE BODY !");
							lastTargetEnemyAI = FindParentWithAI(thePS.aimedEnemy.gameObject).GetComponent<Enemy_AI>();

						}
						Debug.Log("last enemy : " + lastTargetEnemyAI.name);
						lastTargetEnemy = lastTargetEnemyAI.transform;
						lastTargetBodyPart = thePS.aimedBody;
						// An enemy already dead by now is handled as a scenery hit.
						if(lastTargetEnemyAI.isDead==false)
						{
							// Captured before the yields below, so the game-over check uses the
							// aim at impact.
							bool killedInnocent=false;
							if(thePS.aimingAtInnocent==true)
							{
								killedInnocent=true;

							}
							bodyHit.Play();
							lastTargetEnemy.GetComponent<Collider>().enabled = false;
							if(thePUI.explosiveBullets)
							{
								GameObject expEffect = Instantiate(explosionObj,thePS.aimedPoint+Vector3.up*0.1f,Quaternion.identity);
								List<Enemy_AI> eais = thePES.FindEnemiesNearPoint(thePS.aimedPoint,20f);
								foreach(Enemy_AI eai in eais)
								{
									eai.ExplosiveBlow(thePS.aimedPoint);
									

								}
								MakeCiviliansNearPointRun(thePS.aimedPoint,25f);
								Destroy(expEffect,2f);
							
							}
							else if(thePUI.fireBullets)
							{
								if(fireGO == null)
								fireGO = Instantiate(fireObj, thePS.aimedPoint+Vector3.up*0.1f , Quaternion.Euler(0,0,270));
								else
								{
								Destroy(fireGO);
								fireGO = Instantiate(fireObj, thePS.aimedPoint+Vector3.up*0.1f , Quaternion.Euler(0,0,270));
								}
								
								
								Destroy(fireGO,10);
							}
							else if(thePUI.suckBullets)
							{
								GameObject expEffect = Instantiate(suckObj,thePS.aimedPoint+Vector3.up*0.1f,Quaternion.identity);
								List<Enemy_AI> eais = thePES.FindEnemiesNearPoint(thePS.aimedPoint,20f);
								foreach(Enemy_AI eai in eais)
								{
									eai.SuckTogether(thePS.aimedPoint);
								}
								Destroy(expEffect,8f);
							}
							else if(thePUI.antiGravity)
							{
								GameObject expEffect = Instantiate(gravityObj,thePS.aimedEnemy.position+Vector3.up*0.1f,Quaternion.identity);
								
									thePS.aimedEnemy.GetComponent<Enemy_AI>().Anti_Gravity_Flight();

								Destroy(expEffect,2f);
							}
							else
							{
							if(lastTargetEnemyAI.useDeathAnimation == true)
							{
								if(lastTargetEnemyAI.isMoving == false)
								{
									if(lastTargetBodyPart==null)
										lastTargetEnemyAI.PlayDeath(string.Empty);
									else
										lastTargetEnemyAI.PlayDeath(lastTargetBodyPart.name );
								}
								else
								{
									lastTargetEnemyAI.PlayDeathWalking();
								}
									
										
							}
							else
							{
								ApplyRagDollOnEnemy();
							}

							if(lastTargetBodyPart != null)
							{
								if(lastTargetBodyPart.name=="head")
								{
									enemyBlood = headBloods[Random.Range(0,headBloods.Length)];
								}
								else if(!string.IsNullOrEmpty(lastTargetBodyPart.name))
								{
									enemyBlood = bodyBloods[Random.Range(0,bodyBloods.Length)];
								}
								else
								enemyBlood = nullBloods[Random.Range(0,nullBloods.Length)];
							}
							else
							{
								enemyBlood = nullBloods[Random.Range(0,nullBloods.Length)];
							}

							Instantiate(enemyBlood,thePS.aimedPoint,Quaternion.identity);

							GameObject stain = Instantiate(bloodDecal,thePS.aimedPoint, Quaternion.LookRotation(thePS.aimedDirection));

							if(lastTargetBodyPart != null)
								stain.transform.parent = lastTargetBodyPart.transform;
							else
								stain.transform.parent = lastTargetEnemyAI.explosionEffectBody.transform;

							}
							// KillEnemy runs for every ammo type, after the effect.
							lastTargetEnemyAI.KillEnemy();
							List<Enemy_AI> eais2 = thePES.FindEnemiesNearPoint(thePS.aimedPoint,20f);
							foreach(Enemy_AI eai in eais2)
							{
								eai.MakeEnemyAlert();
							
							}
							MakeCiviliansNearPointRun(thePS.aimedPoint, 25f);
							yield return new WaitForSeconds(0.2f);
							
							

							// An empty magazine frees the shot at once and reloads. Otherwise the
							// scope plays its reload animation and the shot stays locked for the
							// gun's timeBetweenShots.
							if(thePUI.bulletsRemaining == 0)
							{
							
								currentGun.reloadSound.Play();
								takingShot = false;
								thePUI.Reload();
							}
							else
							{
								scopeAnime.Play("Scope_Reload");
								currentGun.reloadSound.Play();
								yield return new WaitForSeconds(currentGun.gunStats.timeBetweenShots);
							takingShot = false;
							}
							// High-velocity ammo is reported to the UI after each resolved enemy
							// hit.
							if(thePUI.highVelocity==true)
							{
								thePUI.HighVelocityShot();
							}
							
							bulletReleased=false;


							if(killedInnocent==false)
							{
								thePS.EnableCamsInScope();
								
							}
							else
							{
								
								// Killing an innocent ends the game and adds one to the stored
								// civilian kill count, and the scope cameras stay off.
								thePUI.GameOver("Game Over: You killed an innocent!");
								int n =PlayerPrefs.GetInt("PF_Civilian_Kills");
								n++;
								PlayerPrefs.SetInt("PF_Civilian_Kills",n);
							}

						}
			else
			{
				Debug.Log("Took a shot on :" + thePS.aimedEnemy.name);
				BulletSimpleEffect();
			}
		}
		else if(thePS.aimingAtSomething == true && thePS.aimingAtEnemy == false)
		{
			Debug.Log("Took a shot on :" + thePS.aimedObject);
			BulletSimpleEffect();
		}
		else if(thePS.aimingAtSomething == false)
		{
			Debug.Log("Took a shot on nothing!");
			BulletNoHit();
		}
		
		
	}

	/// <summary>
	/// Non-killing hit. It uses lastTargetEnemyAI from the shot, but the current aim still decides
	/// between enemy, scenery and miss. The target and each enemy in dependentFreezes keep 60% of
	/// their walk and run speed per hit, so a speed of 2 becomes 1.2 and then 0.72.
	/// </summary>
	IEnumerator CompleteNoKillEnemyShotAfter(float f)
	{
		Debug.Log("Not enough damage in gun to kill the enemy: " + lastTargetEnemy);
		yield return new WaitForSeconds(f);

		currentGun.fireLight.enabled = false;
		if(thePS.aimedEnemy != null)
		{
			if(lastTargetEnemyAI.isDead==false)
						{
							
							bodyHit.Play();
							lastTargetEnemy.GetComponent<Collider>().enabled = false;
							
							lastTargetEnemyAI.walkSpeed*=0.6f;
							lastTargetEnemyAI.runSpeed*=0.6f;

							lastTargetEnemyAI.GiveHitReaction();
							foreach(Enemy_AI e in lastTargetEnemyAI.dependentFreezes)
							{
								e.walkSpeed*=0.6f;
								e.runSpeed*=0.6f;
							}
							if(thePUI.explosiveBullets)
							{
								GameObject expEffect = Instantiate(explosionObj,thePS.aimedPoint+Vector3.up*0.1f,Quaternion.identity);
								List<Enemy_AI> eais = thePES.FindEnemiesNearPoint(thePS.aimedPoint,20f);
								foreach(Enemy_AI eai in eais)
								{
									eai.ExplosiveBlow(thePS.aimedPoint);
								}
								MakeCiviliansNearPointRun(thePS.aimedPoint,25f);
								Destroy(expEffect,2f);
							
							}
							else if(thePUI.fireBullets)
							{
								if(fireGO == null)
								fireGO = Instantiate(fireObj, thePS.aimedPoint+Vector3.up*0.1f , Quaternion.Euler(0,0,270));
								else
								{
								Destroy(fireGO);
								fireGO = Instantiate(fireObj, thePS.aimedPoint+Vector3.up*0.1f , Quaternion.Euler(0,0,270));
								}
								
								
								Destroy(fireGO,10);
							}
							else if(thePUI.suckBullets)
							{
								GameObject expEffect = Instantiate(suckObj,thePS.aimedPoint+Vector3.up*0.1f,Quaternion.identity);
								List<Enemy_AI> eais = thePES.FindEnemiesNearPoint(thePS.aimedPoint,20f);
								foreach(Enemy_AI eai in eais)
								{
									eai.SuckTogether(thePS.aimedPoint);
								}
								Destroy(expEffect,8f);
							}
							else if(thePUI.antiGravity)
							{
								GameObject expEffect = Instantiate(gravityObj,thePS.aimedEnemy.position+Vector3.up*0.1f,Quaternion.identity);
								
									thePS.aimedEnemy.GetComponent<Enemy_AI>().Anti_Gravity_Flight();

								Destroy(expEffect,2f);
							}
							else
							{
							
							if(lastTargetBodyPart != null)
							{
								if(lastTargetBodyPart.name=="head")
								{
									enemyBlood = headBloods[Random.Range(0,headBloods.Length)];
								}
								else if(!string.IsNullOrEmpty(lastTargetBodyPart.name))
								{
									enemyBlood = bodyBloods[Random.Range(0,bodyBloods.Length)];
								}
								else
								enemyBlood = nullBloods[Random.Range(0,nullBloods.Length)];
							}
							else
							{
								enemyBlood = nullBloods[Random.Range(0,nullBloods.Length)];
							}

							Instantiate(enemyBlood,thePS.aimedPoint,Quaternion.identity);
							}
							// Health loses the gun's flat damage; the head multiplier from
							// WillShotKill is not applied here.
							lastTargetEnemyAI.stats.health-=currentGun.gunStats.damage;
							List<Enemy_AI> eais2 = thePES.FindEnemiesNearPoint(thePS.aimedPoint,20f);
							foreach(Enemy_AI eai in eais2)
							{
									eai.MakeEnemyAlert();
							
							}
							MakeCiviliansNearPointRun(thePS.aimedPoint, 25f);
							yield return new WaitForSeconds(0.2f);
							
							if(thePUI.bulletsRemaining == 0)
							{
							
								currentGun.reloadSound.Play();
								takingShot = false;
								thePUI.Reload();
							}
							else
							{
								scopeAnime.Play("Scope_Reload");
								currentGun.reloadSound.Play();
								yield return new WaitForSeconds(currentGun.gunStats.timeBetweenShots);
							takingShot = false;
							}
							if(thePUI.highVelocity==true)
							{
								thePUI.HighVelocityShot();
							}
							
							bulletReleased=false;
							thePS.EnableCamsInScope();
						}
			else
			{
				Debug.Log("Took a shot on :" + thePS.aimedEnemy.name);
				BulletSimpleEffect();
			}
		}
		else if(thePS.aimingAtSomething == true && thePS.aimingAtEnemy == false)
		{
			Debug.Log("Took a shot on :" + thePS.aimedObject);
			BulletSimpleEffect();
		}
		else if(thePS.aimingAtSomething == false)
		{
			Debug.Log("Took a shot on nothing!");
			BulletNoHit();
		}
	}

	/// <summary>
	/// Plain drone finish after the travel delay. If the scope still aims at a drone, it gets the
	/// impact explosion, any ammo effect, alerts and DestroyDrone on the drone aimed at now.
	/// Otherwise the shot resolves as scenery or a miss.
	/// </summary>
	IEnumerator CompleteDroneShotAfter(float f)
	{
		yield return new WaitForSeconds(f);
		
		currentGun.fireLight.enabled = false;
		if(thePS.aimingAtDrone == true	)
		{
						
							
							
							metalHit.Play();
							// Impact explosion 2 units above the drone, removed after 1.5 s,
							// whatever the ammo.
							GameObject expEffect = Instantiate(explosionObj,thePS.aimedEnemy.position+new Vector3(0,2,0),Quaternion.identity);
							
							Destroy(expEffect,1.5f);
							if(thePUI.explosiveBullets)
							{
								GameObject expEffect2 = Instantiate(explosionObj,thePS.aimedPoint+Vector3.up*0.1f,Quaternion.identity);
								List<Enemy_AI> eais = thePES.FindEnemiesNearPoint(thePS.aimedPoint,20f);
								foreach(Enemy_AI eai in eais)
								{
									eai.ExplosiveBlow(thePS.aimedPoint);
								}
								MakeCiviliansNearPointRun(thePS.aimedPoint,25f);
								Destroy(expEffect2,2f);
							
							}
							else if(thePUI.suckBullets)
							{
								GameObject expEffect2 = Instantiate(suckObj,thePS.aimedPoint+Vector3.up*0.1f,Quaternion.identity);
								List<Enemy_AI> eais = thePES.FindEnemiesNearPoint(thePS.aimedPoint,20f);
								foreach(Enemy_AI eai in eais)
								{
									eai.SuckTogether(thePS.aimedPoint);
								}
								Destroy(expEffect2,8f);
							}
							else if(thePUI.antiGravity)
							{
								GameObject expEffect2 = Instantiate(gravityObj,thePS.aimedEnemy.position+Vector3.up*0.1f,Quaternion.identity);
								
									thePS.aimedEnemy.GetComponent<Drone_Script>().AntiGravityDestroyDrone();

								Destroy(expEffect2,2f);
							}
							List<Enemy_AI> eais2 = thePES.FindEnemiesNearPoint(thePS.aimedPoint,20f);
									foreach(Enemy_AI eai in eais2)
									{
											eai.MakeEnemyAlert();
									
									}
									MakeCiviliansNearPointRun(thePS.aimedPoint, 25f);
									thePS.aimedEnemy.GetComponent<Drone_Script>().DestroyDrone();
							
							yield return new WaitForSeconds(0.2f);


							if(thePUI.bulletsRemaining == 0)
							{
							
								currentGun.reloadSound.Play();
								takingShot = false;
								thePUI.Reload();
							}
							else
							{
								scopeAnime.Play("Scope_Reload");
								currentGun.reloadSound.Play();
								yield return new WaitForSeconds(currentGun.gunStats.timeBetweenShots);
							takingShot = false;
							}
							if(thePUI.highVelocity==true)
							{
								thePUI.HighVelocityShot();
							}
							
							bulletReleased=false;
			
		}
		else if(thePS.aimingAtSomething == true)
		{
			Debug.Log("The enemy moved away and you hit something");
			StartCoroutine(CompleteNonEnemyShotAfter(0));
		}
		else if(thePS.aimingAtSomething == false)
		{
			Debug.Log("The enemy moved away and you hit nothing");
			StartCoroutine(CompleteNoHitShot());
		}
	}

	/// <summary>
	/// Quick tag shot timeline. The gate closes at once. After travel time f, the target's tagged
	/// camera replaces the scope camera and time runs at 0.2 while the head blood plays and
	/// TaggedBlow pushes the body. After 0.3 s of game time (1.5 s real), time and camera return.
	/// After timeBetweenShots + 1.5 s more, the blood is removed and the gate reopens.
	/// </summary>
	IEnumerator CompleteQuickShotAfter(float f)
	{
		Debug.Log("Completing quick tag shot on "+lastTaggedTarget.name);
		// The blood of the hit goes on the tagged target.
		lastTargetEnemyAI = lastTaggedTarget.GetComponent<Enemy_AI>();
		lastTargetBodyPart = null;

		currentGun.fireLight.enabled = false;
		allowedToQuickShot = false;

		yield return new WaitForSeconds(f);
		
		lastTaggedTarget.GetComponentInChildren<Look_At_Exact>().taggedCamera.enabled = true;
		thePS.scopeCam.enabled = false;

		Time.timeScale = 0.2f;
		// Scales the current step; it is set back to initFDT below.
		Time.fixedDeltaTime *= 0.2f;
		Debug.Log("Fixed delta time setted to " + Time.fixedDeltaTime);
		bodyHit.Play();
		lastTaggedTarget.GetComponent<Collider>().enabled = false;

		enemyBlood = headBloods[Random.Range(0,headBloods.Length)];

		GameObject EB = Instantiate(enemyBlood,lastTaggedTarget.GetComponent<Enemy_Script>().head.position,Quaternion.identity);

		// The decal is placed at the scope's aimed point. With no body part recorded, it is
		// parented to the target's explosionEffectBody.
		GameObject stain = Instantiate(bloodDecal,thePS.aimedPoint, Quaternion.LookRotation(thePS.aimedDirection));

		if(lastTargetBodyPart != null)
			stain.transform.parent = lastTargetBodyPart.transform;
		else
			stain.transform.parent = lastTargetEnemyAI.explosionEffectBody.transform;

		currentGun.reloadSound.Play();
		lastTaggedTarget.GetComponent<Enemy_AI>().TaggedBlow(thePS.aimedDirection*1);
		yield return new WaitForSeconds(0.3f);
		
		Time.timeScale=1;
		Time.fixedDeltaTime = initFDT;
		thePS.scopeCam.enabled = true;
		lastTaggedTarget.GetComponent<Enemy_AI>().RemoveTaggedCam();
		
		yield return new WaitForSeconds(currentGun.gunStats.timeBetweenShots + 1.5f);
		Destroy(EB);
		allowedToQuickShot = true;

	}

	
	/// <summary>
	/// Scenery hit after travel time f. If an enemy is in the aim now, the shot is re-routed and
	/// counts as accurate again: a boss goes to BulletSpecialAfterNormal, other enemies to an
	/// immediate normal kill, and drones to the drone path. Otherwise the ammo type picks the
	/// impact effect.
	/// </summary>
	IEnumerator CompleteNonEnemyShotAfter(float f)
	{
		yield return new WaitForSeconds(f);

		currentGun.fireLight.enabled = false;
		
		if(thePS.aimingAtEnemy == true)
		{
			// The first two tests are separate ifs, but isEnemyBoss makes them exclusive, so only
			// one path runs.
			if(thePS.isEnemyBoss==true && thePS.aimingAtDrone==false)
			{
				Debug.Log("Earlier we aimed at world , but boss enemy came in way!");
				fullAccurate=true;
					BulletSpecialAfterNormal();
			}
			if(thePS.isEnemyBoss==false && thePS.aimingAtDrone==false)
			{
				fullAccurate=true;
				Debug.Log("Earlier we aimed at world , but normal enemy came in way!");
				StartCoroutine(CompleteNormalEnemyShotAfter(0));
			}
			else if(thePS.aimingAtDrone == true)
			{
				fullAccurate=true;
				Debug.Log("Earlier we aimed at world , but drone enemy came in way!");
				BulletDroneDestructionEffect();
			}
			
		}
		else
		{
			
			if(thePUI.explosiveBullets)
			{
				GameObject expEffect = Instantiate(explosionObj,thePS.aimedPoint+Vector3.up*0.1f,Quaternion.identity);
				List<Enemy_AI> eais = thePES.FindEnemiesNearPoint(thePS.aimedPoint,20f);
				foreach(Enemy_AI eai in eais)
				{
					eai.ExplosiveBlow(thePS.aimedPoint);
				}
				MakeCiviliansNearPointRun(thePS.aimedPoint,25f);
				Destroy(expEffect,2f);
			
			}
			else if(thePUI.fireBullets)
			{
				if(fireGO == null)
				fireGO = Instantiate(fireObj, thePS.aimedPoint+Vector3.up*0.1f , Quaternion.Euler(0,0,270));
				else
				{
				Destroy(fireGO);
				fireGO = Instantiate(fireObj, thePS.aimedPoint+Vector3.up*0.1f , Quaternion.Euler(0,0,270));
				}
				
				
				Destroy(fireGO,10);
			}
			else if(thePUI.suckBullets)
			{
				GameObject expEffect = Instantiate(suckObj,thePS.aimedPoint+Vector3.up*0.015f,Quaternion.identity);
				List<Enemy_AI> eais = thePES.FindEnemiesNearPoint(thePS.aimedPoint,20f);
				foreach(Enemy_AI eai in eais)
				{
					eai.SuckTogether(expEffect.transform.position);
				}
				Destroy(expEffect,8f);
			}
			else if(thePUI.decoyMine)
			{
				// Decoy mine. Enemies within 20 units are sent to check the mine. After 3 s of
				// game time, the mine is swapped for an explosion that blows back those same
				// enemies, chosen when the mine was placed. Time runs at 0.2 for 0.4 s of game
				// time (2 s real) while it goes off.
				GameObject expEffect = Instantiate(decoyMine,thePS.aimedPoint+Vector3.up*0.016f,Quaternion.identity);
				List<Enemy_AI> eais = thePES.FindEnemiesNearPoint(thePS.aimedPoint,20f);
				foreach(Enemy_AI eai in eais)
				{
					Debug.Log("Setting " + eai.name + "'s mood to checking");
					eai.enemyMood = Enemy_AI.mood.checking;
					eai.checkPoint = expEffect.transform;
				}
				MakeCiviliansNearPointRun(thePS.aimedPoint, 25f);
				// Keeps the shot locked while the mine waits.
				takingShot=true;
				yield return new WaitForSeconds(3);
				
				Destroy(expEffect);
				Time.timeScale = 0.2f;
				theGTM.fakeTimeScale = 0.2f;
				Time.fixedDeltaTime*=0.2f;
				GameObject expEffect2 = Instantiate(explosionObj,thePS.aimedPoint+Vector3.up*0.1f,Quaternion.identity);

				foreach(Enemy_AI eai in eais)
				{
					eai.ExplosiveBlow(expEffect2.transform.position);
					
				}
				bulletCam.GetComponent<Screenshot_Camera>().TakeScreenshotAfterSome(screenShotDelay);
				Destroy(expEffect2,1f);
				yield return new WaitForSeconds(0.4f);
				Time.timeScale = 1;
				theGTM.fakeTimeScale = 1;
				Time.fixedDeltaTime = initFDT;
			}
			else
			{
				// Any other ammo leaves a bullet mark.
				Instantiate(bulletMark,thePS.aimedPoint+Vector3.up*0.1f,Quaternion.Euler(Vector3.up));
			
			}
			// The decoy has already set enemy moods itself. Other shots alert living enemies here
			// and make nearby civilians run.
			if(thePUI.decoyMine== false)
			{		
				Debug.Log("Making Nearby Enemies ALERT");
				List<Enemy_AI> eais2 = thePES.FindEnemiesNearPoint(thePS.aimedPoint,20f);
				foreach(Enemy_AI eai in eais2)
				{
					if(eai.isDead==false)
					eai.MakeEnemyAlert();
				
				}
				MakeCiviliansNearPointRun(thePS.aimedPoint, 25f);
			}
			
					



			// Impact sound is chosen by tag: Metal plays the metal hit and any other tag the stone
			// hit. With no aimed object, no sound plays.
			if(thePS.aimedObject != null)
			{
				if(thePS.aimedObject.tag == "Metal")
				{
					metalHit.Play();
				}
				else
				stoneHit.Play();
			}
			yield return new WaitForSeconds(0.2f);
			
			
			// An empty magazine waits 0.1 s longer before reloading. Only the non-empty case turns
			// the scope cameras back on here.
			if(thePUI.bulletsRemaining == 0)
			{
				yield return new WaitForSeconds(0.1f);
				Debug.Log("Doing Actual Reload for no enemy shot!");
				currentGun.reloadSound.Play();
				takingShot = false;
				thePUI.Reload();
			}
			else
			{
				scopeAnime.Play("Scope_Reload");
				currentGun.reloadSound.Play();
				yield return new WaitForSeconds(currentGun.gunStats.timeBetweenShots);
				takingShot = false;
				thePS.EnableCamsInScope();
			}

			
			bulletReleased=false;
		}
	}

	/// <summary>
	/// Ends every cinematic shot. The approach sound stops and its pitch resets, and slow motion at
	/// 0.2 runs for 0.3 s of game time (1.5 s real) with the UI back on. After 1 s more the shot is
	/// released and the muzzle effects and player mesh go. After 3 s more the mission completes and
	/// the per-shot flags reset.
	/// </summary>
	IEnumerator CompleteShotForSpecial(float f)
	{
		yield return new WaitForSeconds(f);
		if(swoosh.isPlaying==true)
		swoosh.Stop();
		swoosh.pitch = 1;
		yield return new WaitForSeconds(0.1f);
		Time.timeScale = 0.2f;
		Time.fixedDeltaTime = 0.2f*initFDT;
		currentGun.fireLight.enabled = false;
		thePUI.TurnOtherUIOff(false);
		yield return new WaitForSeconds(0.3f);
		Time.timeScale = 1;
		Time.fixedDeltaTime=initFDT;
		yield return new WaitForSeconds(1f);
		takingShot = false;
		

		thePUI.StopForceThunder();
		foreach(ParticleSystem p in currentGun.gunStats.fireParticles)
		{
			p.gameObject.SetActive(false);
		}
		playerMesh.SetActive(false);
		yield return new WaitForSeconds(3);
		thePUI.Mission_Complete();
		startedSwoosh = false;
		droneShot = false;
		
		bossShot = false;
		
	}

	/// <summary>
	/// Miss. After 0.2 s the flash goes off and the usual reload cycle runs; in the empty case the
	/// shot is freed before the reload wait.
	/// </summary>
	IEnumerator CompleteNoHitShot()
	{
		yield return new WaitForSeconds(0.2f);
		currentGun.fireLight.enabled = false;
		if(thePUI.bulletsRemaining == 0)
			{
				Debug.Log("Doing Actual Reload for no hit!");
				currentGun.reloadSound.Play();
				takingShot = false;
				thePUI.Reload();
				yield return new WaitForSeconds(currentGun.gunStats.timeBetweenShots);
			}
			else
			{
				scopeAnime.Play("Scope_Reload");
				currentGun.reloadSound.Play();
				yield return new WaitForSeconds(currentGun.gunStats.timeBetweenShots);
				takingShot = false;
			}

			bulletReleased=false;
			thePS.EnableCamsInScope();
	}

	/// <summary>
	/// Spawns blood at the given point, picked by part the same way as in the hit paths. The decal
	/// still goes at the scope's aimed point. In tagged mode lastTargetBodyPart is null, so it uses
	/// nullBloods and the enemy's explosionEffectBody.
	/// </summary>
	public void ApplyBlood(Vector3 t)
	{
		Debug.Log("Applying Blood!");
		if(lastTargetBodyPart != null)
			{
				if(lastTargetBodyPart.name=="head")
				{
					enemyBlood = headBloods[Random.Range(0,headBloods.Length)];
				}
				else if(!string.IsNullOrEmpty(lastTargetBodyPart.name))
				{
					enemyBlood = bodyBloods[Random.Range(0,bodyBloods.Length)];
				}
				else
				enemyBlood = nullBloods[Random.Range(0,nullBloods.Length)];
			}
			else
			{
				enemyBlood = nullBloods[Random.Range(0,nullBloods.Length)];
			}

			Instantiate(enemyBlood,t,Quaternion.identity);

			GameObject stain = Instantiate(bloodDecal,thePS.aimedPoint, Quaternion.LookRotation(thePS.aimedDirection));

			if(lastTargetBodyPart != null)
				stain.transform.parent = lastTargetBodyPart.transform;
			else
				stain.transform.parent = lastTargetEnemyAI.explosionEffectBody.transform;

bodyHit.Play();

	}
	/// <summary>
	/// Opens the quick-shot gate after f seconds of game time.
	/// </summary>
	public IEnumerator AllowQuickShootingAfter(float f)
	{
		yield return new WaitForSeconds(f);
		allowedToQuickShot = true;

	}

	/// <summary>
	/// Plain average of positions: enemies at (0,0,0) and (10,0,0) give (5,0,0). An empty list
	/// divides a zero vector by a count of zero, which gives NaN components.
	/// </summary>
	void FindCOMOfTagged(List<GameObject> l)
	{
		Vector3 centre = Vector3.zero;
		foreach(GameObject e in l)
		{
			centre+=e.transform.position;
		}
		theCentre = centre/l.Count;
	}

	/// <summary>
	/// Moves the player and puts the bullet camera back at its anchor position; the anchor's
	/// rotation is not copied here.
	/// </summary>
	public void ChangePositionAndRotation(Vector3 pos, Vector3 rot)
	{
		this.transform.position = pos;
		this.transform.eulerAngles = rot;
		theFollower.transform.position = bulletCamInit.position;
	}

	public void ResetFollower()
	{
		Debug.Log("RESETTED OBSERVER");
		theFollower.transform.position = bulletCamInit.position;
		theFollower.transform.eulerAngles = bulletCamInit.eulerAngles;
		theFollower.ResetObserver();
	}

	/// <summary>
	/// Level change. Stopping all coroutines cancels any pending shot completion, so the block
	/// below clears takingShot and restores the cameras a shot in progress had turned off.
	/// </summary>
	public void OnNextLevel()
	{
		StopAllCoroutines();
		this.transform.parent = null;
		bulletCam.enabled = false;
		theFollower.transform.position = bulletCamInit.position;
		theFollower.transform.eulerAngles = bulletCamInit.eulerAngles;
		theFollower.StopStaring();
		thePS.EnableAllCams();
		timerTime=0;
		headShotsThisRound = 0;
		fullAccurate=true;
		singleBulletKill = 0;

		

		if(takingShot==true)
		{
			takingShot = false;
			bulletCam.enabled = false;
			bulletCam.transform.position = bulletCamInit.position;
			thePUI.StopForceThunder();
			theFollower.StopStaring();
		thePS.EnableAllCams();

			
			
		}

	}

	/// <summary>
	/// Walks up from the child's parent, skipping the child itself, and returns the first ancestor
	/// with Enemy_AI, or null at the root. Callers call GetComponent on the result straight away,
	/// so they need such an ancestor to exist.
	/// </summary>
	public static GameObject FindParentWithAI(GameObject childObject)
	{
	    Transform t = childObject.transform;
	    while (t.parent != null)
	    {
	        if (t.parent.GetComponent<Enemy_AI>()) return t.parent.gameObject;
	        t = t.parent.transform;
	    }
	    return null;
	}

	/// <summary>
	/// Pushes the ragdoll along the line from the spawn point to the aimed point, with magnitude
	/// bulletImpact (5 by default). The push goes to the hit part or, without one, to the enemy's
	/// attachable body, and StartBloodPoolAfter is then given 3.
	/// </summary>
	public void ApplyRagDollOnEnemy()
	{
		Ragdoll_Script rScript =  lastTargetEnemy.GetComponentInChildren<Ragdoll_Script>();

		Vector3 bulletDir = (thePS.aimedPoint-bulletSpawnPoint.position).normalized;

		if(lastTargetBodyPart != null)
		{
			Debug.Log("Applying Ragdoll with part known!");
			rScript.ApplyForce(lastTargetBodyPart,bulletDir*bulletImpact);
		}
		else
		{
			Debug.Log("Applying Ragdoll without part known!");
			rScript.ApplyForce(lastTargetEnemyAI.GetComponent<Enemy_Script>().attachableBody.GetComponent<Rigidbody>(),bulletDir*bulletImpact);		
		}
		lastTargetEnemyAI.StartBloodPoolAfter(3);
		
	}

	/// <summary>
	/// Compares the gun's damage with the target's health, and with a known part first adds one to
	/// a stored head, limb or body count. A head hit counts 1.5× damage: 80 damage against 100
	/// health kills on the head (120) but not on the body. Limb hits only change which count grows.
	/// </summary>
	public bool WillShotKill()
	{
		Debug.Log("Current Damage : " + currentGun.gunStats.damage + " and enemy Health : " + lastTargetEnemyAI.stats.health);
		if(lastTargetBodyPart!= null)
		{
			if(lastTargetBodyPart.name=="head")
			{
				Debug.Log("HEADSHOT !");
				int n = PlayerPrefs.GetInt("PF_Total_Headshots");
				n++;
				headShotsThisRound++;
				PlayerPrefs.SetInt("PF_Total_Headshots",n);
				if(currentGun.gunStats.damage*1.5f>=lastTargetEnemyAI.stats.health)
				{
					return true;
				}
				else
				return false;			
			}
			else if(lastTargetBodyPart.name=="L_Thigh" || lastTargetBodyPart.name=="R_Thigh" || lastTargetBodyPart.name=="L_Knee" || lastTargetBodyPart.name=="R_Knee" || lastTargetBodyPart.name=="L_Arm" || lastTargetBodyPart.name=="R_Arm" || lastTargetBodyPart.name=="L_Elbow" || lastTargetBodyPart.name=="R_Elbow")
			{
				Debug.Log("LIMB SHOT!");
				int n = PlayerPrefs.GetInt("PF_Limb_Shots");
				n++;
				PlayerPrefs.SetInt("PF_Limb_Shots",n);	
			}

			else
			{
				Debug.Log("BODY SHOT!");
				int n = PlayerPrefs.GetInt("PF_Body_Shots");
				n++;
				PlayerPrefs.SetInt("PF_Body_Shots",n);
			}

			

			if(currentGun.gunStats.damage>=lastTargetEnemyAI.stats.health)
				{
					return true;
				}
				else
				return false;
				

		}
		
			
		// With no part known, the comparison is plain and no count changes.
		if(currentGun.gunStats.damage>=lastTargetEnemyAI.stats.health)
		{
			return true;
		}
		else
		return false;
	}

	/// <summary>
	/// Sends every civilian the stats component finds within the distance running from the point.
	/// </summary>
	public void MakeCiviliansNearPointRun(Vector3 point, float distance)
	{
		List<Enemy_AI> civs = thePES.FindCiviliansNearPoint(point,distance);
		foreach(Enemy_AI e in civs)
		{
			e.MakeCiviliansRun(point);
		}
	}

}
