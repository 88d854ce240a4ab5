/*
 * Moves a bike along the bikePath waypoints while both its rider and back seater are alive,
 * turning toward the current point, driving forward and spinning the tyres. When either Enemy_AI
 * dies, the bike switches once to physics, gets a forward impulse and the other occupant is
 * killed. Every frame it also sets allowedToAttack from whether currentIndex has reached
 * shootingIndex.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bike_Script : MonoBehaviour
{
    public List<Transform> bikePath;
    public int currentIndex;
    public int shootingIndex;
    Rigidbody thisRB;
    BoxCollider thisBC;
    public Transform tyreF;
    public Transform tyreR;
    public Enemy_AI theRider;
    public Enemy_AI backSeater;
    bool calledOnce = false;
    [Tooltip("Particles that will be closed once the rider dies")]
    public GameObject runParticles;

    public float speed = 10f;
    public bool allowedToAttack = false;

    // Start is called before the first frame update
    void Start()
    {
        thisRB = GetComponent<Rigidbody>();
        thisBC = GetComponent<BoxCollider>();
        // Starts on the first waypoint, so bikePath needs at least one entry.
        transform.position = bikePath[0].position;
        // Kinematic with the collider off, so physics does not fight the scripted movement.
        ActivateRB(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (!theRider.isDead && !backSeater.isDead)
        {
            Transform nextPoint = bikePath[currentIndex];
            float distanceToNext = Vector3.Distance(transform.position, nextPoint.position);

            if (distanceToNext < 0.5f)
            {
                // On the last waypoint the index stays put and the bike keeps aiming at that
                // point.
                if (currentIndex < bikePath.Count - 1)
                    currentIndex += 1;

            }

            // Within 1 unit the heading is left unchanged.
            if (distanceToNext > 1.0f)
            {
                var targetDir = (nextPoint.position - transform.position).normalized;

                Quaternion targetRot = Quaternion.LookRotation(targetDir);

                // The turn rate scales with speed: at speed 10 and 60 fps each frame covers about
                // a sixth of the remaining turn.
                transform.rotation = Quaternion.Slerp(transform.rotation, targetRot, Time.deltaTime * speed);

            }

            // Moves along its own forward, not straight at the point, so paths curve at the turn
            // rate.
            transform.position += transform.forward * speed * Time.deltaTime;

            if (tyreF != null)
                tyreF.Rotate(new Vector3(0, 0, Time.deltaTime * (-150) * speed));

            if (tyreR != null)
                tyreR.Rotate(new Vector3(0, 0, Time.deltaTime * (-150) * speed));
        }
        else
        {

            if (theRider.isDead)
            {
                // calledOnce limits the impulse and the kill to the first frame after a death.
                if (!calledOnce)
                {
                    ActivateRB(true);
                    calledOnce = true;
                    // Mass times 10 as an impulse gives a forward velocity change of 10 units per
                    // second for any mass.
                    thisRB.AddForce(thisRB.mass * 10 * transform.forward, ForceMode.Impulse);
                    backSeater.KilledByNPC_OneHIT(-backSeater.transform.forward);
                    if (runParticles != null)
                        runParticles.gameObject.SetActive(false);
                }
            }
            else if (backSeater.isDead && !calledOnce)
            {
                ActivateRB(true);
                calledOnce = true;
                thisRB.AddForce(thisRB.mass * 10 * transform.forward, ForceMode.Impulse);
                theRider.KilledByNPC_OneHIT(-backSeater.transform.forward);
                if (runParticles != null)
                    runParticles.gameObject.SetActive(false);
            }
        }
        // Also runs after the crash.
        if (currentIndex >= shootingIndex)
            allowedToAttack = true;
        else
            allowedToAttack = false;
    }

    public void ActivateRB(bool flag)
    {
        thisRB.isKinematic = !flag;
        thisBC.enabled = flag;
    }
}
