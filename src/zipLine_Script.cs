/*
 * Moves a zipline handle through the movementPath points at zipLiningSpeed once startDelay ends
 * and startTransition is set. It then snaps the handle back to its start and repeats the run until
 * currentZiplineSequence reaches noEnemies.
 */
using UnityEngine;

public class zipLine_Script : MonoBehaviour
{
    public Transform zipLineHandle;
    Vector3 initPos ;
    public Transform[] movementPath;
    int currentIndex;
    public bool startTransition;
    public float zipLiningSpeed;

    public bool journeyCompleted;
    public int currentZiplineSequence;
    bool calledOnce;
    public int noEnemies;

    public float startDelay;

    // Start is called before the first frame update
    void Start()
    {
        initPos = zipLineHandle.position;
        currentZiplineSequence = 1;
    }

    // Update is called once per frame
    void Update()
    {
        if(startDelay > 0)
        {
            startDelay -= Time.deltaTime;
        }

        if(startDelay <= 0)
        {
            startDelay = 0f;
        }

        // The delay is clamped to exactly zero above, so this equality holds once the countdown
        // ends.
        if(startDelay == 0)
        {
        
            if(startTransition)
            {
                Vector3 dest = movementPath[currentIndex].position;
                zipLineHandle.position = Vector3.MoveTowards(zipLineHandle.position  ,dest , Time.deltaTime * zipLiningSpeed );
                
                // A point within 0.1 units counts as reached; reaching the last point ends the
                // run, and calledOnce stops the end steps from repeating.
                if(Vector3.Distance(zipLineHandle.position , dest) <= 0.1f)
                {
                    if(currentIndex < movementPath.Length - 1)
                    {
                        currentIndex ++ ;
                    }
                    else
                    {
                        if(!calledOnce)
                        {
                            calledOnce = true ;
                            journeyCompleted = true;
                            startTransition = false;
                            zipLineHandle.position = initPos;

                            Invoke("PickNext" , 1f);
                        }
                    }
                }
            }

        }

    }

    public void ResetHandle()
    {
        currentIndex = 0 ;
        journeyCompleted = false;
        calledOnce = false;
        startTransition = true;
    }

    void PickNext()
    {
        // The sequence starts at 1, so a noEnemies of 3 gives three runs; after that, the handle
        // stays at its start.
        if(currentZiplineSequence < noEnemies)
        {
            currentZiplineSequence++;
            ResetHandle();
        }
    }   
}
