/*
 * Loads whichever scene holds each small presentation script, either the mission, the main menu or
 * Gun_Showcase, and drives it with taps, drags, key presses, tilt scripts or plain waits. The
 * tests then read the script's public fields or the transforms it moves. Several checks are timed
 * to fixed points in the script's own animation, so the waits here and the script's timings have
 * to change together.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Presentation and the small scripts, each in the scene that holds it.</summary>
public class PresentationTests : Play
{
    [Fact]
    public void Music_pitch_follows_the_time_scale()
    {
        Mission();
        Music_Manager music = Find<Music_Manager>();
        Tap("PauseButton");
        // Pausing must set the music pitch to 0, and resuming must set it back to 1.
        Assert.Equal(0, music.GetMusic("BG_1").pitch);
        Tap("ResumeButton");
        Assert.Equal(1, music.GetMusic("BG_1").pitch);
    }

    [Fact]
    public void Lightning_flashes_with_thunder_slows_in_a_special_shot_and_recovers()
    {
        Mission();
        Rain_System rain = Find<Rain_System>();
        AudioSource thunder = rain.thunder;
        // Counts thunder plays before and after 16 s of rain.
        int before = thunder.timesPlayed;
        host.Wait(16);
        Assert.True(thunder.timesPlayed > before);
        // Enemy_1 dies first, then Enemy_2 is shot with a raw tap, so the lightning speed can be
        // read while that shot is still running.
        Shoot("Enemy_1");
        ScopeIn();
        AimAt("Enemy_2");
        Tap("ShootButton");
        host.Wait(1);
        Assert.True(rain.lightingAnime.speed < 1);
        ShotOver();
        host.Wait(2);
        // After the shot ends and 2 more seconds pass, the lightning animator is back at full
        // speed.
        Assert.Equal(1, rain.lightingAnime.speed);
    }

    [Fact]
    public void The_menu_background_tilts_with_the_device()
    {
        Start();
        Transform background = Host.Find("MenuBackground").transform;
        // The host script tilts the device by 0.1 and −0.1 and waits a second; the expected
        // offsets are 300 times the tilt, giving 30 and −30, checked to whole units.
        host.Run(new System.IO.StringReader("tilt 0.1 -0.1\nwait 1"));
        Assert.Equal(30, background.localPosition.x, 0);
        Assert.Equal(-30, background.localPosition.y, 0);
    }

    [Fact]
    public void A_marker_faces_the_player_scales_with_the_scope_and_goes_with_its_enemy()
    {
        Mission();
        Transform marker = Host.Find("Marker").transform;
        Vector3 toPlayer = (GameObject.Find("Player").transform.position - marker.position).normalized;
        // A dot product above 0.99 means the marker faces within about 8° of the player.
        Assert.True(Vector3.Dot(marker.forward, toPlayer) > 0.99f);
        Vector3 plain = marker.localScale;
        ScopeIn();
        Assert.True(marker.localScale.x < plain.x);
        marker.GetComponent<LookAt>().scalingMode = LookAt.scalingTechs.Smooth;
        host.Wait(1);
        Player_UI pui = Find<Player_UI>();
        // In Smooth mode the scale must equal plain × scopeFactor × targetDistance / 20, to two
        // decimals: with a plain scale of 1, a factor of 0.5 and a distance of 40, that gives 1.
        Assert.Equal(plain.x * pui.scopeFactor * pui.targetDistance / 20, marker.localScale.x, 2);
        Shoot("Enemy_1");
        Assert.Null(Host.Find("Marker"));
        // A marker with no parent scales too.
        LookAt loose = new GameObject("LooseMarker").AddComponent<LookAt>();
        loose.target = pui.transform;
        loose.autoScaling = true;
        loose.thePUI = pui;
        host.Step();
        Assert.True(loose.transform.localScale.x > 0);
    }

    [Fact]
    public void A_tag_marker_faces_the_player_with_its_own_camera_placed()
    {
        Mission();
        Tap("TagButton");
        ScopeIn();
        // A null part matches no child name in AimAt, so it aims 1.7 units above the root and
        // accepts any body part.
        AimAt("Enemy_1", null);
        Tap("ShootButton");
        Look_At_Exact skull = Find<Look_At_Exact>();
        Assert.NotNull(skull);
        host.Step();
        Vector3 toPlayer = (GameObject.Find("Player").transform.position - skull.transform.position).normalized;
        Assert.True(Vector3.Dot(skull.transform.forward, toPlayer) > 0.99f);
        Assert.False(skull.taggedCamera.enabled);
        // The tag camera stays disabled but sits exactly on one of the marker's camera points.
        Assert.Contains(skull.camPoints, p => p.position == skull.taggedCamera.transform.position);
    }

    [Fact]
    public void People_get_random_looks_presets_and_fall_as_ragdolls()
    {
        FromMenu(5);
        NPC_Skin_Randomizer looks = Host.Find("Enemy_2").GetComponent<NPC_Skin_Randomizer>();
        // Exactly one hair style may be active, and the cloth material must come from the listed
        // skins.
        Assert.Equal(1, looks.hairStyles.Count(h => h.activeSelf));
        Assert.Contains(looks.theSMR.material, looks.allClothSkins);
        Assert.True(Host.Find("Caller").GetComponent<Enemy_AI>().enemyAnime.GetCurrentAnimatorStateInfo(0).IsName("Idle_Call"));
        Shoot("Enemy_1");
        Ragdoll_Script ragdoll = Host.Find("Enemy_1").GetComponentInChildren<Ragdoll_Script>();
        Assert.True(ragdoll.ragdollEnabled);
        Assert.False(ragdoll.GetComponent<Animator>().enabled);
        // A dead person has its ragdoll on, its animator off, and at least one non-kinematic
        // rigidbody.
        Assert.Contains(ragdoll.allParts, r => !r.isKinematic);
    }

    [Fact]
    public void The_armory_flies_through_its_points_with_the_mask_off_between_them()
    {
        Start("Gun_Showcase");
        Transform cam = GameObject.Find("Main Camera").transform;
        Startup_Effect fly = Find<Startup_Effect>();
        Animator mask = fly.BlackMask.GetComponent<Animator>();
        host.Wait(2);
        // At 2 s the camera is at point 0 with the mask applying, at 4.7 s the mask is lifting and
        // the camera is still more than a unit from point 1, and at 6.3 s the camera is at point
        // 1, pitched 20°, with the mask applying again.
        Assert.True(Vector3.Distance(cam.position, fly.lerpPoints[0].position) < 0.2f);
        Assert.True(mask.GetCurrentAnimatorStateInfo(0).IsName("Black_Mask_Apply"));
        host.Wait(2.7f);
        Assert.True(mask.GetCurrentAnimatorStateInfo(0).IsName("Black_Mask_Remove"));
        Assert.True(Vector3.Distance(cam.position, fly.lerpPoints[1].position) > 1);
        host.Wait(1.6f);
        Assert.True(Vector3.Distance(cam.position, fly.lerpPoints[1].position) < 0.2f);
        Assert.Equal(20, cam.eulerAngles.x, 1);
        Assert.True(mask.GetCurrentAnimatorStateInfo(0).IsName("Black_Mask_Apply"));
    }

    [Fact]
    public void The_loading_bar_fills_while_the_mission_loads()
    {
        TutorialDone();
        Start();
        Tap("CloseDailyButton");
        Tap("PlayButton");
        Tap("StartButton");
        host.Step();
        // Two frames after Start, the loading UI is up and the bar is filling while the menu scene
        // is still active; a second later the mission scene is active.
        host.Step();
        Assert.True(Shown("LoadingUI"));
        Assert.Equal("Main_Menu", Scene);
        Assert.True(Find<Loading_Manager>().fillImage.fillAmount > 0);
        host.Wait(1);
        Assert.Equal(Scenes.Mission, Scene);
    }

    [Fact]
    public void The_zoom_slider_glows_and_knows_its_touch_while_held()
    {
        Mission();
        Slider_Interacted slider = Find<Slider_Interacted>();
        host.Press("ZoomSlider");
        host.Move(10, 0);
        Assert.True(slider.interacted);
        Assert.True(Shown("ZoomGlow"));
        // While held, the slider glows and its handle is scaled to 1.4; releasing clears all
        // three, and lastTouchID resets to −1.
        Assert.Equal(1.4f, slider.handleRect.localScale.x, 2);
        host.Release();
        Assert.False(slider.interacted);
        Assert.False(Shown("ZoomGlow"));
        Assert.Equal(-1, slider.lastTouchID);
    }

    [Fact]
    public void A_pulsing_button_stops_pulsing_when_its_step_is_done()
    {
        // Tutorial progress 1, below the 3 that TutorialDone stores, so the rifles step is still
        // pending and its button pulses.
        PlayerPrefs.SetInt("Tutorial_Progress", 1);
        Start();
        Tap("WeaponsButton");
        GameObject pulse = Host.Find("RiflesPulse");
        Animator rifles = Host.Find("RiflesButton").GetComponent<Animator>();
        Assert.True(rifles.enabled);
        Tap("RiflesButton");
        Assert.False(pulse.activeSelf);
        Assert.False(rifles.enabled);
    }

    [Fact]
    public void The_sample_scripts_move_draw_and_morph()
    {
        Start("Gun_Showcase");
        Transform mover = GameObject.Find("Controller").transform;
        // Ten up-arrow presses must move the controller past z = 2, and a right-arrow press must
        // turn it.
        for (int i = 0; i < 10; i++) host.Key(KeyCode.UpArrow);
        Assert.True(mover.position.z > 2);
        host.Key(KeyCode.RightArrow);
        Assert.True(mover.eulerAngles.y > 0.5f);
        LineRenderer line = mover.GetComponent<LineRenderer>();
        Assert.Equal(mover.position, line.GetPosition(0));
        // The line runs from the controller to the fixed point (0, 0, 10).
        Assert.Equal(new Vector3(0, 0, 10), line.GetPosition(1));
        MeshMorphing morph = Find<MeshMorphing>();
        host.Wait(4);
        // After 4 s the two blend weights sum to 1, checked to one decimal, and the second weight
        // is above zero.
        Assert.Equal(1, morph.GetWeight(0) + morph.GetWeight(1), 1);
        Assert.True(morph.GetWeight(1) > 0);
    }
}
