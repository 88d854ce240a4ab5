/*
 * Walks the menu-to-mission flow: title buttons into the armory, a menu start spending energy, the
 * briefing's held time, and a won or failed mission leading back to the menu or a retry. Tests
 * seed player prefs first so energy, gun and mission index are known. They then check scene name,
 * prefs, screens and texts.
 */
using UnityEngine;
using Xunit;

/// <summary>The start: the menu, a mission started from it, won or lost, and the menu again.</summary>
public class StartTests : Play
{
    [Fact]
    public void Title_camera_goes_to_play_and_loads_the_armory()
    {
        Start();
        Tap("TapToPlayButton");
        Tap("OptionsButton");
        Tap("OptionsBackButton");
        Tap("TitlePlayButton");
        // Four seconds lets the taps play out and the armory scene load.
        host.Wait(4);
        Assert.Equal("Gun_Showcase", Scene);
    }

    [Fact]
    public void A_mission_started_from_the_menu_spends_energy_and_loads_with_the_equipped_gun()
    {
        // Seeds five energy timed from now, gun 2 owned and last used, and secondary index 1,
        // which the menu titles Harbour Deal.
        PlayerPrefs.SetInt("Player_Energy", 5);
        PlayerPrefs.SetString("ENERGY_START", System.DateTime.Now.ToString());
        PlayerPrefs.SetInt("Last_Gun", 2);
        PlayerPrefs.SetInt("Gun_Purchased_2", 1);
        PlayerPrefs.SetInt("_secondaryMissionsIndex", 1);
        TutorialDone();
        Start();
        Tap("CloseDailyButton");
        Tap("PlayButton");
        Assert.Equal("Harbour Deal", Text("MissionTitleText"));
        Tap("StartButton");
        Assert.False(Shown("UpgradeRequiredUI"));
        host.Wait(1);

        Assert.Equal(Scenes.Mission, Scene);
        // Starting spends one energy, 5 to 4, and the mission equips gun index 2 from Last_Gun and
        // shows it.
        Assert.Equal(4, PlayerPrefs.GetInt("Player_Energy"));
        Assert.Equal("Harbour Deal", Text("BriefingTitle"));
        Assert.Equal(2, Find<Player_Guns>().currentGunIndex);
        Assert.True(Find<Player_Guns>().currentGun.gameObject.activeSelf);
    }

    [Fact]
    public void Too_little_energy_opens_the_energy_screen_instead()
    {
        // With zero energy the start stays in Main_Menu and opens the energy screen, with no
        // upgrade prompt.
        PlayerPrefs.SetInt("Player_Energy", 0);
        PlayerPrefs.SetString("ENERGY_START", System.DateTime.Now.ToString());
        Start();
        Tap("CloseDailyButton");
        Tap("PlayButton");
        Tap("StartButton");
        Assert.False(Shown("UpgradeRequiredUI"));
        host.Wait(1);

        Assert.Equal("Main_Menu", Scene);
        Assert.True(Shown("EnergyScreen"));
    }

    [Fact]
    public void The_briefing_holds_time_until_the_mission_starts()
    {
        Start(Scenes.Mission);
        // Time scale sits under 0.1 while the briefing is open and is back to 1 three seconds
        // after StartMissionButton.
        Assert.True(Time.timeScale < 0.1f);
        Assert.True(Shown("Enemy_1"));
        Tap("StartMissionButton");
        host.Wait(3);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("BriefingScreen"));
        Assert.Equal("Rooftop Watch", Text("CurrentMissionText"));
    }

    [Fact]
    public void Killing_every_enemy_wins_pays_and_unlocks_the_next_mission()
    {
        FromMenu(0);
        Shoot("Enemy_1", "Enemy_2");
        host.Wait(12);

        Assert.True(Shown("MissionCompleteScreen"));
        // Rewards add up as 200 + 100 + 100 = 400 gold, with 500 experience.
        Assert.Equal("200", Text("CompletionBonus"));
        Assert.Equal("100", Text("HeadshotBonus"));
        Assert.Equal("100", Text("AccuracyBonus"));
        Assert.Equal("400", Text("TotalReward"));
        Assert.Equal(400, PlayerPrefs.GetInt("Player_Gold"));
        Assert.Equal(500, PlayerPrefs.GetInt("Player_Exp"));
        Tap("NextButton");
        host.Wait(2);

        Assert.Equal("Main_Menu", Scene);
        // The win moves the secondary index to 1, so selection shows Harbour Deal unlocked.
        Assert.Equal(1, PlayerPrefs.GetInt("_secondaryMissionsIndex"));
        Assert.True(Shown("MissionSelectionUI"));
        Assert.Equal("Harbour Deal", Text("MissionTitleText"));
        Assert.False(Shown("MissionLocked"));
    }

    [Fact]
    public void Shooting_the_civilian_fails_and_retry_spends_energy_and_reloads()
    {
        FromMenu(0);
        Shoot("Civilian");
        host.Wait(2);

        Assert.True(Shown("MissionFailScreen"));
        // Energy is read after the failure, so retry must spend exactly one and reopen the
        // briefing.
        int energy = PlayerPrefs.GetInt("Player_Energy");
        Tap("RetryButton");
        host.Wait(1);

        Assert.Equal(energy - 1, PlayerPrefs.GetInt("Player_Energy"));
        Assert.True(Shown("BriefingScreen"));
        Assert.False(Shown("MissionFailScreen"));
    }
}
