/*
 * Adds the extra people, vehicles and scripted events of particular levels, built from Npc and
 * Drone in MissionScene and from the Point and Vehicle helpers here. Level calls Setups for
 * Secondary levels with the zero-based level index, ZombieSpawner for zombie levels and
 * TutorialSteps for the tutorial. Positions given here are local to the level transform. Point
 * makes the empty transforms used as paths, spots and targets, and Vehicle builds a moving body
 * with its path points and at most one passenger.
 */
using UnityEngine;
using static Kit;

public static partial class Scenes
{
    /// <summary>The people's set-ups of secondary levels 6 to 10, besides each level's two
    /// enemies and its civilian.</summary>
    static void Setups(Transform level, int index, Player_UI pui)
    {
        // Case n is for the level named n + 1, because Level passes a zero-based index. For
        // example, case 5 is "Secondary_Level_6".
        switch (index)
        {
            case 5:
                // Idle and patrol: a walker whose path ends in an escape, and a caller.
                Enemy_AI walker = Npc(level, "Walker", "Enemy", new Vector3(-12, 0, 30), pui);
                // The walker goes 4 m and then 8 m forward along z and stops. Because the path is
                // not cyclic and gameOverOnPathEnd is set, reaching the last point ends the game.
                walker.idleWalkPoints = new[] { Point(level, "WalkPoint1", new Vector3(-12, 0, 34)), Point(level, "WalkPoint2", new Vector3(-12, 0, 38)) };
                walker.GetComponent<Set_My_Mood>().Idle_Walk();
                // Waits exactly 1 between points, since the minimum and the maximum are equal.
                walker.minIdleWaitTime = walker.maxIdleWaitTime = 1;
                walker.cyclicPath = false;
                walker.gameOverOnPathEnd = true;
                // A second NPC set to its idle-call preset.
                Npc(level, "Caller", "Enemy", new Vector3(14, 0, 35), pui).GetComponent<Set_My_Mood>().Idle_Call();
                break;
            case 6:
                // Alert and cover: the level's enemies run for the free hiding spots.
                Make<Hiding_Spot>("HidingSpot1", level).transform.localPosition = new Vector3(4, 0, 42);
                Make<Hiding_Spot>("HidingSpot2", level).transform.localPosition = new Vector3(16, 0, 47);
                break;
            case 7:
                // Attack: a gunman near the crate goes for the player once alerted.
                Enemy_AI gunman = Npc(level, "Gunman", "Enemy", new Vector3(-2, 0, 33), pui);
                // Allowed to attack, with its own message when it kills the player.
                gunman.stats.canAttack = true;
                gunman.playerKillMSG = "You were shot!";
                break;
            case 8:
                // A robber who shoots two bystanders in turn.
                Enemy_AI robber = Npc(level, "Robber", "Enemy", new Vector3(6, 0, 26), pui);
                robber.stats.canAttack = true;
                // Starts the level already attacking, with a 30 attack range and 8 as its target
                // kill time.
                robber.enemyMood = Enemy_AI.mood.attacking;
                robber.maxAttackDist = 30;
                robber.targetKillTime = 8;
                robber.escapePath = new[] { Point(level, "RobberExit", new Vector3(40, 0, 20)) };
                // The first bystander is the main target and the second waits in
                // otherAttackTargets; both are civilians, so the player must not hit them.
                robber.attackTarget = Npc(level, "Bystander1", "Civilian", new Vector3(24, 0, 32), pui).transform;
                robber.otherAttackTargets.Add(Npc(level, "Bystander2", "Civilian", new Vector3(-18, 0, 30), pui).transform);
                break;
            case 9:
                // A captor who shoots his hostage when his time is up.
                Enemy_AI hostage = Npc(level, "Hostage", "Civilian", new Vector3(-9, 0, 42), pui);
                hostage.GetComponent<Set_My_Mood>().HostageStand();
                Enemy_AI captor = Npc(level, "Captor", "Enemy", new Vector3(-6, 0, 40), pui);
                // The captor is linked to the hostage NPC and has 6 as his kill time.
                captor.GetComponent<Set_My_Mood>().Captor();
                captor.hostage = hostage;
                captor.hostageKillTime = 6;
                break;
            case 10:
                // An escape over a ladder to a rope lift on the roof.
                Enemy_AI escaper = Npc(level, "Escaper", "Enemy", new Vector3(-10, 0, 35), pui);
                escaper.enemyMood = Enemy_AI.mood.escaping;
                // The ladder's nodes carry start- and stop-climb triggers. The 6 m rise from y = 0
                // to y = 6 is the climb.
                Transform bottom = Point(level, "LadderBottom", new Vector3(-10, 0, 41));
                bottom.gameObject.AddComponent<Node_Behaviour>().trigger = Node_Behaviour.customTrigger.startClimbLadder;
                Transform top = Point(level, "LadderTop", new Vector3(-10, 6, 41));
                top.gameObject.AddComponent<Node_Behaviour>().trigger = Node_Behaviour.customTrigger.stopClimbLadder;
                // Order of the escape: EscapeStart, then LadderBottom, LadderTop and Roof. With
                // grabPointOnPathEnd set, the escaper then takes the rope attach point on the lift
                // 2 m past the roof point.
                escaper.escapePath = new[] { Point(level, "EscapeStart", new Vector3(-10, 0, 38)), bottom, top, Point(level, "Roof", new Vector3(-14, 6, 41)) };
                escaper.grabPointOnPathEnd = true;
                Lift_Script lift = Make<Lift_Script>("Lift", level);
                lift.transform.localPosition = new Vector3(-16, 6, 41);
                lift.seater = escaper;
                lift.liftMovementSpeed = 1;
                lift.scaleFactor = 0.5f;
                lift.leftRope = Obj("LeftRope", lift.transform).transform;
                lift.rightRope = Obj("RightRope", lift.transform).transform;
                escaper.ropeAttachTransform = Obj("RopeAttach", lift.transform).transform;
                break;
            case 11:
                // Two men meet, talk and leave.
                Enemy_AI a = Npc(level, "Contact1", "Enemy", new Vector3(-8, 0, 30), pui);
                Enemy_AI b = Npc(level, "Contact2", "Enemy", new Vector3(-2, 0, 30), pui);
                // Each tuple gives a man, his partner, his meeting spot and his exit. The spots
                // are 2 m apart at z = 32, and the exits lead in opposite directions, to x = −20
                // and x = 10.
                foreach (var (guy, other, spot, end) in new[] { (a, b, new Vector3(-6, 0, 32), new Vector3(-20, 0, 32)), (b, a, new Vector3(-4, 0, 32), new Vector3(10, 0, 32)) })
                {
                    guy.enemyMood = Enemy_AI.mood.meeting;
                    guy.walkSpeed = 1.5f;
                    guy.meetingTime = 2;
                    guy.meetingConversationAnimation = "Talk";
                    guy.otherGuy = other.transform;
                    // The point names are built from each man's object name, so the two men's
                    // points never share a name.
                    guy.meetingSpot = Point(level, guy.name + "_Spot", spot);
                    guy.endSpot = Point(level, guy.name + "_End", end);
                }
                break;
            case 12:
                // A car waiting for its driver, and traffic going round.
                Enemy_AI driver = Npc(level, "Driver", "Enemy", new Vector3(8, 0, 40), pui);
                // The car's one passenger is the driver, flagged as the target it waits for; it
                // drives to (15, 0, 70).
                Vehicle(level, "Car", new Vector3(15, 0, 30), Vehicle_Script.typeOfConfigs.drive, pui,
                    new Vehicle_Script.passengers { passenger = driver.gameObject, waitedTarget = true }, new Vector3(15, 0, 70));
                // Traffic has no passenger, so Vehicle gives it an empty passenger array, and it
                // has two path points.
                Vehicle(level, "Traffic", new Vector3(-20, 0, 60), Vehicle_Script.typeOfConfigs.traffic, pui, null, new Vector3(-20, 0, 80), new Vector3(-20, 0, 100));
                break;
            case 13:
                // A bus that picks its target up, and a van that drops a gunman off.
                Enemy_AI rider = Npc(level, "Rider", "Enemy", new Vector3(-13, 0, 50), pui);
                Vehicle_Script bus = Vehicle(level, "Bus", new Vector3(-15, 0, 62), Vehicle_Script.typeOfConfigs.picker, pui,
                    new Vehicle_Script.passengers { passenger = rider.gameObject, pickPosition = 1, primeTarget = true }, new Vector3(-15, 0, 50), new Vector3(-15, 0, 20));
                bus.gameOverMessage = "The target got away!";
                bus.gameOverTime = 1;
                Enemy_AI dropped = Npc(level, "Dropped", "Enemy", new Vector3(18, 0, 40), pui);
                Vehicle(level, "Van", new Vector3(18, 0, 60), Vehicle_Script.typeOfConfigs.dropper, pui,
                    new Vehicle_Script.passengers { passenger = dropped.gameObject, dropPosition = 1 }, new Vector3(18, 0, 42), new Vector3(18, 0, 20));
                break;
            case 14:
                // A bike with a rider and a gunman on the back, a zipliner and a paraglider.
                GameObject bike = Obj("Bike", level);
                bike.transform.localPosition = new Vector3(0, 0, 40);
                bike.AddComponent<BoxCollider>().size = new Vector3(0.6f, 1, 2);
                bike.AddComponent<Rigidbody>();
                Bike_Script bs = AsBuilt(bike.AddComponent<Bike_Script>());
                bs.speed = 0.3f;
                bs.shootingIndex = 2;
                // Three bike points along x at z = 40; shootingIndex is 2.
                bs.bikePath = new System.Collections.Generic.List<Transform> { Point(level, "BikePoint1", new Vector3(0, 0, 40)), Point(level, "BikePoint2", new Vector3(20, 0, 40)), Point(level, "BikePoint3", new Vector3(50, 0, 40)) };
                bs.theRider = Npc(level, "BikeRider", "Enemy", new Vector3(0, 0, 40), pui);
                bs.backSeater = Npc(level, "BackSeater", "Enemy", new Vector3(-1, 0, 40), pui);
                foreach (Enemy_AI seat in new[] { bs.theRider, bs.backSeater })
                {
                    seat.enemyMood = Enemy_AI.mood.biking;
                    seat.theBike = bs;
                }
                // The rider sits 0.3 m ahead of the bike's origin and the back seater 0.8 m behind
                // it.
                bs.theRider.posOffset = new Vector3(0, 0, 0.3f);
                bs.backSeater.posOffset = new Vector3(0, 0, -0.8f);
                bs.backSeater.isBikeAttacker = true;
                bs.backSeater.theGun = Obj("BikeGun", bs.backSeater.transform);
                bs.backSeater.theBikeTarget = Npc(level, "BikeVictim", "Civilian", new Vector3(20, 0, 80), pui);
                // The back seater is the bike's attacker, with its own gun and a civilian victim;
                // counterToKill is 2.
                bs.backSeater.counterToKill = 2;

                zipLine_Script zip = Make<zipLine_Script>("Zipline", level);
                zip.zipLineHandle = Point(level, "ZipHandle", new Vector3(-20, 10, 60));
                zip.movementPath = new[] { Point(level, "ZipEnd", new Vector3(-10, 2, 45)) };
                zip.startTransition = true;
                zip.zipLiningSpeed = 3;
                // One enemy on the zipline, matching the single zipliner given sequence 1 below.
                zip.noEnemies = 1;
                Enemy_AI zipliner = Npc(level, "Zipliner", "Enemy", new Vector3(-20, 8, 60), pui);
                zipliner.enemyMood = Enemy_AI.mood.ziplining;
                zipliner.theZS = zip;
                zipliner.zipLineSequence = 1;
                // The zipliner hangs 2 m below the handle.
                zipliner.zipLiningPosOffset = new Vector3(0, -2, 0);

                GameObject glider = Obj("Glider", level);
                glider.transform.localPosition = new Vector3(-30, 20, 70);
                GameObject chute = Obj("Parachute", glider.transform);
                Rigidbody chuteBody = chute.AddComponent<Rigidbody>();
                chuteBody.drag = 2;
                Parachute_Script ps = chute.AddComponent<Parachute_Script>();
                // An upward force equal to gravity's size, for example 9.81 under Unity's default
                // gravity.
                ps.continousForce = -Physics.gravity.y;
                ps.glideSpeed = 3;
                Transform landing = Point(level, "LandingSpot", new Vector3(-30, 0, 55));
                ps.path = new[] { landing };
                // The paraglider is parented to the parachute at zero offset, so it moves with the
                // chute.
                Enemy_AI paraglider = Npc(chute.transform, "Paraglider", "Enemy", Vector3.zero, pui);
                paraglider.enemyMood = Enemy_AI.mood.paragliding;
                paraglider.parachute = chute;
                paraglider.parachuteWeight = Obj("ParachuteWeight", chute.transform);
                paraglider.landingSpot = landing;
                // Landing at the spot ends the game with the message below.
                paraglider.gameOverOnLanding = true;
                paraglider.gameOverMSGParachute = "The paraglider landed!";
                break;
            case 15:
                // A scouting drone going round, a bomber and a chopper waiting for its passengers.
                Drone_Script scout = Drone(level, "ScoutDrone", new Vector3(-10, 6, 45), pui, false);
                Drone_Script bomber = Drone(level, "Bomber", new Vector3(30, 8, 30), pui, false);
                // The bomber replaces the scouting path that Drone made with a two-point bomb run;
                // Drone's own two points stay in the level.
                bomber.actions = Drone_Script.typeOfActions.bombing;
                bomber.movementSpeed = 3;
                bomber.droneBombTimer = 2;
                bomber.reconPath = new[] { Point(level, "BombRun", new Vector3(30, 8, 45)), Point(level, "BombTarget", new Vector3(30, 8, 60)) };
                bomber.bombLED = Obj("BombLED", bomber.transform);
                bomber.droneExplodeObj = Obj("Explosion", bomber.transform, false);
                Drone_Script chopper = Drone(level, "Chopper", new Vector3(-25, 10, 50), pui, false);
                chopper.actions = Drone_Script.typeOfActions.chopper;
                chopper.movementSpeed = 4;
                // The chopper flies one way to ChopperAway, carrying the pilot and the sniper.
                chopper.cyclicPath = false;
                chopper.reconPath = new[] { Point(level, "ChopperAway", new Vector3(-25, 10, 90)) };
                Enemy_AI pilot = Npc(level, "Pilot", "Enemy", new Vector3(-25, 6, 50), pui);
                Enemy_AI sniper = Npc(level, "ChopperSniper", "Enemy", new Vector3(-23, 6, 50), pui);
                // The sniper's custom idle is stored as the enum's int value.
                sniper.customIdleState = (int)Enemy_AI.customIdle.Sniping;
                chopper.chopperPassengers = new[] { pilot, sniper };
                break;
            case 16:
                // The fuse smoke, and the player flown round in a helicopter.
                Custom_Events fuse = Make<Custom_Events>("FuseEvent", level);
                // Each Custom_Events object picks its behaviour through levelUse; this one has a 3
                // fuse timer and its own smoke.
                fuse.levelUse = "Bank Fuse";
                fuse.fuseTimer = 3;
                fuse.theFuseSmoke = Make<ParticleSystem>("FuseSmoke", fuse.transform);
                Custom_Events heli = Make<Custom_Events>("HeliEvent", level);
                heli.levelUse = "Helicopter";
                heli.player = pui.transform;
                heli.heliInterior = Point(level, "HeliInterior", new Vector3(0, 15, 0));
                heli.heliRotor = Obj("HeliRotor", heli.heliInterior).transform;
                heli.heliInteriorPath = new[] { Point(level, "HeliPath1", new Vector3(0, 15, 10)), Point(level, "HeliPath2", new Vector3(10, 15, 20)), Point(level, "HeliPath3", new Vector3(20, 15, 20)) };
                heli.heliLookPoints = new[] { Point(level, "HeliLook1", new Vector3(0, 0, 40)), Point(level, "HeliLook2", new Vector3(20, 0, 40)) };
                // Look point indices 0 and 1 refer to the two entries of heliLookPoints.
                heli.heliLookPointIndices = new[] { 0, 1 };
                heli.heliSpeed = 5;
                break;
            case 17:
                // The player rides in a car.
                Custom_Events ride = Make<Custom_Events>("CarEvent", level);
                ride.levelUse = "Car";
                ride.playerCar = pui.transform;
                // The player's car is a traffic vehicle with no passenger, running from the level
                // origin through z = 20 to z = 60.
                ride.car = Vehicle(level, "PlayerCar", new Vector3(0, 0, 0), Vehicle_Script.typeOfConfigs.traffic, pui, null, new Vector3(0, 0, 20), new Vector3(0, 0, 60)).transform;
                ride.carSitOffset = new Vector3(0, 0.5f, 0);
                break;
        }
    }

    /// <summary>Zombies spawned in turn on two paths.</summary>
    static void ZombieSpawner(Transform level, Player_UI pui)
    {
        // Zombies come from a prefab every 4, over two spawn paths.
        Custom_Events spawner = Make<Custom_Events>("ZombieSpawner", level);
        spawner.levelUse = "Zombie";
        spawner.player = pui.transform;
        spawner.zombieSpawnTime = 4;
        // The zombie template is a normal Npc with the "Zombie" tag, stored as a prefab.
        Enemy_AI zombie = Npc(level, "Zombie", "Zombie", Vector3.zero, pui);
        spawner.zombiePFB = zombie.gameObject.AsPrefab();
        spawner.zombieSpawnPositions = new[] {
            new Custom_Events.spawnInfo { spawnPoint = Point(level, "ZombieSpawn1", new Vector3(-10, 0, 50)), path = new[] { Point(level, "ZombieGoal1", new Vector3(-4, 0, 10)) } },
            new Custom_Events.spawnInfo { spawnPoint = Point(level, "ZombieSpawn2", new Vector3(10, 0, 50)), path = new[] { Point(level, "ZombieGoal2", new Vector3(4, 0, 10)) } } };
    }

    /// <summary>The tutorial mission's steps, with their dialogue and the target in front.</summary>
    static void TutorialSteps(Transform level, Player_UI pui)
    {
        Custom_Events tut = Make<Custom_Events>("TutorialEvent", level);
        tut.levelUse = "Tutorial";
        tut.thePUI = pui;
        // Needs MissionScene's HUD to exist before the tutorial level is built. Find returns null
        // for a renamed child, and .gameObject then throws.
        Transform canvas = GameObject.Find("Canvas").transform, hud = canvas.Find("HUD");
        tut.shootBTN = hud.Find("ShootButton").gameObject;
        tut.pauseBTN = hud.Find("PauseButton").gameObject;
        tut.reloadBTN = hud.Find("ReloadButton").gameObject;
        tut.touchPad = hud.Find("MovePad").GetComponent<Movement_Pad>();
        tut.targetBlip = Obj("TargetBlip", level);
        // The tutorial UI and both dialogue panels are made with false as the third argument.
        tut.tutorialUI = Obj("TutorialUI", canvas, false);
        tut.firstDialogueUI = Obj("TutorialFirstDialogue", tut.tutorialUI.transform, false);
        Btn("TutorialContinueButton", tut.firstDialogueUI.transform, tut.ContinueAfterFirstDialogue);
        tut.otherDialogueUI = Obj("TutorialDialogue", tut.tutorialUI.transform, false);
        tut.otherDialoguesText = Label("TutorialText", tut.otherDialogueUI.transform);
    }

    /// <summary>
    /// Builds a vehicle with a 2 × 1.5 × 4 box, speed 5 and a 0.5 pause at each point. One path
    /// point is made per vector, named after the vehicle, such as "Car_Path1"; a null passenger
    /// gives an empty passenger array.
    /// </summary>
    static Vehicle_Script Vehicle(Transform level, string name, Vector3 at, Vehicle_Script.typeOfConfigs config, Player_UI pui, Vehicle_Script.passengers passenger, params Vector3[] path)
    {
        GameObject body = Obj(name, level);
        body.transform.localPosition = at;
        body.AddComponent<BoxCollider>().size = new Vector3(2, 1.5f, 4);
        Vehicle_Script v = AsBuilt(body.AddComponent<Vehicle_Script>());
        v.thePUI = pui;
        v.config = config;
        v.speed = 5;
        v.pauseAtPoints = 0.5f;
        v.pathPoints = new Transform[path.Length];
        for (int i = 0; i < path.Length; i++) v.pathPoints[i] = Point(level, name + "_Path" + (i + 1), path[i]);
        v.allPassengers = passenger == null ? new Vehicle_Script.passengers[0] : new[] { passenger };
        return v;
    }

    /// <summary>
    /// Makes an empty transform under the level at the given local position, for use as a path
    /// point, spot or target.
    /// </summary>
    static Transform Point(Transform level, string name, Vector3 at)
    {
        Transform t = Obj(name, level).transform;
        t.localPosition = at;
        return t;
    }
}
