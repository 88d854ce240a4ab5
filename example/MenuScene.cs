/*
 * Builds the Main_Menu scene in code. Objects are made with the Kit helpers, components are added
 * and their fields set, buttons are bound to manager methods, and Complete runs last. MainMenu
 * first makes the cross-scene managers and the hub. It then calls DailyReward, Tasks, Missions,
 * Dialogues and WeaponShop in that order, passing in the managers each part links to. Missions
 * returns the mission manager that Dialogues and WeaponShop wire to. Lists the managers read by
 * index (days, tasks, missions, guns, skins, items) are built alongside the buttons and labels
 * that display them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Gun_Selection;
using static Kit;

public static partial class Scenes
{
    /// <summary>Main_Menu: the hub, the missions and the weapon shop.</summary>
    static void MainMenu()
    {
        // The MainMenu tag is the one Unity's Camera.main looks up.
        Camera cam = Make<Camera>("Main Camera");
        cam.tag = "MainCamera";
        Transform canvas = Obj("Canvas").transform;

        // Managers that live across scenes.
        Obj("Info_Prompter").AddComponent<Info_Prompter>();
        Obj("Firebase").AddComponent<Firebase_Analytics_Manager>();
        Obj("Wallet").AddComponent<Player_Wallet>();

        // The menu's manager object.
        GameObject managers = Obj("Managers");
        Menu_Manager mm = managers.AddComponent<Menu_Manager>();
        Player_Level_Manager plm = managers.AddComponent<Player_Level_Manager>();
        Resource_Manager rm = managers.AddComponent<Resource_Manager>();
        Task_Manager tm = managers.AddComponent<Task_Manager>();
        // Key names handed to the resource manager, one each for energy, diamonds, gold, cash,
        // experience and level.
        rm.PP_Energy = "Player_Energy";
        rm.PP_Diamonds = "Player_Diamonds";
        rm.PP_Gold = "Player_Gold";
        rm.PP_Cash = "Player_Cash";
        rm.PP_Exp = "Player_Exp";
        rm.PP_Level = "Player_Level";
        // Twenty ranks, one for each entry that experiencePerLevel gets below.
        plm.ranks = new[] { "Beginner", "Amateur", "Rookie", "Scout", "Recruit", "Apprentice", "Gun For Hire", "Professional", "Guardian", "Adept", "Sharpshooter",
            "Marksman", "Skilled Marksman", "Expert Marksman", "Veteran Marksman", "Elite Marksman", "Global Marksman", "Master Marksman", "Ace Sniper", "Legendary Sniper" };
        // Triangular numbers times 100: entry 1 is 100, entry 2 is 300, entry 3 is 600 and entry
        // 20 is 21000. Range(1, 20) gives the same count as the ranks.
        plm.experiencePerLevel = Enumerable.Range(1, 20).Select(l => 100 * l * (l + 1) / 2).ToArray();
        mm.forwardTap = Sound("forwardTap", managers.transform);
        mm.backTap = Sound("backTap", managers.transform);
        mm.missionSceneName = Mission;

        Tutorial_Manager tut = Obj("Tutorial_Manager").AddComponent<Tutorial_Manager>();
        tut.tutorialPlayerPrefName = "Tutorial_Progress";
        Loading_Manager lm = Obj("Loading_Manager").AddComponent<Loading_Manager>();
        lm.allUI = Obj("LoadingUI", canvas);
        // The loading bar starts empty.
        lm.fillImage = Make<Image>("LoadingBar", lm.allUI.transform);
        lm.fillImage.fillAmount = 0;
        Obj("Ads").AddComponent<Unity_Ads_Manager>();
        Time_Based_Filling_Manager energy = Obj("Energy_Filling").AddComponent<Time_Based_Filling_Manager>();
        // 270 seconds, that is four and a half minutes.
        energy.energyFillingTimeSeconds = 270;

        // The hub.
        GameObject hub = Obj("MainMenuUI", canvas);
        mm.mainMenuUI = hub;
        Make<Accelometer_Flow>("MenuBackground", hub.transform);
        Btn("PlayButton", hub.transform, mm.ShowMissionsScreen);
        Button weapons = Btn("WeaponsButton", hub.transform, mm.OpenWeaponScreen);
        mm.weaponShopButton = weapons.transform;
        // The badge and the tutorial hand are children of the weapons button, so they move with it
        // and are inactive whenever it is.
        mm.upgradeNeededBadge = Obj("UpgradeNeededBadge", weapons.transform, false);
        mm.weaponShopTutorialHand = Obj("WeaponShopTutorialHand", weapons.transform, false);
        mm.blockerIMG = Obj("MenuBlocker", canvas, false);
        mm.iapScreenUI = Obj("StoreUI", canvas, false);
        Btn("CloseStoreButton", mm.iapScreenUI.transform, () => mm.ShowIAPScreen(false));
        // The timer takes an array; here it holds the one hub label.
        energy.energyTimerText = new[] { Label("EnergyTimerText", hub.transform) };
        foreach (string r in new[] { "Energy", "Gold", "Diamonds", "Exp", "Level" })
        {
            // Each resource label also gets a Text, so Host.Screen lists it by path, for example
            // Canvas/MainMenuUI/GoldText.
            Show_Resources_Value v = Make<Show_Resources_Value>(r + "Text", hub.transform);
            v.gameObject.AddComponent<Text>();
            v.ResourceName = r;
            // Only Energy sets showZero and gets the "/10" footer.
            v.showZero = r == "Energy";
            v.footer = r == "Energy" ? "/10" : "";
        }
        // The bar reads the same level manager whose rank and experience tables are set above.
        Make<Show_Experience_Bar>("ExperienceBar", hub.transform).thePLM = plm;

        // Level-up panel.
        plm.levelUpUI = Obj("LevelUpUI", canvas, false);
        // The menu manager holds the level-up texts, while the panel itself belongs to the level
        // manager.
        mm.levelUpLevelText = Label("LevelUpLevelText", plm.levelUpUI.transform);
        mm.levelUpRankText = Label("LevelUpRankText", plm.levelUpUI.transform);
        Btn("CollectButton", plm.levelUpUI.transform, plm.CollectRewards);
        Btn("Collect2XButton", plm.levelUpUI.transform, plm.Collect2XRewards);

        // Rewarded ads and the energy screen.
        Unity_Ads_Manager ads = Object.FindObjectOfType<Unity_Ads_Manager>();
        mm.energyScreenUI = Obj("EnergyScreen", canvas, false);
        Btn("AdEnergyButton", mm.energyScreenUI.transform, ads.RewardedAdEnergy);
        Btn("CloseEnergyButton", mm.energyScreenUI.transform, () => mm.energyScreenUI.SetActive(false));
        // The gold ad button sits on the hub, not on the energy screen.
        Btn("AdGoldButton", hub.transform, ads.RewardedAdsGold);

        // Order matters: Dialogue_Manager exists before Missions runs, and Dialogues and
        // WeaponShop both need the manager that Missions returns.
        DailyReward(canvas, hub);
        Tasks(canvas, hub, tm);
        Dialogue_Manager dm = Obj("Dialogue_Manager").AddComponent<Dialogue_Manager>();
        Mission_Selection_Manager msm = Missions(canvas, mm, tut);
        Dialogues(canvas, dm, mm, msm);
        WeaponShop(canvas, mm, msm, tut, plm);

        // The title camera.
        MMM_3D title = Obj("Title").AddComponent<MMM_3D>();
        title.mainCam = Make<Camera>("TitleCamera", title.transform);
        title.mainCam.enabled = false;
        // Four anchor points: start keeps its default position, main sits 10 ahead on z, and play
        // and options sit 10 to the right and left of main.
        title.startCanvasPoint = Obj("StartPoint", title.transform).transform;
        title.mainCanvasPoint = Obj("MainPoint", title.transform).transform;
        title.mainCanvasPoint.position = new Vector3(0, 0, 10);
        title.playCanvasPoint = Obj("PlayPoint", title.transform).transform;
        title.playCanvasPoint.position = new Vector3(10, 0, 10);
        title.optionCanvasPoint = Obj("OptionPoint", title.transform).transform;
        title.optionCanvasPoint.position = new Vector3(-10, 0, 10);
        GameObject titleUI = Obj("TitleUI", canvas);
        Btn("TapToPlayButton", titleUI.transform, title.TapToPlay);
        Btn("TitlePlayButton", titleUI.transform, title.Play);
        Btn("OptionsButton", titleUI.transform, title.Options);
        Btn("OptionsBackButton", titleUI.transform, title.Back);

        // Runs only after every part and link above is in place.
        Complete();
    }

    /// <summary>
    /// Seven-day rewards. rewardCoins, rewardDiamonds, panels and claimButtons are all read by the
    /// same day index, 0 to 6.
    /// </summary>
    static void DailyReward(Transform canvas, GameObject hub)
    {
        DLM dlm = Obj("DLM").AddComponent<DLM>();
        dlm.dailyPanel = Obj("DailyRewardUI", canvas, false);
        dlm.rewardCoins = new List<int> { 100, 200, 300, 400, 500, 600, 1000 };
        dlm.rewardDiamonds = new List<int> { 0, 0, 1, 0, 2, 0, 5 };
        dlm.claimButton = Obj("ClaimButton", dlm.dailyPanel.transform);
        dlm.claimed = new Sprite { name = "claimed" };
        dlm.claim = new Sprite { name = "claim" };
        for (int d = 0; d < 7; d++)
        {
            GameObject panel = Obj("Day" + (d + 1), dlm.dailyPanel.transform);
            panel.AddComponent<Image>();
            // The label is built from the two lists: day 3 reads "300 gold + 1 diamonds", and day
            // 2 reads just "200 gold" because its diamonds are 0.
            Label("Day" + (d + 1) + "Reward", panel.transform, dlm.rewardCoins[d] + " gold" + (dlm.rewardDiamonds[d] > 0 ? " + " + dlm.rewardDiamonds[d] + " diamonds" : ""));
            dlm.panels.Add(panel);
            // A copy of d for the lambda; capturing d itself would give every button the loop's
            // final value, 7.
            int day = d;
            dlm.claimButtons.Add(Btn("ClaimDay" + (d + 1), panel.transform, () => dlm.Claim(day)).gameObject);
        }
        Btn("CloseDailyButton", dlm.dailyPanel.transform, () => dlm.Close(dlm.dailyPanel));
        // The hub's daily button only shows the panel; claiming goes through the per-day buttons.
        Btn("DailyButton", hub.transform, () => dlm.dailyPanel.SetActive(true));
    }

    static void Tasks(Transform canvas, GameObject hub, Task_Manager tm)
    {
        tm.tasksUI = Obj("TasksUI", canvas, false);
        tm.claimUI = Obj("ClaimTaskUI", tm.tasksUI.transform);
        Btn("ClaimTaskButton", tm.claimUI.transform, tm.ClaimReward);
        tm.claimedUI = Obj("ClaimedTaskUI", tm.tasksUI.transform);
        tm.mainRewardTxt = Label("TaskRewardText", tm.tasksUI.transform);
        Btn("GoTaskButton", tm.tasksUI.transform, tm.GoForCurrentTask);
        Btn("CloseTasksButton", tm.tasksUI.transform, () => tm.tasksUI.SetActive(false));
        Btn("TasksButton", hub.transform, () => tm.tasksUI.SetActive(true));
        // Each tuple holds the task text, its counter key, the target count and the transition
        // type for that task.
        var tasks = new[] {
            ("Kill 10 enemies", "PF_Total_Kills", 10, Task_Manager.transitionTypes.missionsScreenDefault),
            ("Make 5 head shots", "PF_Total_Headshots", 5, Task_Manager.transitionTypes.missionsScreenCustomTab),
            ("Buy a gun", "PF_BuyGunOnce", 1, Task_Manager.transitionTypes.weaponScreenRifles),
            ("Upgrade a gun to the top", "PF_MaxUpgradedOnce", 1, Task_Manager.transitionTypes.weaponScreenUpgrade),
            ("Win a mission with one bullet a kill", "PF_SingleBullet", 1, Task_Manager.transitionTypes.weaponScreenMaintenance),
            ("Put a skin on a gun", "PF_CustomizeGun", 1, Task_Manager.transitionTypes.weaponScreenSkins) };
        var list = new List<Task_Manager.taskClass>();
        var buttons = new List<RectTransform>();
        for (int t = 0; t < tasks.Length; t++)
        {
            Button b = Btn("Task" + (t + 1), tm.tasksUI.transform);
            // A per-iteration copy, so each button selects its own task.
            int index = t;
            b.onClick.AddListener(() => tm.SelectTask(index));
            Image tick = Make<Image>("Tick", b.transform);
            // taskRewardAmt is 100 for task 1 up to 600 for task 6. ppfName counts from 0
            // (Task_Claimed_0) while object names count from 1 (Task1). missionScreenCustomTab 2
            // is the zombie index in MissionTitles.
            var task = new Task_Manager.taskClass {
                taskString = tasks[t].Item1, taskCounterPPF = tasks[t].Item2, maxLimit = tasks[t].Item3, transitTo = tasks[t].Item4,
                missionScreenCustomTab = 2, ppfName = "Task_Claimed_" + t, taskRewardAmt = 100 * (t + 1),
                taskText = Label("Task" + (t + 1) + "Text", b.transform), progressTxt = Label("Task" + (t + 1) + "Progress", b.transform), taskTick = tick };
            // As the first sibling, the tick is drawn behind the button's two labels.
            tick.transform.SetAsFirstSibling();
            list.Add(task);
            buttons.Add((RectTransform)b.transform);
        }
        // allTasks and allTaskButtons share indexes with the tuples above.
        tm.allTasks = list.ToArray();
        tm.allTaskButtons = buttons.ToArray();
    }

    /// <summary>Mission tabs: secondary (0), primary (1), zombie (2).</summary>
    public static readonly string[][] MissionTitles = {
        new[] { "Rooftop Watch", "Harbour Deal", "Bank Escape", "Market Day", "Night Shift", "Bridge Run", "Old Town", "Dockside", "Railyard", "Summit",
            "Harbour Lights", "Iron Bridge", "Skyline", "Last Stand", "Ghost Town", "Canyon", "Airfield", "Motorway" },
        new[] { "The Kingpin", "Convoy" },
        new[] { "Night of the Dead" } };

    static Mission_Selection_Manager Missions(Transform canvas, Menu_Manager mm, Tutorial_Manager tut)
    {
        // The manager sits on its screen, so it runs only while the screen shows.
        GameObject ui = Obj("MissionSelectionUI", canvas);
        Mission_Selection_Manager msm = ui.AddComponent<Mission_Selection_Manager>();
        mm.theMSM = msm;
        msm.theTM = tut;
        msm.tabPPf = "Mission_Tab";
        msm.selectedDimensions = new Vector2(300, 120);
        msm.missionSelectionUI = ui;
        msm.forwardTap = mm.forwardTap;
        msm.backTap = mm.backTap;
        string[] tabNames = { "Secondary", "Primary", "Zombie" };
        // Progress keys in tab order; each typesOfMissions entry gets the key at its own index.
        string[] progressKeys = { "_secondaryMissionsIndex", "_primaryMissionsIndex", "_zombieMissionsIndex" };
        msm.allTabs = new Button[3];
        for (int t = 0; t < 3; t++)
        {
            int tab = t;
            // tab copies t, so each button switches to its own tab.
            msm.allTabs[t] = Btn("Tab_" + tabNames[t], ui.transform, () => msm.ChangeTab(tab));
            // Tabs stack down the left at y 200, 70 and -60.
            msm.allTabs[t].transform.localPosition = new Vector3(-400, 200 - 130 * t, 0);
            Label("Tab_" + tabNames[t] + "Text", msm.allTabs[t].transform, tabNames[t].ToUpper());
            // The Animator is added switched off, and the pulse child serves as the shockwave
            // image.
            msm.allTabs[t].gameObject.AddComponent<Animator>().enabled = false;
            msm.allTabs[t].gameObject.AddComponent<ShockwaveObjs>().shockwaveImages = new[] { Obj("Tab_" + tabNames[t] + "Pulse", msm.allTabs[t].transform) };
            var missions = new List<Mission_Selection_Manager.allMissions>();
            // For mission m in tab t, damage is 40 + 10m + 20t and zoom is 4 + m, so Convoy (t 1,
            // m 1) gets damage 70 and zoom 5. Only primary missions set unlockIndexSecondary, to m
            // + 2, which gives 2 and 3. Energy costs are 1, 2 and 3 by tab.
            for (int m = 0; m < MissionTitles[t].Length; m++)
                missions.Add(new Mission_Selection_Manager.allMissions {
                    MissionTitle = MissionTitles[t][m], missionDesc = "Mission " + (m + 1) + " of the " + tabNames[t].ToLower() + " missions.",
                    recommendedDamage = 40 + 10 * m + 20 * t, recommendedZoom = 4 + m, recommendedMagazineSize = 3, recommendedStability = 40,
                    unlockIndexSecondary = t == 1 ? m + 2 : 0, energyCost = 1 + t });
            msm.allMissionsPossible.Add(new Mission_Selection_Manager.typesOfMissions {
                name = tabNames[t], Missions = missions, indexInButtons = t, playerPrefStorageName = progressKeys[t] });
        }
        msm.primaryLock = Obj("PrimaryLock", msm.allTabs[1].transform);
        msm.primaryLock.AddComponent<Animator>();
        msm.zombieLock = Obj("ZombieLock", msm.allTabs[2].transform, false);
        msm.missionTitleText = Label("MissionTitleText", ui.transform);
        msm.missionDescText = Label("MissionDescText", ui.transform);
        msm.missionNumberText = Label("MissionNumberText", ui.transform);
        msm.missionEnergyText = Label("MissionEnergyText", ui.transform);
        Btn("NextMissionButton", ui.transform, msm.NextMission);
        Btn("PrevMissionButton", ui.transform, msm.PrevMission);
        msm.startButton = Btn("StartButton", ui.transform, mm.StartMission);
        msm.MissionlockedBTN = Make<Image>("MissionLocked", ui.transform);
        Btn("MissionsBackButton", ui.transform, mm.Back);
        GameObject[] icons = new GameObject[4];
        string[] stats = { "Damage", "Magazine", "Zoom", "Stability" };
        for (int u = 0; u < 4; u++)
        {
            icons[u] = Obj("Recommended" + stats[u], ui.transform);
            icons[u].AddComponent<Image>();
            Obj("Icon", icons[u].transform);
            Label("Recommended" + stats[u] + "Text", icons[u].transform);
        }
        // The icons map in order, damage, magazine, zoom and stability, to upg1 through upg4.
        msm.upg1Icon = icons[0]; msm.upg2Icon = icons[1]; msm.upg3Icon = icons[2]; msm.upg4Icon = icons[3];
        msm.upgradeUI = Obj("UpgradeRequiredUI", ui.transform);
        msm.upgradeRequiredHeadingText = Label("UpgradeRequiredHeading", msm.upgradeUI.transform);
        msm.upgradeRequiredBodyText = Label("UpgradeRequiredBody", msm.upgradeUI.transform);
        msm.upgradeRequiredStartMissionBTN = Btn("StartAnywayButton", msm.upgradeUI.transform, mm.LoadSelectedMission);
        // This button closes the upgrade panel before opening the weapon screen, while
        // start-anyway goes straight to LoadSelectedMission.
        Btn("UpgradeWeaponButton", msm.upgradeUI.transform, () => { msm.ShowUpgradeUI(false); mm.OpenWeaponScreen(); });
        Btn("CloseUpgradeRequiredButton", msm.upgradeUI.transform, () => msm.ShowUpgradeUI(false));
        msm.blockerIMG = Obj("PrimaryBlocker", ui.transform, false);

        // A level carousel a tab, one card a mission; the tab switches its own on.
        for (int t = 0; t < 3; t++)
        {
            // All three carousels share one name, so each tab's entry keeps its own by index
            // rather than by lookup.
            Level_Selection_Manager lsm = Obj("LevelCarousel", ui.transform, false).AddComponent<Level_Selection_Manager>();
            msm.allMissionsPossible[t].levelCarousel = lsm.gameObject;
            lsm.theMSM = msm;
            // Card count follows the tab's titles: 18, 2 and 1.
            lsm.allSprites = new RectTransform[MissionTitles[t].Length];
            for (int c = 0; c < lsm.allSprites.Length; c++)
            {
                GameObject card = Obj("LevelCard" + (c + 1), lsm.transform);
                card.AddComponent<Image>();
                Label("Text_Heading", card.transform, "LEVEL " + (c + 1));
                Obj("Image_Level", card.transform);
                Image desc = Make<Image>("Level_Desc_IMG", card.transform);
                Label("Level_Desc_Text", desc.transform);
                lsm.allSprites[c] = (RectTransform)card.transform;
            }
            // Slot x positions step by 300 from -900 to 900, and y drops 20 for each step away
            // from the middle. Sizes shrink by 60 by 80 per tier.
            lsm.l3XPos = -900;
            lsm.l2XPos = -600;
            lsm.l1XPos = -300;
            lsm.mXPos = 0;
            lsm.r1XPos = 300;
            lsm.r2XPos = 600;
            lsm.r3XPos = 900;
            lsm.l2YPos = -40;
            lsm.l1YPos = -20;
            lsm.mYPos = 0;
            lsm.primarySize = new Vector2(300, 400);
            lsm.secondarySize = new Vector2(240, 320);
            lsm.tertiarySize = new Vector2(180, 240);
        }

        // The globe.
        Globe_Manager globe = Obj("Globe_Manager", ui.transform).AddComponent<Globe_Manager>();
        // The globe sits at the root, 20 ahead on z, with a sphere collider of radius 5.
        globe.theGlobe = Obj("Globe").transform;
        globe.theGlobe.position = new Vector3(0, 0, 20);
        globe.theGlobe.gameObject.AddComponent<SphereCollider>().radius = 5;
        foreach (string country in new[] { "USA", "Russia", "Brazil" })
        {
            Button b = Btn("Country_" + country, globe.transform);
            // Count is read before Add, so the buttons sit at y 0, -100 and -200 and the country
            // positions at y 0, 60 and 120. The foreach variable is fresh on each pass, so each
            // lambda gets its own country.
            b.transform.localPosition = new Vector3(500, -100 * globe.countries.Count, 0);
            b.onClick.AddListener(() => globe.ApplyCountry(country));
            globe.countries.Add(new Globe_Manager.globeCountries { name = country, pos = new Vector3(0, 60 * globe.countries.Count, 0), countryButton = b });
        }
        return msm;
    }

    /// <summary>The tutor's lines; its manager is made before the missions screen, which may start
    /// talking in its Start.</summary>
    static void Dialogues(Transform canvas, Dialogue_Manager dm, Menu_Manager mm, Mission_Selection_Manager msm)
    {
        // Links run both ways: dm points to mm and msm, and msm points back to dm.
        dm.theMM = mm;
        dm.theMSM = msm;
        msm.theDM = dm;
        dm.allUI = Obj("DialogueUI", canvas);
        dm.dialogueUI = Obj("DialogueBubble", dm.allUI.transform);
        dm.bf = dm.dialogueUI.AddComponent<BestFit>();
        dm.dialogueText = Label("DialogueText", dm.dialogueUI.transform);
        dm.bgImg = Obj("DialogueBackground", dm.allUI.transform);
        dm.tutorIMG = (RectTransform)Obj("Tutor", dm.allUI.transform).transform;
        dm.tapToC = Obj("TapToContinue", dm.allUI.transform);
        Btn("DialogueTapArea", dm.allUI.transform, dm.SkipDialogue);
        // The transparent blocker hangs on the canvas, outside allUI.
        dm.transparentBlocker = Obj("TransparentBlocker", canvas);
        // Bubble y positions and tutor x positions, mirrored around 0.
        dm.belowPos = -300; dm.upperPos = 300; dm.tutorLeftPos = -500; dm.tutorRightPos = 500;
        // Builds one line from its text, whether a tap continues it, and whether the screen stays
        // interactable.
        var line = new System.Func<string, bool, bool, Dialogue_Manager.dialogues>((text, tap, interactable) =>
            new Dialogue_Manager.dialogues { dialogue = text, allowedToContineOnTap = tap, isInteractable = interactable });
        // Two named sequences, with 4 lines and 3 lines.
        dm.allPossibleDialogues = new[] {
            new Dialogue_Manager.allDialogues { name = "Gun Purchase Tutorial Dialogues", theDialogues = new[] {
                line("Well done, soldier. Time to get a proper rifle.", true, false),
                line("Open the weapon shop.", false, true),
                line("Pick the Falcon X2 from the rifles.", false, true),
                line("Buy it with your reward.", false, true) } },
            new Dialogue_Manager.allDialogues { name = "Primary Missions Unlock Dialogues", theDialogues = new[] {
                line("You have proven yourself. Primary missions are open.", false, false),
                line("Primary missions pay more, but they need a strong rifle.", true, false),
                line("Tap the primary tab to begin.", false, true) } } };
    }

    static void WeaponShop(Transform canvas, Menu_Manager mm, Mission_Selection_Manager msm, Tutorial_Manager tut, Player_Level_Manager plm)
    {
        GameObject shop = Obj("WeaponShop");
        Gun_Change gc = shop.AddComponent<Gun_Change>();
        Gun_Upgradation gu = shop.AddComponent<Gun_Upgradation>();
        Skins_Manager sm = Obj("Skins_Manager", shop.transform).AddComponent<Skins_Manager>();
        Maintenance_UI_Manager muim = Obj("Maintenance_UI_Manager", shop.transform).AddComponent<Maintenance_UI_Manager>();
        msm.theGC = gc;
        // Gun_Change and Gun_Upgradation share the menu, mission and tutorial managers.
        gc.theMM = gu.theMM = mm;
        gc.theMSM = gu.theMSM = msm;
        gc.theTM = gu.theTM = tut;
        gu.thePLM = plm;
        gu.theSM = sm;
        gu.theMUIM = muim;
        sm.theGC = gc;
        gc.forwardTap = mm.forwardTap;
        gc.backTap = mm.backTap;
        gu.mainCamera = Make<Camera>("ShopCamera", shop.transform);
        // One Camera_Shake on the shop camera, shared by gc, gu and, further down, every
        // Gun_Stats.
        gc.theCS = gu.theCS = gu.mainCamera.gameObject.AddComponent<Camera_Shake>();
        gc.theCS.camTransform = gu.mainCamera.transform;
        // Gun slots on x: the current gun at 0, its neighbours at -10 and 10.
        gc.currentGunPosX = 0; gc.leftGunPosX = -10; gc.rightGunPosX = 10;

        GameObject screen = Obj("WeaponScreenUI", canvas, false);
        mm.weaponScreenUI = screen;
        gu.nonUpgradeUI = Obj("ShopMainUI", screen.transform);
        gu.statsWindow = Obj("StatsWindow", screen.transform);
        gu.upgradeUI = Obj("UpgradeUI", screen.transform, false);
        gu.riflesUI = Obj("RiflesUI", screen.transform);
        gu.maintenanceUI = Obj("MaintenanceUI", screen.transform);
        gu.skinsUI = Obj("SkinsUI", screen.transform);
        gu.weaponNameHeading = Obj("WeaponNameHeading", gu.nonUpgradeUI.transform).transform;
        gc.gunNameText = Label("GunNameText", gu.weaponNameHeading);
        gc.weaponGradeText = Label("WeaponGradeText", gu.weaponNameHeading);
        float row = 0;
        // For each stat, a bar, a value text, an increase text and an increase image are made.
        // They are stored by reflection into Gun_Change fields named after the stat, such as
        // damageBar and damageText.
        foreach (string stat in new[] { "damage", "range", "stability", "zoom", "mag", "reload" })
        {
            Transform bar = Obj(stat + "Bar", gu.statsWindow.transform).transform;
            Text value = Label(stat + "Text", gu.statsWindow.transform);
            // Value texts step down 40 each, from damage at -40 to reload at -240.
            value.transform.localPosition = new Vector3(0, row -= 40, 0);
            Text inc = Label(stat + "IncText", gu.statsWindow.transform);
            Image incImage = Make<Image>(stat + "IncreamentIMG", gu.statsWindow.transform);
            // GetField finds public fields by exact name. A name with no matching field returns
            // null, SetValue then throws, and the build stops.
            typeof(Gun_Change).GetField(stat + "Bar").SetValue(gc, bar);
            typeof(Gun_Change).GetField(stat + "Text").SetValue(gc, value);
            typeof(Gun_Change).GetField(stat + "IncText").SetValue(gc, inc);
            // Only reload's image field uses another prefix, rtIncreamentIMG; mag reaches the last
            // branch and keeps mag.
            typeof(Gun_Change).GetField((stat == "reload" ? "rt" : stat == "damage" || stat == "range" || stat == "stability" || stat == "zoom" ? stat : "mag") + "IncreamentIMG").SetValue(gc, incImage);
        }
        gc.equipUI = Obj("EquipUI", screen.transform);
        Btn("EquipButton", gc.equipUI.transform, gc.Equip);
        gc.equippedUI = Obj("EquippedUI", screen.transform);
        Label("EquippedText", gc.equippedUI.transform, "EQUIPPED");
        gc.gunBuyUI = Obj("GunBuyUI", screen.transform);
        gc.currentPrizeText = Label("GunPriceText", gc.gunBuyUI.transform);
        gc.rifleBuyCurrencyIMG = Make<Image>("GunPriceCurrency", gc.gunBuyUI.transform);
        Btn("BuyGunButton", gc.gunBuyUI.transform, gc.PurchaseCurrentGun);
        Btn("NextGunButton", gu.nonUpgradeUI.transform, gc.NextGun);
        Btn("PrevGunButton", gu.nonUpgradeUI.transform, gc.PrevGun);
        gc.upgradeStartBTN = Btn("UpgradeButton", gu.nonUpgradeUI.transform, gu.OpenUpgradeUI);
        gc.riflesBTN = Btn("RiflesButton", gu.nonUpgradeUI.transform, gu.OpenRiflesUI).transform;
        Btn("MaintenanceButton", gu.nonUpgradeUI.transform, gu.OpenMaintenanceUI);
        Btn("SkinsButton", gu.nonUpgradeUI.transform, gu.OpenSkinsUI);
        Btn("ShopBackButton", screen.transform, gu.GoBackFromWeapons);
        gc.riflesBTN.gameObject.AddComponent<Animator>().enabled = false;
        // The same pulse setup as the mission tabs.
        gc.riflesBTN.gameObject.AddComponent<ShockwaveObjs>().shockwaveImages = new[] { Obj("RiflesPulse", gc.riflesBTN) };
        gc.blockerIMG = Obj("ShopBlocker", screen.transform).transform;
        gc.blockerIMG_Buy = Obj("ShopBlockerBuy", screen.transform).transform;
        gc.blockerIMG_Next = Obj("ShopBlockerNext", screen.transform).transform;
        gc.riflesScrollbar = Make<ScrollRect>("RiflesScroll", gu.riflesUI.transform);
        gc.riflesScrollbar.horizontalScrollbar = Make<Scrollbar>("RiflesScrollbar", gc.riflesScrollbar.transform);
        gc.upgradesRequiredUI = Obj("UpgradesRequiredUI", gu.upgradeUI.transform);
        gc.icons = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            gc.icons[i] = Obj("RequiredIcon" + (i + 1), gc.upgradesRequiredUI.transform);
            gc.icons[i].AddComponent<Image>();
            Label("RequiredIcon" + (i + 1) + "Text", gc.icons[i].transform);
        }
        foreach (string part in new[] { "Grip", "Muzzle", "Scope", "Body", "Magazine" })
        {
            // The field and button name come from the part: Magazine gives magUGBTN, Grip gives
            // gripUGBTN.
            string field = (part == "Magazine" ? "mag" : part.ToLower()) + "UGBTN";
            // The foreach variable is fresh on each pass, so each button upgrades its own part.
            Button b = Btn(field, gu.upgradeUI.transform, () => gu.UpgradePart(part));
            typeof(Gun_Upgradation).GetField(field).SetValue(gu, b);
        }
        gc.upgradeBuyBTN = Btn("UpgradeBuyButton", gu.upgradeUI.transform, gu.UpgradeCurrentPart);
        gc.upgradeBTN_AmountTXT = Label("UpgradePriceText", gc.upgradeBuyBTN.transform);
        gc.upgradeBTN_expTxt = Label("UpgradeExpText", gc.upgradeBuyBTN.transform);
        gc.upgradeBTN_CurrencyIMG = Make<Image>("UpgradePriceCurrency", gc.upgradeBuyBTN.transform);
        gc.maxedOutButton = Obj("MaxedOutButton", gu.upgradeUI.transform);

        // Three guns, each with its shop entry in the rifles panel.
        gu.allRifles = Obj("AllRifles", shop.transform);
        // GunNames, GunPrices and GunCurrencies are read by the same index, so each needs at least
        // GunNames.Length entries.
        gc.allGuns = new Gun_Stats[GunNames.Length];
        var skins = new List<Skins_Manager.rifleSkins>();
        for (int i = 0; i < GunNames.Length; i++)
        {
            GameObject gun = Obj("Gun_" + i, gu.allRifles.transform);
            Gun_Stats gs = gun.AddComponent<Gun_Stats>();
            gs.weaponName = GunNames[i];
            gs.grade = i + 1;
            gs.prize = GunPrices[i];
            gs.prizeType = GunCurrencies[i];
            gs.purchasePP = i == 0 ? "" : "Gun_Purchased_" + i;
            gs.theCamera = gu.mainCamera;
            gs.theCS = gc.theCS;
            gun.AddComponent<Animator>();
            // Each part gets an object with a Quad mesh child, stored in the Gun_Stats field named
            // part plus LR, such as scopeLR.
            foreach (string part in new[] { "scope", "grip", "mag", "muzzle" })
            {
                GameObject label = Obj(part + "LR", gun.transform);
                Make<MeshFilter>("Quad", label.transform);
                typeof(Gun_Stats).GetField(part + "LR").SetValue(gs, label);
            }
            GunUpgrades(gun, i, true);
            Gun_UI ui = gun.AddComponent<Gun_UI>();
            // index copies i for the rifles-panel button that jumps to this gun.
            int index = i;
            ui.dedicatedRiflesSectionButton = Btn("Rifle_" + i, gc.riflesScrollbar.transform, () => gc.JumpDirectlyToGun(index));
            ui.gradeText = Label("Rifle_" + i + "Grade", ui.dedicatedRiflesSectionButton.transform);
            ui.gunIconImage = Make<Image>("Rifle_" + i + "Icon", ui.dedicatedRiflesSectionButton.transform);
            gc.allGuns[i] = gs;
            // Per gun: Default with no cost set, Desert at 500 and Arctic at 800. Save keys follow
            // Skin_gun_skin, so gun 1's Desert is Skin_1_1.
            skins.Add(new Skins_Manager.rifleSkins {
                rifleName = GunNames[i], rifleMaterial = new Material { name = GunNames[i] }, last_Skin_PF = "Last_Skin_" + i,
                theSkins = new[] {
                    new Skins_Manager.skinInfo { name = "Default", skinTexture = new Texture { name = "Default" }, skin_SaveName = "Skin_" + i + "_0" },
                    new Skins_Manager.skinInfo { name = "Desert", skinTexture = new Texture { name = "Desert" }, skin_SaveName = "Skin_" + i + "_1", skinCost = 500 },
                    new Skins_Manager.skinInfo { name = "Arctic", skinTexture = new Texture { name = "Arctic" }, skin_SaveName = "Skin_" + i + "_2", skinCost = 800 } } });
        }

        // Skins.
        sm.transform.SetParent(gu.skinsUI.transform, false);
        sm.allSkins = skins.ToArray();
        string[] skinNames = { "defaultSkinBTN", "firstSkinBTN", "secondSkinBTN" };
        // Three buttons, one for each slot in every gun's theSkins, stored by reflection in
        // defaultSkinBTN, firstSkinBTN and secondSkinBTN.
        for (int s = 0; s < 3; s++)
        {
            int skin = s;
            Button b = Btn("Skin" + s + "Button", gu.skinsUI.transform, () => sm.ChooseSkin(skin));
            Label("Skin" + s + "Name", b.transform);
            typeof(Skins_Manager).GetField(skinNames[s]).SetValue(sm, b);
        }
        sm.firstBTNLock = Make<Image>("Skin1Lock", gu.skinsUI.transform);
        sm.secondBTNLock = Make<Image>("Skin2Lock", gu.skinsUI.transform);
        sm.buyBTN = Btn("BuySkinButton", gu.skinsUI.transform, sm.BuySkin).gameObject;
        sm.buyBTN.SetActive(false);
        // The price label is added under the buy button even though the button was just switched
        // off.
        sm.buyBTNAmt = Label("SkinPriceText", sm.buyBTN.transform);
        Btn("EquipSkinButton", gu.skinsUI.transform, sm.EquipSkin);

        // Gun-care items.
        muim.transform.SetParent(gu.maintenanceUI.transform, false);
        BuffUps[] abilities = Abilities();
        muim.allAbilities = abilities;
        muim.allButtons = new Button[abilities.Length];
        gu.allModels = new GameObject[abilities.Length];
        gu.allCosts = new Gun_Upgradation.payment[abilities.Length];
        gu.allMaintenanceModels = Obj("AllMaintenanceModels", shop.transform, false);
        // Buttons, models and costs line up with abilities by index.
        for (int a = 0; a < abilities.Length; a++)
        {
            string item = abilities[a].name;
            // Button names drop spaces and dots from the item name.
            muim.allButtons[a] = Btn("Item_" + item.Replace(" ", "").Replace(".", ""), gu.maintenanceUI.transform, () => gu.SelectMantainenceItem(item));
            gu.allModels[a] = Obj(item + " Model", gu.allMaintenanceModels.transform);
            // Diamond costs cycle 2, 3, 4: item 0 costs 2, item 2 costs 4, and item 3 costs 2
            // again.
            gu.allCosts[a] = new Gun_Upgradation.payment { type = Currency.currencyType.Diamond, amount = 2 + a % 3 };
        }
        muim.buyButtonText = Label("ItemPriceText", gu.maintenanceUI.transform);
        Btn("BuyItemButton", gu.maintenanceUI.transform, gu.PurchaseCurrentMaintenanceItem);
    }
}
