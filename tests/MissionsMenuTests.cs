/*
 * Drives the missions menu and the menu tutorial from a stored state: PlayerPrefs such as
 * _secondaryMissionsIndex, Mission_Tab and Tutorial_Progress are written before the program
 * starts, then screens are opened by tapping named buttons and checked through titles, numbers and
 * shown objects. A Restart inside a test checks what the menu restores, such as the chosen tab and
 * the shown mission. The tutorial steps are followed in order, since each step is checked through
 * Tutorial_Progress and what the next start shows.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The missions menu and the menu tutorial.</summary>
public class MissionsMenuTests : Play
{
    /// <summary>
    /// The daily panel is closed only when shown, then PlayButton opens mission selection.
    /// </summary>
    void Missions()
    {
        Start();
        if (Shown("CloseDailyButton")) Tap("CloseDailyButton");
        Tap("PlayButton");
    }

    [Fact]
    public void The_chosen_tab_is_kept_and_primary_opens_after_enough_secondary_missions()
    {
        TutorialDone();
        Missions();
        Tap("Tab_Primary");
        // At index 0 the primary tab shows Rooftop Watch; the zombie tab chosen next is kept
        // across the restart.
        Assert.Equal("Rooftop Watch", Text("MissionTitleText"));
        Tap("Tab_Zombie");
        Restart();
        // Set after Restart but before Missions, so this start sees index 9, enough for the
        // primary tab to show The Kingpin.
        PlayerPrefs.SetInt("_secondaryMissionsIndex", 9);
        TutorialDone();
        Missions();
        Assert.Equal("Night of the Dead", Text("MissionTitleText"));
        Tap("Tab_Primary");
        Assert.Equal("The Kingpin", Text("MissionTitleText"));
    }

    [Fact]
    public void Browsing_shows_each_mission_and_locks_those_past_the_progress()
    {
        TutorialDone();
        PlayerPrefs.SetInt("_secondaryMissionsIndex", 9);
        Missions();
        Assert.Equal("Summit", Text("MissionTitleText"));
        // The shown number is the index plus one, zero-padded: 9 gives 10, and the next mission
        // 11.
        Assert.Equal("10", Text("MissionNumberText"));
        Tap("NextMissionButton");
        Assert.Equal("11", Text("MissionNumberText"));
        Tap("Tab_Zombie");
        // The zombie tab's mission shows an energy cost of 03, padded as well.
        Assert.Equal("03", Text("MissionEnergyText"));

        Restart();
        TutorialDone();
        PlayerPrefs.SetInt("Mission_Tab", 0);
        PlayerPrefs.SetInt("_secondaryMissionsIndex", 0);
        Missions();
        Tap("NextMissionButton");
        // From index 0 the next mission, Harbour Deal, is locked, and Start leaves the scene at
        // Main_Menu.
        Assert.Equal("Harbour Deal", Text("MissionTitleText"));
        Assert.True(Shown("MissionLocked"));
        Tap("StartButton");
        host.Wait(1);
        Assert.Equal("Main_Menu", Scene);
    }

    [Fact]
    public void The_reopened_screen_starts_the_mission_it_shows()
    {
        TutorialDone();
        PlayerPrefs.SetInt("_secondaryMissionsIndex", 2);
        Missions();
        // Index 2 opens on the third mission; Prev goes to Harbour Deal, the second mission that
        // Next reached from the first above, and reopening must keep it.
        Tap("PrevMissionButton");
        Tap("MissionsBackButton");
        Tap("PlayButton");
        Assert.Equal("Harbour Deal", Text("MissionTitleText"));
        Assert.Equal("50", Text("RecommendedDamageText"));
        Tap("StartButton");
        // Start first shows the upgrade prompt, and StartAnyway goes on to the mission, whose
        // briefing must name the mission that was shown.
        Tap("StartAnywayButton");
        host.Wait(1);
        Assert.Equal("Harbour Deal", Text("BriefingTitle"));
    }

    [Fact]
    public void The_badges_compare_the_gun_with_the_mission()
    {
        TutorialDone();
        PlayerPrefs.SetInt("_secondaryMissionsIndex", 9);
        Missions();
        Mission_Selection_Manager msm = Find<Mission_Selection_Manager>();
        Tap("PrevMissionButton");
        // A recommended damage of 120 earns the upgradeNeeded badge while the magazine is fine;
        // requireUpgrade makes Start prompt but still offer StartAnyway.
        Assert.Equal("120", Text("RecommendedDamageText"));
        Assert.Same(msm.upgradeNeeded, Host.Find("RecommendedDamage").GetComponent<Image>().sprite);
        Assert.Same(msm.upgradeGood, Host.Find("RecommendedMagazine").GetComponent<Image>().sprite);
        Assert.True(msm.requireUpgrade);
        Tap("StartButton");
        Assert.True(Shown("StartAnywayButton"));
        Tap("CloseUpgradeRequiredButton");
        Tap("Tab_Primary");
        // On the primary tab the damage badge turns urgent, and Start opens the upgrade screen
        // with no StartAnyway.
        Assert.Same(msm.upgradeUrgent, Host.Find("RecommendedDamage").GetComponent<Image>().sprite);
        Tap("StartButton");
        Assert.True(Shown("UpgradeRequiredUI"));
        Assert.False(Shown("StartAnywayButton"));
    }

    [Fact]
    public void A_long_swipe_moves_one_card_and_each_tab_has_a_card_a_mission()
    {
        TutorialDone();
        PlayerPrefs.SetInt("_secondaryMissionsIndex", 3);
        Missions();
        Level_Selection_Manager lsm = Find<Level_Selection_Manager>();
        // A 60-pixel swipe is too short to move; 150 pixels move exactly one card, from 3 to 4.
        host.Drag("LevelCarousel", -60, 0);
        Assert.Equal(3, lsm.currentLevelIndex);
        host.Drag("LevelCarousel", -150, 0);
        Assert.Equal(4, lsm.currentLevelIndex);
        host.Wait(2);
        // After 2 seconds the cards have settled: card 4 at mXPos and card 2, two away, at l2YPos.
        Assert.Equal(lsm.mXPos, lsm.allSprites[4].anchoredPosition.x, 1);
        Assert.Equal(lsm.l2YPos, lsm.allSprites[2].anchoredPosition.y, 1);

        Tap("Tab_Zombie");
        // The zombie tab has a single mission and so a single card, and a swipe cannot leave index
        // 0.
        Assert.True(Shown("LevelCard1"));
        Assert.False(Shown("LevelCard2"));
        host.Drag("LevelCarousel", -150, 0);
        Assert.Equal(0, Find<Level_Selection_Manager>().currentLevelIndex);
        Tap("Tab_Secondary");
        Tap("MissionsBackButton");
        Tap("PlayButton");
        // Reopening rebuilds the secondary cards, up to at least LevelCard18, and returns to index
        // 3 from the stored progress, not the 4 swiped to.
        Assert.True(Shown("LevelCard18"));
        Assert.Equal(3, Find<Level_Selection_Manager>().currentLevelIndex);
    }

    [Fact]
    public void The_globe_turns_under_the_pointer_and_rests_on_the_chosen_country()
    {
        TutorialDone();
        Missions();
        Transform globe = Host.Find("Globe").transform;
        host.Drag("Globe", 90, 0);
        // A 90-pixel drag must turn the globe more than 0.1 degrees from rest; tapping a country
        // then rests it at 60 degrees within 3 seconds.
        Assert.True(Mathf.Abs(Mathf.DeltaAngle(globe.localEulerAngles.y, 0)) > 0.1f);
        Tap("Country_Russia");
        host.Wait(3);
        Assert.Equal(60f, globe.localEulerAngles.y, 0);
    }

    [Fact]
    public void A_dialogue_line_types_out_a_tap_completes_it_and_the_next_moves_on()
    {
        PlayerPrefs.SetInt("Tutorial_Progress", 1);
        Start();
        string line = "Well done, soldier. Time to get a proper rifle.";
        // Right after start the line is still typing, so the text differs; a tap plus one step
        // completes it.
        Assert.NotEqual(line, Text("DialogueText"));
        Tap("DialogueTapArea");
        host.Step();
        Assert.Equal(line, Text("DialogueText"));
        // A tap on a complete line moves on to the next; further taps on the last line change
        // nothing and the weapon shop hand shows.
        Tap("DialogueTapArea");
        host.Wait(1);
        Assert.Equal("Open the weapon shop.", Text("DialogueText"));
        Tap("DialogueTapArea");
        Tap("DialogueTapArea");
        Assert.Equal("Open the weapon shop.", Text("DialogueText"));
        Assert.True(Shown("WeaponShopTutorialHand"));
    }

    [Fact]
    public void A_fresh_install_plays_the_tutorial_mission_first()
    {
        // With no TutorialDone the tutorial mission runs first, even from the zombie tab, and
        // costs one of the ten starting energy.
        Missions();
        Tap("Tab_Zombie");
        Tap("StartButton");
        host.Wait(1);
        Assert.True(Info_Prompter.Instance.tutorialMode);
        Assert.Equal(9, PlayerPrefs.GetInt("Player_Energy"));
        // When Text gives null, ?? reads the mission name from Player_UI's label.
        Assert.Equal("Basic Training", Text("CurrentMissionText") ?? Find<Player_UI>().currentMissionTxt.text);
        Tap("TutorialContinueButton");
        host.Wait(1.5f);
        Assert.Equal("Touch the screen to look around.", Text("TutorialText"));
        Assert.False(Shown("ShootButton"));
        // A small drag counts as looking around; after 4 seconds the player aims at the enemy
        // without the scope and the tutorial asks for zoom.
        host.Drag("MovePad", 5, 0);
        host.Wait(4);
        Assert.True(Find<Player_Scoping>().aimingAtEnemyNonScope);
        Assert.Equal("Use the slider to zoom in !", Text("TutorialText"));
        ScopeIn();
        host.Wait(1.5f);
        Assert.Equal("Use the shoot button to finish him off!", Text("TutorialText"));
        Assert.True(Shown("ShootButton"));
        // Winning and tapping Next returns to the menu with tut_done set, Tutorial_Progress at 1,
        // no experience earned and the dialogue showing.
        Shoot("Enemy_1", "Enemy_2");
        host.Wait(12);
        Tap("NextButton");
        host.Wait(2);
        Assert.Equal("Main_Menu", Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("tut_done"));
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial_Progress"));
        Assert.Equal(0, PlayerPrefs.GetInt("Player_Exp"));
        Assert.True(Shown("DialogueUI"));
    }

    [Fact]
    public void The_first_gun_purchase_tutorial_buys_the_gun_and_moves_on()
    {
        PlayerPrefs.SetInt("Tutorial_Progress", 1);
        PlayerPrefs.SetInt("Player_Gold", 5000);
        Start();
        // The first tap completes the typed line and the second moves to the next.
        Tap("DialogueTapArea");
        Tap("DialogueTapArea");
        host.Wait(1);
        Tap("WeaponsButton");
        host.Wait(2);
        Assert.Equal("Pick the Falcon X2 from the rifles.", Text("DialogueText"));
        // The blocker stays until RiflesButton is tapped.
        Assert.True(Shown("ShopBlocker"));
        Tap("RiflesButton");
        Assert.False(Shown("ShopBlocker"));
        Tap("Rifle_1");
        host.Wait(1);
        // Buying takes 4500 of the 5000 gold, marks the gun bought and selected, and moves on to
        // mission selection.
        Tap("BuyGunButton");
        Assert.Equal(500, Player_Wallet._instance.gold);
        Assert.Equal(1, PlayerPrefs.GetInt("Gun_Purchased_1"));
        Assert.Equal(1, PlayerPrefs.GetInt("Last_Gun"));
        Assert.True(Shown("MissionSelectionUI"));
        Restart();
        // Purchase and new step are both stored, so a restart keeps 500 gold, sits at
        // primaryIntroduction and shows no dialogue.
        Start();
        Assert.Equal(500, Player_Wallet._instance.gold);
        Assert.Equal(Tutorial_Manager.tutorialProgress.primaryIntroduction, Find<Tutorial_Manager>().currentTutorialProgress);
        Assert.False(Shown("DialogueUI"));
    }

    [Fact]
    public void The_primary_missions_introduction_unlocks_the_tab_and_finishes_the_tutorial()
    {
        PlayerPrefs.SetInt("Tutorial_Progress", 2);
        PlayerPrefs.SetInt("_secondaryMissionsIndex", 8);
        // Progress 2 with index 8 opens straight on mission selection for the primary
        // introduction.
        Start();
        if (Shown("CloseDailyButton")) Tap("CloseDailyButton");
        Assert.True(Shown("MissionSelectionUI"));
        Tap("DialogueTapArea");
        Tap("DialogueTapArea");
        host.Wait(3);
        // After the dialogue PrimaryBlocker shows; tapping the primary tab shows The Kingpin, sets
        // Tutorial_Progress to 3 and removes the blocker.
        Assert.True(Shown("PrimaryBlocker"));
        Tap("Tab_Primary");
        Assert.Equal("The Kingpin", Text("MissionTitleText"));
        Assert.Equal(3, PlayerPrefs.GetInt("Tutorial_Progress"));
        Assert.False(Shown("PrimaryBlocker"));
    }
}
