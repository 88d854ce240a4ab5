/*
 * Opens the weapon shop from the main menu with seeded gold and diamonds, then taps through
 * browsing, buying, upgrading, gun-care items, skins and the back button. Each test checks the
 * screen text together with Player_Wallet and the stored PlayerPrefs. Some tests restart, or load
 * the mission, to show that a purchase persisted and reaches later scenes.
 */
using Gun_Selection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The weapon shop: browse, buy, equip, upgrade, gun-care items, skins, back, turning.</summary>
public class ShopTests : Play
{
    /// <summary>
    /// Seeds the wallet prefs before Start so the shop reads them, closes the daily popup if it is
    /// up, and opens the weapons screen.
    /// </summary>
    void Shop(int gold = 0, int diamonds = 0)
    {
        PlayerPrefs.SetInt("Player_Gold", gold);
        PlayerPrefs.SetInt("Player_Diamonds", diamonds);
        Start();
        if (Shown("CloseDailyButton")) Tap("CloseDailyButton");
        Tap("WeaponsButton");
    }

    [Fact]
    public void Browsing_shows_each_guns_name_grade_stats_and_state()
    {
        Shop();
        Assert.True(Shown("EquippedUI"));
        Tap("NextGunButton");
        Tap("PrevGunButton");
        // Next and then previous returns to the first gun; the wait lets its name and stats
        // settle.
        host.Wait(3);
        Assert.Equal("Ranger 308", Text("GunNameText"));
        Assert.Equal(-40, Host.Find("damageText").transform.localPosition.y);
        Tap("NextGunButton");
        host.Wait(2);
        Assert.Equal("Falcon X2", Text("GunNameText"));
        Assert.Equal("GRADE - 2", Text("WeaponGradeText"));
        Assert.Equal("60", Text("damageText"));
        // The damage bar scales damage against 150: 60 / 150 = 0.4, to two decimals.
        Assert.Equal(60f / 150f, Host.Find("damageBar").transform.localScale.x, 2);
        Assert.Equal("4500", Text("GunPriceText"));
        Tap("PrevGunButton");
        Tap("RiflesButton");
        Tap("Rifle_2");
        host.Wait(3);
        Assert.Equal("Titan 50", Text("GunNameText"));
    }

    [Fact]
    public void A_bought_gun_is_paid_for_and_owned_after_a_restart()
    {
        Shop(gold: 5000);
        Transform cam = Find<Gun_Selection.Camera_Shake>().transform;
        Vector3 rest = cam.localPosition;
        Tap("NextGunButton");
        Tap("BuyGunButton");
        // The 4500 price taken from 5000 leaves 500.
        Assert.Equal(500, Player_Wallet._instance.gold);
        Assert.NotEqual(rest, cam.localPosition);
        host.Wait(1);
        // Buying shakes the camera away from its rest position, and it returns there within a
        // second.
        Assert.Equal(rest, cam.localPosition);
        // After a restart with no gold, the second gun must still be owned and offer Equip.
        Restart();
        Shop();
        Tap("NextGunButton");
        host.Wait(1);
        Assert.True(Find<Gun_Change>().currentGun.purchased);
        Assert.True(Shown("EquipButton"));
    }

    [Fact]
    public void Too_little_money_opens_the_store_and_buys_nothing()
    {
        Shop(gold: 100, diamonds: 5);
        Tap("NextGunButton");
        Tap("BuyGunButton");
        Assert.True(Shown("StoreUI"));
        Tap("CloseStoreButton");
        Tap("NextGunButton");
        Tap("BuyGunButton");
        Assert.True(Shown("StoreUI"));
        // A sum of 0 means neither gun's purchase flag was stored.
        Assert.Equal(0, PlayerPrefs.GetInt("Gun_Purchased_1") + PlayerPrefs.GetInt("Gun_Purchased_2"));
        Assert.Equal(100, Player_Wallet._instance.gold);
        Assert.Equal(5, Player_Wallet._instance.diamonds);
    }

    [Fact]
    public void An_equipped_gun_is_kept_recommended_on_and_handed_to_the_mission()
    {
        // Gun 2 is pre-owned, and the finished tutorial lets Equip lead straight into mission
        // selection.
        PlayerPrefs.SetInt("Gun_Purchased_2", 1);
        TutorialDone();
        Shop();
        Tap("NextGunButton");
        Tap("NextGunButton");
        Tap("EquipButton");
        Assert.Equal(2, PlayerPrefs.GetInt("Last_Gun"));
        Assert.Equal(2, Info_Prompter.Instance.currentlySelectedWeapon);
        Assert.True(Shown("MissionSelectionUI"));
        Assert.Equal(80, Find<Mission_Selection_Manager>().currentGunData.currentGunDamage);
        Tap("StartButton");
        host.Wait(1);
        // The mission must start with the equipped gun, index 2.
        Assert.Equal(2, Find<Player_Guns>().currentGunIndex);
    }

    [Fact]
    public void An_upgrade_takes_the_price_shown_and_raises_the_part_up_to_level_three()
    {
        Shop(gold: 1000, diamonds: 5);
        Tap("UpgradeButton");
        Tap("gripUGBTN");
        // The first grip level costs 100 gold: 1000 becomes 900, the level becomes 1, stability
        // reads 45% and 20 experience is gained.
        Assert.Equal("100", Text("UpgradePriceText"));
        Tap("UpgradeBuyButton");
        Assert.Equal(900, Player_Wallet._instance.gold);
        Assert.Equal(1, PlayerPrefs.GetInt("G0_Grip"));
        Assert.Equal("45%", Text("stabilityText"));
        Assert.Equal(20, PlayerPrefs.GetInt("Player_Exp"));

        Tap("UpgradeBuyButton");
        Tap("UpgradeBuyButton");
        // Levels two and three together cost 200 gold and all 5 diamonds, after which only the
        // maxed-out button is shown.
        Assert.Equal(700, Player_Wallet._instance.gold);
        Assert.Equal(0, Player_Wallet._instance.diamonds);
        Assert.Equal(3, PlayerPrefs.GetInt("G0_Grip"));
        Assert.True(Shown("MaxedOutButton"));
        Assert.False(Shown("UpgradeBuyButton"));
        // Three backs return to the main menu, whose experience bar must then be 0.6 wide.
        for (int i = 0; i < 3; i++) Tap("ShopBackButton");
        Assert.Equal(0.6f, Find<Show_Experience_Bar>().transform.localScale.x, 3);
    }

    [Fact]
    public void An_upgrade_beyond_the_wallet_opens_the_store()
    {
        Shop(gold: 50);
        Tap("UpgradeButton");
        Tap("bodyUGBTN");
        Tap("UpgradeBuyButton");
        Assert.True(Shown("StoreUI"));
        // A failed upgrade leaves the body level at 0 and the gold at 50.
        Assert.Equal(0, PlayerPrefs.GetInt("G0_Body"));
        Assert.Equal(50, Player_Wallet._instance.gold);
    }

    [Fact]
    public void A_gun_care_item_is_shown_bought_with_diamonds_and_offered_in_the_mission()
    {
        Shop(diamonds: 10);
        Tap("MaintenanceButton");
        Tap("Item_SolNo8");
        // The second tap replaces the first, so every detail text that follows describes OyleWell.
        Tap("Item_OyleWell");
        Assert.Equal("INCREASES MAX ZOOM", Text("itemDescriptionTxt"));
        Assert.Equal("OyleWell", Text("currentMaintenanceItemNameTxt"));
        Assert.Equal("Valid for 4 shots.", Text("currentItemValidityTxt"));
        Assert.Equal("50%", Text("stat1IncreamentTxt"));
        Assert.Equal("2", Text("ItemPriceText"));
        Tap("BuyItemButton");
        Assert.Equal(8, Player_Wallet._instance.diamonds);
        // The 2-diamond price leaves 8, and the item's pref must hold 41.
        Assert.Equal(41, PlayerPrefs.GetInt("PP_OW_BuffUp"));

        Restart();
        Start(Scenes.Mission);
        host.Wait(0.6f);
        // In the mission, 0.6 s after loading, only the bought item is offered, with its 4 shots.
        Assert.True(Shown("Boost_OyleWell"));
        Assert.Equal("4", Text("Boost_OyleWellShots"));
        Assert.False(Shown("Boost_BallisticOil"));
    }

    [Fact]
    public void A_skin_is_previewed_bought_equipped_and_back_after_reopening()
    {
        Shop(gold: 1000);
        Tap("SkinsButton");
        Assert.False(Shown("BuySkinButton"));
        Tap("Skin1Button");
        Skins_Manager sm = Find<Skins_Manager>();
        Assert.Equal("Desert", sm.allSkins[0].rifleMaterial.mainTexture.name);
        Tap("BuySkinButton");
        // The skin costs 500 of the 1000 gold.
        Assert.Equal(500, Player_Wallet._instance.gold);
        Tap("Skin0Button");
        Tap("Skin1Button");
        // Reselecting the bought skin hides the buy button, and its index is stored for gun 0.
        Assert.False(Shown("BuySkinButton"));
        Assert.Equal(1, PlayerPrefs.GetInt("Last_Skin_0"));
        Tap("EquipSkinButton");
        Tap("ShopBackButton");
        Tap("SkinsButton");
        // After reopening, the equipped skin's button is green, its lock is hidden and the rifle
        // keeps the Desert texture.
        Assert.Equal(Color.green, Host.Find("Skin1Button").GetComponent<Image>().color);
        Assert.Equal("Desert", sm.allSkins[0].rifleMaterial.mainTexture.name);
        Assert.False(Shown("Skin1Lock"));
    }

    [Fact]
    public void Back_closes_each_panel_in_turn_then_the_shop()
    {
        Shop();
        Tap("RiflesButton");
        Tap("ShopBackButton");
        // Each back closes only the topmost panel: first rifles, then upgrade, then the weapon
        // screen itself, which reveals the main menu.
        Assert.False(Shown("RiflesUI"));
        Assert.True(Shown("ShopMainUI"));
        Tap("UpgradeButton");
        Tap("ShopBackButton");
        Assert.False(Shown("UpgradeUI"));
        Tap("ShopBackButton");
        Assert.False(Shown("WeaponScreenUI"));
        Assert.True(Shown("MainMenuUI"));
    }

    [Fact]
    public void A_drag_turns_the_gun_and_it_turns_back_when_let_go()
    {
        Shop();
        Transform gun = Find<Gun_Change>().currentGun.transform;
        host.Drag("Gun_0", 200, 0);
        // DeltaAngle handles the wrap at 360°, so 359° counts as −1°; the drag must turn the gun,
        // and 3 s later it must be back to 0° to whole degrees.
        Assert.NotEqual(0f, Mathf.DeltaAngle(gun.eulerAngles.y, 0), 0);
        host.Wait(3);
        Assert.Equal(0f, Mathf.DeltaAngle(gun.eulerAngles.y, 0), 0);
    }
}
