/*
 * Plays the mission scene through its controls and checks what the scripts leave behind: camera
 * poses, Time.timeScale, component fields reached with Find<T>, UI labels and stored PlayerPrefs.
 * Each test enters a mission through a helper, either straight in or through the menu with a
 * chosen level and energy, then drives input by named drags and taps and lets time pass with
 * host.Wait. Aiming and shooting use helpers that take target names and, optionally, a body part.
 * A Restart inside a test checks what the mission reloads from stored settings.
 */
using UnityEngine;
using Xunit;

/// <summary>The mission scene: cinematic, aim, scope, fire, reload, win, loss, pause, settings, quality.</summary>
public class MissionTests : Play
{
    /// <summary>
    /// Evaluated anew on each use, so after Restart it reaches the camera of the new scene rather
    /// than the old one.
    /// </summary>
    static Camera Cinematics => Find<Level_Stats>().GetComponent<Start_Cinematics>().cinematicsCamera;

    [Fact]
    public void The_intro_holds_at_each_point_then_hands_over_at_normal_speed()
    {
        // start: false stops before the mission begins, so the tap on StartMissionButton launches
        // the intro, whose first point is checked at once.
        Mission(start: false);
        Tap("StartMissionButton");
        Vector3 first = Cinematics.transform.position;
        Assert.Equal(new Vector3(20, 10, 0), first);
        // Half a second later the camera has jumped to the second point while the mission timer
        // stays held.
        host.Wait(0.5f);
        Assert.Equal(new Vector3(-20, 10, 30), Cinematics.transform.position);
        Assert.True(Find<Player_Fire>().stopTimer);
        // Once the intro ends, the third-person camera takes over, time runs at scale 1 and the
        // timer is released.
        host.Wait(3);
        Assert.False(Cinematics.gameObject.activeSelf);
        Assert.True(Find<Player_Scoping>().thirdPersonCam.gameObject.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Find<Player_Fire>().stopTimer);
    }

    [Fact]
    public void Skip_hands_over_at_once_and_a_level_without_points_starts_the_timer()
    {
        Start();
        Tap("CloseDailyButton");
        Tap("PlayButton");
        Tap("StartButton");
        // The wait lets the intro start before Skip, which must then hand over with no further
        // waiting.
        host.Wait(1);
        Tap("SkipButton");
        Assert.False(Cinematics.gameObject.activeSelf);
        Assert.False(Find<Player_Fire>().stopTimer);

        Restart();
        // Level 2 has no intro points, so its timer runs at once with more than two seconds left
        // and no Skip button.
        FromMenu(2);
        Assert.Equal("Bank Escape", Text("CurrentMissionText"));
        Assert.False(Find<Player_Fire>().stopTimer);
        Assert.True(Find<Player_Fire>().timerTime > 2);
        Assert.False(Shown("SkipButton"));
    }

    [Fact]
    public void A_drag_turns_the_view_within_its_limits_and_the_scope_sways()
    {
        Mission();
        Player_Scoping ps = Find<Player_Scoping>();
        // A 3000-pixel drag far exceeds the limit, so the yaw settles near 40 degrees; DeltaAngle
        // turns the 0 to 360 euler value into a signed angle, so a turn the other way would read
        // negative and fail.
        host.Drag("MovePad", 3000, 0);
        host.Wait(1);
        Assert.InRange(Mathf.DeltaAngle(0, ps.scopeCam.transform.eulerAngles.y), 39.5f, 40.5f);
        ScopeIn();
        Vector3 aim = ps.scopeCam.transform.forward;
        // With no input for 3 seconds the scope's aim must still move.
        host.Wait(3);
        Assert.NotEqual(aim, ps.scopeCam.transform.forward);
    }

    [Fact]
    public void The_slider_zooms_within_the_guns_range_and_the_view_follows()
    {
        Mission();
        Player_Scoping ps = Find<Player_Scoping>();
        // 300 pixels push the slider to the gun's top zoom of 4; the field of view is 50 divided
        // by the zoom, 12.5.
        host.Drag("ZoomSlider", 300, 0);
        host.Wait(1);
        Assert.True(ps.scoping);
        Assert.Equal(4, ps.currentZoom, 2);
        Assert.Equal(50f / 4, ps.scopeCam.fieldOfView, 2);
        Assert.True(Shown("ScopeUI"));
        // Dragging back to the bottom leaves the scope and re-enables the third-person camera.
        host.Drag("ZoomSlider", -300, 0);
        host.Wait(1);
        Assert.False(ps.scoping);
        Assert.True(ps.thirdPersonCam.enabled);
    }

    [Fact]
    public void The_crosshair_tells_enemy_civilian_and_world_with_the_distance()
    {
        Mission();
        ScopeIn();
        var cross = Host.Find("Crosshair").GetComponent<UnityEngine.UI.Image>();
        // Each target sets the crosshair colour, red for an enemy, green for a civilian and yellow
        // otherwise, and Enemy_1 reads about 26 feet away.
        AimAt("Enemy_1");
        Assert.Equal(Color.red, cross.color);
        Assert.StartsWith("26", Text("DistanceText"));
        Assert.EndsWith("ft", Text("DistanceText"));
        AimAt("Civilian");
        Assert.Equal(Color.green, cross.color);
        AimAt("Wall");
        Assert.Equal(Color.yellow, cross.color);
    }

    [Fact]
    public void A_weak_shot_wounds_and_alerts_a_head_shot_kills_and_civilians_run()
    {
        Mission();
        Player_UI pui = Find<Player_UI>();
        Enemy_AI first = Host.Find("Enemy_1").GetComponent<Enemy_AI>();
        ScopeIn();
        // A spine hit is not lethal: the enemy lives, the magazine drops from 3 to 2 and the
        // second enemy leaves Idle.
        AimAt("Enemy_1", "spine");
        // A tap on the pad shoots as the button does.
        Tap("MovePad");
        host.Wait(3);
        Assert.False(first.isDead);
        Assert.Equal(2, pui.bulletsRemaining);
        Assert.NotEqual(Enemy_AI.mood.Idle, Host.Find("Enemy_2").GetComponent<Enemy_AI>().enemyMood);
        // The follow-up Shoot kills and counts one headshot in PF_Total_Headshots, and the
        // civilian starts running.
        Shoot("Enemy_1");
        Assert.True(first.isDead);
        Assert.Equal(1, PlayerPrefs.GetInt("PF_Total_Headshots"));
        Assert.Equal(Enemy_AI.mood.running, Host.Find("Civilian").GetComponent<Enemy_AI>().enemyMood);
    }

    [Fact]
    public void An_empty_magazine_reloads_after_the_reload_time_and_zoom_waits()
    {
        Mission();
        Player_UI pui = Find<Player_UI>();
        // Three shots empty the magazine; scoping is re-entered only when a shot has left the
        // scope, so the loop works either way.
        for (int shot = 0; shot < 3; shot++)
        {
            if (!Find<Player_Scoping>().scoping) ScopeIn();
            AimAt("Wall");
            Fire();
        }
        Assert.False(Find<Reloading_Script>().readyForSlider);
        // During the reload the slider must not scope in; after 6 seconds the magazine holds 3
        // again and zoom works.
        host.Drag("ZoomSlider", 300, 0);
        Assert.False(Find<Player_Scoping>().scoping);
        host.Wait(6);
        Assert.True(Find<Reloading_Script>().readyForSlider);
        Assert.Equal(3, pui.bulletsRemaining);
        ScopeIn();
        Assert.True(Find<Player_Scoping>().scoping);
    }

    [Theory]
    [InlineData("LevelsButton", "MissionSelectionUI")]
    [InlineData("UpgradeWeaponButton", "UpgradeUI")]
    [InlineData("MaintenanceButton", "MaintenanceUI")]
    public void The_win_screen_buttons_go_home_to_their_screen(string button, string screen)
    {
        FromMenu(0);
        // Killing both enemies wins; the 8 seconds let the win screen appear before its button is
        // tapped.
        Shoot("Enemy_1", "Enemy_2");
        host.Wait(8);
        Tap(button);
        host.Wait(2);
        Assert.Equal("Main_Menu", Scene);
        Assert.True(Shown(screen));
    }

    [Fact]
    public void With_too_little_energy_retry_offers_energy_from_the_menu()
    {
        // With zero energy, shooting the civilian fails the mission and Retry cannot start it, so
        // it leads to the no-energy screen and then to the menu's energy screen.
        FromMenu(0, energy: 0);
        Shoot("Civilian");
        host.Wait(2);
        Assert.True(Shown("MissionFailScreen"));
        Assert.NotEqual("", Text("FailText"));
        Tap("RetryButton");
        Assert.True(Shown("NoEnergyScreen"));
        Tap("BuyEnergyButton");
        host.Wait(2);
        Assert.Equal("Main_Menu", Scene);
        Assert.True(Shown("EnergyScreen"));
    }

    [Fact]
    public void Pause_stops_and_resumes_time_and_while_scoped_only_unscopes()
    {
        Mission();
        Tap("PauseButton");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("PauseScreen"));
        Tap("ResumeButton");
        Assert.Equal(1, Time.timeScale);
        ScopeIn();
        // While scoped, the pause button only leaves the scope: no pause screen, and time keeps
        // running.
        Tap("PauseButton");
        Assert.False(Find<Player_Scoping>().scoping);
        Assert.False(Shown("PauseScreen"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Settings_are_kept_and_applied_when_a_mission_opens()
    {
        Mission();
        Tap("PauseButton");
        // After the three toggles PF_Settings holds FFL, the music knob sits at -22, music and
        // effects are muted and ShootButton moves to (-520, -250).
        Tap("MusicToggle");
        Tap("SoundsToggle");
        Tap("HandToggle");
        host.Wait(1);
        Assert.Equal(-22, ((RectTransform)Host.Find("MusicKnob").transform).anchoredPosition.x, 0);
        Assert.Equal("FFL", PlayerPrefs.GetString("PF_Settings"));
        Assert.Equal(0, Host.Find("BG_1").GetComponent<AudioSource>().volume);
        Assert.Equal(0, Host.Find("Level_Failed").GetComponent<AudioSource>().volume);
        Assert.Equal(new Vector2(-520, -250), ((RectTransform)Host.Find("ShootButton").transform).anchoredPosition);

        Restart();
        // After a restart the mission applies the stored settings as it opens; Gun_Fire is muted
        // too, and toggling music again restores volume 1.
        Mission();
        Assert.Equal(0, Host.Find("BG_1").GetComponent<AudioSource>().volume);
        Assert.Equal(0, Host.Find("Gun_Fire").GetComponent<AudioSource>().volume);
        Assert.Equal(new Vector2(-520, -250), ((RectTransform)Host.Find("ShootButton").transform).anchoredPosition);
        Tap("PauseButton");
        Tap("MusicToggle");
        Assert.Equal(1, Host.Find("BG_1").GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void Quality_cycles_and_drops_by_itself_when_frames_are_slow()
    {
        Mission();
        Player_UI pui = Find<Player_UI>();
        // Each tap steps High to Mid to Low and back; Mid cuts the far clip plane to 400 and Low
        // turns iEs off.
        Tap("QualityButton");
        Assert.Equal("Mid Quality", Text("QualityText"));
        Assert.Equal(400, pui.thirdPersonCam.farClipPlane);
        Tap("QualityButton");
        Assert.Equal("Low Quality", Text("QualityText"));
        Assert.False(Find<Player_Fire>().iEs.enabled);
        Tap("QualityButton");
        Assert.Equal("High Quality", Text("QualityText"));
        // Parsed with the invariant culture so the result does not vary with the machine's culture
        // settings.
        Assert.True(float.Parse(Text("FPSText"), System.Globalization.CultureInfo.InvariantCulture) > 25);
        // Fifteen 0.1-second frames run at 10 frames a second, well under the 25 read before,
        // which must drop High back to Mid.
        for (int frame = 0; frame < 15; frame++) { Engine.Step(0.1f); Input.EndFrame(); }
        Assert.Equal("Mid Quality", Text("QualityText"));
    }

    [Fact]
    public void The_next_level_in_the_same_scene_starts_after_its_cinematic()
    {
        Mission();
        Shoot("Enemy_1", "Enemy_2");
        host.Wait(8);
        // Next stays in the same scene: its intro plays with time slowed below 1, and 20 seconds
        // later level 2 runs with its own objects, the player at (200, 0, 0), normal speed and
        // full gun sound.
        Tap("NextButton");
        Assert.True(Cinematics.gameObject.activeSelf);
        Assert.True(Time.timeScale < 1);
        host.Wait(20);
        Assert.Equal("Harbour Deal", Text("CurrentMissionText"));
        Assert.Equal("#2", Text("MissionNumberText"));
        Assert.True(Shown("Secondary_Level_2"));
        Assert.False(Shown("Secondary_Level_1"));
        Assert.Equal(new Vector3(200, 0, 0), GameObject.Find("Player").transform.position);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Cinematics.gameObject.activeSelf);
        Assert.Equal(1, Host.Find("Gun_Fire").GetComponent<AudioSource>().volume);
        Shoot("Enemy_1", "Enemy_2");
        host.Wait(8);
        // Winning the second level gives a headshot bonus label of 100.
        Assert.Equal("100", Text("HeadshotBonus"));
    }
}
