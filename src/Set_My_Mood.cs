/*
 * Switches the Enemy_AI on the same object into one of several idle set-ups. Every method sets the
 * mood to Idle, zeroes waitToWalk, clears updateYWalk and picks customIdleState and idleBehaviour;
 * the hostage methods also set hostageType. All but Idle_Walk, Idle_Call and Rope drop the idle
 * walk points.
 */
using UnityEngine;


[RequireComponent (typeof(Enemy_AI))]
public class Set_My_Mood : MonoBehaviour {

    /// <summary>
    /// Must be assigned in the inspector; RequireComponent only ensures an Enemy_AI exists and does
    /// not fill this field.
    /// </summary>
    public Enemy_AI theEAI;

    public void Idle_Stand() {
        theEAI.enemyMood = Enemy_AI.mood.Idle;
        theEAI.waitToWalk = 0f;
        theEAI.updateYWalk = false;
        theEAI.customIdleState = 0;
        theEAI.idleBehaviour = Enemy_AI.behaviours.stand;
        // Array.Clear nulls the entries of the existing array, which any other holder of that same
        // array also sees, and throws if the field is null; the field then gets a fresh empty
        // array.
        System.Array.Clear(theEAI.idleWalkPoints, 0, theEAI.idleWalkPoints.Length);
        theEAI.idleWalkPoints = new Transform[0];
    }

    /// <summary>
    /// Keeps idleWalkPoints, unlike the standing, sitting and talking variants.
    /// </summary>
    public void Idle_Walk()
    {
        theEAI.enemyMood = Enemy_AI.mood.Idle;
        theEAI.waitToWalk = 0f;
        theEAI.updateYWalk = false;
        theEAI.customIdleState = 0;
        theEAI.idleBehaviour = Enemy_AI.behaviours.walk;
    }

    public void Idle_Sit()
    {
        theEAI.enemyMood = Enemy_AI.mood.Idle;
        theEAI.waitToWalk = 0f;
        theEAI.updateYWalk = false;
        theEAI.customIdleState = 0;
        theEAI.idleBehaviour = Enemy_AI.behaviours.sit;
        System.Array.Clear(theEAI.idleWalkPoints, 0, theEAI.idleWalkPoints.Length);
        theEAI.idleWalkPoints = new Transform[0];
    }

    public void Idle_Talk()
    {
        theEAI.enemyMood = Enemy_AI.mood.Idle;
        theEAI.waitToWalk = 0f;
        theEAI.updateYWalk = false;
        theEAI.customIdleState = 0;
        theEAI.idleBehaviour = Enemy_AI.behaviours.talk;
        System.Array.Clear(theEAI.idleWalkPoints, 0, theEAI.idleWalkPoints.Length);
        theEAI.idleWalkPoints = new Transform[0];
    }

    /// <summary>
    /// Same as Idle_Stand but with customIdleState 3, and the walk points are kept.
    /// </summary>
    public void Idle_Call()
    {
        theEAI.enemyMood = Enemy_AI.mood.Idle;
        theEAI.waitToWalk = 0f;
        theEAI.updateYWalk = false;
        theEAI.customIdleState = 3;
        theEAI.idleBehaviour = Enemy_AI.behaviours.stand;
    }

    /// <summary>
    /// The three hostage methods share customIdleState 5 and the stand behaviour and differ only in
    /// the hostageType string.
    /// </summary>
    public void HostageCaptured()
    {
        theEAI.enemyMood = Enemy_AI.mood.Idle;
        theEAI.waitToWalk = 0f;
        theEAI.updateYWalk = false;
        theEAI.customIdleState = 5;
        theEAI.idleBehaviour = Enemy_AI.behaviours.stand;
        theEAI.hostageType = "Captured";
        System.Array.Clear(theEAI.idleWalkPoints, 0, theEAI.idleWalkPoints.Length);
        theEAI.idleWalkPoints = new Transform[0];
    }

    public void HostageStand()
    {
        theEAI.enemyMood = Enemy_AI.mood.Idle;
        theEAI.waitToWalk = 0f;
        theEAI.updateYWalk = false;
        theEAI.customIdleState = 5;
        theEAI.idleBehaviour = Enemy_AI.behaviours.stand;
        theEAI.hostageType = "Standing";
        System.Array.Clear(theEAI.idleWalkPoints, 0, theEAI.idleWalkPoints.Length);
        theEAI.idleWalkPoints = new Transform[0];
    }

    public void HostageSeated()
    {
        theEAI.enemyMood = Enemy_AI.mood.Idle;
        theEAI.waitToWalk = 0f;
        theEAI.updateYWalk = false;
        theEAI.customIdleState = 5;
        theEAI.idleBehaviour = Enemy_AI.behaviours.stand;
        theEAI.hostageType = "Sitting";
        System.Array.Clear(theEAI.idleWalkPoints, 0, theEAI.idleWalkPoints.Length);
        theEAI.idleWalkPoints = new Transform[0];
    }

    /// <summary>
    /// customIdleState 6, with the walk points cleared.
    /// </summary>
    public void Captor()
    {
        theEAI.enemyMood = Enemy_AI.mood.Idle;
        theEAI.waitToWalk = 0f;
        theEAI.updateYWalk = false;
        theEAI.customIdleState = 6;
        theEAI.idleBehaviour = Enemy_AI.behaviours.stand;
        System.Array.Clear(theEAI.idleWalkPoints, 0, theEAI.idleWalkPoints.Length);
        theEAI.idleWalkPoints = new Transform[0];
    }

    /// <summary>
    /// customIdleState 8; like Idle_Call it leaves idleWalkPoints untouched.
    /// </summary>
    public void Rope()
    {
        theEAI.enemyMood = Enemy_AI.mood.Idle;
        theEAI.waitToWalk = 0f;
        theEAI.updateYWalk = false;
        theEAI.customIdleState = 8;
        theEAI.idleBehaviour = Enemy_AI.behaviours.stand;
    }

}
