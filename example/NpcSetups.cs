using UnityEngine;
using static Kit;

public static partial class Scenes
{
    /// <summary>The people's set-ups of secondary levels 6 to 10, besides each level's two
    /// enemies and its civilian.</summary>
    static void Setups(Transform level, int index, Player_UI pui)
    {
        switch (index)
        {
            case 5:
                // Idle and patrol: a walker whose path ends in an escape, and a caller.
                Enemy_AI walker = Npc(level, "Walker", "Enemy", new Vector3(-12, 0, 30), pui);
                walker.idleBehaviour = Enemy_AI.behaviours.walk;
                walker.idleWalkPoints = new[] { Point(level, "WalkPoint1", new Vector3(-12, 0, 34)), Point(level, "WalkPoint2", new Vector3(-12, 0, 38)) };
                walker.walkSpeed = 2;
                walker.minIdleWaitTime = walker.maxIdleWaitTime = 1;
                walker.cyclicPath = false;
                walker.gameOverOnPathEnd = true;
                Npc(level, "Caller", "Enemy", new Vector3(14, 0, 35), pui).customIdleState = 3;
                break;
            case 6:
                // Alert and cover: the level's enemies run for the free hiding spots.
                Make<Hiding_Spot>("HidingSpot1", level).transform.localPosition = new Vector3(4, 0, 42);
                Make<Hiding_Spot>("HidingSpot2", level).transform.localPosition = new Vector3(16, 0, 47);
                break;
            case 7:
                // Attack: a gunman near the crate goes for the player once alerted.
                Enemy_AI gunman = Npc(level, "Gunman", "Enemy", new Vector3(-2, 0, 33), pui);
                gunman.stats.canAttack = true;
                gunman.playerKillMSG = "You were shot!";
                break;
            case 8:
                // A robber who shoots two bystanders in turn.
                Enemy_AI robber = Npc(level, "Robber", "Enemy", new Vector3(20, 0, 20), pui);
                robber.stats.canAttack = true;
                robber.enemyMood = Enemy_AI.mood.attacking;
                robber.maxAttackDist = 30;
                robber.targetKillTime = 1;
                robber.escapePath = new[] { Point(level, "RobberExit", new Vector3(40, 0, 20)) };
                robber.attackTarget = Npc(level, "Bystander1", "Civilian", new Vector3(22, 0, 30), pui).transform;
                robber.otherAttackTargets.Add(Npc(level, "Bystander2", "Civilian", new Vector3(26, 0, 30), pui).transform);
                break;
        }
    }

    static Transform Point(Transform level, string name, Vector3 at)
    {
        Transform t = Obj(name, level).transform;
        t.localPosition = at;
        return t;
    }
}
