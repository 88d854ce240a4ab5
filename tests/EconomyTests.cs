/*
 * Checks the main menu's money and energy rules by seeding PlayerPrefs with a stored state,
 * starting the program, then tapping buttons by name and reading labels, the wallet and
 * PlayerPrefs back. Time-based rules are set up by writing past timestamps before the start, so
 * the game sees an absence of a chosen length. Restart reruns the program on the same stored
 * values, which lets one test check two starts in a row.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>The menu's economy: labels, energy, ads, daily reward, player level, tasks.</summary>
public class EconomyTests : Play
{
    /// <summary>
    /// Whether the daily reward panel opens depends on the stored reward state, so it is closed
    /// only when shown.
    /// </summary>
    void Menu()
    {
        Start();
        if (Shown("CloseDailyButton")) Tap("CloseDailyButton");
    }

    /// <summary>
    /// Stores the energy timer's start as a local time that many seconds ago, written with
    /// DateTime.ToString in the current culture; 650 puts it 10 minutes 50 seconds back.
    /// </summary>
    static void EnergyStartedAgo(double seconds) => PlayerPrefs.SetString("ENERGY_START", DateTime.Now.AddSeconds(-seconds).ToString());

    [Fact]
    public void Labels_follow_what_any_script_stores()
    {
        Menu();
        // Gold goes through the wallet and diamonds straight into PlayerPrefs, yet a single step
        // must show both, and with no stored energy the label reads a full 10/10.
        Player_Wallet._instance.ModifyGold(250);
        PlayerPrefs.SetInt("Player_Diamonds", 7);
        host.Step();
        Assert.Equal("250", Text("GoldText"));
        Assert.Equal("7", Text("DiamondsText"));
        Assert.Equal("10/10", Text("EnergyText"));
    }

    [Fact]
    public void Energy_refills_for_the_time_away_and_never_above_ten()
    {
        PlayerPrefs.SetInt("Player_Energy", 5);
        EnergyStartedAgo(650);
        Menu();
        // Five stored plus the two refills expected for 650 seconds give 7, shown zero-padded as
        // 07.
        Assert.Equal("07/10", Text("EnergyText"));

        Restart();
        // An absence far longer than ten refills still stops at ten, and the countdown is hidden
        // when energy is full.
        EnergyStartedAgo(100000);
        Menu();
        Assert.Equal("10/10", Text("EnergyText"));
        Assert.False(Shown("EnergyTimerText"));
    }

    [Fact]
    public void The_countdown_shows_the_time_left_of_the_interval()
    {
        PlayerPrefs.SetInt("Player_Energy", 5);
        EnergyStartedAgo(10);
        Menu();
        // Ten seconds into an interval no refill has happened, so energy stays 05 and the
        // countdown shows the minutes left, starting at 04.
        Assert.StartsWith("04m : ", Text("EnergyTimerText"));
        Assert.Equal("05/10", Text("EnergyText"));
    }

    [Fact]
    public void A_finished_ad_pays_and_an_ad_that_is_not_ready_pays_nothing()
    {
        PlayerPrefs.SetInt("Player_Energy", 0);
        EnergyStartedAgo(0);
        TutorialDone();
        Menu();
        Tap("AdGoldButton");
        Assert.Equal(100, Player_Wallet._instance.gold);
        // notReady is reached through the type, so it is static; the finally clears it even if the
        // tap throws, so the not-ready placement does not reach the rest of the test.
        Advertisement.notReady.Add("rewardedVideo");
        try { Tap("AdGoldButton"); }
        finally { Advertisement.notReady.Clear(); }
        Assert.Equal(100, Player_Wallet._instance.gold);

        // With zero energy, starting a mission leads to the energy offer, whose ad adds exactly
        // one.
        Tap("PlayButton");
        Tap("StartButton");
        Tap("AdEnergyButton");
        Assert.Equal(1, PlayerPrefs.GetInt("Player_Energy"));
    }

    [Fact]
    public void The_first_day_is_claimed_once_into_the_wallet()
    {
        Start();
        Assert.True(Shown("DailyRewardUI"));
        Assert.True(Shown("ClaimDay1"));
        Assert.False(Shown("ClaimDay2"));
        Tap("ClaimDay1");
        // The second tap must pay nothing: gold stays at 100 and the button is left
        // non-interactable.
        Tap("ClaimDay1");
        Assert.Equal(100, Player_Wallet._instance.gold);
        Assert.False(Host.Find("ClaimDay1").GetComponent<UnityEngine.UI.Button>().interactable);
    }

    /// <summary>
    /// Stores the last-play time hoursAgo back and the reward counter; the checks below read the
    /// counter as zero-based, so day 2 names the third day.
    /// </summary>
    static void LastPlayed(double hoursAgo, int day)
    {
        PlayerPrefs.SetString("ppnameDT", DateTime.Now.AddHours(-hoursAgo).ToString());
        PlayerPrefs.SetInt("rewardCounter", day);
    }

    [Fact]
    public void A_return_the_next_day_moves_on_and_a_longer_absence_starts_over()
    {
        LastPlayed(30, 2);
        Start();
        // 30 hours is a next-day return: counter 2 advances to 3 and the fourth day's button
        // shows; 72 hours breaks the streak back to day 1.
        Assert.True(Shown("ClaimDay4"));
        Assert.False(Shown("ClaimDay5"));

        Restart();
        LastPlayed(72, 3);
        Start();
        Assert.True(Shown("ClaimDay1"));
        Assert.False(Shown("ClaimDay2"));
    }

    [Fact]
    public void After_day_seven_the_week_starts_over_and_is_claimed_again()
    {
        LastPlayed(30, 6);
        // Every day of the week is marked claimed; counter 6 plus one wraps to 0, and the old
        // marks must not stop day 1 paying again.
        for (int d = 0; d < 7; d++) PlayerPrefs.SetInt("claimStatus" + d, 1);
        Start();
        Assert.Equal(0, PlayerPrefs.GetInt("rewardCounter"));
        Tap("ClaimDay1");
        Assert.Equal(100, Player_Wallet._instance.gold);
    }

    [Fact]
    public void Mission_experience_levels_up_and_the_panel_pays_its_reward()
    {
        PlayerPrefs.SetInt("Player_Exp", 320);
        PlayerPrefs.SetInt("Player_Energy", 3);
        EnergyStartedAgo(0);
        Menu();
        // 320 experience reaches level 3; collecting pays one diamond and five energy, 3 to 8, and
        // closes the panel.
        Assert.True(Shown("LevelUpUI"));
        Assert.Equal("3", Text("LevelUpLevelText"));
        Tap("CollectButton");
        Assert.Equal(1, Player_Wallet._instance.diamonds);
        Assert.Equal(8, PlayerPrefs.GetInt("Player_Energy"));
        Assert.False(Shown("LevelUpUI"));
    }

    [Fact]
    public void A_refill_after_a_level_up_collect_stops_at_ten()
    {
        PlayerPrefs.SetInt("Player_Exp", 320);
        PlayerPrefs.SetInt("Player_Energy", 9);
        // Nine plus the five from collecting would be 14; with the timer 269 seconds in and two
        // more waited, both the stored count and the label must stay at ten.
        EnergyStartedAgo(269);
        Menu();
        Tap("CollectButton");
        host.Wait(2);
        Assert.Equal("10/10", Text("EnergyText"));
        Assert.Equal(10, PlayerPrefs.GetInt("Player_Energy"));
    }

    [Fact]
    public void A_finished_task_pays_once_and_go_opens_its_screen()
    {
        PlayerPrefs.SetInt("PF_Total_Kills", 12);
        Menu();
        Tap("TasksButton");
        // 12 kills against a goal of 10 finish the first task; claiming pays 100 gold once and
        // hides the claim button.
        Assert.Equal("12 / 10", Text("Task1Progress"));
        Tap("ClaimTaskButton");
        Assert.Equal(100, Player_Wallet._instance.gold);
        Assert.False(Shown("ClaimTaskButton"));

        // Go on the third task opens the weapon screen on the rifles page and closes the tasks
        // panel.
        Tap("Task3");
        Tap("GoTaskButton");
        Assert.True(Shown("WeaponScreenUI"));
        Assert.True(Shown("RiflesUI"));
        Assert.False(Shown("TasksUI"));
    }
}
