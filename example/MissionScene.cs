/*
 * Builds the whole mission scene in code: the sound, time and weather managers, one ground box,
 * the player with its cameras, guns and HUD, the briefing, result and pause screens, and then four
 * level managers filled with levels. MissionScene makes objects through the Kit helpers and wires
 * them straight into the fields of Player_UI, Player_Fire, Player_Scoping and the other player
 * components, so later code reaches them through those fields rather than by lookup. Level builds
 * one level's objects and returns its levelInfo, calling Npc, Drone and the set-up builders, and
 * Npc calls Part for each hit box. The HUD has to exist before any level is built, because the
 * tutorial's steps find its buttons by name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using static Kit;

public static partial class Scenes
{
    /// <summary>Layers the mission scene uses: body parts answer the scope's second ray.</summary>
    public const int BodyPartLayer = 8;

    /// <summary>The mission scene: the player, the level managers with their levels, and the
    /// sound, time and weather managers.</summary>
    static void MissionScene()
    {
        // Parent of the HUD, the result screens, the skip buttons and the loading UI;
        // TutorialSteps finds it again by the name "Canvas", so the name must stay.
        Transform canvas = Obj("Canvas").transform;
        Game_Time_Manager gtm = Obj("Game_Time_Manager").AddComponent<Game_Time_Manager>();
        Music_Manager music = Obj("Music_Manager").AddComponent<Music_Manager>();
        // The music manager gets the same Game_Time_Manager that Player_Fire receives below.
        music.gtm = gtm;
        Transform musics = Obj("BG_Musics", music.transform).transform;
        Transform sounds = Obj("Sound_Effects", music.transform).transform;
        Transform timeless = Obj("Time_Indi_Sounds", music.transform).transform;
        Sound("BG_1", musics);
        // Sounds go into three groups under the music manager: background music, effects, and
        // sounds kept under Time_Indi_Sounds.
        foreach (string s in new[] { "Gun_Fire", "Explosion", "Thunder" }) Sound(s, sounds);
        foreach (string s in new[] { "Level_Failed", "Level_Complete", "Before_Hit" }) Sound(s, timeless);
        music.ReInitialize();
        // allSounds takes only the effect group's AudioSources, inactive ones included, so the
        // background and Time_Indi_Sounds groups are left out of it.
        music.allSounds = sounds.GetComponentsInChildren<AudioSource>(true);
        Rain_System rain = Obj("Rain").AddComponent<Rain_System>();
        rain.lightingAnime = Make<Animator>("Lightning", rain.transform);
        rain.thunder = Sound("Thunder", rain.transform);
        rain.nightSky = new Material { name = "NightSky" };
        // The ground under every level; the levels stand 200 m apart along x.
        BoxCollider ground = Make<BoxCollider>("Ground");
        // Worked example: with 10 secondary titles the box is 2200 m wide and centred at x = 900,
        // so it runs from −200 to 2000 and covers level offsets 0 to 1800 with 200 m to spare on
        // each side.
        ground.size = new Vector3(200 * MissionTitles[0].Length + 200, 1, 400);
        ground.transform.position = new Vector3(100 * MissionTitles[0].Length - 100, -0.5f, 0);

        // The player.
        GameObject player = Obj("Player");
        player.tag = "Player";
        // Lifting the capsule's centre by 1 m puts its bottom at the player's origin, given the
        // default 2 m height.
        player.AddComponent<CapsuleCollider>().center = new Vector3(0, 1, 0);
        Player_UI pui = player.AddComponent<Player_UI>();
        Player_Fire pf = player.AddComponent<Player_Fire>();
        Player_Scoping ps = player.AddComponent<Player_Scoping>();
        Player_Scope_Movement psm = player.AddComponent<Player_Scope_Movement>();
        Player_Guns pg = player.AddComponent<Player_Guns>();
        Player_Enemy_Stats pes = player.AddComponent<Player_Enemy_Stats>();
        // Same 2 s as each gun's reloadAnimationDuration below; every gun shares this one
        // Reloading_Script.
        player.AddComponent<Reloading_Script>().reloadAnimationDuration = 2f;
        // One Music_Manager serves both firing and the UI.
        pf.theMM = pui.theMM = music;
        pf.theGTM = gtm;
        pui.forwardTap = Sound("forwardTap", player.transform);
        pui.backTap = Sound("backTap", player.transform);
        ps.scopeClick = Sound("scopeClick", player.transform);

        Transform body = Obj("PlayerBody", player.transform).transform;
        // Eye height of 1.6 m; the scope camera copies this value once below, so moving the body
        // later does not move the camera.
        body.localPosition = new Vector3(0, 1.6f, 0);
        psm.currentPlayerMovableTransform = body;
        Camera scopeCam = Make<Camera>("ScopeCamera", player.transform);
        scopeCam.transform.localPosition = body.localPosition;
        Camera third = Make<Camera>("ThirdPersonCamera", player.transform);
        third.tag = "MainCamera";
        psm.scopeCam = scopeCam.transform;
        psm.thirdPersonCam = third.transform;
        // Scoping and the UI get the same two cameras, so both switch between the same scope and
        // third-person views.
        ps.scopeCam = pui.scopeCamera = scopeCam;
        ps.thirdPersonCam = pui.thirdPersonCam = third;
        pf.bulletCam = Make<Camera>("BulletCamera", player.transform);
        // The follower observes the bullet camera's transform.
        pf.theFollower = AsBuilt(Make<Simple_Follow>("BulletFollower", player.transform));
        pf.theFollower.observer = pf.bulletCam.transform;
        // Parented to the body, so the bullet camera's starting point follows the aim; it is also
        // the only entry of bulletCamInitPoints.
        pf.bulletCamInit = Obj("BulletCamInit", body).transform;
        // This MotionBlur is also the only entry of pui.theMB further down.
        pf.iEs = pf.bulletCam.gameObject.AddComponent<MotionBlur>();
        pui.theSSC = pf.bulletCam.gameObject.AddComponent<Screenshot_Camera>();
        pf.playerMesh = Obj("PlayerMesh", player.transform, false);
        pf.bulletPrefab = Bullet();
        // Each blood list has a single prefab, and enemyBlood reuses the same object as
        // nullBloods[0].
        pf.headBloods = new[] { Obj("HeadBlood").AsPrefab() };
        pf.bodyBloods = new[] { Obj("BodyBlood").AsPrefab() };
        pf.nullBloods = new[] { Obj("Blood").AsPrefab() };
        pf.enemyBlood = pf.nullBloods[0];
        // Fills public Player_Fire fields by their exact names through reflection. A renamed field
        // makes GetField return null and SetValue throw at run time, with no compile error.
        foreach (string effect in new[] { "bulletMark", "bloodDecal", "explosionObj", "fireObj", "suckObj", "gravityObj", "decoyMine" })
            typeof(Player_Fire).GetField(effect).SetValue(pf, Obj(effect).AsPrefab());
        pg.bulletCamInitPoints = new[] { pf.bulletCamInit };
        pg.allAbilities = Abilities();
        pg.correspondingPFNames = AbilityKeys;
        ps.zoomMethod = Player_Scoping.zoomType.Slider;
        // The first ray uses Unity's default raycast layers minus layer 8, so body parts never
        // block it. The second mask, 1 << 8 = 256, hits body parts only.
        ps.shootDetectionLayer = Physics.DefaultRaycastLayers & ~(1 << BodyPartLayer);
        ps.enemBodyPartLayer = 1 << BodyPartLayer;
        // Starts at 0.
        ps.antiBullet = 0;

        // The level managers come after the player, so that the intro's slow motion plays behind
        // the briefing.
        string[] managerNames = { "Secondary", "Primary", "Zombie", "Tutorial" };
        // Managers are made here, before the guns and HUD, and filled with levels only after the
        // HUD exists.
        var managers = new Level_Stats[managerNames.Length];
        for (int m = 0; m < managerNames.Length; m++)
        {
            // The holder's third argument is true only for the first manager, Secondary, and false
            // for the other three.
            GameObject holder = Obj(managerNames[m] + "_Levels", null, m == 0);
            // Each manager also carries a Start_Cinematics, which the second manager loop wires
            // up.
            managers[m] = Obj(managerNames[m] + "_Manager", holder.transform).AddComponent<Level_Stats>();
            managers[m].gameObject.AddComponent<Start_Cinematics>();
        }

        // The guns, with the shop's upgrade tables.
        pg.allGuns = new Gun_Script[GunNames.Length];
        for (int i = 0; i < GunNames.Length; i++)
        {
            // Guns hang under the body, so they move with the transform that scope movement
            // controls.
            GameObject gunObj = Obj("Gun_" + i, body);
            Gun_Script gun = gunObj.AddComponent<Gun_Script>();
            // Zoom range of the gun: from 1 up to the initialZoom of the upgrade table that
            // GunUpgrades builds for gun i.
            gun.maxZoom = GunUpgrades(gunObj, i, false).GetComponent<Upgradation_Info>().initialZoom;
            gun.minZoom = 1;
            // Every gun starts with the same stats: 300 muzzle velocity, 2 s reload and 0.8 s
            // between shots.
            gun.gunStats = new Gun_Script.Stats { muzzleVelocity = 300, reloadAnimationDuration = 2f, timeBetweenShots = 0.8f };
            gun.gunScopePoint = Obj("ScopePoint", gunObj.transform).transform;
            gun.gunSpawnPoint = Obj("SpawnPoint", gunObj.transform).transform;
            // The bullet spawns 1 m ahead of the gun.
            gun.gunSpawnPoint.localPosition = new Vector3(0, 0, 1);
            gun.thirdCamPoint = Obj("ThirdCamPoint", gunObj.transform).transform;
            // The third-person view sits 0.5 m right of the gun, 0.3 m above it and 1.5 m behind
            // it.
            gun.thirdCamPoint.localPosition = new Vector3(0.5f, 0.3f, -1.5f);
            gun.fireSound = Sound("FireSound", gunObj.transform);
            gun.reloadSound = Sound("ReloadSound", gunObj.transform);
            gun.fireLight = Make<Light>("FireLight", gunObj.transform);
            gun.theRS = player.GetComponent<Reloading_Script>();
            pg.allGuns[i] = gun;
        }

        // The on-screen controls.
        Transform hud = Obj("HUD", canvas).transform;
        Slider_Interacted slider = Make<Slider_Interacted>("ZoomSlider", hud);
        // The zoom slider's top value is 5.
        slider.maxValue = 5;
        slider.handleRect = (RectTransform)Obj("ZoomHandle", slider.transform).transform;
        // One slider is shared by scoping, the UI and the movement pad below.
        ps.zoomSlider = pui.scopeZoomSlider = slider;
        Slider_Handle_Glow glow = slider.gameObject.AddComponent<Slider_Handle_Glow>();
        glow.slider = slider.transform;
        glow.handle = slider.handleRect;
        glow.glow = Obj("ZoomGlow", slider.transform, false);
        pui.nightVisionAvailable = true;
        Movement_Pad pad = Make<Movement_Pad>("MovePad", hud);
        pad.thePS = ps;
        pad.zoomSlider = slider;
        psm.theMP = pad;
        // The shoot button comes with the briefing's start; the tutorial brings it on its own step.
        pui.shootBTN = (RectTransform)Btn("ShootButton", hud, pf.Shoot).transform;
        // Stays hidden until the briefing's start button or a tutorial step shows it.
        pui.shootBTN.gameObject.SetActive(false);
        pui.reloadBTN = (RectTransform)Btn("ReloadButton", hud, pui.Reload).transform;
        Transform powers = Obj("SpecialPowers", hud).transform;
        pui.specialPowersScreen = powers.gameObject;
        pui.explosionButton = Btn("ExplosiveButton", powers, pui.Explosive_Bullets).image;
        pui.fireButton = Btn("FireBulletButton", powers, pui.Fire_Bullets).image;
        pui.suckButton = Btn("SuckButton", powers, pui.Sucking_Bullets).image;
        pui.agButton = Btn("AntiGravityButton", powers, pui.Anti_Gravity_Bullets).image;
        pui.hvButton = Btn("HighVelocityButton", powers, pui.HighVelocityShot).image;
        pui.dmButton = Btn("DecoyMineButton", powers, pui.Decoy_Mine_Bullets).image;
        // Both tag buttons call Tag_Kill; the flag is false for the plain one and true for the
        // quick one.
        Btn("TagButton", powers, () => pui.Tag_Kill(false));
        Btn("QuickTagButton", powers, () => pui.Tag_Kill(true));
        pui.taggingUI = Obj("TaggingUI", hud);
        // The tagged-shot button lives under TaggingUI rather than the HUD root.
        Btn("TagShootButton", pui.taggingUI.transform, pf.StartTaggedShooting);
        psm.allowAimJizziness = true;
        // Strength of the scope's aim jitter, which is turned on by the line above.
        psm.scopeJizzStrength = 0.02f;
        // Left and right positions are mirror pairs with x negated, for example 560 and −560 for
        // the slider and 520 and −520 for the shoot button.
        pui.sliderPosRight = new Vector2(560, 0);
        pui.sliderPosLeft = new Vector2(-560, 0);
        pui.shootBtnPosRight = new Vector2(520, -250);
        pui.shootBtnPosLeft = new Vector2(-520, -250);
        pui.reloadBtnPosRight = new Vector2(400, -250);
        pui.reloadBtnPosLeft = new Vector2(-400, -250);
        pui.theMB = new[] { pf.iEs };
        Btn("PauseButton", hud, pui.Pause);
        Btn("QualityButton", hud, pui.ChangeQualitySettings);
        pui.bulletsRemainingText = Label("BulletsText", hud);
        pui.enemyDistanceText = Label("DistanceText", hud);
        pui.fpsText = Label("FPSText", hud);
        pui.qualityLevelTxt = Label("QualityText", hud);
        pui.missionNumberTxt = Label("MissionNumberText", hud);
        pui.currentMissionTxt = Label("CurrentMissionText", hud);
        ps.scopeUI = Obj("ScopeUI", hud);
        ps.crosshairIMG = Make<Image>("Crosshair", ps.scopeUI.transform);
        ps.currentZoomTxt = Label("ZoomText", ps.scopeUI.transform);
        pui.scopeShine = Make<Image>("ScopeShine", ps.scopeUI.transform);
        ps.nonScopeUI = Obj("NonScopeUI", hud);
        // The HUD root is the only entry of allOtherUI.
        pui.allOtherUI = new[] { hud.gameObject };
        pui.gameTimer = Obj("GameTimer", canvas);
        Label("GameTimerText", pui.gameTimer.transform);
        pui.zombieKillsCounter = Obj("ZombieKills", canvas);
        Label("ZombieKillsText", pui.zombieKillsCounter.transform);

        // Briefing, win, loss, no energy, pause.
        pui.beforeMissionScreen = Obj("BriefingScreen", canvas);
        pui.beforeMissionScreenLevelTitleTxt = Label("BriefingTitle", pui.beforeMissionScreen.transform);
        pui.beforeMissionScreenLevelDescTxt = Label("BriefingText", pui.beforeMissionScreen.transform);
        // Two listeners: StartGame through Btn, then one that shows the shoot button hidden
        // earlier.
        Btn("StartMissionButton", pui.beforeMissionScreen.transform, pui.StartGame).onClick.AddListener(() => pui.shootBTN.gameObject.SetActive(true));
        pui.noMaintenanceItems_Start = Obj("NoBoostsUI", pui.beforeMissionScreen.transform);
        pui.maintenanceItems_Start = Obj("BoostsUI", pui.beforeMissionScreen.transform);
        // One button per ability, named "Boost_" plus the ability name with spaces and dots
        // removed. For example, "High Vel. Shot" gives "Boost_HighVelShot". Each lambda captures
        // its own ability, so each button applies only that ability's maintenance.
        pui.maintenanceButtons = pg.allAbilities.Select(a => Btn("Boost_" + a.name.Replace(" ", "").Replace(".", ""), pui.maintenanceItems_Start.transform, () => pg.ApplyMaintenance(a.name))).ToArray();
        // Each boost button gets a child label named after it plus "Shots", such as
        // "Boost_HighVelShotShots".
        foreach (Button b in pui.maintenanceButtons) Label(b.name + "Shots", b.transform);
        pui.addMoreBTN = (RectTransform)Btn("AddBoostsButton", pui.maintenanceItems_Start.transform, pui.OpenMaintenanceMenu).transform;
        pui.selectedItemIMG = Make<Image>("SelectedBoost", pui.maintenanceItems_Start.transform);
        pui.maintenanceUI = Obj("ActiveBoostUI", hud);
        pui.currentMaintenanceName = Label("ActiveBoostName", pui.maintenanceUI.transform);
        pui.currentMaintenanceDuration = Label("ActiveBoostShots", pui.maintenanceUI.transform);
        pui.missionCompleteScreen = Obj("MissionCompleteScreen", canvas);
        pui.missionCompletionBonusTxt = Label("CompletionBonus", pui.missionCompleteScreen.transform);
        pui.headshotsBonusTxt = Label("HeadshotBonus", pui.missionCompleteScreen.transform);
        pui.accuracyBonusTxt = Label("AccuracyBonus", pui.missionCompleteScreen.transform);
        pui.totalAmountText = Label("TotalReward", pui.missionCompleteScreen.transform);
        pui.missionCompleteSS_IMG = Make<Image>("Screenshot", pui.missionCompleteScreen.transform);
        Btn("NextButton", pui.missionCompleteScreen.transform, pui.NextLevel);
        Btn("LevelsButton", pui.missionCompleteScreen.transform, pui.Levels);
        Btn("UpgradeWeaponButton", pui.missionCompleteScreen.transform, pui.OpenUpgradeWeapon);
        Btn("MaintenanceButton", pui.missionCompleteScreen.transform, pui.OpenMaintenanceMenu);
        pui.missionCompleteScreenZombies = Obj("ZombiesCompleteScreen", canvas);
        pui.zombiesKilledText = Label("ZombiesKilled", pui.missionCompleteScreenZombies.transform);
        pui.zombiesRewardText = Label("ZombiesReward", pui.missionCompleteScreenZombies.transform);
        Btn("ZombiesHomeButton", pui.missionCompleteScreenZombies.transform, pui.Levels);
        pui.missionFailScreen = Obj("MissionFailScreen", canvas);
        pui.gameOverText = Label("FailText", pui.missionFailScreen.transform);
        Btn("RetryButton", pui.missionFailScreen.transform, pui.Reset);
        Btn("HomeButton", pui.missionFailScreen.transform, pui.Home);
        // Built with false as the third argument, unlike the other screens here.
        pui.noEnergyOnMissionComplete = Obj("NoEnergyScreen", canvas, false);
        Btn("BuyEnergyButton", pui.noEnergyOnMissionComplete.transform, pui.BuyEnergy);
        Btn("CloseNoEnergyButton", pui.noEnergyOnMissionComplete.transform, pui.HideNoEnergyScreen);
        pui.gameCompleteUI = Obj("GameCompleteUI", canvas);
        pui.pauseScreen = Obj("PauseScreen", canvas);
        Pause_Manager pm = Make<Pause_Manager>("Pause_Manager", pui.pauseScreen.transform);
        pui.thePM = pm;
        Btn("ResumeButton", pui.pauseScreen.transform, pui.Pause);
        // The music, sounds and hand toggles each have two listeners: a Player_UI method from Btn
        // and a Pause_Manager toggle, plus a knob image that the Pause_Manager holds.
        Button musicToggle = Btn("MusicToggle", pui.pauseScreen.transform, pui.toggleMusicPause);
        musicToggle.onClick.AddListener(pm.ToggleMusic);
        pm.musicToggleImage = Make<Image>("MusicKnob", musicToggle.transform);
        Button soundsToggle = Btn("SoundsToggle", pui.pauseScreen.transform, pui.toggleSoundsPause);
        soundsToggle.onClick.AddListener(pm.ToggleSound);
        pm.soundToggleImage = Make<Image>("SoundsKnob", soundsToggle.transform);
        Button handToggle = Btn("HandToggle", pui.pauseScreen.transform, pui.SwapControlsPause);
        handToggle.onClick.AddListener(pm.ToggleControls);
        pm.controlsToggleImage = Make<Image>("HandKnob", handToggle.transform);
        Btn("PauseHomeButton", pui.pauseScreen.transform, pui.Home);
        // The loading manager and its UI stand apart from the player and are wired only to their
        // own bar.
        Loading_Manager lm = Obj("Loading_Manager").AddComponent<Loading_Manager>();
        lm.allUI = Obj("LoadingUI", canvas);
        lm.fillImage = Make<Image>("LoadingBar", lm.allUI.transform);

        // One level manager a mission tab, as the menu's tabs are numbered, and the tutorial's.
        pui.allManagers = managers;
        // Managers are filled in the order of managerNames, which fixes the indices used right
        // after the loop.
        for (int m = 0; m < managerNames.Length; m++)
        {
            Level_Stats ls = managers[m];
            Transform holder = ls.transform.parent;
            ls.managerName = managerNames[m];
            ls.player = player;
            // Each manager starts on level 1.
            ls.selectedLevel = 1;
            Start_Cinematics sc = ls.GetComponent<Start_Cinematics>();
            sc.thePUI = pui;
            sc.thirdPersonCam = third;
            // Each manager gets its own cinematics camera with a ScreenOverlay, built inactive.
            sc.cinematicsCamera = Make<Camera>("CinematicsCamera", ls.transform);
            sc.cinematicsCamera.gameObject.AddComponent<ScreenOverlay>();
            sc.cinematicsCamera.gameObject.SetActive(false);
            // Each manager shows its own skip button while its intro plays.
            sc.skipButton = Btn("SkipButton", canvas, sc.DisableCinematicBehaviour).gameObject;
            sc.skipButton.SetActive(false);
            // Managers beyond MissionTitles' length get a single "Basic Training" level; with
            // three title lists, only the tutorial does.
            string[] titles = m < MissionTitles.Length ? MissionTitles[m] : new[] { "Basic Training" };
            // Worked example: completionAmount = reward + 100 × index, so the tutorial's first
            // level pays 5000 and the third Secondary level pays 200 + 200 = 400.
            int reward = m == 3 ? 5000 : 200;
            var levels = new List<Level_Stats.levelInfo>();
            for (int l = 0; l < titles.Length; l++) levels.Add(Level(holder, managerNames[m], l, titles[l], pui, reward));
            // All of a manager's levels go into one class named after the manager.
            ls.allClasses = new[] { new Level_Stats.classInfo { name = managerNames[m], allLevels = levels.ToArray() } };
        }
        // These indices follow managerNames: 0 is Secondary and 2 is Zombie, so reordering that
        // array changes which manager plays first and which counts zombies.
        pui.theLS = pui.allManagers[0];
        // Scoping is tied to the cinematics of the first manager only.
        ps.theSC = pui.theLS.GetComponent<Start_Cinematics>();
        pui.zombieManager = pui.allManagers[2];

        // Called last, after every object above has been made and wired.
        Complete();
    }

    /// <summary>The bullet the gun fires: it flies, and its trigger tells what it hit.</summary>
    static GameObject Bullet()
    {
        // The bullet object is built once here and handed to Player_Fire as its bulletPrefab.
        GameObject b = Obj("Bullet");
        b.tag = "Bullet";
        bulletScript bs = b.AddComponent<bulletScript>();
        bs.bulletObj = Obj("BulletModel", b.transform).transform;
        bs.bulletParticles = Obj("BulletParticles", b.transform);
        Rigidbody rb = b.AddComponent<Rigidbody>();
        // Kinematic and gravity-free, so physics does not move it; its trigger collider still
        // reports what it touches.
        rb.isKinematic = true;
        rb.useGravity = false;
        SphereCollider c = b.AddComponent<SphereCollider>();
        // A 0.1 m trigger sphere.
        c.radius = 0.1f;
        c.isTrigger = true;
        // Layer 2 is Unity's Ignore Raycast layer, which the default raycast layers leave out, so
        // the scope's first ray passes through bullets.
        b.layer = 2;
        return b.AsPrefab();
    }

    /// <summary>A level: where the player stands, two cinematic points, and its people; winning it
    /// first pays <paramref name="reward"/> (the tutorial's pays for the first gun).</summary>
    static Level_Stats.levelInfo Level(Transform holder, string manager, int index, string title, Player_UI pui, int reward)
    {
        // Worked example: index 0 of Secondary is named "Secondary_Level_1". It is built with
        // false as the third argument.
        GameObject res = Obj(manager + "_Level_" + (index + 1), holder, false);
        // Levels are placed 200 m apart along x inside their holder, which matches the ground's
        // spacing.
        res.transform.localPosition = new Vector3(200 * index, 0, 0);
        Transform start = Obj("StartPos", res.transform).transform;
        // The third level has no intro sweep.
        Transform[] points = index == 2 ? new Transform[0] : new[] { Obj("CinePoint1", res.transform).transform, Obj("CinePoint2", res.transform).transform };
        if (points.Length > 0)
        {
            points[0].localPosition = new Vector3(20, 10, 0);
            points[1].localPosition = new Vector3(-20, 10, 30);
        }
        Make<BoxCollider>("Crate", res.transform).transform.localPosition = new Vector3(5, 0.5f, 38);
        BoxCollider wall = Make<BoxCollider>("Wall", res.transform);
        wall.transform.localPosition = new Vector3(-30, 0, 60);
        wall.size = new Vector3(10, 8, 1);
        bool zombies = manager == "Zombie";
        bool secondary = manager == "Secondary";
        // Zombie levels tag both standard NPCs "Zombie", and Npc turns that into zombie mode.
        Npc(res.transform, "Enemy_1", zombies ? "Zombie" : "Enemy", new Vector3(0, 0, 40), pui);
        // The fourth secondary level lines two enemies up behind each other; the fifth has drones.
        Npc(res.transform, "Enemy_2", zombies ? "Zombie" : "Enemy", secondary && index == 3 ? new Vector3(0, 0, 48) : new Vector3(12, 0, 45), pui);
        if (secondary && index == 3) Npc(res.transform, "Enemy_3", "Enemy", new Vector3(-15, 0, 50), pui);
        Npc(res.transform, "Civilian", "Civilian", new Vector3(-10, 0, 40), pui);
        // Only Secondary levels run Setups, with the zero-based index; indices without a case add
        // nothing.
        if (secondary) Setups(res.transform, index, pui);
        if (zombies) ZombieSpawner(res.transform, pui);
        if (manager == "Tutorial") TutorialSteps(res.transform, pui);
        // The fifth Secondary level (index 4) adds two drones, one of them special.
        if (secondary && index == 4)
        {
            Drone(res.transform, "Drone_1", new Vector3(8, 6, 40), pui, false);
            Drone(res.transform, "Drone_2", new Vector3(-6, 7, 45), pui, true);
        }
        return new Level_Stats.levelInfo {
            name = title, startPos = start, shortDescription = title, levelDescription = "Eliminate the targets. Do not harm civilians.",
            enemyHealth = manager == "Secondary" && index == 3 ? 40 : 50, completionAmount = reward + 100 * index, headShotAmount = 50, accuracyAmount = 100,
            levelCompletionTime = zombies ? 20 : 0, levelResources = res, energyCost = 1, cinematicPoints = points };
    }

    /// <summary>A person: the AI on a capsule, a ragdoll model with body parts, standing idle.</summary>
    public static Enemy_AI Npc(Transform parent, string name, string tag, Vector3 position, Player_UI pui)
    {
        // Builds one NPC: a root with a capsule, the AI and presets, an animated model with hit
        // boxes, a skin randomizer, and a tagged-skull prefab of its own.
        GameObject root = Obj(name, parent);
        // The "Zombie" tag is stored on the object as "Enemy", so zombies count as enemies. Zombie
        // mode comes from the tag argument instead.
        root.tag = tag == "Zombie" ? "Enemy" : tag;
        root.transform.localPosition = position;
        // Turned 180° about y to face −z, toward the level's start point, since NPCs stand at
        // positive z.
        root.transform.localEulerAngles = new Vector3(0, 180, 0);
        CapsuleCollider capsule = root.AddComponent<CapsuleCollider>();
        capsule.center = new Vector3(0, 1, 0);
        capsule.radius = 0.4f;
        Enemy_AI ai = AsBuilt(root.AddComponent<Enemy_AI>());
        Enemy_Script es = AsBuilt(root.AddComponent<Enemy_Script>());
        ai.thePUI = pui;
        Set_My_Mood presets = AsBuilt(root.AddComponent<Set_My_Mood>());
        presets.theEAI = ai;
        presets.Idle_Stand();
        ai.inZombieMode = tag == "Zombie";
        ai.idleWaitTime = 3;
        ai.walkSpeed = 2;
        ai.sniperSound = Sound("GunSound", root.transform);
        ai.stats.responseTime = 2;
        GameObject model = Obj("Model", root.transform);
        Animator anim = model.AddComponent<Animator>();
        // Standing idles come back to the start state; a call is taken and hung up.
        anim.startState = "Begin_State";
        // Idle_Blend_Tree returns to Begin_State after 2. Idle_State = 3 moves from Begin_State to
        // Idle_Call, and 4 moves back.
        anim.transitions.Add(new Animator.Transition { from = "Idle_Blend_Tree", to = "Begin_State", after = 2 });
        anim.transitions.Add(new Animator.Transition { from = "Begin_State", to = "Idle_Call", parameter = "Idle_State", value = 3 });
        anim.transitions.Add(new Animator.Transition { from = "Idle_Call", to = "Begin_State", parameter = "Idle_State", value = 4 });
        // The AI and the enemy script share one animator.
        ai.enemyAnime = es.playerAnime = anim;
        Rigidbody modelBody = model.AddComponent<Rigidbody>();
        modelBody.isKinematic = true;
        model.AddComponent<Ragdoll_Script>();
        // Hit boxes carry the root's tag, so a zombie's parts are tagged "Enemy". They sit on the
        // body-part layer that the scope's second ray looks for.
        es.completeBody = Part(model.transform, "spine", root.tag, new Vector3(0, 1.1f, 0), new Vector3(0.5f, 0.7f, 0.3f)).transform;
        es.head = Part(model.transform, "head", root.tag, new Vector3(0, 1.7f, 0), new Vector3(0.45f, 0.4f, 0.45f)).transform;
        foreach (var (part, at) in new[] { ("L_Thigh", new Vector3(-0.15f, 0.6f, 0)), ("R_Thigh", new Vector3(0.15f, 0.6f, 0)), ("L_Arm", new Vector3(-0.35f, 1.2f, 0)), ("R_Arm", new Vector3(0.35f, 1.2f, 0)) })
            Part(model.transform, part, root.tag, at, new Vector3(0.15f, 0.5f, 0.15f));
        // attachableBody is the same object as the spine part.
        es.attachableBody = es.completeBody.gameObject;
        es.theSMR = Make<SkinnedMeshRenderer>("Mesh", model.transform);
        NPC_Skin_Randomizer looks = AsBuilt(root.AddComponent<NPC_Skin_Randomizer>());
        looks.theSMR = es.theSMR;
        looks.hairStyles = new[] { Obj("Hair1", model.transform), Obj("Hair2", model.transform) };
        looks.allClothSkins = new[] { new Material { name = "Cloth1" }, new Material { name = "Cloth2" }, new Material { name = "Cloth3" } };
        // Only an NPC named "Enemy_1" gets the marker that looks at the player.
        if (name == "Enemy_1")
        {
            LookAt marker = AsBuilt(Make<LookAt>("Marker", root.transform));
            marker.transform.localPosition = new Vector3(0, 2.4f, 0);
            marker.target = pui.transform;
            marker.autoScaling = true;
            marker.thePUI = pui;
        }
        // The skull is made with no parent and turned into a prefab, so each Npc call adds one
        // more.
        GameObject skull = Obj("TaggedSkull");
        Look_At_Exact mark = skull.AddComponent<Look_At_Exact>();
        mark.autoScaling = true;
        mark.taggedCamera = Make<Camera>("TaggedCamera", skull.transform);
        mark.camPoints = new[] { Obj("CamPoint1", skull.transform).transform, Obj("CamPoint2", skull.transform).transform };
        mark.camPoints[0].localPosition = new Vector3(2, 1, -2);
        mark.camPoints[1].localPosition = new Vector3(-2, 1, -2);
        es.taggedSkull = skull.AsPrefab();
        return ai;
    }

    /// <summary>A scouting drone flying between two points; the special one is shot in slow motion.</summary>
    public static Drone_Script Drone(Transform parent, string name, Vector3 position, Player_UI pui, bool special)
    {
        // Drones are tagged "Drone" and get a flat 1.2 × 0.4 × 1.2 box.
        GameObject root = Obj(name, parent);
        root.tag = "Drone";
        root.transform.localPosition = position;
        root.AddComponent<BoxCollider>().size = new Vector3(1.2f, 0.4f, 1.2f);
        Drone_Script drone = AsBuilt(root.AddComponent<Drone_Script>());
        drone.thePUI = pui;
        drone.isSpecial = special;
        drone.actions = Drone_Script.typeOfActions.scouting;
        drone.movementSpeed = 2;
        drone.rotorSpeed = 500;
        drone.rotorAxis = Vector3.up;
        drone.rotors = new[] { Obj("Rotor", root.transform).transform };
        // The path points are parented to the level, not to the drone, so they stay put while it
        // flies. Worked example: Drone_1 at (8, 6, 40) shuttles to (20, 6, 40) and back, since the
        // path is cyclic.
        drone.reconPath = new[] { Obj(name + "_Point1", parent).transform, Obj(name + "_Point2", parent).transform };
        drone.reconPath[0].localPosition = position;
        drone.reconPath[1].localPosition = position + new Vector3(12, 0, 0);
        drone.cyclicPath = true;
        GameObject part = Obj("DroneBody", root.transform);
        Rigidbody rb = part.AddComponent<Rigidbody>();
        rb.useGravity = false;
        // The body's rigidbody has no gravity, and its box collider starts disabled.
        part.AddComponent<BoxCollider>().enabled = false;
        drone.droneDestructionParticles = Obj("DestructionParticles", root.transform);
        return drone;
    }

    /// <summary>
    /// Makes one hit box: a kinematic rigidbody and a box of the given size on BodyPartLayer,
    /// tagged like its NPC and placed at a local position under the model.
    /// </summary>
    static GameObject Part(Transform model, string name, string tag, Vector3 at, Vector3 size)
    {
        GameObject p = Obj(name, model);
        p.tag = tag;
        p.layer = BodyPartLayer;
        p.transform.localPosition = at;
        p.AddComponent<BoxCollider>().size = size;
        p.AddComponent<Rigidbody>().isKinematic = true;
        return p;
    }
}
