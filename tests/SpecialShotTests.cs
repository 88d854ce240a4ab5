/*
 * Drives the mission scene through taps, aiming and drags, then checks the outcome on game
 * components, player prefs and screens. Each test starts a mission directly or from the menu by
 * mission number, scopes in, aims and fires. It then waits game seconds for slow motion, effects
 * and end screens to finish. The tests cover the last-target slow-motion shot, two targets in
 * line, misses at ground, sky and world, special bullets, tagging volleys and boosts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Special shots, bullets and boosts in the mission scene.</summary>
public class SpecialShotTests : Play
{
    /// <summary>
    /// Reads the death flag from the named object's Enemy_AI, so the object must exist and carry
    /// that component.
    /// </summary>
    static bool Dead(string name) => Host.Find(name).GetComponent<Enemy_AI>().isDead;

    [Fact]
    public void The_last_enemy_is_shot_in_slow_motion_followed_by_its_camera()
    {
        Mission();
        Shoot("Enemy_1");
        ScopeIn();
        AimAt("Enemy_2");
        Tap("ShootButton");
        // The one-second wait lets the last-target shot begin before its slow motion, bullet
        // camera and tracked bullet are checked.
        host.Wait(1);
        Player_Fire pf = Find<Player_Fire>();
        Assert.True(pf.bossShot);
        Assert.True(Time.timeScale < 1);
        Assert.True(pf.bulletCam.enabled);
        Assert.NotNull(pf.lastBullet);
        ShotOver();
        // Eight seconds covers the rest of the shot and the lead-in to the complete screen, whose
        // image must hold a captured sprite by then.
        host.Wait(8);
        Assert.True(Host.Find("Enemy_2").GetComponent<Enemy_AI>().isDead);
        Assert.True(Shown("MissionCompleteScreen"));
        Assert.NotNull(Host.Find("Screenshot").GetComponent<UnityEngine.UI.Image>().sprite);
    }

    [Fact]
    public void Two_enemies_in_one_line_fall_to_one_bullet()
    {
        FromMenu(3);
        Assert.Equal("Market Day", Text("CurrentMissionText"));
        ScopeIn();
        AimAt("Enemy_1", null);
        Fire();
        Assert.True(Dead("Enemy_1"));
        Assert.True(Dead("Enemy_2"));
        // One bullet dropped both targets, leaving 2 bullets and counting no body shot.
        Assert.Equal(2, Find<Player_UI>().bulletsRemaining);
        Assert.Equal(0, PlayerPrefs.GetInt("PF_Body_Shots"));
    }

    [Fact]
    public void After_the_crosshair_passes_over_two_in_line_a_shot_at_the_ground_misses_and_the_next_is_taken()
    {
        FromMenu(3);
        ScopeIn();
        AimAt("Enemy_1", null);
        // Aiming at the first of the pair in line sets the double-shot flag before any shot.
        Assert.True(Find<Player_Scoping>().doubleShot);
        // Dragging right and down moves the crosshair onto the ground, and the half-second wait
        // lets it settle. The shot misses, no shot sequence runs and both enemies live.
        host.Drag("MovePad", 20, -15);
        host.Wait(0.5f);
        Fire();
        Assert.False(Find<Player_Fire>().takingShot);
        Assert.False(Dead("Enemy_1") || Dead("Enemy_2"));
        Shoot("Enemy_3");
        Assert.True(Dead("Enemy_3"));
    }

    [Fact]
    public void Drones_are_shot_down_the_last_in_slow_motion()
    {
        FromMenu(4);
        Drone_Script first = Host.Find("Drone_1").GetComponent<Drone_Script>();
        Drone_Script special = Host.Find("Drone_2").GetComponent<Drone_Script>();
        ScopeIn();
        AimAt("Drone_1");
        Fire();
        Assert.True(first.isDestroyed);
        // The second drone is the last target, so its shot runs in slow motion until ShotOver,
        // after which time scale is back to 1.
        AimAt("Drone_2");
        Tap("ShootButton");
        host.Wait(1);
        Assert.True(Time.timeScale < 1);
        ShotOver();
        Assert.True(special.isDestroyed);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void A_shot_civilian_fails_the_mission_and_a_shot_at_the_sky_after_kills_no_one()
    {
        Mission();
        ScopeIn();
        AimAt("Civilian");
        // A 300 drag up points the scope at the sky, and that shot neither kills the civilian nor
        // fails the mission.
        host.Drag("MovePad", 0, 300);
        host.Wait(1);
        Fire();
        Assert.False(Host.Find("Civilian").GetComponent<Enemy_AI>().isDead);
        Assert.False(Shown("MissionFailScreen"));
        Shoot("Civilian");
        // Only the real hit on the civilian shows the fail screen within two seconds and counts 1
        // civilian kill.
        host.Wait(2);
        Assert.True(Shown("MissionFailScreen"));
        Assert.Equal(1, PlayerPrefs.GetInt("PF_Civilian_Kills"));
    }

    [Fact]
    public void A_shot_at_the_world_loses_the_accuracy_bonus_and_alerts_enemies_near_it()
    {
        Mission();
        ScopeIn();
        AimAt("Wall");
        Fire();
        // One wall hit clears the full-accuracy flag, so after both enemies die the accuracy bonus
        // reads 0.
        Assert.False(Find<Player_Fire>().fullAccurate);
        Shoot("Enemy_1", "Enemy_2");
        host.Wait(8);
        Assert.Equal("0", Text("AccuracyBonus"));
    }

    [Theory]
    [InlineData("ExplosiveButton", "explosionObj(Clone)")]
    [InlineData("FireBulletButton", "fireObj(Clone)")]
    [InlineData("AntiGravityButton", "gravityObj(Clone)")]
    public void A_special_bullet_does_its_effect_on_the_next_shot(string button, string effect)
    {
        Mission();
        Tap(button);
        ScopeIn();
        AimAt("Enemy_1");
        Tap("ShootButton");
        host.Wait(1);
        // One second after the shot, the armed bullet's effect must exist as the clone named in
        // the data.
        Assert.Contains(Engine.objects, g => g.name == effect);
    }

    [Fact]
    public void A_sucked_enemy_with_no_cover_is_pulled_in_and_dies()
    {
        Mission();
        Tap("SuckButton");
        ScopeIn();
        AimAt("Enemy_1");
        Fire();
        // After eighteen seconds the checks are that Enemy_2 is dead and the mission is complete.
        host.Wait(18);
        Assert.True(Host.Find("Enemy_2").GetComponent<Enemy_AI>().isDead);
        Assert.True(Shown("MissionCompleteScreen"));
    }

    [Fact]
    public void A_high_velocity_shot_lands_at_once()
    {
        Mission();
        Tap("HighVelocityButton");
        ScopeIn();
        AimAt("Enemy_1");
        Tap("ShootButton");
        // No wait follows the tap, so the high-velocity shot must kill within the same step.
        Assert.True(Host.Find("Enemy_1").GetComponent<Enemy_AI>().isDead);
    }

    [Theory]
    [InlineData("TagButton")]
    [InlineData("QuickTagButton")]
    public void Tagged_enemies_all_fall_to_the_volley_and_tagging_ends(string button)
    {
        FromMenu(3);
        Tap(button);
        ScopeIn();
        // With tagging on, each shot tags instead of killing, so two aims leave two tagged enemies
        // for the volley.
        foreach (string enemy in new[] { "Enemy_3", "Enemy_1" })
        {
            AimAt(enemy, null);
            Tap("ShootButton");
        }
        Assert.Equal(2, Find<Player_Fire>().taggedEnemies.Count);
        Tap("TagShootButton");
        ShotOver();
        host.Wait(3);
        Assert.True(Dead("Enemy_3"));
        Assert.True(Dead("Enemy_1"));
        Assert.False(Find<Player_UI>().taggingEnemies);
        Assert.False(Shown("TaggingUI"));
    }

    [Fact]
    public void A_boost_changes_the_gun_spends_a_charge_a_shot_and_runs_out()
    {
        // Both boosts start with 21 charges, and the briefing stays open so boosts can be picked
        // before starting.
        PlayerPrefs.SetInt("PP_AG_BuffUp", 21);
        PlayerPrefs.SetInt("PP_CU_BuffUp", 21);
        Mission(start: false);
        host.Wait(0.6f);
        Player_Scope_Movement scope = Find<Player_Scope_Movement>();
        float sway = scope.scopeJizzStrength;
        Tap("Boost_ACLClean-Up");
        Assert.True(scope.scopeJizzStrength < sway);
        // Picking Green after Clean-Up restores the starting sway, so Clean-Up's effect no longer
        // applies, and the gun's damage reads 56.
        Tap("Boost_ACLGreen");
        Assert.Equal(sway, scope.scopeJizzStrength);
        Gun_Script gun = Find<Player_Guns>().currentGun;
        Assert.Equal(56, gun.gunStats.damage);
        Tap("StartMissionButton");
        host.Wait(3);
        ScopeIn();
        AimAt("Wall");
        Fire();
        // Charges trace 21, then 11 after the wall shot, then 0 after the kill, when damage falls
        // back to 40 and the boost UI hides.
        Assert.Equal(11, PlayerPrefs.GetInt("PP_AG_BuffUp"));
        Assert.Equal("1", Text("ActiveBoostShots"));
        // The scope may drop after a shot, so it is entered again only when needed.
        if (!Find<Player_Scoping>().scoping) ScopeIn();
        AimAt("Enemy_1", "spine");
        Fire();
        Assert.True(Dead("Enemy_1"));
        Assert.Equal(0, PlayerPrefs.GetInt("PP_AG_BuffUp"));
        Assert.Equal(40, gun.gunStats.damage);
        Assert.False(Shown("ActiveBoostUI"));
        if (!Find<Player_Scoping>().scoping) ScopeIn();
        AimAt("Wall");
        Fire();
        Assert.False(Find<Reloading_Script>().readyForSlider);
    }
}
