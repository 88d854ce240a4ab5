/*
 * Registers the three scenes with the scene manager in build order, each paired with a method that
 * builds its objects in code when that scene loads, and holds the gun and gun-care data that both
 * the menu and the mission read. Register has to run before IndexOf or any load, because it clears
 * and refills the list. GunUpgrades adds a gun's stat and price tables and a level reader whose
 * stored keys come from the gun's index, so both scenes see the same saved levels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Gun_Selection;
using static Kit;

/// <summary>
/// The scenes the code loads, in build order, each built in code when it is loaded, and the data
/// both scenes share: the guns and their upgrade tables, and the gun-care items.
/// </summary>
public static partial class Scenes
{
    public const string Mission = "Mission";

    public static void Register()
    {
        // Clearing first makes a second call replace the list instead of appending, so the indices
        // stay 0, 1 and 2.
        SceneManager.scenes.Clear();
        SceneManager.scenes.Add(("Main_Menu", MainMenu));
        SceneManager.scenes.Add((Mission, MissionScene));
        SceneManager.scenes.Add(("Gun_Showcase", GunShowcase));
    }

    /// <summary>
    /// Names must match exactly, so "Mission" gives 1 and an unknown name gives -1.
    /// </summary>
    public static int IndexOf(string name) => SceneManager.scenes.FindIndex(s => s.name == name);

    /// <summary>The armory the title camera loads: the guns on show, a flythrough, and the sample
    /// scripts as shipped.</summary>
    static void GunShowcase()
    {
        // The MainCamera tag lets Camera.main find this camera.
        Camera cam = Make<Camera>("Main Camera");
        cam.tag = "MainCamera";
        Transform ui = Obj("ArmoryUI").transform;
        Label("ArmoryTitle", ui, "ARMORY");
        for (int i = 0; i < GunNames.Length; i++) Label("Gun" + i, ui, GunNames[i]);

        Startup_Effect fly = Obj("Flythrough").AddComponent<Startup_Effect>();
        fly.theCamera = cam.transform;
        // Both fly points are children of the flythrough object; the camera moves between
        // positions 30 units apart along x.
        fly.lerpPoints = new[] { Obj("FlyPoint1", fly.transform).transform, Obj("FlyPoint2", fly.transform).transform };
        fly.lerpPoints[0].position = new Vector3(-15, 2, 5);
        fly.lerpPoints[1].position = new Vector3(15, 2, 5);
        fly.lerpPoints[1].eulerAngles = new Vector3(20, 0, 0);
        fly.BlackMask = Make<Image>("BlackMask", ui);
        fly.BlackMask.gameObject.AddComponent<Animator>();
        fly.bulletObj = Obj("ShowBullet", fly.transform);

        GameObject mover = Obj("Controller");
        mover.AddComponent<Rigidbody>().isKinematic = true;
        mover.AddComponent<Simple_Controller>();
        Create_Line line = mover.AddComponent<Create_Line>();
        mover.AddComponent<LineRenderer>();
        line.target = Obj("LineTarget").transform;
        line.target.position = new Vector3(0, 0, 10);
        Demo demo = Obj("MorphDemo").AddComponent<Demo>();
        demo.meshMorphing = demo.gameObject.AddComponent<MeshMorphing>();
        Complete();
    }

    // ---- shared data ----
    public static readonly string[] GunNames = { "Ranger 308", "Falcon X2", "Titan 50" };
    /// <summary>
    /// Read by position alongside GunNames: "Ranger 308" costs 0 Gold, "Titan 50" costs 40 Diamond.
    /// </summary>
    static readonly int[] GunPrices = { 0, 4500, 40 };
    static readonly Currency.currencyType[] GunCurrencies = { Currency.currencyType.Gold, Currency.currencyType.Gold, Currency.currencyType.Diamond };

    /// <summary>
    /// One gold amount yields four level prices: Prices(100) gives 100 Gold, 200 Gold, 5 Diamond
    /// and 0 Gold.
    /// </summary>
    static Upgradation_Info.itemPrice[] Prices(int gold) => new[] {
        new Upgradation_Info.itemPrice { amount = gold, amountType = Currency.currencyType.Gold },
        new Upgradation_Info.itemPrice { amount = gold * 2, amountType = Currency.currencyType.Gold },
        new Upgradation_Info.itemPrice { amount = 5, amountType = Currency.currencyType.Diamond },
        new Upgradation_Info.itemPrice { amount = 0, amountType = Currency.currencyType.Gold } };

    /// <summary>The upgrade tables and stored levels of gun <paramref name="i"/>, the same in
    /// the shop and in the mission.</summary>
    public static Upgradation_Current GunUpgrades(GameObject gun, int i, bool prices)
    {
        Upgradation_Info info = gun.AddComponent<Upgradation_Info>();
        // The base stats grow with the gun index; for i = 2 they are zoom 8, damage 80, range
        // 1400, magazine 5, stability 60 and reload time 5.
        info.initialZoom = 4 + 2 * i;
        // Each level table has four entries starting at 0, and each later entry is the step that
        // level adds.
        info.zoomLevels = new List<int> { 0, 2, 2, 2 };
        info.initialDamage = 40 + 20 * i;
        info.damageLevelsBody = new List<int> { 0, 5, 5, 10 };
        info.damageLevelsMuzzle = new List<int> { 0, 5, 5, 5 };
        info.initialRange = 800 + 300 * i;
        info.rangeLevelsBody = new List<int> { 0, 100, 100, 100 };
        info.rangeLevelsMuzzle = new List<int> { 0, 50, 50, 50 };
        info.initialMag = 3 + i;
        info.magLevels = new List<int> { 0, 1, 1, 1 };
        info.initialStability = 40 + 10 * i;
        info.stabilityLevelsGrip = new List<float> { 0, 5, 5, 5 };
        info.stabilityLevelsBody = new List<float> { 0, 2, 2, 2 };
        info.initialRT = 6 - i * 0.5f;
        // Negative steps lower the reload time: three grip levels take 0.75 off.
        info.reloadTimeGrip = new List<float> { 0, -0.25f, -0.25f, -0.25f };
        info.reloadTimeMag = new List<float> { 0, -0.25f, -0.25f, -0.25f };
        // Each table is a new List built from a new array, so changing one gun's prices leaves the
        // others unchanged.
        info.gripUpgradePrices = new List<Upgradation_Info.itemPrice>(Prices(100));
        info.muzzleUpgradePrices = new List<Upgradation_Info.itemPrice>(Prices(150));
        info.scopeUpgradePrices = new List<Upgradation_Info.itemPrice>(Prices(200));
        info.bodyUpgradePrices = new List<Upgradation_Info.itemPrice>(Prices(250));
        info.magazineUpgradePrices = new List<Upgradation_Info.itemPrice>(Prices(120));
        info.expOnGrip = 20;
        info.expOnMuzzle = 20;
        info.expOnScope = 20;
        info.expOnBody = 20;
        info.expOnMagazine = 20;
        Upgradation_Current up = gun.AddComponent<Upgradation_Current>();
        // Gun 1's grip level, for example, is stored under "G1_Grip"; passing the same i in the
        // shop and the mission reads the same saved level.
        string key = "G" + i + "_";
        up.gripLevelPP = key + "Grip";
        up.scopeLevelPP = key + "Scope";
        up.bodyLevelPP = key + "Body";
        up.muzzleLevelPP = key + "Muzzle";
        up.clipLevelPP = key + "Clip";
        up.calculatePricesForUpdates = prices;
        // Four scope objects, Scope_0 to Scope_3, are made as children of the gun.
        up.scopes = new GameObject[4];
        for (int s = 0; s < 4; s++) up.scopes[s] = Obj("Scope_" + s, gun.transform);
        return up;
    }

    /// <summary>The gun-care items, in the order of the shop's buttons and the stored keys.</summary>
    public static BuffUps[] Abilities() => new[] {
        new BuffUps { name = "Ballistic Oil", duration = 5, damageIncreament = 25 },
        new BuffUps { name = "Lube No. 9", duration = 5, reloadTimeDecreament = 20 },
        new BuffUps { name = "Firearm Pro", duration = 5, stabilityIncreament = 20 },
        new BuffUps { name = "OyleWell", duration = 4, maxZoomIncreament = 50 },
        new BuffUps { name = "ACL Green", duration = 3, damageIncreament = 40, rangeIncreament = 10 },
        new BuffUps { name = "Sol No. 8", duration = 4, reloadTimeDecreament = 30, stabilityIncreament = 10 },
        new BuffUps { name = "ACL Clean-Up", duration = 3, stabilityIncreament = 40 },
        new BuffUps { name = "BrushWell", duration = 5, rangeIncreament = 25 },
        new BuffUps { name = "Buff No. 7", duration = 5, damageIncreament = 15, maxZoomIncreament = 25 },
        new BuffUps { name = "Shiney", duration = 5, stabilityIncreament = 15, reloadTimeDecreament = 10 },
        new BuffUps { name = "ACL BrushIt", duration = 4, maxZoomIncreament = 30, damageIncreament = 10 } };

    /// <summary>
    /// Paired with Abilities() by index, and both have eleven entries, so "PP_BO_BuffUp" stores
    /// Ballistic Oil and "PP_AB_BuffUp" stores ACL BrushIt.
    /// </summary>
    public static readonly string[] AbilityKeys = { "PP_BO_BuffUp", "PP_L9_BuffUp", "PP_FP_BuffUp", "PP_OW_BuffUp", "PP_AG_BuffUp", "PP_S8_BuffUp", "PP_CU_BuffUp", "PP_BW_BuffUp", "PP_B7_BuffUp", "PP_SH_BuffUp", "PP_AB_BuffUp" };
}
