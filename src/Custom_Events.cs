/*
 * Runs scripted events for one of five level types, picked by matching the levelUse string in both
 * Start and Update. Start does one-time setup for that level, and Update then drives it every
 * frame. The Bank Fuse level counts down to a smoke effect. The Helicopter level moves the player,
 * who is parented to the helicopter interior, along a waypoint path while turning toward look
 * points. The Car level pins the player to a seat offset, and the Zombie level spawns enemies on a
 * timer. The Tutorial level starts, on its first Update, a coroutine that waits on player-input
 * flags from the other player components.
 */
using UnityEngine;
using System.Collections;
using Homebrew;

public class Custom_Events : MonoBehaviour
{
    /// <summary>
    /// The value must equal one of the exact strings compared in Start and Update, such as "Bank
    /// Fuse"; the tooltip's numbers are not part of it. Any other value makes both methods do
    /// nothing.
    /// </summary>
    [Tooltip("1.Bank Fuse\n2.Helicopter\n3.Car\n4.Zombie\n5.Tutorial")]
    public string levelUse;

    //Level-specific variables
    [Foldout("Bank Fuse", true)]
    public ParticleSystem theFuseSmoke;
    public float fuseTimer;
    /// <summary>
    /// Runtime countdown copied from fuseTimer in Start, so the inspector value is left as set.
    /// </summary>
    private float timer;

    [Foldout("Helicopter", true)]
    public Transform player;
    public Transform heliInterior;
    public Transform[] heliInteriorPath;
    public Transform[] heliLookPoints;
    public Transform heliRotor;
    public float heliSpeed = 2f;
    public Transform currentHeliLookPoint;
    /// <summary>
    /// Only entries from position 1 onward are compared, so entry 0 is never read. With {0, 3, 7},
    /// look point 1 takes over when the path index reaches 3, and look point 2 when it reaches 7.
    /// </summary>
    public int[] heliLookPointIndices;
    private int currentHeliLookIndex;
    public Vector3 playerHeliOffset;
    /// <summary>
    /// Position in heliInteriorPath of the waypoint currently being approached.
    /// </summary>
    int index;
    /// <summary>
    /// Read for bossShot, which freezes the helicopter while set.
    /// </summary>
    private Player_Fire thePF;

    [Foldout("Car", true)]
    public Transform playerCar;
    public Transform car;
    public Vector3 carSitOffset;


    [Foldout("Zombie", true)]
    public GameObject zombiePFB;
    /// <summary>
    /// Pairs a spawn point with the path handed to the spawned enemy's AI, either as walk points or
    /// as an escape path.
    /// </summary>
    [System.Serializable]
    public class spawnInfo
    {
        public Transform spawnPoint;
        public Transform[] path;
    }

    public spawnInfo[] zombieSpawnPositions;
    public float zombieSpawnTime;

    /// <summary>
    /// Starting spawn interval, saved in Start so zombieSpawnTime can be refilled after each spawn.
    /// </summary>
    private float initZombieST;

    [Foldout("Tutorial", true)]
	public GameObject shootBTN;
	[Foldout("Tutorial", true)]
	public GameObject pauseBTN;
	[Foldout("Tutorial", true)]
	public GameObject reloadBTN;
    [Foldout("Tutorial", true)]
    public GameObject targetBlip;
    public Movement_Pad touchPad;
	public Player_UI thePUI;
    private Player_Scoping thePS;
    private Player_Scope_Movement thePSM;

    private int tutStep;
	public GameObject tutorialUI;
	public GameObject firstDialogueUI;
	public GameObject otherDialogueUI;
	public UnityEngine.UI.Text otherDialoguesText;
	/// <summary>
	/// Makes the tutorial setup in Update run only on the first frame.
	/// </summary>
	private bool startedTut;
	private bool firstDialogueContinued;
    //Level-specific functions

    void Start()
    {
        if (levelUse == "Bank Fuse")
        {
            timer = fuseTimer;
            theFuseSmoke.gameObject.SetActive(false);
        }

        else if (levelUse == "Helicopter")
        {
            thePF = player.GetComponent<Player_Fire>();
            // Parenting lets the player ride along with the interior. Update then rewrites the
            // player's local position every moving frame.
            player.parent = heliInterior;
            index = 0;
            currentHeliLookIndex = 0;
            // heliLookPoints must have at least one entry, or this index fails.
            currentHeliLookPoint = heliLookPoints[currentHeliLookIndex];
        }

        else if (levelUse == "Car")
        {
            playerCar.parent = car;
        }

        else if (levelUse == "Zombie")
        {
            initZombieST = zombieSpawnTime;
        }
        else if (levelUse == "Tutorial")
		{
            Debug.Log("STARTING TUTORIAL!");
            // All three components are looked up on thePUI's GameObject, so they must sit on the
            // same object as Player_UI.
            thePS = thePUI.GetComponent<Player_Scoping>();
            thePF = thePUI.GetComponent<Player_Fire> ();
            thePSM = thePUI.GetComponent<Player_Scope_Movement> ();
            thePSM.allowAimJizziness = false;
		}
	   
    }

    void Update ()
    {
        if (levelUse == "Bank Fuse")
        {
            // Counts down once; on reaching or passing zero the timer is clamped to 0 and the
            // smoke is switched on.
            if (timer > 0f)
                timer -= Time.deltaTime;
            else
            {
                timer = 0f;
                theFuseSmoke.gameObject.SetActive(true);
            }
        }

        else if (levelUse == "Helicopter")
        {
            Vector3 destinationPos, direction;
            Quaternion destinationRotation;

            destinationPos = heliInteriorPath[index].position;
            // Aim direction from the interior to the current look point; the rotation below eases
            // toward it.
            direction = Vector3.Normalize(currentHeliLookPoint.position - heliInterior.position);
            destinationRotation = Quaternion.LookRotation(direction);

            // The interior counts as having arrived once it is within 0.1 units of the waypoint.
            if (Vector3.Distance(heliInterior.position, destinationPos) > 0.1f)
            {
                // While bossShot is true, nothing moves and the rotor stops. The distance test
                // also keeps failing, so the waypoint index does not advance.
                if(!thePF.bossShot)
                {
                    heliInterior.position = Vector3.MoveTowards(heliInterior.position, destinationPos, Time.deltaTime * heliSpeed);
                    // With t = deltaTime × 2, a 60 fps frame gives t ≈ 0.033, so about 3% of the
                    // remaining angle is closed each frame.
                    heliInterior.rotation = Quaternion.Slerp(heliInterior.rotation, destinationRotation, Time.deltaTime * 2f);
                    player.localPosition = playerHeliOffset;
                    // Adds 100 degrees per frame, so the rotor's visible speed depends on frame
                    // rate.
                    heliRotor.localEulerAngles += new Vector3 (0f, 100, 0f);
                }
            }

            else
            {
                // At the last waypoint the index stays put, and the helicopter remains there.
                if (index < heliInteriorPath.Length-1)
                {
                    index++;

                    // heliLookPointIndices[k] is the path index at which look point k becomes the
                    // target; after the last switch the current look point is kept.
                    if (currentHeliLookIndex + 1 < heliLookPointIndices.Length && index == heliLookPointIndices[currentHeliLookIndex + 1])
                    {
                        currentHeliLookIndex++;
                        currentHeliLookPoint = heliLookPoints[currentHeliLookIndex];
                    }
                }
            }
        }

        else if (levelUse == "Car")
        {
            playerCar.transform.localPosition = carSitOffset;
        }

        else if(levelUse == "Zombie")
        {
            // With an interval of 5, a zombie appears about every 5 seconds. The spawn frame
            // itself does not count down, so each cycle runs a frame past the interval.
            if(zombieSpawnTime > 0)
            {
                zombieSpawnTime -= Time.deltaTime;
            }

            else
            {
                zombieSpawnTime = initZombieST;

                // The integer Random.Range excludes its upper bound, so any entry from 0 to Length
                // - 1 can be picked.
                int randomIndex = Random.Range (0,zombieSpawnPositions.Length);
                Transform spawnPoint = zombieSpawnPositions [randomIndex].spawnPoint;

                GameObject spawnedZombie = Instantiate (zombiePFB, spawnPoint.position, spawnPoint.rotation);
                Enemy_AI eai = spawnedZombie.GetComponent<Enemy_AI> ();

                // Gives 0, 1 or 2 with equal chance, one value per behaviour branch below.
                int spawnBehaviourType = Random.Range (0, 3);

                if(spawnBehaviourType == 0)
                {
                    Debug.Log("Spawned a zombie with walk behaviour");
                    eai.enemyMood = Enemy_AI.mood.Idle;
                    eai.idleBehaviour = Enemy_AI.behaviours.walk;
                    eai.idleWalkPoints = zombieSpawnPositions [randomIndex].path;
                }
                else if(spawnBehaviourType == 1)
                {
                    Debug.Log("Spawned a zombie with run behaviour");
                    eai.enemyMood = Enemy_AI.mood.running;
                    eai.idleWalkPoints = zombieSpawnPositions [randomIndex].path;
                }
                else if(spawnBehaviourType == 2)
                {
                    Debug.Log("Spawned a zombie with crawl behaviour");
                    // The crawl behaviour reuses the escaping mood, with run speed lowered to walk
                    // speed.
                    eai.runSpeed = eai.walkSpeed;
                    eai.enemyMood = Enemy_AI.mood.escaping;
                    eai.escapePath = zombieSpawnPositions [randomIndex].path;
                }

                eai.inZombieMode = true;
                // Every spawned enemy gets the player's Player_UI, whichever behaviour was chosen.
                eai.thePUI = player.GetComponent<Player_UI> ();
            }
        }
		else if(levelUse == "Tutorial")
		{
			if(!startedTut)
			{
				startedTut = true;
				// Hides the controls the tutorial will reveal step by step. Tutorial re-enables
				// them as each step is reached.
				touchPad.gameObject.SetActive(false);
				thePUI.HideSlider(true);
				pauseBTN.SetActive(false);
				reloadBTN.SetActive(false);
                targetBlip.SetActive(false);
				StartCoroutine(Tutorial());
				thePUI.StartGame();
			}
		}	   
    }

	/// <summary>
	/// Each step shows a prompt, then polls a flag with yield return null once per frame until the
	/// player does the action. It then hides the prompt and pauses before the next step.
	/// </summary>
	IEnumerator Tutorial()
	{
		tutorialUI.SetActive(true);
		firstDialogueUI.SetActive(true);

		// Released by ContinueAfterFirstDialogue.
		while(!firstDialogueContinued)
		{
			yield return null;
		}

		firstDialogueUI.SetActive(false);
		yield return new WaitForSeconds(1f);
		otherDialogueUI.SetActive(true);
		otherDialoguesText.text = "Touch the screen to look around.";
		touchPad.gameObject.SetActive(true);

		// Waits until the touch pad reports a non-zero horizontal value, meaning the player has
		// dragged.
		while(touchPad.xVal == 0)
		{
			yield return null;
		}

		otherDialogueUI.SetActive(false);
		yield return new WaitForSeconds(2f);
		otherDialogueUI.SetActive(true);
		otherDialoguesText.text = "Aim at the target standing in front of you.";
        targetBlip.SetActive(true);

        // aimingAtEnemyNonScope is set by Player_Scoping while the unscoped aim is on an enemy.
        while (!thePS.aimingAtEnemyNonScope)
        {
            yield return null;
        }
			
		otherDialogueUI.SetActive(false);
		yield return new WaitForSeconds(1f);
		thePUI.HideSlider(false);
		touchPad.gameObject.SetActive(true);
		otherDialogueUI.SetActive(true);
		otherDialoguesText.text = "Use the slider to zoom in !";

		while (!thePS.scoping)
        {
			yield return null;
		}
			
		otherDialogueUI.SetActive(false);
		yield return new WaitForSeconds(1f);
		otherDialogueUI.SetActive(true);
		otherDialoguesText.text = "Use the shoot button to finish him off!";
		shootBTN.gameObject.SetActive(true);

        // After the first shot the prompt is hidden and the coroutine ends.
        while (!thePF.takingShot)
        {
            yield return null;
        }

        otherDialogueUI.SetActive(false);

    }

    /// <summary>
    /// Public so it can be wired to the first dialogue's continue control.
    /// </summary>
    public void ContinueAfterFirstDialogue()
    {
        firstDialogueContinued = true;
    }


}
