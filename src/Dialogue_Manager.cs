/*
 * Shows tutorial dialogue series with a typewriter effect. GiveDialogue picks a series by its
 * inspector name, and ArrangeUI places the box and tutor image using the current line's flags.
 * ArrangeUI also sets givingDialogue, after which Update reveals the text one character per tick.
 * SkipDialogue is the tap handler. A tap while typing shows the full line, and a later tap
 * advances through NextDialogue or ends the first primary-missions line. NextDialogue and Update
 * trigger menu and mission side effects at fixed line indices.
 */
using UnityEngine;
using System.Collections;

public class Dialogue_Manager : MonoBehaviour
{
    public GameObject allUI;
    public GameObject dialogueUI;
    public GameObject bgImg;
    public UnityEngine.UI.Text dialogueText;
    public RectTransform tutorIMG;
    public bool givingDialogue;

    /// <summary>
    /// Index of the last revealed character in the current line.
    /// </summary>
    private int i = 0;
    public float tempTimer = 0;

    //how to of the script
    //1. make Dialogue class and allDialogue struct
    //2. make an array var of struct has all dialogues used in the  game
    //3. go to inspector and fill details otherwise we will just have empty
    //array with null values
    //4. Make a variable of type dialogue to hold the dialogue variable in our 
    //script
    //5. Make a dialogue that will hold the series of dialoggs we wnat to give
    //6. Then make a method that will finally call the specific diaglog to our
    //main variable
    //7. Do play with the dialogue text speed using the timer


    public allDialogues[] allPossibleDialogues;
    /// <summary>
    /// The line being shown; Update does nothing while it is null.
    /// </summary>
    dialogues dialogueToDeliver;
    /// <summary>
    /// The whole selected series; dialogueIndex points into it.
    /// </summary>
    dialogues[] allDialoguesToDeliver;

    public Menu_Manager theMM;
	public Mission_Selection_Manager theMSM;

    public tutorialDialogueTypes dialogueSeries;
    private int dialogueIndex = 0;

    public BestFit bf;

    [System.Serializable]
    public class dialogues
    {
        public string dialogue;

        public bool isInteractable; //suppose for weapon shop dim bg

        public bool below;			//to take the UI below center or not

        public bool allowedToContineOnTap;

        public bool tutorRight, transparentBlocking;


    }

    [System.Serializable]
    public class allDialogues
    {
        public string name;
        public dialogues[] theDialogues;
    }

    [Tooltip("To place Dialogue UI")]
    public float belowPos;
    [Tooltip("To place Dialogue UI")]
    public float upperPos;

    [Tooltip("To place Tutor Image")]
    public float tutorRightPos;
    [Tooltip("To place Tutor Image")]
    public float tutorLeftPos;
	public GameObject transparentBlocker;
	public GameObject tapToC;
    /// <summary>
    /// GiveDialogue selects a series only for firstGunPurhase and primaryMissionsIntro.
    /// </summary>
    public enum tutorialDialogueTypes
    {
        firstGunPurhase,firstGunUpgrade,primaryMissionsIntro

    }

    void Start()
    {
        allUI.gameObject.SetActive(false);
		transparentBlocker.gameObject.SetActive (false);
    }


    public void GiveDialogue(tutorialDialogueTypes d)
    {
        bf.ResetText();
        dialogueIndex = 0;
        dialogueSeries = d;
        if (d == tutorialDialogueTypes.firstGunPurhase)
        {
            for (int i = 0; i < allPossibleDialogues.Length; i++)
            {
                // The match is on the exact name. If no entry matches, the previous line and
                // series stay selected.
                if (allPossibleDialogues[i].name == "Gun Purchase Tutorial Dialogues")
                {
                    allDialoguesToDeliver = allPossibleDialogues[i].theDialogues;
                    dialogueToDeliver = allDialoguesToDeliver[dialogueIndex];
                }
            }
        }
        else if (d == tutorialDialogueTypes.primaryMissionsIntro)
        {
            for (int i = 0; i < allPossibleDialogues.Length; i++)
            {
                if (allPossibleDialogues[i].name == "Primary Missions Unlock Dialogues")
                {
                    allDialoguesToDeliver = allPossibleDialogues[i].theDialogues;
                    dialogueToDeliver = allDialoguesToDeliver[dialogueIndex];
                }
            }
        }
        // Sets givingDialogue, so Update starts typing the first line.
        ArrangeUI();
    }

    public void NextDialogue()
    {
        // On the last line this does nothing, and the line stays on screen.
        if (dialogueIndex < allDialoguesToDeliver.Length - 1)
        {
            if (!allUI.activeSelf)
                allUI.SetActive(true);
            dialogueIndex++;
            bf.ResetText();
            dialogueToDeliver = allDialoguesToDeliver[dialogueIndex];
            ArrangeUI();

            bf.RemoveMaxApplied();

            // The second line of the gun purchase series locks the main menu down to the weapon
            // shop.
            if (dialogueSeries == tutorialDialogueTypes.firstGunPurhase && dialogueIndex == 1)
            {
                theMM.BlockAllMainMenuUIExceptWeaponShop();
            }

			// The third line of the primary missions series starts the primary button animation.
			if(dialogueSeries == tutorialDialogueTypes.primaryMissionsIntro && dialogueIndex == 2)
			{
				theMSM.StartPrimaryBTNAnim ();
			}

        }
    }

    void ArrangeUI()
    {
        if (dialogueToDeliver.isInteractable)
        {
            bgImg.SetActive(false);
        }
        else
        {
            bgImg.SetActive(true);
        }

        if (dialogueToDeliver.below)
        {
            
            if (!dialogueToDeliver.tutorRight)
            {
                // The box's x is 160 or -129, depending on which side the tutor image is on.
                dialogueUI.GetComponent<RectTransform>().anchoredPosition = new Vector2(160f, belowPos);
            }
            else
            {
                dialogueUI.GetComponent<RectTransform>().anchoredPosition = new Vector2(-129.0f, belowPos);
            }
        }
        else
        {
            if (!dialogueToDeliver.tutorRight)
            {
                dialogueUI.GetComponent<RectTransform>().anchoredPosition = new Vector2(160f, upperPos);
            }
            else
            {
                dialogueUI.GetComponent<RectTransform>().anchoredPosition = new Vector2(-129.0f, upperPos);
            }
        }

        if (dialogueToDeliver.tutorRight)
        {
            tutorIMG.anchoredPosition = new Vector2(tutorRightPos, 128f);
            // A 180-degree turn about Y mirrors the tutor image so it faces the other way.
            tutorIMG.eulerAngles = new Vector3(0f, 180, 0f);
        }
        else
        {
            tutorIMG.anchoredPosition = new Vector2(tutorLeftPos, 128f);
            tutorIMG.eulerAngles = new Vector3(0f, 0.0f, 0f);
        }

        if (dialogueToDeliver.transparentBlocking)
        {
            transparentBlocker.SetActive(true);
        }
        else
        {
            transparentBlocker.SetActive(false);
        }

        givingDialogue = true;
        allUI.gameObject.SetActive(true);
    }

    void Update()
    {
        if (dialogueToDeliver != null)
        {
            string text = dialogueToDeliver.dialogue;

            // Once typing ends, the full text is written every frame. On the second gun purchase
            // line, ShowWeaponShopTutorial is also called every frame.
            if (!givingDialogue)
            {
                dialogueText.text = text;

                i = 0;
                // Resets the reveal so the next typed line starts from its first character.
                tempTimer = 0.01f;

                if (dialogueSeries == tutorialDialogueTypes.firstGunPurhase && dialogueIndex == 1)
                {
                    theMM.ShowWeaponShopTutorial();
                }
            }
            else
            {
                string current = string.Empty;   //the new string which will gradually fill the text

                if (tempTimer > 0)  //update the timer
                {
                    tempTimer -= Time.deltaTime; //delta time measures how much time has elapsed since last frame
                }

                // Reveals at most one character per frame. At 60 fps a frame (about 0.0167 s)
                // outlasts the 0.01 s tick, so the pace is about 60 characters per second.
                if (tempTimer <= 0)	//now copy the string
                {
                    tempTimer = 0.0f;

                    if (i < text.Length - 1)
                    {
                        i += 1;
                    }
                    tempTimer = 0.01f; //adjust here hoiw fast you want to play the dialogue
                }

                // Rebuilds the prefix text[0..i], so the first character shows on the first frame.
                for (int j = 0; j <= i; j++)
                {
                    char c = text[j];
                    current = current + c;
                }

                // The prefix equals the full line once i reaches Length − 1. Typing then ends, and
                // the tap prompt follows the line's flag.
                if (current.CompareTo(text) == 0)
                {
                    givingDialogue = false;
                    if (!dialogueToDeliver.allowedToContineOnTap)
                    {
                        tapToC.SetActive(false);
                    }
                    else
                    {
                        tapToC.SetActive(true);
                    }
                }

                dialogueText.text = current;
            }
        }
    }

    public void SkipDialogue()
    {
        // The first tap finishes typing at once. The next Update then writes the full text because
        // givingDialogue is false.
        if (givingDialogue)
        {
            givingDialogue = false;
            bf.ApplyMaxPossibleDimensions(dialogueToDeliver.dialogue);
            if (!dialogueToDeliver.allowedToContineOnTap)
            {
                tapToC.SetActive(false);
            }
            else
            {
                tapToC.SetActive(true);
            }
        }
        else
        {
            bf.RemoveMaxApplied();
            if (dialogueToDeliver.allowedToContineOnTap)
            {
                NextDialogue();
            }
            else if (dialogueSeries == tutorialDialogueTypes.primaryMissionsIntro && dialogueIndex == 0)
            {
                allUI.SetActive(false);
                theMSM.UnlockPrimary();
            }
        }
    }

    public void HideDialogues()
    {
        print("Hiding all UI!");
        allUI.SetActive(false);
    }

    public void DelayedNextDialogue(float f)
    {
        StartCoroutine(NextDialogueDelayed(f));
    }

    /// <summary>
    /// After the delay, hides the blocker and advances to the next line.
    /// </summary>
    IEnumerator NextDialogueDelayed(float f)
    {
        yield return new WaitForSeconds(f);
		if(transparentBlocker != null)
		{
			transparentBlocker.SetActive (false);
		}
        NextDialogue();
    }

}
