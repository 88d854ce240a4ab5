/*
 * Runs one NPC as a mood-driven state machine: each frame Update switches on enemyMood, moves the
 * transform straight along its forward axis, sets Animator parameters or plays states by name, and
 * counts timers down with Time.deltaTime. Other scripts steer the NPC through the public methods,
 * which mostly write enemyMood, isFrozen, isDead or the attack target, and the next Update acts on
 * them. Once isDead or isFrozen is set, Update stops running moods; a dead NPC instead runs a
 * one-time block of death callbacks. LateUpdate runs after the moods to pin bike riders to their
 * bike and to apply the first custom mood transition. Coroutines carry the delayed steps:
 * advancing waypoints and covers, hostage kills, blood pools, the end of hit reactions and delayed
 * game over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Homebrew;

/// <summary>
/// Needs Enemy_Script and CapsuleCollider on the same GameObject (read in Start) and Ragdoll_Script
/// in its children (read in Awake); NPCs not tagged Civilian also need a Level_Stats in the scene
/// for their health.
/// </summary>
public class Enemy_AI : MonoBehaviour {
	//global access
	[System.Serializable]
	public class enemyCharacteristics {
		/// <summary>
		/// Chooses the branch taken by Alert and running: false makes the NPC hide or flee as a
		/// civilian, true makes it attack or run its walk path; the attacking mood logs an error
		/// and returns every frame when this is false.
		/// </summary>
		public bool canAttack;
		[Tooltip("If enabled , enemy will only get alert if he sees some1 die")]
		public bool smartSense;
		/// <summary>
		/// KilledByNPC and KilledByNPCDelayedUI only kill once health is already 0 and otherwise
		/// subtract one, so a health of N takes N+1 such hits; for example 2 becomes 1, then 0, and
		/// the third hit kills.
		/// </summary>
		[Tooltip("Health of the NPC , updated automatically from Level Manager")]
		public int health;
		/// <summary>
		/// Start draws alertTimer between 50% and 150% of this value, so 4 gives a reaction 2 to 6
		/// seconds after entering Alert; it is also the fallback for targetKillTime when that is
		/// left at 0.
		/// </summary>
		[Tooltip("Time taken by NPC to respond to basic situations like going from alert to attack")]
		public float responseTime = 4.0f;
	}

	[System.Serializable]
	public class positionWaitHideTime {
		public Enemy_AI indexEnemy;
		public float waitTime;
	}

	/// <summary>
	/// Update has one case for every value here; other scripts and the public methods change the
	/// NPC's whole behaviour by writing one of these into enemyMood.
	/// </summary>
	public enum mood {
		Idle,Alert,Hiding,attacking,checking, lookingForEnemy,running, escaping,catching,driving,ziplining,biking,paragliding, meeting
	}

	public enum behaviours {
		walk,stand,sit , talk , shoot_Pos
	}

	public enum attackBehaviour {
		normalStand , sniperSit
	}

	/// <summary>
	/// currentAnimation records one of these while a mood runs so ContinueFromLastAnimation can
	/// resume after a hit reaction; only alert, shooting, run and stand are resumed there.
	/// </summary>
	public enum typesOfAnimations {
		walk , run , stand , idle , alert , hitReaction , death , sit , shooting
	}

	public enum typeOfHiding {
		singleCover , multipleCover
	}

	[System.Serializable]
	public class moodTransitions {
		public mood fromMood;
		public mood toMood;
		public int customIdleIndex;
		public conds condition;
		public enum conds {
			AllieKilled,AfterShotNeaby
		}
	}


	[Foldout("Basic Stats", true)]
	public enemyCharacteristics stats;
	[Tooltip("Assigned Automatically")]
	public bool isInnocent;
	private Enemy_Script thisES;
	public Animator enemyAnime;
	/// <summary>
	/// Set by every kill path; the effects of death (callbacks, stopping all moods) happen in the
	/// next Update rather than in the method that set it.
	/// </summary>
	public bool isDead;
	[Tooltip("Filled Automatically")]
	public Enemy_AI[]otherAIs;
	private CapsuleCollider theCollider;
	[SerializeField]
	private Ragdoll_Script theRS;
	[Tooltip("Used in mood : Checking")]
	public Transform checkPoint;
	[Tooltip("When NPC is supposed to go from sit mood to run mood , we need to repos it")]
	public Vector3 sitToStandOffset;
	public mood enemyMood;
	[Tooltip("Delay before enemy starts walking!")]
	public float waitToWalk;
	[Tooltip("Check this if NPCs need to follow a path that has varied heights")]
	public bool updateYWalk;
	[Tooltip("Can be used in case of climbing straight ladders")]
	public bool updateYMotion;
	public float walkSpeed = 10f;
	[Header ("FOR MANAGING IDLE STATE VARIABLES")]
	public behaviours idleBehaviour;
	[Tooltip("3 => call\n4 => endCall\n5 => hostage\n6 => captor\n7 => Captor Idle\n8 => Rope\n9 => Fuse_BOX\n10 => Praying\n11 => Dancing")]
	public int customIdleState;
	/// <summary>
	/// The enum values match the numbers in the tooltip above, since endCall through dancing follow
	/// call = 3 in order; Sniping continues the sequence at 12.
	/// </summary>
	public enum customIdle { none, call = 3, endCall, hostage, captor, captorIdle, rope, fuseBox, praying, dancing, Sniping }
	[Tooltip("Capured , Standing or Sitting")]
	public string hostageType;
	/// <summary>
	/// Length in seconds of a SuckTogether pull; when it reaches 0 Update sets isDead.
	/// </summary>
	private float sTimer = 10f;
	public float runSpeed = 4f;
	[Foldout("Escaping" , true)]
	[Tooltip("Used in Escaping!")]
	public Transform[] escapePath;
	private int currentEscapeIndex;
	public bool cyclicPath = true;
	/// <summary>
	/// Recorded whenever a move starts; only the checking mood reads it, to keep the NPC at the
	/// height it started from.
	/// </summary>
	private Vector3 startPosition = Vector3.zero;
	[Tooltip("Used in certain cases where you never want the NPC to escape!")]
	public bool forcefullyStopFromEscaping;
	/// <summary>
	/// Gate read by MakeEnemyAlert and MakeCiviliansRun; most mood branches rewrite it every frame,
	/// so its value reflects the mood that ran last.
	/// </summary>
	private bool allowedToEscape = true;
	public Transform lookUpEnemy;
	/// <summary>
	/// Drawn once in Start and clamped to 0 when it runs out, so any later entry into Alert reacts
	/// on its first frame.
	/// </summary>
	private float alertTimer;
	public int danceSequence = 1;
	[Foldout("Custom Idle Variables" , true)]
	public bool continousCall;
	private float callTimer;	//for call Anims , once call is complete , stop calling
	private bool callDisconnected;
	[Tooltip("Used in custom idle state 8")]
	public Transform ropeAttachTransform;
	[Header ("Captor Properties")]
	public float hostageKillTime;
	public Enemy_AI hostage;
	[Tooltip("Use this to make this NPC catch another NPC")]
	public Transform catchingTarget;
	[Tooltip("Set this timer , if you want to finish the game after a certain time.")]
	public float gameOverTimer;
	public string gameOverTimerMSG;
	[Foldout("Idle Stand and Walk" , true)]
	[Tooltip("If allowed, NPC will play multiple Sitting idles , just like default case of stand")]
	public bool multipleSitsAllowed;
	[Tooltip("Used in : \n1.To Stand Idle Anims, \n2.Captor Idle Anims,\n3.Sit Idle Anims")]
	public float idleWaitTime;
	/// <summary>
	/// Shared countdown for the stand, captor and multiple-sit idles; Start seeds it with
	/// idleWaitTime.
	/// </summary>
	public float idleTimer;
	private bool seatedOnce;
	[Header ("IDLE WALK VARIABLES")]
	[Tooltip("Only needed if Idle Behaviour is Walk.")]
	public Transform[] idleWalkPoints;
	public bool isMoving;
	[Tooltip("Time NPC spends at each stoppage point")]
	public float minIdleWaitTime;
	[Tooltip("Time NPC spends at each stoppage point")]
	public float maxIdleWaitTime;
	[Tooltip("Game will end on end of the path.")]
	public bool gameOverOnPathEnd;
	public bool destroyOnPathEnd;
	[Tooltip("Will Grab To Point on end of the path.")]
	public bool grabPointOnPathEnd;
	/// <summary>
	/// Index into idleWalkPoints; shared by the walk idle, lookingForEnemy and the running mood of
	/// attacking NPCs.
	/// </summary>
	public int currentPointNode;
	/// <summary>
	/// Latch shared by the walk idle, lookingForEnemy, checking, escaping and catching: set when a
	/// move toward a point begins and cleared on arrival, so each arrival triggers its follow-up
	/// only once.
	/// </summary>
	public bool startedMoving;
	[Foldout("Hiding Variables" , true)]
	private bool hidingCoverFound;
	[Header ("ALL HIDING VARIABLES")] 
	public Hiding_Spot[]coverSpots;
	private Hiding_Spot currentCover;
	[Tooltip("Normally Civilians would run away from bullet point , unless this point is specified!")]
	public Transform civilianCustomHideSpot;
	/// <summary>
	/// Set by MakeCiviliansRun; civilians with no custom hide spot run directly away from it
	/// without stopping.
	/// </summary>
	private Vector3 lastShootPoint;
	public bool gameOverOnHide;
	public string onHideGameOverMSG = "Suspect Escaped!";
	private bool isHiding;
	[Tooltip("Under single cover , each enemy acquires covers , and hide accordingly!\nIn multiple hiding mode , enemy switches from 1 cover to another!")]
	public typeOfHiding hidingMode;
	/// <summary>
	/// Index of the cover being run to in multipleCover mode; IncreaseHidePoint advances it and it
	/// stops at the last cover.
	/// </summary>
	private int hideIndex;
	public positionWaitHideTime[]hideIndPosInfo;
	/// <summary>
	/// Captured at the end of Start; the player attack restores it when maxSeekTime runs out,
	/// unless it was Idle.
	/// </summary>
	private mood initialEnemyMood;
	[Foldout("References" , true)]
	public Rigidbody explosionEffectBody;
	public Player_UI thePUI;
	public Level_Stats theLS;
	[Foldout("Attack Variables" , true)]
	public Transform attackTarget;
	public List<Transform> otherAttackTargets;
	[Tooltip("Time taken by this NPC to kill its target")]
	public float targetKillTime;
	[Tooltip("If this value is greater than 0 , then NPC will start attacking automatically after")]
	public float attackAfter;
	[Tooltip("varies in range (70% - 130%) of targetKillTime, when this timer reaches 0 , AI attacks")]
	[SerializeField]
	private float killTime;
	[Tooltip("If player attacking , non tactical AI is stuck , as it can't target player, it will wait this time before becomingnon aggressive and following its path again!")]
	public float maxSeekTime = 10f;
	public float maxAttackDist = 3f;
	private bool isAttackingPlayer;
	/// <summary>
	/// Set by the attack branches when a shot is possible; the killTime countdown and KillTarget
	/// act only while it is true.
	/// </summary>
	public bool readyToAttack;
	[Tooltip("AI will shoot , moving from point to point")]
	public bool tacticalShooting;
	public Transform[]tacticalPoints;
	public float tacTimer;
	/// <summary>
	/// Start sets this to -1; tacTimer starts at 0, so the first tactical frame advances it to 0
	/// before the point is read.
	/// </summary>
	public int tacIndex;
	[Tooltip("Required if weapons are twisted")]
	public float shootRotYOffset;
	/// <summary>
	/// Start draws it between -30 and 30 for sniper attacks on the player; LookHereAndThereLaser
	/// adds it to the aim direction and eases it toward 0.
	/// </summary>
	private float laserAngle;
	private GameObject laser;
	public float laserOffsetY;
	public Vector3 bulletTrailOffset;
	[Tooltip("Gun's firing sound")]
	public AudioSource sniperSound;
	public string playerKillMSG;
	[Header ("ONLY REQUIRED IF ENEMY WILL ATTACK!")]
	public attackBehaviour attackingStyle;
	/// <summary>
	/// Shots absorbed before a kill. Against the player the check comes before the decrement, so 2
	/// means two harmless shots and a kill on the third; against an NPC the decrement comes first,
	/// so 2 kills on the second shot.
	/// </summary>
	public int hitCountsPlayer;
	public ParticleSystem muzzleFlashParticles;
	public ParticleSystem bulletTrailParticles;
	public Transform gunObj;
	private Vector3 gunInitRots;
	[Tooltip("If enemy needs to aim in air")]
	public bool allowYAim;
	/// <summary>
	/// Found lazily as the first child transform; its local Y rotation is set to shootRotYOffset
	/// while aiming.
	/// </summary>
	private Transform aimOffsetBody;
	[Foldout("Bike Ridling" , true)]
	public Bike_Script theBike;
	[Tooltip("If set to false , enemy will act as rider")]
	public bool isBikeAttacker;
	public Vector3 posOffset;
	public GameObject theGun;
	public Enemy_AI theBikeTarget;
	/// <summary>
	/// Seconds an attacking bike rider waits before hitting theBikeTarget; after that it calls
	/// KilledByNPC on the target every LateUpdate until the target is dead.
	/// </summary>
	public float counterToKill;
	[Foldout("Ziplining VARIABLES" , true)] //for zip line custom movement
	public zipLine_Script theZS;	//zips line script
	public Vector3 zipLiningPosOffset;
	public float zipLineDelay;
	[Tooltip("In case of multiple people using Zipline , \nlet them come in sequence , Start with 1")]
	public int zipLineSequence;
	[Foldout("Parachute" , true)]
	public GameObject parachuteWeight;
	public GameObject parachute;
	/// <summary>
	/// Local position under the parachute, captured in Start; the NPC is pinned to it while gliding
	/// and again while dead in that mood.
	/// </summary>
	private Vector3 initParaPos;
	private bool wasParagliding;
	public bool landed;
	public Transform landingSpot;
	public bool gameOverOnLanding;
	public string gameOverMSGParachute;
	[Foldout("Meeting Variables" , true)]
	public Transform meetingSpot;
	public bool isMeetingOver;
	[Tooltip("The point at which AI will go after meeting")]
	public Transform endSpot;
	public float meetingTime;
	[Tooltip("We need to look at the other AI")]
	public Transform otherGuy;
	public string meetingConversationAnimation;
	public string afterMeetingGameOverMSG = "The Suspect escaped";
	[Foldout("Custom Transitions" , true)]
	[Header ("For transiting from 1 mood to another")]
	public List<moodTransitions>Transitions;
	public Enemy_AI allie;
	[Foldout("Death Related" , true)]
	public bool useDeathAnimation;
	[Tooltip("If we want to use a specific death animation")]
	public int deathAnimationIndex = -1;
	[Tooltip("Simple flag used to do callbacks in case of death")]
	private bool onDeadCallBacksDone;
	[Tooltip("Fill this list to freeze any dependent AIs")]
	public Enemy_AI[]dependentFreezes;
	[Tooltip("Don't put guns here !")]
	public GameObject[]dropableProps;
	[Foldout("Some Flags" , true)]	//flags which are difficult to manage and are not public
	public bool sucking;
	private Vector3 suckingDir;
	private Vector3 suckPoint;
	/// <summary>
	/// Guards MakeMeBoss so the tags are applied only once, whether it is called from Start or from
	/// outside.
	/// </summary>
	private bool madeBossOnce;
	public bool isFrozen;
	public bool givingHitReaction;
	public bool allowedToGiveHitReaction;
	public bool inZombieMode;
	[Foldout("Animations" , true)]
	public typesOfAnimations currentAnimation;

	/// <summary>
	/// Awake runs before any Start, so isInnocent and theRS are ready when other scripts' Start or
	/// early calls use them.
	/// </summary>
	void Awake () {
		if(tag== "Civilian"){
			isInnocent = true;
		}else{
			isInnocent = false;
		}
		theRS = GetComponentInChildren<Ragdoll_Script>();
		if(gunObj != null){
			// Keeping the gun kinematic lets it follow the hand until PlayDeath or
			// PlayDeathWalking hands it to physics.
			gunObj.GetComponent<Rigidbody>().isKinematic = true;
		}
	}

	// Use this for initialization
	void Start () {
		// Start resolves components and seeds all timers; later methods assume thisES and
		// theCollider were found here.
		thisES = GetComponent<Enemy_Script>();
		theCollider = GetComponent<CapsuleCollider>();

		if(tag == "Boss_Enemy"){
			MakeMeBoss();
		}

		if(!isInnocent){
			if(theLS == null){
				theLS = FindObjectOfType<Level_Stats>();
			}
			// The level's enemy health replaces the inspector value for every NPC not tagged
			// Civilian.
			stats.health = theLS.GetCurrentLevel().enemyHealth;
		}

		if(explosionEffectBody == null){
			// Without an explicit body, explosions and suction act on the Rigidbody of
			// Enemy_Script's completeBody.
			explosionEffectBody = thisES.completeBody.GetComponent<Rigidbody>();
		}

		isDead = false;

		otherAIs = FindObjectsOfType<Enemy_AI>();

		alertTimer = Random.Range(stats.responseTime * 0.5f , stats.responseTime * 1.5f);

		// The integer overload of Random.Range excludes its max, so the call lasts 10 to 14 whole
		// seconds.
		callTimer = Random.Range(10 , 15); //the call lasts 10 - 15 seconds

		if(targetKillTime == 0){
			// With no kill time of its own, the NPC shoots on the same rhythm as it reacts.
			targetKillTime = stats.responseTime;//attack time , how much time this NPC use to kill its target
		}

		killTime = Random.Range(0.7f * targetKillTime , 1.3f * targetKillTime);//randomizing the time from 70% of targetKills to 130% of targetKills

		//defaults
		tacIndex = -1;

		if(enemyMood == mood.attacking){
			if(attackTarget == null){	//If enemy mood is attacking , but attack target is null
				Debug.LogError("The mood of " + transform.name + " is set to Attacking but he has no target pre defined.");
	
			}else{
				if(attackTarget.tag == "Player"){
					isAttackingPlayer = true;
				}else{
					isAttackingPlayer = false;
				}
			}

			if(attackingStyle == attackBehaviour.sniperSit){
				if(gunObj!=null){
					//point for sniper gun , a laser sight
					laser = gunObj.Find("Sniper/Particle Laser").gameObject;
				}

				if(isAttackingPlayer){
					//positioning sniper gun on attachment
					laserAngle = Random.Range(-30.0f , 30.0f);
					// Fixed local rotation that seats the sniper gun on its attachment; the flash
					// and trail stay hidden until KillTarget turns them on for a shot.
					gunObj.localEulerAngles = new Vector3(2.9f , 75.58f , 96.79f);

					muzzleFlashParticles.gameObject.SetActive(false);
					bulletTrailParticles.gameObject.SetActive(false);
				}
			}

		}

		if(attackingStyle != attackBehaviour.sniperSit){
			if(bulletTrailParticles !=null && attackingStyle!=attackBehaviour.sniperSit){
				// With emission at zero the trail shows nothing by itself; each shot adds one
				// particle through Emit(1).
				ParticleSystem.EmissionModule eM = bulletTrailParticles.emission;
				eM.rateOverTime = 0.0f;
				bulletTrailParticles.gameObject.SetActive(true);
			}

			if(muzzleFlashParticles != null){
				muzzleFlashParticles.gameObject.SetActive(false);
			}
		}

		idleTimer = idleWaitTime;

		if(gunObj !=null){
			gunInitRots = gunObj.localEulerAngles;
		}

		if(enemyMood == mood.paragliding){
			// The gliding position is stored locally because the NPC is parented under the
			// parachute until it lands.
			initParaPos = transform.localPosition;
			wasParagliding = true;
		}

		// Taken after all the adjustments above, so it is the mood the NPC actually began with.
		initialEnemyMood = enemyMood;
	}
	
	// Update is called once per frame
	void Update () {
		//custom call back for death , as the flag is turned on as soon as gets shot
		if(isDead || isFrozen){
			if(isDead){
				// Re-pins the dead glider every frame so the parachute alone moves it.
				if(enemyMood == mood.paragliding){
					//If gliding , let the parachute handle the movements! otherwise we get some stuttering
					transform.localEulerAngles = new Vector3(0,0,0);
					transform.localPosition = initParaPos;
				}

				if(!onDeadCallBacksDone){
					onDeadCallBacksDone = true;
					// Vehicles read the death from Enemy_Script.
					thisES.isDead = true;

					if(muzzleFlashParticles != null){
						muzzleFlashParticles.gameObject.SetActive(false);
					}

					//increasing kill count
					int killCounts = PlayerPrefs.GetInt("PF_Total_Kills");
					killCounts++;
					PlayerPrefs.SetInt("PF_Total_Kills",killCounts);
					if(bulletTrailParticles!=null){
						ParticleSystem.EmissionModule eM = bulletTrailParticles.emission;
						eM.rateOverTime = 0.0f;
					}

					if(theGun!=null){
						//if enemy is a rider , hide the gun
						theGun.SetActive(false);
					}
					//another flag after death of enemy
					if(customIdleState == 6 || customIdleState == 7){	//If captor is dead and also custom idle , that means it is capturing a hostage
						hostage.allowedToEscape = true;
						hostage.enemyMood = Enemy_AI.mood.running;
						Debug.Log("Since Captor is dead, hostage can run now !");
					}
				}
			}
			return;
		}
		//returns if givinHitReaction flag is there

		if(givingHitReaction){
			// Re-plays the hit state whenever the Animator leaves it, until
			// ContinueFromLastAnimation clears the flag 1.5 seconds after GiveHitReaction.
			if(!enemyAnime.GetCurrentAnimatorStateInfo(0).IsName("Hit Reaction")){	//Implementing hit reaction
				enemyAnime.Play("Hit Reaction");
			}

			return;		//We don't allow any state to happen when AI is giving any reaction!
		}

		// The local flag is true only on frames when the timer was still positive, so game over
		// fires once, on the frame it crosses zero; for example, 5 seconds counts down and fires
		// on the first frame at or below 0, after which the timer stays 0.
		bool gameOverStartTimer = false;
		if(gameOverTimer > 0){
			gameOverStartTimer = true;
			gameOverTimer -= Time.deltaTime;
		}
		if(gameOverStartTimer && gameOverTimer <=0){
			gameOverTimer = 0;
			// The game-over timer is skipped if the NPC is dead, hiding or alert when it expires.
			if(!isDead && enemyMood != mood.Hiding && enemyMood != mood.Alert){
				thePUI.GameOver(gameOverTimerMSG);
			}
		}

		// Same one-shot countdown as the game-over timer; attackTarget must already be set when it
		// expires, since its tag is read here.
		bool startAttackingAfterTimer = false;
		if(attackAfter > 0){
			startAttackingAfterTimer = true;
			attackAfter -= Time.deltaTime;
		}
		if(startAttackingAfterTimer && attackAfter <=0){
			attackAfter = 0;
			enemyMood = mood.attacking;
			//Also we need to set up players flag 
			if(attackTarget.tag == "Player"){
				isAttackingPlayer = true;
			}else{
				isAttackingPlayer = false;
			}
			Debug.Log("Setting to attack automatically !");
		}

		//Always update on basis of mood
		switch(enemyMood){
		case mood.Idle :
			switch(idleBehaviour){
			case behaviours.stand:
				//reset conditions
				enemyAnime.SetBool("isRunning" , false);
				enemyAnime.SetBool("isWalking" , false);
				currentAnimation = typesOfAnimations.stand;
				isMoving = false;
				// Default stand idle: only while the Animator is in Begin_State with no custom
				// idle does the NPC count idleTimer down and then pick a random idle clip.
				if(enemyAnime.GetCurrentAnimatorStateInfo(0).IsName("Begin_State") && customIdleState == 0){
					if(!forcefullyStopFromEscaping){
						allowedToEscape = true;
					}else{
						allowedToEscape = false;
					}
					allowedToGiveHitReaction = true;
					enemyAnime.SetInteger("colliderSet" , 0);
					if(idleTimer > 0){
						idleTimer -= Time.deltaTime;

						if(enemyAnime.GetInteger("Idle_State") == 0){
							enemyAnime.Play("Begin_State");		//since seating the NPCs is tricky
						}
						
					}else if(idleTimer <= 0){
						enemyAnime.SetInteger("Idle_State" , 1);
						// Integer Random.Range excludes 5, so the blend value is 1, 2, 3 or 4.
						int v = Random.Range(1 , 5);	//type of Idle animation for default idle
						enemyAnime.SetFloat("Idle_Blend" , v);
						enemyAnime.Play("Idle_Blend_Tree");
						// The next idle comes after 50% to 150% of idleWaitTime, so 4 seconds
						// gives 2 to 6.
						idleTimer = Random.Range(idleWaitTime*0.5f , idleWaitTime * 1.5f);
					}
				}
				if(enemyAnime.GetCurrentAnimatorStateInfo(0).IsName("Idle_Blend_Tree") && customIdleState == 0){
					// Dropping Idle_State back to 0 while the blend tree plays lets the Animator
					// return to Begin_State, where the timer above starts again.
					enemyAnime.SetInteger("Idle_State" , 0);	//Helps in transitting back to stand
				}else if(customIdleState != 0){
					enemyAnime.SetInteger("Idle_State" , customIdleState);
					enemyAnime.SetInteger("colliderSet" , 0);
					// The call cycle runs in two states: 3 counts callTimer only while Idle_Call
					// plays, then switches to 4 with a 4 or 5 second hang-up timer; continousCall
					// keeps state 3 forever.
					if(customIdleState == 3){	//NPC has to call
						if(!continousCall){
							if(enemyAnime.GetCurrentAnimatorStateInfo(0).IsName("Idle_Call")){
								if(callTimer > 0){
									callTimer -= Time.deltaTime;
								}

								if(callTimer <=0){
									callTimer = 0;
									if(!callDisconnected){
										customIdleState = 4;
										callTimer = Random.Range(4,6);
										callDisconnected = true;
									}
								}
							}

						}
					}else if(customIdleState == 4){
						if(callTimer > 0){
							callTimer -= Time.deltaTime;
							if(enemyAnime.GetCurrentAnimatorStateInfo(0).IsName("Begin_State")){
									enemyAnime.Play("Idle_Blend_Tree"); //User just completed call , now change to normal idle;
							}

						}else if(callTimer <=0){
							callTimer = 0;
							// After hanging up, a coin flip either restarts the call with a new 10
							// to 14 second timer or sends the NPC walking, still in state 3 with
							// callTimer at 0; IncreaseWalkPointIndex then brings it back to stand
							// at the next point.
							if(callDisconnected){
									callDisconnected = false;
									int i = Random.Range(0 , 2);
									customIdleState = 3;
									if(i == 0){
										callTimer = Random.Range(10 , 15);
									}else{
										idleBehaviour = behaviours.walk;
									}
							}
						}
					}else if(customIdleState == 5){
						allowedToEscape = false;
						allowedToGiveHitReaction = false;
						// hostageType is compared exactly; any string other than Standing or
						// Sitting plays the captured pose.
						if(hostageType == "Standing"){
							enemyAnime.Play("Hostage (Standing)");
						}else if(hostageType == "Sitting"){
							enemyAnime.SetInteger("colliderSet" , 2);
							enemyAnime.Play("Hostage (Sitting)");
						}else{
							enemyAnime.Play("Hostage (Captured)");
						}
						
					}else if(customIdleState == 6){	//NPC is a captor , start capturing
						allowedToEscape = false;
						allowedToGiveHitReaction = false;
						// The captor holds position until hostageKillTime runs out, then switches
						// to state 7 to shoot; a frozen captor never makes the switch.
						if(hostageKillTime > 0){
							hostageKillTime -= Time.deltaTime;
						}else if(hostageKillTime <= 0 && !isFrozen){
							customIdleState = 7;
						}

						// Between idle loops the captor waits idleTimer, then plays
						// Captor_Shoot_Idle; the timer is redrawn only on a frame where that clip
						// is playing and the timer is exactly 0.
						if(!enemyAnime.GetCurrentAnimatorStateInfo(0).IsName("Captor_Shoot_Idle")){
							if(idleTimer > 0){
								idleTimer -= Time.deltaTime;
							}else if(idleTimer <=0){
								idleTimer = 0;
								enemyAnime.Play("Captor_Shoot_Idle");
							}
						}					

						if(enemyAnime.GetCurrentAnimatorStateInfo(0).IsName("Captor_Shoot_Idle") && idleTimer == 0){
								idleTimer = Random.Range(idleWaitTime * 1.5f , idleWaitTime * 0.5f);
						}
						//kill the hostage after a specific time , the enemy should hold sniper for a long time
					}else if(customIdleState == 7){
						// Each time killTime runs out the captor fires, redraws killTime and
						// schedules the hostage's death one second later; KillHostageAfter then
						// ends this idle through SetMoodAfter.
						if(killTime>0){
							killTime -= Time.deltaTime;
						}else if(killTime <= 0){
							killTime = Random.Range(0.7f * targetKillTime , 1.3f * targetKillTime);//randomizing the time from 70% of targetKills to 130% of targetKills
							//make hostage to die , if just player sees the captor , he should make an action to save the hostage
							allowedToEscape = false;
							allowedToGiveHitReaction = false;
							//the sniper will shoot with a flame
							sniperSound.Play();
							if(muzzleFlashParticles!=null){
								muzzleFlashParticles.gameObject.SetActive(true);
								StartCoroutine(StopSniperFlashAfter(0.5f));
							}
							if(bulletTrailParticles!=null){
								bulletTrailParticles.Emit(1);
							}
							// Points from the hostage to the captor; KilledByNPCDelayedUI negates
							// it, so the hostage is pushed away from the shooter.
							Vector3 hostageDir = Vector3.Normalize(transform.position - hostage.transform.position);
							StartCoroutine(KillHostageAfter(hostageDir , 1.0f));
						}

					}else if(customIdleState == 8){	//Used in the mood after escaping , in such case , the NPC would grab a rope or set up a rope like mechanism to escape
						allowedToEscape = false;
						allowedToGiveHitReaction = false;
						// The NPC is pinned to the rope point every frame, so rope movement
						// carries it along.
						transform.position = ropeAttachTransform.position;
						transform.eulerAngles = ropeAttachTransform.eulerAngles;
					}else if(customIdleState == 9){	
						allowedToEscape = true;
						allowedToGiveHitReaction = true;
						enemyAnime.SetInteger("colliderSet" , 2);
					}else if(customIdleState == 10){
						allowedToEscape = false;
						allowedToGiveHitReaction = true;
						enemyAnime.SetInteger("colliderSet" , 2);
						enemyAnime.Play("Praying");
					}else if(customIdleState == 11){
						allowedToEscape = true;
						allowedToGiveHitReaction = true;
						enemyAnime.SetInteger("colliderSet" , 0);
						enemyAnime.Play("Dance"+danceSequence);
					}
				}
				break;
			case behaviours.walk:
				isMoving = true;
				allowedToGiveHitReaction = true;
				enemyAnime.SetInteger("colliderSet" , 0);
				//for walk behaviour
				if(idleWalkPoints.Length == 0){
					IncreaseWalkPointIndex();
					idleBehaviour = behaviours.stand;
				}else{
					if(waitToWalk > 0.0f){	//more realistic when wait to walk is like 0.55f
						//wait little longer before just walking :), "Enemy Idler"
						currentAnimation = typesOfAnimations.stand;
						enemyAnime.SetBool("isWalking" , false);
						enemyAnime.SetBool("isRunning" , false);
						waitToWalk -= Time.deltaTime;
					}

					if(waitToWalk <= 0.0f){
						waitToWalk = 0.0f;
						currentAnimation = typesOfAnimations.walk;
						Vector3 currentDest = idleWalkPoints[currentPointNode].position;
						
						enemyAnime.SetInteger("Idle_State" , 0);	//this makes npcs come back to their current walking animations!
						// Arrival is within 0.4 m. The startedMoving latch makes each arrival
						// start IncreaseWalkPointIndex only once; during that coroutine's wait the
						// NPC is inside 0.4 m with the latch cleared, so neither branch fires.
						if(Vector3.Distance(transform.position , currentDest) > 0.4f && !startedMoving){
							startPosition = transform.position;
							startedMoving = true;
						}else if(Vector3.Distance(transform.position , currentDest) <= 0.4f && startedMoving){
							startedMoving = false;
							StartCoroutine(IncreaseWalkPointIndex());
						 }

						if(startedMoving && Vector3.Distance(transform.position , currentDest) > 0.4f){
							// Movement is always along the current facing; steering happens only
							// while 1 m or more away, so the last metre is covered on a fixed
							// heading.
							transform.position  = transform.position + transform.forward*walkSpeed*Time.deltaTime;
							//making sure npc looks where its going!

							if(Vector3.Distance(transform.position , currentDest) >= 1){
								Vector3 dir = Vector3.Normalize(currentDest - transform.position);
								if(!updateYWalk){
									dir.y = 0.0f;
								}
								Quaternion desiredRot = Quaternion.LookRotation(dir);
								// Slerp with factor 10×deltaTime turns a fixed fraction of the
								// remaining angle each frame, which eases the turn rather than
								// snapping it.
								transform.rotation = Quaternion.Slerp(transform.rotation , desiredRot , Time.deltaTime*10f);
							}
							
							if(!enemyAnime.GetBool("isWalking")){
								enemyAnime.SetBool("isWalking" , true	);
								enemyAnime.SetBool("isRunning" , false);
							}
						}
						if(!startedMoving){
							enemyAnime.SetBool("isWalking" , false);
							enemyAnime.SetBool("isRunning" , false);
							enemyAnime.SetInteger("Idle_State" , 0);
						}
					}
				}
				break;
			case behaviours.sit:
				isMoving = false;
				enemyAnime.SetInteger("colliderSet" , 2);
				currentAnimation = typesOfAnimations.sit;
				if(!multipleSitsAllowed){
					// Without multiple sits the Sitting state is forced every frame.
					enemyAnime.Play("Sitting");		//The First standard sit is important to seat the NPCs , later they can be managed!
				}else{	//Allow multiple sitting behaviours...
					if(!seatedOnce){
						enemyAnime.Play("Sitting_Pos");
						seatedOnce = true;
					}else if(enemyAnime.GetCurrentAnimatorStateInfo(0).IsName("Sitting_Pos") && customIdleState == 0){
						if(!forcefullyStopFromEscaping){
							allowedToEscape = true;
						}else{
							allowedToEscape = false;
						}
						if(idleTimer > 0){
							idleTimer -= Time.deltaTime;
						}else if(idleTimer <=0){
							// Integer Random.Range excludes 0, so Idle_State becomes -2 or -1,
							// selecting one of two sitting variants.
							enemyAnime.SetInteger("Idle_State" , Random.Range(-2 , 0));
							enemyAnime.Play("Sitting_Pos");
							idleTimer = Random.Range(idleWaitTime * 0.5f , idleWaitTime * 1.5f);
						}
					}else{
						enemyAnime.SetInteger("Idle_State" , customIdleState);
					}
				}
				break;
			case behaviours.talk:
				isMoving = false;
				allowedToGiveHitReaction = true;
				currentAnimation  = typesOfAnimations.stand;
				// A talk clip is chosen only from Begin_State; the integer range gives a blend
				// value of 1 to 4.
				if(enemyAnime.GetCurrentAnimatorStateInfo(0).IsName("Begin_State")){
					int v = Random.Range(1 , 5);	//type of talk animation as well talk
					enemyAnime.SetFloat("Talk_Blend" , v);
					enemyAnime.Play("Blend Tree Talking");
				}
				enemyAnime.SetInteger("colliderSet" , 0);
				break;
			case behaviours.shoot_Pos:
				currentAnimation = typesOfAnimations.stand;
				isMoving = false;
				allowedToEscape = false;
				allowedToGiveHitReaction = false;
				enemyAnime.Play("Shoot_Pos");
				break;
			}
			break;
		case mood.Hiding :
			allowedToEscape = false;
			allowedToGiveHitReaction = false;
			enemyAnime.SetInteger("colliderSet" , 1);
			//costs of performance
			if(coverSpots.Length == 0){
				coverSpots = FindObjectsOfType<Hiding_Spot>();
			}

			// Cover is chosen once per NPC. The flag is set even when every spot was taken, so the
			// search is not retried, and the null check below then ends this case each frame.
			if(!hidingCoverFound){
				//go through all cover spot and find one
				List<Hiding_Spot> free = new List<Hiding_Spot>();
				foreach(Hiding_Spot h in coverSpots){
					if(!h.isSpotTaken){
						free.Add(h);
					}
				}

				if(free.Count > 0){
					// A random free spot is booked so other NPCs using this list skip it.
					currentCover = free[Random.Range(0,free.Count)];
				}else{
					Debug.Log("Can't find any covers coz all were taken!");
				}
				if(currentCover != null){
					currentCover.BookSpot();
				}
				hidingCoverFound = true;
			}


			if(currentCover ==null){
				break;	//break to avoid null ptr
			}

			//The critiquall part
			if(hidingMode == typeOfHiding.singleCover){	//In single cover mode , only closest NPC is assign to that cover , others move forward
				Vector3 currentCoverPosition = currentCover.transform.position;
				//if the AI has already reached its cover point
				if(Vector3.Distance(transform.position , currentCoverPosition) > 0.4f){
					transform.position  = transform.position + transform.forward*runSpeed*Time.deltaTime;
										
					isMoving = true;
					//making sure npc looks where its going!
					
					if(Vector3.Distance(transform.position , currentCoverPosition) >= 1){
						Vector3 dir = Vector3.Normalize(currentCoverPosition - transform.position);
						Quaternion desiredRot = Quaternion.Slerp(transform.rotation , Quaternion.LookRotation(dir) , Time.deltaTime * 10f);//Look look
						transform.rotation = desiredRot;
					}
					currentAnimation = typesOfAnimations.run;
				}else if(Vector3.Distance(transform.position , currentCoverPosition) <= 0.4f){
					isMoving = false;
					enemyAnime.SetBool("isHiding" , true);
					enemyAnime.SetBool("isAlert" , false);
					currentAnimation = typesOfAnimations.sit;
					// The game over is called on every frame the NPC is at its cover.
					if(gameOverOnHide){
						thePUI.GameOver("The suspect escaped!");
					}
				}		

			}else{	//In multiple cover mode , each guy travels as long he gets to the cover and then to the next cover!
				// multipleCover ignores booking and runs through coverSpots in list order;
				// isHiding keeps only one IncreaseHidePoint coroutine running per arrival.
				Vector3 hideSpot = coverSpots[hideIndex].transform.position;
				enemyAnime.SetBool("isRunning" , true);
				isMoving = true;
				enemyAnime.SetBool("isWalking" , false);

				if(Vector3.Distance(transform.position , hideSpot) > 0.4f){
					transform.position  = transform.position + transform.forward*runSpeed*Time.deltaTime;
					currentAnimation = typesOfAnimations.run;					
					//making sure npc looks where its going!
					
					if(Vector3.Distance(transform.position , hideSpot) >= 1){
						Vector3 dir = Vector3.Normalize(hideSpot - transform.position);
						Quaternion desiredRot = Quaternion.Slerp(transform.rotation , Quaternion.LookRotation(dir) , Time.deltaTime * 10f);//Look look
						transform.rotation = desiredRot;
					}
				}else if(Vector3.Distance(transform.position , hideSpot) <= 0.4f && !isHiding){
					//if reached cover spot
					StartCoroutine(IncreaseHidePoint(0.0f));	//for smooth crouching of npc!
					currentAnimation = typesOfAnimations.sit;
					isHiding = true;
				}

			}
			break;
		case mood.lookingForEnemy:
			allowedToEscape = false;
			allowedToGiveHitReaction = true;
			isMoving = true;
			enemyAnime.SetInteger("colliderSet" , 0);
			//lookingForENemy , walk around and find the enemy , if found , attack him
			if(idleWalkPoints.Length >0){
				//Only in case of walk point
				if(!cyclicPath){
					cyclicPath = true;
				}
				if(maxIdleWaitTime > 0){
					minIdleWaitTime = 0;
					maxIdleWaitTime = 0;
				}

				//for walk behaviour
				Vector3 currentDest = idleWalkPoints[currentPointNode].position;
				
				enemyAnime.SetInteger("Idle_State" , 0);	//this makes npcs come back to their current walking animations!
				if(Vector3.Distance(transform.position , currentDest) > 0.4f && !startedMoving){
					startPosition = transform.position;
					startedMoving = true;
				}else if(Vector3.Distance(transform.position , currentDest) <= 0.4f && startedMoving){
					startedMoving = false;
					StartCoroutine(IncreaseWalkPointIndex());
				}
				if(startedMoving && Vector3.Distance(transform.position , currentDest) > 0.4f){
					//making sure npc looks where its going!
					if(Vector3.Distance(transform.position , currentDest) >= 1){
						Vector3 dir = Vector3.Normalize(currentDest - transform.position);
						if(!updateYWalk){
							dir.y = 0.0f;
						}						
						Quaternion desiredRot = Quaternion.LookRotation(dir);
						transform.rotation = Quaternion.Slerp(transform.rotation , desiredRot , Time.deltaTime*10f);
					}
					
					transform.position  = transform.position + transform.forward*walkSpeed*Time.deltaTime;

					if(!enemyAnime.GetBool("isWalking")){
						enemyAnime.SetBool("isWalking" , true	);
						enemyAnime.SetBool("isRunning" , false);
					}
				}

				//find out enemy if possible
				if(Vector3.Distance(transform.position , lookUpEnemy.position) < 8){
					Vector3 dir = (lookUpEnemy.position - transform.position).normalized;
					Ray enemyF = new Ray(transform.position , dir);
					Debug.DrawRay (enemyF.origin , enemyF.direction * 10 , Color.red);
					RaycastHit hit;
					if(Physics.Raycast(enemyF , out hit)){
						//the moment we see the live enemy , we be alert!
						if(hit.collider.transform == lookUpEnemy){
							attackTarget = lookUpEnemy;
							attackingStyle = attackBehaviour.normalStand;
							enemyMood = mood.attacking;
						}
					}
				}

			}else{
				// With no patrol points the NPC stands in Idle_State 1 or 2 and casts the sight
				// ray every frame, at any distance.
				if(enemyAnime.GetCurrentAnimatorStateInfo(0).IsName("Begin_State")){
					enemyAnime.SetInteger("Idle_State" , Random.Range(1,3));
				}
				//the npc will always look for the enemy
				Vector3 dir = (lookUpEnemy.position - transform.position).normalized;
				Ray enemyF = new Ray(transform.position , dir);
				Debug.DrawRay (enemyF.origin , enemyF.direction * 10 , Color.red);
				RaycastHit hit;
				if(Physics.Raycast(enemyF , out hit)){
					//the moment we see the live enemy , we be alert!
					if(hit.collider.transform == lookUpEnemy){
						attackTarget = lookUpEnemy;
						attackingStyle = attackBehaviour.normalStand;
						enemyMood = mood.attacking;
					}
				}
			}
			break;
		case mood.checking:
			if(checkPoint!=null){
				enemyAnime.SetInteger("colliderSet" , 0);
				// Checking uses a 0.5 m arrival radius; a missing checkPoint drops the NPC back to
				// Idle.
				if(Vector3.Distance(transform.position , checkPoint.position) > 0.5f && !startedMoving){
					startPosition = transform.position;
					startedMoving = true;
					isMoving = true;
				}else if(Vector3.Distance(transform.position , checkPoint.position) <= 0.5f && startedMoving){
					Debug.Log("We are stopping as we have reached our target~");
					isMoving = false;
					startedMoving = false;
				}

				if(startedMoving && Vector3.Distance(transform.position , checkPoint.position) >= 0.5f){
					// MoveTowards advances x and z at three times walkSpeed and keeps y at the
					// starting height, so slopes are ignored.
					transform.position = new Vector3(Mathf.MoveTowards(transform.position.x , checkPoint.position.x , Time.deltaTime * walkSpeed * 3) , startPosition.y , Mathf.MoveTowards(transform.position.z , checkPoint.position.z , Time.deltaTime * walkSpeed * 3));
					//making sure npc looks where its going!
					if(Vector3.Distance(transform.position , checkPoint.position) >= 1){
						Vector3 dir = (checkPoint.position - transform.position).normalized;
						transform.LookAt(transform.position + dir);
					}
					enemyAnime.Play("Run");
				}else if(!startedMoving){
					enemyAnime.Play("Idle");
				}
			}else{
				enemyMood = mood.Idle;
			}
			break;
		case mood.running:
			isMoving = true;
			enemyAnime.SetInteger("colliderSet" , 0);
						//constant running behaviour
			if(!stats.canAttack){//For civilians
				// Fleeing civilians lock allowedToEscape off, so MakeCiviliansRun and
				// MakeEnemyAlert no longer change them.
				allowedToEscape = false; //never escape till game is over!
				Vector3 shootOffset;
				//until they reach a specific point!
				if(civilianCustomHideSpot != null){
					shootOffset = Vector3.Normalize(civilianCustomHideSpot.position - transform.position);
					shootOffset.y = 0.0f;//to counter balance lifting up
					Quaternion desiredRot = Quaternion.Slerp(transform.rotation , Quaternion.LookRotation(shootOffset) , Time.deltaTime * 10f);//Look look
					transform.rotation = desiredRot;
					if(Vector3.Distance(transform.position , civilianCustomHideSpot.position) > 0.4f){
						transform.position  = transform.position + transform.forward*runSpeed*Time.deltaTime;
						currentAnimation = typesOfAnimations.run;
					}else{
						enemyAnime.SetBool("isHiding" , true);	//Crouch and hide at hiding spot
						currentAnimation = typesOfAnimations.sit;
					}
				}else{	//no fixed point, so just never stopping man ! // use stop function to stop this AI
					// Without a custom spot the civilian runs straight away from the last shot,
					// ignoring height, and has no stopping condition in this branch.
					shootOffset = Vector3.Normalize(transform.position - lastShootPoint);
					shootOffset.y = 0.0f;//to counter balance lifting up
					Quaternion desiredRot = Quaternion.Slerp(transform.rotation , Quaternion.LookRotation(shootOffset) , Time.deltaTime * 10f);//Look look
					transform.rotation = desiredRot;
					transform.position  = transform.position + transform.forward*runSpeed*Time.deltaTime;
					currentAnimation = typesOfAnimations.run;
				}
				enemyAnime.SetBool("isWalking" , false);
				enemyAnime.SetBool("isRunning" , true);
			}else if(stats.canAttack){//For enemies that can attack!
				allowedToEscape = true;	//escape unless reached last point
				if(waitToWalk > 0.0f){
					enemyAnime.SetBool("isWalking" , false);
					enemyAnime.SetBool("isRunning" , false);
					waitToWalk -= Time.deltaTime;
				}else{
				// Attacking NPCs run their walk points in order at runSpeed, without latch or
				// wait, and never wrap; past the last point they go Idle or, with
				// destroyOnPathEnd, are destroyed.
				Transform currentPoint = idleWalkPoints[currentPointNode];
				//This matches exactly the same as hiding , but here we need shooting too!
					if(Vector3.Distance(transform.position , currentPoint.position) > 0.4f){
						Vector3 shootOffset = Vector3.Normalize(currentPoint.position - transform.position);
						shootOffset.y = 0.0f;//to counter balance lifting up
						Quaternion desiredRot = Quaternion.Slerp(transform.rotation , Quaternion.LookRotation(shootOffset) , Time.deltaTime * 10f);//Look look
						transform.rotation = desiredRot;
						transform.position  = transform.position + transform.forward*runSpeed*Time.deltaTime;
						currentAnimation = typesOfAnimations.run;
					}else if(currentPointNode < idleWalkPoints.Length-1){
						currentPointNode++;
						currentAnimation = typesOfAnimations.stand;
					}else{
						if(destroyOnPathEnd){
							Destroy(gameObject);
						}
						enemyMood = mood.Idle;
					}
					enemyAnime.Play("Run");
					enemyAnime.SetBool("isWalking" , false);
					enemyAnime.SetBool("isRunning" , true);
				}
			}


			break;
		case mood.Alert :
			alertTimer -= Time.deltaTime;
			enemyAnime.SetInteger("colliderSet" , 0);
			enemyAnime.SetBool("isAlert" , true);	//You alerted me , so now here i am !
			currentAnimation = typesOfAnimations.alert;
			if(muzzleFlashParticles !=null){
				muzzleFlashParticles.Stop();
			}
			if(bulletTrailParticles != null){
				bulletTrailParticles.Stop();
			}

			if(alertTimer <= 0){
				alertTimer = 0;
				// When alertTimer expires, NPCs that can't attack go hiding, while the others
				// attack Player_UI's transform; SetMoodToAttack sets isAttackingPlayer from that
				// transform's tag.
				if(!stats.canAttack){
					//this is for all enemies who can't attack
					enemyAnime.SetBool("isAlert" , false);
					enemyAnime.SetBool("isRunning" , true);

					enemyMood = mood.Hiding;
				}else{
					//This is for all enemies who can attack
					enemyAnime.SetBool("isAlert" , false);
					enemyAnime.SetBool("isAttacking" , true);
					SetMoodToAttack(thePUI.transform);
				}
			}
			//Wait for a random amount of time before reacting ! // mood.Hiding , mood.attacking , mood.Alert;
			break;
		case mood.attacking:
			isMoving = false;
			if(!stats.canAttack){
				Debug.LogError("Mood of enemy is set to attacking , but canAttack is off in stats");
				return;
			}
			allowedToEscape = false;
			if(!isAttackingPlayer){
				//mood.attacking : either player or AI; //default go to target and attack
					if(attackingStyle == attackBehaviour.sniperSit){
							allowedToGiveHitReaction = false;
							enemyAnime.Play("Sniper_Pos");
							enemyAnime.SetInteger("colliderSet" , 2);
							gunObj.LookAt(attackTarget.position + new Vector3(0,0.6f , 0));
							readyToAttack = true;
							currentAnimation = typesOfAnimations.shooting;
					}else{
						enemyAnime.SetInteger("colliderSet" , 0);
						//enemy versus enemy , go chase him and kill him
						allowedToGiveHitReaction = true;

						if(aimOffsetBody == null){
							aimOffsetBody = transform.GetChild(0);
						}

						// Chase with hysteresis: the NPC runs until within maxAttackDist, stops
						// and aims, and resumes the chase only past twice that distance; with 3 it
						// stops at 3 m and chases again beyond 6 m.
						if(!readyToAttack && Vector3.Distance(transform.position , attackTarget.position) > maxAttackDist){
							//The enemy is few meters away , do run
							Vector3 shootOffset = Vector3.Normalize(attackTarget.position - transform.position);
							shootOffset.y = 0.0f;//to counter balance lifting up
							Quaternion desiredRot = Quaternion.Slerp(transform.rotation , Quaternion.LookRotation(shootOffset) , Time.deltaTime * 10f);//Look look
							transform.rotation = desiredRot;
							transform.position  = transform.position + transform.forward*runSpeed*Time.deltaTime;
							enemyAnime.SetBool("isRunning" , true);
							enemyAnime.SetBool("isAttacking" , false);
							currentAnimation = typesOfAnimations.run;
						}else if(!readyToAttack && Vector3.Distance(transform.position , attackTarget.position) <= maxAttackDist){
							//start giving hit
							enemyAnime.SetBool("isAttacking" , true);
							enemyAnime.SetBool("isRunning" , false);
							readyToAttack = true;
							Vector3 shootOffset = Vector3.Normalize(attackTarget.position - transform.position);
							Quaternion desiredRot = Quaternion.LookRotation(shootOffset);
							transform.rotation = desiredRot;
							aimOffsetBody.localEulerAngles = new Vector3(aimOffsetBody.localEulerAngles.x , shootRotYOffset , aimOffsetBody.localEulerAngles.z);
							//making people around run b/s of the gunfire!
							thePUI.MakeNearbyCiviliansRun(attackTarget.position);
							currentAnimation = typesOfAnimations.shooting;
						}

						if(readyToAttack && Vector3.Distance(transform.position , attackTarget.position) > maxAttackDist * 2){
							//if enemy runs , we again chase him
							transform.position  = transform.position + transform.forward*runSpeed*Time.deltaTime;
							enemyAnime.SetBool("isRunning" , true);
							enemyAnime.SetBool("isAttacking" , false);
							readyToAttack = false;  //We reset to normal chase mode
							currentAnimation = typesOfAnimations.run;
						}
					}		
			}else if(isAttackingPlayer){
				//For tactical AI
				if(attackingStyle == attackBehaviour.normalStand){
					allowedToGiveHitReaction = true;
					if(!tacticalShooting){
						// The ray starts 0.9 m up and 0.4 m forward, roughly at the gun; the NPC
						// is ready only when the first hit is tagged Player, and a ray that hits
						// nothing leaves readyToAttack as it was.
						Vector3 dir = Vector3.Normalize(attackTarget.position - (transform.position + new Vector3(0,0.9f,0) + transform.forward*0.4f));
						Ray shootRay = new Ray(transform.position + new Vector3(0,0.9f,0) + transform.forward * 0.4f, dir);//gun 
						Debug.DrawRay(shootRay.origin , shootRay.direction * 400f , Color.red);//gun
						RaycastHit hit;
						if(Physics.Raycast(shootRay , out hit)){
							if(hit.collider.tag == "Player"){
								readyToAttack = true;
							}else{
								readyToAttack = false;									
								if(maxSeekTime > 0){
									maxSeekTime -= Time.deltaTime;
								}

								if(maxSeekTime <= 0){
									maxSeekTime = 0;
									//without this , once the attack and chase behaviour is over ,it wont start attacking again!
									if(initialEnemyMood!=mood.Idle){
										enemyMood = initialEnemyMood;
									}
								}
							}
						}
						if(aimOffsetBody == null){
							aimOffsetBody = transform.GetChild(0);
						}
						enemyAnime.SetBool("isAttacking" , true);
						//allNPC start attacking
						enemyAnime.SetInteger("colliderSet" , 0);
						Vector3 shootOffset = Vector3.Normalize(attackTarget.position - transform.position);
						if(!allowYAim){
							shootOffset.y = 0.0f;
						}
						Quaternion desiredRot = Quaternion.LookRotation(shootOffset);
						transform.rotation = desiredRot;
						aimOffsetBody.localEulerAngles = new Vector3(aimOffsetBody.localEulerAngles.x , shootRotYOffset , aimOffsetBody.localEulerAngles.z);
					}else if(tacticalShooting){
						// Tactical shooting: every 3 to 14 seconds the NPC moves to the next
						// tactical point, wrapping to 0 after the last.
						if(tacTimer > 0){
							tacTimer -= Time.deltaTime;
						}else if(tacTimer <= 0){
							tacTimer = 0;
							tacTimer = Random.Range(3f , 14f);
							if(tacIndex < tacticalPoints.Length-1){
								tacIndex++;
							}else{
								tacIndex = 0;
							}
						}

						Transform currentPoint = tacticalPoints[tacIndex];
						// Tactical points use a 0.1 m arrival radius; while running the NPC is not
						// ready and its trail is stopped.
						if(Vector3.Distance(transform.position , currentPoint.position) > 0.1f){
							Vector3 shootOffset = Vector3.Normalize(currentPoint.position - transform.position);
							shootOffset.y = 0.0f;//to counter balance lifting up
							Quaternion desiredRot = Quaternion.Slerp(transform.rotation , Quaternion.LookRotation(shootOffset) , Time.deltaTime * 10f);//Look look
							transform.rotation = desiredRot;
							transform.position  = transform.position + transform.forward*runSpeed*Time.deltaTime;
							enemyAnime.SetBool("isAttacking" , false);
							enemyAnime.SetBool("isRunning" , true);
							currentAnimation = typesOfAnimations.run;
							readyToAttack = false;
							//we don't shoot while running
							if(bulletTrailParticles!=null){
								bulletTrailParticles.Stop();
							}
						}else{
							enemyAnime.SetBool("isAttacking" , true);
							enemyAnime.SetBool("isRunning" , false);
							enemyAnime.SetInteger("colliderSet" , 0);
							currentAnimation = typesOfAnimations.shooting;
							//we stop the movement and shoot from that position!
							if(aimOffsetBody == null){
								aimOffsetBody = transform.GetChild(0);
							}
							Vector3 shootOffset = Vector3.Normalize(attackTarget.position - transform.position);
							if(!allowYAim){
								shootOffset.y = 0.0f;
							}
							Quaternion desiredRot = Quaternion.LookRotation(shootOffset);
							transform.rotation = desiredRot;
							aimOffsetBody.localEulerAngles = new Vector3(aimOffsetBody.localEulerAngles.x , shootRotYOffset , aimOffsetBody.localEulerAngles.z);
							Vector3 dir = Vector3.Normalize(attackTarget.position - (transform.position + new Vector3(0,0.9f,0) + transform.forward*0.4f));
							Ray shootRay = new Ray(transform.position + new Vector3(0,0.9f,0) + transform.forward*0.4f, dir);//gun 
							Debug.DrawRay(shootRay.origin , shootRay.direction * 400f , Color.red);//gun
							// Ready is set first and then overridden by the ray, so a ray that
							// hits nothing leaves the NPC ready to fire.
							readyToAttack = true;
							RaycastHit hit;
							if(Physics.Raycast(shootRay , out hit)){
								Debug.Log("C : " + hit.collider.gameObject.name);
								if(hit.collider.tag == "Player"){
										readyToAttack = true;
								}else{
										readyToAttack = false;
								}
							}
						}
					}

				}else if(attackingStyle == attackBehaviour.sniperSit){
					allowedToGiveHitReaction = false;
					// Sniper on the player: the whole NPC is turned by LookHereAndThereLaser and
					// stays ready, so it fires each time killTime runs out.
					enemyAnime.Play("Sniper_Pos");
					enemyAnime.SetInteger("colliderSet" , 2);
					//In sniper mode , the bullet will be directed at player , the moment enemy is ready
					LookHereAndThereLaser();
					currentAnimation = typesOfAnimations.shooting;
					readyToAttack = true;
				}
			}
			if(bulletTrailParticles !=null){
				// Flash and trail face the target every attacking frame, so each shot's particles
				// point at it.
				bulletTrailParticles.transform.LookAt(attackTarget.position + bulletTrailOffset);
			}
			if(muzzleFlashParticles != null){
				muzzleFlashParticles.transform.LookAt(attackTarget.position);
			}
			//general step , irr of attacking method , if possbile , take the enemy out;
			if(readyToAttack){
				if(killTime > 0){
					killTime -= Time.deltaTime;
				}else if(killTime <=0){
					killTime = 0;
					if(isAttackingPlayer){
						if(!thePUI.isPlayerKilled){
							KillTarget();
						}
					}else if(!attackTarget.GetComponent<Enemy_AI>().isDead){
						KillTarget();
					}else if(otherAttackTargets.Count == 0){
						enemyMood = mood.escaping;
					}else{	//Handling kill of multiple attack enemies
						Debug.Log("Since Attack Target is dead , and we got multiple attack targets , moving on to next one!~~");
						// Scans otherAttackTargets from the end for a live target and removes it
						// from the list once chosen; dead entries stay. For [dead A, live B],
						// remVal 1 finds B; if all are dead, remVal drops once per entry to -1 and
						// the NPC escapes.
						int remVal = otherAttackTargets.Count - 1;
						foreach(Transform t in otherAttackTargets){
							if(!otherAttackTargets[remVal].GetComponent<Enemy_AI>().isDead){
								attackTarget = otherAttackTargets[remVal];
								otherAttackTargets.RemoveAt(remVal);
								break;
							}else{
								remVal--;
							}
						}
						//this is an special case: every other target was dead
						if(remVal < 0){
							enemyMood = mood.escaping;
						}
					}
				}
			}
			break;
		case mood.escaping:
			//Ai will just run away from the area
			isMoving = true;
			allowedToGiveHitReaction = true;
			// Escaping requires a non-empty escapePath; the current node's rotation is used only
			// while climbing.
			Vector3 currentEscapePos = escapePath[currentEscapeIndex].position;
			Vector3 currentEscapeEulers = escapePath[currentEscapeIndex].eulerAngles;
			if(!inZombieMode){
				enemyAnime.SetInteger("colliderSet" , 0);
			}else{
				enemyAnime.SetInteger("colliderSet" , 1);
			}
			allowedToEscape = false;
			if(muzzleFlashParticles !=null){
				muzzleFlashParticles.Stop();
			}
			if(bulletTrailParticles != null){
				bulletTrailParticles.Stop();
			}
			enemyAnime.SetInteger("Idle_State" , 0);
			// Same 0.4 m arrival and latch as walking; each arrival calls IncreaseEscapePoint
			// once, which may also switch the ladder mode.
			if(Vector3.Distance(transform.position , currentEscapePos) > 0.4f && !startedMoving){
				startPosition = transform.position;
				startedMoving = true;
			}else if(Vector3.Distance(transform.position , currentEscapePos) <= 0.4f && startedMoving){
				startedMoving = false;
				IncreaseEscapePoint();
			}
			
			if(startedMoving && Vector3.Distance(transform.position , currentEscapePos) > 0.4f){
				//making sure npc looks where its going!
				currentAnimation = typesOfAnimations.run;
				if(!updateYMotion){
					transform.position  = transform.position + transform.forward*runSpeed*Time.deltaTime;
				}else{
					transform.position  = transform.position + transform.up*walkSpeed*Time.deltaTime;
				}

				if(Vector3.Distance(transform.position , currentEscapePos) >= 1){
					Vector3 dir = Vector3.Normalize(currentEscapePos - transform.position);
					if(!updateYWalk){
						dir.y = 0.0f;
					}					
					Quaternion desiredRot = Quaternion.LookRotation(dir);
					if(!updateYMotion){
						transform.rotation = Quaternion.Slerp(transform.rotation , desiredRot , Time.deltaTime*10f);
					}else{
						transform.eulerAngles = currentEscapeEulers;
					}
				}
				
			}
			enemyAnime.SetBool("isAttacking" , false);
			enemyAnime.SetBool("isRunning" , true);
			if(!enemyAnime.GetCurrentAnimatorStateInfo(0).IsName("Run") || !enemyAnime.GetCurrentAnimatorStateInfo(0).IsName("Run_Slow")){
				if(!updateYMotion){
					// Above 1.5 units per second the full Run clip plays, otherwise Run_Slow;
					// ContinueFromLastAnimation uses the same threshold.
					if(runSpeed > 1.5f){
						enemyAnime.Play("Run");
					}else{
						enemyAnime.Play("Run_Slow");
					}
				}
			}
			break;
		case mood.catching:
			//run towards the catching target
			isMoving = true;
			allowedToGiveHitReaction = true;
			Vector3 nextPoint = catchingTarget.position;
			enemyAnime.SetInteger("Idle_State" , 0);	//this makes npcs come back to their current walking animations!
			//So that NPCs who are idle start chasing without leaving their position
			enemyAnime.SetInteger("colliderSet" , 0);
			// Catching moves only if startedMoving is already true from an earlier mood; this
			// branch never sets it, but it plays Run regardless.
			if(startedMoving && Vector3.Distance(transform.position , nextPoint) > 0.4f){
				transform.position  = transform.position + transform.forward*runSpeed*Time.deltaTime;
				currentAnimation = typesOfAnimations.run;
				if(Vector3.Distance(transform.position , nextPoint) >= 1){
					Vector3 dir = Vector3.Normalize(nextPoint - transform.position);
					dir.y = 0.0f;
					Quaternion desiredRot = Quaternion.LookRotation(dir);
					transform.rotation = Quaternion.Slerp(transform.rotation , desiredRot , Time.deltaTime*10f);
				}
				
			}
			enemyAnime.Play("Run");	//play run forward , since we taking the exact position as the NPCs
			break;
		case mood.ziplining:
			allowedToGiveHitReaction = false;
			// The start delay counts down first, then the NPC waits for its turn in the line's
			// sequence.
			if(zipLineDelay > 0){
				zipLineDelay -= Time.deltaTime;	//Used in case of multiple customers of zipline , make it so they don't come at same time.
			}else{
				zipLineDelay = 0;
				isMoving = true;
				allowedToEscape = false;
				enemyAnime.SetInteger("colliderSet" , 0);
				if(theZS.currentZiplineSequence == zipLineSequence){
					//if enemy reached till end
					if(theZS.journeyCompleted){
						//shift enemy back to alert mood
						enemyMood = mood.Alert;
						enemyAnime.SetBool("isRunning" , true);
					}else{
						enemyAnime.Play("Ziplining");
						// Riding means following the line's handle plus an offset each frame; when
						// the journey is complete the NPC becomes Alert and runs.
						transform.position = theZS.zipLineHandle.position + zipLiningPosOffset;
					}
				}

			}
			break;
		case mood.driving:
			isMoving = false;
			enemyAnime.SetInteger("colliderSet" , 3);
			allowedToEscape = false;
			allowedToGiveHitReaction = false;
			enemyAnime.Play("Drive_Pos");
			break;

		case mood.biking:
			isMoving = false;
			enemyAnime.SetInteger("colliderSet" , 0);
			// Biking only sets the flags; LateUpdate does the positioning, after any other
			// movement this frame.
			allowedToEscape = false;
			allowedToGiveHitReaction = false;
			//the rider animation is played in late update
			break;

		case mood.paragliding:
			allowedToEscape = false;
			allowedToGiveHitReaction = true;
			if(!landed){
				transform.localEulerAngles = new Vector3(0,0,0);
				// Until landing, the glider is locked to its local start under the parachute, so
				// only the parachute's motion moves it.
				transform.localPosition = initParaPos;
				enemyAnime.Play("Paragliding");
			}
			float dist = Vector3.Distance(transform.position , landingSpot.position);
			// Landing within 0.6 m of landingSpot reparents the NPC to the parachute's parent,
			// keeps only its yaw, and destroys the parachute and its weight.
			if(dist < 0.6f && !landed){
				//if successfully landed
				landed = true;
				transform.parent = parachute.transform.parent;
				transform.eulerAngles = new Vector3(0 , transform.eulerAngles.y , 0);
				Destroy(parachute.gameObject);
				Destroy(parachuteWeight.gameObject);
				
				if(gameOverOnLanding){
					StartCoroutine(GameOverAfter(1.8f , gameOverMSGParachute));

				}

			}
			break;
		case mood.meeting:

			allowedToEscape = true;
			allowedToGiveHitReaction = true;
			// Meeting in three phases: walk to meetingSpot (0.1 m radius), play the conversation
			// for meetingTime while facing otherGuy, then walk to endSpot.
			if(Vector3.Distance(transform.position , meetingSpot.position) > 0.1f && !isMeetingOver){
				Vector3 shootOffset = Vector3.Normalize(meetingSpot.position - transform.position);
				if(!updateYWalk){
					shootOffset.y = 0.0f;
				}					
				Quaternion desiredRot = Quaternion.LookRotation(shootOffset);
				transform.rotation = Quaternion.Slerp(transform.rotation , desiredRot , Time.deltaTime*10f);
				enemyAnime.SetBool("isWalking" , true);
				transform.position  = transform.position + transform.forward*walkSpeed*Time.deltaTime;
				currentAnimation = typesOfAnimations.run;
			}else if(meetingTime > 0){
				if(!enemyAnime.GetCurrentAnimatorStateInfo(0).IsName(meetingConversationAnimation)){
					enemyAnime.Play(meetingConversationAnimation);
				}

				enemyAnime.SetBool("isWalking" , false);
				meetingTime -= Time.deltaTime;

				Vector3 shootOffset = Vector3.Normalize(otherGuy.position - transform.position);
				shootOffset.y = 0.0f;//to counter balance lifting up
				Quaternion desiredRot = Quaternion.Slerp(transform.rotation , Quaternion.LookRotation(shootOffset) , Time.deltaTime * 10f);//Look look
				transform.rotation = desiredRot;

			}else{
				meetingTime = 0;
				isMeetingOver = true;
				//go towards his end spot
				if(Vector3.Distance(transform.position , endSpot.position) > 0.1f){
					Vector3 shootOffset = Vector3.Normalize(endSpot.position - transform.position);
					if(!updateYWalk){
						shootOffset.y = 0.0f;
					}					
					Quaternion desiredRot = Quaternion.LookRotation(shootOffset);
					transform.rotation = Quaternion.Slerp(transform.rotation , desiredRot , Time.deltaTime*10f);
					enemyAnime.SetBool("isWalking" , true);
					transform.position  = transform.position + transform.forward*walkSpeed*Time.deltaTime;
					currentAnimation = typesOfAnimations.run;
				}else{
					// At the end spot a zero-delay game over is started on every frame the NPC
					// stays there.
					StartCoroutine(GameOverAfter(0.0f , afterMeetingGameOverMSG));
				}
			}

			break;
		}
		if(sucking){
			// The pull points from the body to suckPoint and is applied every frame; after the 10
			// seconds of sTimer the NPC is marked dead.
			suckingDir = Vector3.Normalize(suckPoint - explosionEffectBody.transform.position);
			Debug.DrawRay(transform.position , suckingDir * 100 , Color.red);
			theRS.ApplyContinousForce(explosionEffectBody , suckingDir);
			sTimer -= Time.deltaTime;
			if(sTimer <=0){
				sTimer = 0;
			}
			if(sTimer == 0){
				sucking = false;
				isDead = true;
			}

		}
	}

	//flags to enable late update
	void LateUpdate () {
		// LateUpdate runs after every Update, so the bike's position overrides any movement the
		// mood code made; posOffset is turned from the bike's local axes into world space.
		if(enemyMood == mood.biking && !isDead){
			//first match up the pos
			if(isFrozen){
				theBike.speed = 0.0f;
			}
			transform.eulerAngles = theBike.transform.eulerAngles;
			transform.position = theBike.transform.position + theBike.transform.TransformDirection(posOffset);

			if(!isBikeAttacker){	//If not attacker , he relaxes
				enemyAnime.Play("Rider_Pos");
			}else if(theBike.allowedToAttack){	//for Bike Enemy attacks!
				enemyAnime.SetBool("isAlert" , true);
				if(!theBikeTarget.isDead){
					theGun.SetActive(true);	//Gun or laser
				}else{
					theGun.SetActive(false);	
				}
				theGun.transform.LookAt(theBikeTarget.transform.position + new Vector3(0 , 0.4f , 0));
				if(counterToKill > 0){
					counterToKill -= Time.deltaTime;
				}else{
					counterToKill = 0;
					if(!theBikeTarget.isDead){
						theBikeTarget.KilledByNPC(Vector3.Normalize(transform.position - theBikeTarget.transform.position));
					}
				}
			}else{
				theGun.SetActive(false);
				enemyAnime.Play("Back_Rider_Pos");
			}
		}

		if(Transitions.Count > 0){

			if(Transitions[0].condition == moodTransitions.conds.AllieKilled){
				// Needs allie set; the list is emptied once the transition fires, so the check
				// runs only until then.
				if(allie.isDead){
					enemyMood = mood.Alert;
					Transitions.Clear();
					Transitions = new List<moodTransitions>(0);
				}
			}
		}
	}

	/// <summary>
	/// Advances the walk path one step. For plain walkers it first waits a random stop time; for
	/// custom idles it waits one frame, advances only on cyclic paths, and returns the NPC to stand
	/// so the custom idle plays again.
	/// </summary>
	private IEnumerator IncreaseWalkPointIndex(){
		//For enemies
		if(customIdleState == 0){
			// With both wait times at 0, as lookingForEnemy sets them, the NPC sets off again
			// after a zero-second wait.
			float r = Random.Range(minIdleWaitTime , maxIdleWaitTime);
			yield return new WaitForSeconds(r);
			if(cyclicPath){
				if(currentPointNode < idleWalkPoints.Length - 1){
					currentPointNode+=1;
				}else{
					currentPointNode = 0;
				}
			}else{
				if(currentPointNode < idleWalkPoints.Length - 1){
					currentPointNode+=1;
				}else{
					//Stop NPC for good !
					idleBehaviour = behaviours.stand;
					if(gameOverOnPathEnd){
						thePUI.GameOver("The Suspect Escaped !");
					}
					if(destroyOnPathEnd){
						Destroy(gameObject);
					}
				}
			}
		}else{
			yield return null;
			if(cyclicPath){
				if(currentPointNode < idleWalkPoints.Length - 1){
					currentPointNode+=1;
				}else{
					currentPointNode = 0;
				}
			}

			Debug.Log("We reached point , so we must call again");
			enemyAnime.SetInteger("Idle_State" , customIdleState);
			//to go to next animation , the enemy must be in idle mode!
			idleBehaviour = behaviours.stand;
			enemyAnime.Play("Begin_State");
			// Restarts the call timer at 10 to 14 seconds, since the walk was entered with it at
			// 0.
			callTimer = Random.Range(10 , 15);
		}
	}

	/// <summary>
	/// Moves on to the next cover once the current one is reached; at the last cover the index
	/// stays, and the path-end game over may fire. Clearing isHiding lets Update start this again
	/// on the next arrival.
	/// </summary>
	private IEnumerator IncreaseHidePoint(float f){	//For multiple hidings!
		yield return new WaitForSeconds(f);	//for smooth crouching of npc!
		if(hideIndex < coverSpots.Length-1){
			hideIndex++;
		}else{
			if(gameOverOnPathEnd){
				thePUI.GameOver(onHideGameOverMSG);
			}
			//we do nothing since we reached the last cover !
		}
		isHiding = false;
	}

	/// <summary>
	/// Called from KillHostageAfter to end the captor idle: after the delays it sets the named
	/// Animator bool and clears customIdleState, so the stand idle takes over.
	/// </summary>
	private IEnumerator SetMoodAfter(string s , float f){
		yield return new WaitForSeconds(f);
		stats.health = 100000;
		yield return new WaitForSeconds(0.2f);
		enemyAnime.SetBool(s , true);
		customIdleState = 0;
	}

	/// <summary>
	/// The hostage dies only if the captor is neither frozen nor dead when the delay ends, so a
	/// shot or freeze in that window saves it; the captor's own health is raised to 100000.
	/// </summary>
	private IEnumerator KillHostageAfter(Vector3 dir, float f){
		yield return new WaitForSeconds(f);
		if(!isFrozen && !isDead){
			//using the below method so that player has a window to save the hostage!
			Debug.Log("Killed Hostage~!");
			hostage.KilledByNPCDelayedUI(dir , 1.0f);
			stats.health = 100000;
			StartCoroutine(SetMoodAfter("isAlert" , 0.2f));
		}
	}

	/// <summary>
	/// Called on arrival at an escape node: the node's ladder trigger is applied first, then the
	/// index advances; at the last node the game ends, or the NPC goes to the rope point, or it
	/// stays put.
	/// </summary>
	private void IncreaseEscapePoint(){
		// The node just reached decides ladder state: startClimbLadder starts climbing, and
		// stopClimbLadder returns to running.
		if(escapePath[currentEscapeIndex].GetComponent<Node_Behaviour>()!=null){
			Node_Behaviour cN = escapePath[currentEscapeIndex].GetComponent<Node_Behaviour>();
			if(cN.trigger == Node_Behaviour.customTrigger.startClimbLadder){
				enemyAnime.Play("Climbing_Ladder");
				updateYMotion = true;
			}else if(cN.trigger == Node_Behaviour.customTrigger.stopClimbLadder){
				enemyAnime.Play("Run");
				updateYMotion = false;
			}
		}

		if(currentEscapeIndex < escapePath.Length-1){
			currentEscapeIndex++;
		}else{
			//Option 1 , the game terminates
			if(gameOverOnPathEnd){
				thePUI.GameOver("The Robber Escaped!");
			}
			//Option 2 , the npc prepares to escape via rope mechanism
			else if(grabPointOnPathEnd){
				//The enemy navigates to a rope point and tries to escape!
				transform.position = ropeAttachTransform.position;
				enemyMood = mood.Idle;
				enemyAnime.Play("Begin_State");
				customIdleState = 8;
			}
			//stay as such normally
		}
	}

	/// <summary>
	/// Paragliding deaths only play Paradeath; any other death releases the gun and props to
	/// physics and picks the death blend from deathAnimationIndex or from the hit part name.
	/// </summary>
	public void PlayDeath(string partName){
		enemyAnime.applyRootMotion = true;
		currentAnimation = typesOfAnimations.death;
		if(enemyMood == mood.paragliding){
			//play custom death animation for gliding
			enemyAnime.Play("Paradeath");
		}else{
			if(gunObj!=null){	//dangling gun
				Rigidbody r = gunObj.GetComponent<Rigidbody>();
				r.isKinematic = false;
				gunObj.GetComponent<Collider>().isTrigger = false;
				gunObj.parent = null;
				// The impulse is scaled by the object's mass, so every prop gets the same speed
				// kick whatever its weight.
				r.AddForce(Random.insideUnitSphere* 2f * r.mass, ForceMode.Impulse);	
				Destroy(gunObj.gameObject , 5.0f);
			}

			//drop props!
			if(dropableProps.Length > 0){
				foreach(GameObject drop in dropableProps){
					Rigidbody r = drop.GetComponent<Rigidbody>();
					r.isKinematic = false;
					drop.GetComponent<Collider>().isTrigger = false;
					drop.transform.parent = null;
					r.AddForce(Random.insideUnitSphere* 3f * r.mass, ForceMode.Impulse);
					r.AddTorque(Random.insideUnitSphere * 3f * r.mass , ForceMode.Impulse);
					Destroy(drop.gameObject , 5.0f);
				}
			}

		// With no custom index, the part name decides: empty gives blend 1, head a random 2 to 4,
		// spine and root 6, anything else 8 with a back pool after 3.8 seconds.
		if(deathAnimationIndex == -1){
			if(string.IsNullOrEmpty(partName)){
				enemyAnime.SetFloat("Death_Blend" , 1);//Front death normal blood pool as a general case
				StartCoroutine(StartBloodPool(3.0f ,true));
			}else{
				Debug.Log(partName);
				switch(partName){
					case "head":
						int deathRandom = Random.Range(2 , 5);
						//front death (2 , 3, 4)
						enemyAnime.SetFloat("Death_Blend" , deathRandom);
						StartCoroutine(StartBloodPool(3.0f , true));
					break;
					case "spine":
						//back death or Sitting
						enemyAnime.SetFloat("Death_Blend" , 6);
						StartCoroutine(StartBloodPool(2.133f , true));
					break;
					case "root":
						//back death whilst seated
						enemyAnime.SetFloat("Death_Blend" , 6);
						StartCoroutine(StartBloodPool(2.133f , true));
					break;
					default:
						Debug.Log("Part Not Registered : " + partName);
						enemyAnime.SetFloat("Death_Blend" , 8);
						StartCoroutine(StartBloodPool(3.8f , false));
					break;
				} 
			}
			enemyAnime.Play("Death Tree");
		}else{
			Debug.Log("Playing custom death = " + deathAnimationIndex);
			enemyAnime.SetFloat("Death_Blend" , deathAnimationIndex);
			enemyAnime.Play("Death Tree");
			// Custom indices map to pools the same way: up to 5 front after 3 seconds, 6 after
			// 2.133 seconds, 7 and above back after 3.8 seconds.
			if(deathAnimationIndex <= 5){
				StartCoroutine(StartBloodPool(3.0f , true));
			}else if(deathAnimationIndex == 6){
				StartCoroutine(StartBloodPool(2.133f,true));
			}else if(deathAnimationIndex >=7){
				StartCoroutine(StartBloodPool(3.8f , false));
			}
		}

	}
	}

	/// <summary>
	/// Walking death: same release of gun and props, then blend 7 with a front blood pool after 2
	/// seconds.
	/// </summary>
	public void PlayDeathWalking () {
		if(gunObj!=null){	//dangling gun
			Rigidbody r = gunObj.GetComponent<Rigidbody>();
			r.isKinematic = false;
			gunObj.GetComponent<Collider>().isTrigger = false;
			gunObj.parent = null;
			r.AddForce(Random.insideUnitSphere* 2f * r.mass, ForceMode.Impulse);	
			Destroy(gunObj.gameObject , 5.0f);
		}
		//drop props!
		if(dropableProps.Length > 0){
			foreach(GameObject drop in dropableProps){
				Rigidbody r = drop.GetComponent<Rigidbody>();
				r.isKinematic = false;
				drop.GetComponent<Collider>().isTrigger = false;
				drop.transform.parent = null;
				r.AddForce(Random.insideUnitSphere* 3f * r.mass, ForceMode.Impulse);
				r.AddTorque(Random.insideUnitSphere * 3f * r.mass , ForceMode.Impulse);
				Destroy(drop.gameObject , 5.0f);
			}
		}

		enemyAnime.applyRootMotion = true;
		enemyAnime.SetFloat("Death_Blend" , 7);
		enemyAnime.Play("Death Tree");
		StartCoroutine(StartBloodPool(2.00f , true));

	}

	//make suck
	public void SuckTogether(Vector3 skPoint){
		// Civilians are never pulled; for others the capsule is turned off so only the ragdoll
		// reacts while Update applies the pull.
		if(!isInnocent){
			sucking = true;
			suckPoint = skPoint;
			theCollider.enabled = false;
		}
	}

	//functions for top enemies
	public void MakeMeBoss () {
		//A flag to tell that boss is dead
		if(!madeBossOnce){
			tag = "Boss_Enemy";
			Debug.Log("Since " + name + " is last enemy , making it BOSS!");
			if(theRS!=null){
				Debug.Log("Creating Boss enemy for parts : " + theRS.allParts.Length);
				foreach(Rigidbody r in theRS.allParts){
					r.gameObject.tag = "Boss_Enemy";
				}
			}else{
				Debug.Log("Could'not find Ragdoll script on " + name);
			}
			madeBossOnce = true;
		}
	}

	private IEnumerator StopSniperFlashAfter(float f){
		yield return new WaitForSeconds(f);
		muzzleFlashParticles.gameObject.SetActive(false);
	}

	private IEnumerator StopSniperTrailAfter(float f){
		yield return new WaitForSeconds(f);
		bulletTrailParticles.gameObject.SetActive(false);
	}

	/// <summary>
	/// Public entry for a delayed front-facing blood pool.
	/// </summary>
	public void StartBloodPoolAfter(float f){
		StartCoroutine(StartBloodPool(f , true));
	}

	private IEnumerator StartBloodPool(float f , bool front){
		Debug.Log("Started Blood Pool");
		yield return new WaitForSeconds(f);
		thisES.CreateBloodPool(front);
	}

	private IEnumerator GameOverAfter(float time  , string msg){
		yield return new WaitForSeconds(time);
		thePUI.GameOver(msg);
	}

	//hit reactions
	public void GiveHitReaction () {
		if(allowedToGiveHitReaction){
			enemyAnime.Play("Hit Reaction");
			givingHitReaction = true;
			StartCoroutine(ContinueFromLastAnimation(1.5f));
		}
	}

	private IEnumerator ContinueFromLastAnimation(float f){
		yield return new WaitForSeconds(f);
		givingHitReaction = false;
		Debug.Log("Completed with hit reaction , moving on to " + currentAnimation);
		// Resumes the clip that currentAnimation names; alert is replayed only for NPCs that can't
		// attack, and other animation types are left to the mood code.
		if(currentAnimation == typesOfAnimations.alert){
			if(!stats.canAttack){
				enemyAnime.Play("Alert");
			}
		}else if(currentAnimation == typesOfAnimations.shooting){
			enemyAnime.Play("Shoot_Pos");
		}else if(currentAnimation == typesOfAnimations.run){
			if(runSpeed > 1.5f){
				enemyAnime.Play("Run");
			}else{
				enemyAnime.Play("Run_Slow");
			}
		}else if(currentAnimation == typesOfAnimations.stand){
			enemyAnime.Play("Begin_State");
		}
	}

	//functions for stat management
	public void KillEnemy () {
		isFrozen = false;	//To remove any error
		isDead = true;
		
		StartCoroutine(turnSpeedToNormal(1.0f));
		if(inZombieMode){
			// Zombie kills are counted both on Player_UI and in a lifetime PlayerPrefs counter.
			thePUI.zombieKills++;
			int  zombieScore = PlayerPrefs.GetInt("PF_Zombie_Kills");
			zombieScore++;
			PlayerPrefs.SetInt("PF_Zombie_Kills" , zombieScore);
		}
		if(destroyOnPathEnd){
			Destroy(gameObject , 3.0f);
		}
	}

	public void MakeEnemyAlert () {
		// Nothing changes the mood unless allowedToEscape is true. With smartSense the NPC alerts
		// only if a dead NPC from otherAIs lies within about 45.6 degrees of its facing (dot above
		// 0.7); walls are not checked.
		if(allowedToEscape){
			if(!stats.smartSense){
				// Runs before the mood switch, so the offset is applied only when leaving the idle
				// sit.
				if(enemyMood == mood.Idle && idleBehaviour == behaviours.sit){
					//Alter with local positions if npc is sitting 
					transform.localPosition = new Vector3(transform.localPosition.x + sitToStandOffset.x , transform.localPosition.y + sitToStandOffset.y , transform.localPosition.z + sitToStandOffset.z);
					Debug.Log("Adjusting Positions from sitting to standing");
				}
				enemyMood = mood.Alert;
				Debug.Log("Making Enemy Alert: " + name);
			}else{
				foreach(Enemy_AI e in otherAIs){
					if(e.isDead){	//if he sees another dude dying
						Vector3 meToHim = (e.transform.position - transform.position).normalized;
						if(Vector3.Dot(meToHim , transform.forward) > 0.7f){
							Debug.Log(Vector3.Dot(meToHim , transform.forward));
							enemyMood = mood.Alert;
							Debug.Log("Making" + transform.name + "Alert, since he saw " + e.name + " dying!");
						}
					}
				}
			}
		}

		if(enemyMood == mood.Idle && customIdleState == 6){//if your NPC is currently capturing a body!
			// A captor that is alerted shoots its hostage 0.6 seconds later.
			hostageKillTime = 0.6f;	//0.6 seconds to kill him
		}

		// Zeroing tacTimer makes a tactical shooter move to its next point on the next frame.
		tacTimer = 0;

		if(enemyMood == mood.attacking && isAttackingPlayer && attackingStyle == attackBehaviour.sniperSit){
			//then shoot!
			readyToAttack = true;
			killTime = 0;
		}
	}

	public void FreezeEnemy () {
		// Freezing plays the Animator at 5% speed and stops all mood logic through the early
		// return in Update; gliders also have their parachute physics held.
		enemyAnime.speed = 0.05f;
		if(wasParagliding){
			if(parachute != null){
				parachute.GetComponent<Rigidbody>().isKinematic = true;
			}
			if(parachuteWeight != null){
				parachuteWeight.GetComponent<Rigidbody>().isKinematic = true;
				parachuteWeight.GetComponent<Parachute_Script>().enabled = false;
			}
		}
		// Dependent NPCs are frozen the same way, but this method doesn't touch their parachutes.
		foreach(Enemy_AI e in dependentFreezes){
			e.enemyAnime.speed = 0.05f;
			e.isFrozen = true;
		}
		isFrozen = true;
	}

	/// <summary>
	/// Restores this NPC after death or freezing: normal Animator speed, laser hidden, parachute
	/// physics back on.
	/// </summary>
	private IEnumerator turnSpeedToNormal(float f){
		//the below is the time for death animation only
		if(!useDeathAnimation){
			yield return new WaitForSeconds(f);
		}else{
			yield return new WaitForSeconds(0);
		}
		enemyAnime.speed = 1;

		if(laser != null){
			laser.SetActive(false);
		}

		if(wasParagliding){
			if(parachute != null){
				parachute.GetComponent<Rigidbody>().isKinematic = false;
			}
			if(parachuteWeight != null){
				parachuteWeight.GetComponent<Rigidbody>().isKinematic = false;
				parachuteWeight.GetComponent<Parachute_Script>().enabled = true;
			}
		}
	}
	//Explosives related
	public void ExplosiveBlow (Vector3 exlosionPoint) {
		//This function is used to make enemy self explode and go in random direction!
		Vector3 explosionForce = ((transform.position - exlosionPoint).normalized + Vector3.up).normalized;
		theCollider.enabled = false;
		theRS.ApplyForce(explosionEffectBody , explosionForce * 20f);
		isDead = true;
	}

	public void Burn () {
		Debug.Log("Burned with fire~");
		// The ragdoll takes over 0.6 seconds after the fire hits.
		StartCoroutine(BurnAfter(0.6f));
	}

	private IEnumerator BurnAfter(float f){
		yield return new WaitForSeconds(f);
		theCollider.enabled = false;
		theRS.EnableRagdoll();
		isDead = true;
	}

	//This function is called from Weapon Script
	public void Anti_Gravity_Flight () {
		// A small upward push with gravity off on every ragdoll part leaves the body drifting
		// upward.
		theCollider.enabled = false;
		theRS.ApplyForce(explosionEffectBody , Vector3.up * 5);
		foreach(Rigidbody r in theRS.allParts){
			r.useGravity = false;
		}
		isDead = true;
	}
	//Tagging the AI , so that enemies in the above influences are alerted to the ie enemey
	public void TaggedBlowInstantDeath (Vector3 dir) {
		theCollider.enabled = false;
		theRS.ApplyForce(thisES.head.GetComponent<Rigidbody>() , dir * 1f);
		RemoveTaggedCam();
	}//the head will do the job

	public void TaggedBlow (Vector3 dir) {
		theCollider.enabled = false;
		theRS.ApplyForce(thisES.head.GetComponent<Rigidbody>() , dir * 1f);
	}//the head will do the job

	public void RemoveTaggedCam () {
		thisES.RemoveTag();
		isDead = true;
	}


	public void MakeCiviliansRun (Vector3 pos) {
		//if civilian is running , confirm that all guys around him with valid conditions start running in this direction
		if(!forcefullyStopFromEscaping && allowedToEscape){
			if(enemyMood != mood.Hiding){
				lastShootPoint = pos;
				enemyMood = mood.running;
			}
		}
	}

	/// <summary>
	/// Any caller can redirect the NPC; the target's Player tag decides which attack branch Update
	/// uses.
	/// </summary>
	public void SetMoodToAttack (Transform tar) {
		enemyMood = mood.attacking;
		enemyAnime.SetBool("isAlert" , false);
		attackTarget = tar;
		if(tar.tag == "Player"){
			isAttackingPlayer = true;
		}else{
			isAttackingPlayer = false;
		}
	}

	/// <summary>
	/// Fires one shot. Player kills go through KillPlayerAfter, one second after the shot, once
	/// hitCountsPlayer is used up; NPC targets are hit through KilledByNPC, which itself needs the
	/// target's health to be 0.
	/// </summary>
	private void KillTarget () {
		if(isAttackingPlayer){
			if(readyToAttack){
				if(attackingStyle == attackBehaviour.sniperSit){

					// The sniper stays ready, so it keeps firing every killTime until the player
					// dies.
					sniperSound.Play();
					if(muzzleFlashParticles != null){
						muzzleFlashParticles.gameObject.SetActive(true);
						StartCoroutine(StopSniperFlashAfter(0.5f));
					}
					if(bulletTrailParticles != null){
						bulletTrailParticles.gameObject.SetActive(true);
						StartCoroutine(StopSniperTrailAfter(1.0f));
					}
					killTime = Random.Range(0.7f * targetKillTime , 1.3f * targetKillTime);//randomizing the time from 70% of targetKills to 130% of targetKills
					if(isAttackingPlayer){
						if(hitCountsPlayer <= 0){
							StartCoroutine(KillPlayerAfter(1.0f));
						}else{
							hitCountsPlayer--;
						}
					}else{
						Debug.Log("Enemy sniper shot at NPC!");
						Enemy_AI aimedAI = attackTarget.GetComponent<Enemy_AI>();
						Vector3 enemyDir = Vector3.Normalize(transform.position - attackTarget.position);
						aimedAI.KilledByNPC(enemyDir);
						readyToAttack = false; //once we have shot it down
					}

				}else if(attackingStyle == attackBehaviour.normalStand){
					sniperSound.Play();
					if(muzzleFlashParticles !=null){
						muzzleFlashParticles.gameObject.SetActive(true);
						StartCoroutine(StopSniperFlashAfter(0.2f));
					}
					if(bulletTrailParticles != null){
						bulletTrailParticles.Emit(1);
					}

					enemyAnime.Play("Shoot");
					// Standing shooters must pass the ray check again before the next shot.
					readyToAttack = false;
					killTime = Random.Range(0.7f * targetKillTime , 1.3f * targetKillTime);//randomizing the time from 70% of targetKills to 130% of targetKills
					//enable physics to kill target
					if(hitCountsPlayer <= 0){
						StartCoroutine(KillPlayerAfter(1.0f));
					}else{
						hitCountsPlayer--;
					}
				}
			}
		}else {	//This is a normal case attack , for the situation when NPC is assign as a cop to deal with another NPC , and a simple particle bullet shooting mechanism
				if(readyToAttack){
					if(attackingStyle == attackBehaviour.normalStand){
						sniperSound.Play();
						if(muzzleFlashParticles != null){
							muzzleFlashParticles.gameObject.SetActive(true);
							StartCoroutine(StopSniperFlashAfter(0.2f));
						}
						if(bulletTrailParticles != null){
							bulletTrailParticles.Emit(1);
						}
						
						//Attacking enemies
						Enemy_AI aimedAI = attackTarget.GetComponent<Enemy_AI>();
						Vector3 enemyDir = Vector3.Normalize(transform.position - attackTarget.position);
						if(hitCountsPlayer > 0){
							hitCountsPlayer--;
						}
						if(hitCountsPlayer <= 0){
							aimedAI.KilledByNPC(enemyDir);
						}
						readyToAttack = false; //This is used keeping the enemy alive
						isAttackingPlayer = false; //to keep on attacking player in next conditions

						killTime = Random.Range(0.7f * targetKillTime , 1.3f * targetKillTime);//randomizing the time from 70% of targetKills to 130% of targetKills
						// A kill of the current NPC target moves on to the next live entry in
						// otherAttackTargets, with the same reverse scan as in Update, or escapes
						// if none is alive.
						if(aimedAI.isDead){
							if(otherAttackTargets.Count == 0){
								enemyMood = mood.escaping;
							}else{	//Handling kill of multiple attack enemies
								Debug.Log("Since Attack Target is dead , and we got multiple attack targets , moving on to next one!~~");
								int remVal = otherAttackTargets.Count - 1;
								foreach(Transform t in otherAttackTargets){
									if(!otherAttackTargets[remVal].GetComponent<Enemy_AI>().isDead){
										attackTarget = otherAttackTargets[remVal];
										otherAttackTargets.RemoveAt(remVal);
										break;
								}else{
									remVal--;
								}
							}
								if(remVal < 0){
									enemyMood = mood.escaping;
								}
						}
					}
				}else if(attackingStyle == attackBehaviour.sniperSit){
					//For NPCs only
					sniperSound.Play();
					enemyAnime.Play("Shoot");
					Debug.Log("Took a shot");
					if(muzzleFlashParticles !=null){
						muzzleFlashParticles.Play();
					}
					if(bulletTrailParticles != null){
						bulletTrailParticles.Emit(1);
					}

					Enemy_AI aimedAI = attackTarget.GetComponent<Enemy_AI>();
					Vector3 enemysDir = Vector3.Normalize(transform.position - attackTarget.position);
					aimedAI.KilledByNPC(enemysDir);
					readyToAttack = false;
					isAttackingPlayer = false;
					// A sniper against NPCs waits 4 to 5.3 times targetKillTime between shots; 2
					// seconds gives 8 to 10.6.
					killTime = Random.Range(4 * targetKillTime, 5.3f * targetKillTime);
				}
			}
		}
	}

	/// <summary>
	/// An empty kill message is replaced with a default before the game over.
	/// </summary>
	private IEnumerator KillPlayerAfter(float f){
		yield return new WaitForSeconds(f);
		if(string.IsNullOrEmpty(playerKillMSG)){
			playerKillMSG = "Enemy shooter killed you!";
		}
		thePUI.GameOver(playerKillMSG);
	}

	/// <summary>
	/// Dies only when health is already 0; the ragdoll is pushed along the NPC's own forward axis,
	/// and a civilian's death ends the game at once.
	/// </summary>
	public void KilledByNPC (Vector3 killDir) {
		if(stats.health <= 0){//Original default
			theCollider.enabled = false;
			Rigidbody r = GetComponent<Enemy_Script>().attachableBody.GetComponent<Rigidbody>();
			theRS.ApplyForce(r , transform.forward);
			isDead = true;
			if(tag == "Civilian"){
				thePUI.GameOver("Game Over : A civilian was killed");
			}
		}else{
			stats.health--;
		}
	}

	//One hit
	public void KilledByNPCDelayedUI (Vector3 killDir , float f) {
		if(stats.health <= 0){//Original default
			theCollider.enabled = false;
			Rigidbody r = GetComponent<Enemy_Script>().attachableBody.GetComponent<Rigidbody>();
			theRS.ApplyForce(r , -killDir * 0.45f);
			isDead = true;
			if(tag == "Civilian"){
				thePUI.GameOverAfter("Game Over : A civilian was killed" , f);
			}
		}else{
			stats.health--;
		}
	}

	/// <summary>
	/// Kills regardless of health and zeroes it, so later health checks also treat the NPC as dead.
	/// </summary>
	public void KilledByNPC_OneHIT (Vector3 killDir) {
		theCollider.enabled = false;
		Rigidbody r = GetComponent<Enemy_Script>().attachableBody.GetComponent<Rigidbody>();
		theRS.ApplyForce(r , transform.forward);
		isDead = true;
		stats.health = 0;	//if the npc is already shot , he must die!
		if(tag == "Civilian"){
			thePUI.GameOver("Game Over : A civilian was killed");
		}
	}

	public void UpdateTagsThroughout (string newTag) {
		theRS.ApplyNewTagToAllParts(newTag);
	}

	//laser function
	private void LookHereAndThereLaser () {
		Vector3 laserDir = Vector3.Normalize(attackTarget.position + new Vector3(0,laserOffsetY,0) - transform.position);
		if(laserAngle!=0){			
			laserAngle = Mathf.Lerp(laserAngle,0.0f , Time.deltaTime * 2.0f);
		}

		laserDir.x += laserAngle;

		Quaternion desiredRot = Quaternion.LookRotation(laserDir);
		transform.rotation = desiredRot;
	}
}
