/*
 * Plays missions through the menu helpers, lets simulated time pass, then checks each non-player
 * character through its Enemy_AI fields, its animator state, its position and the fail-screen
 * text. Ai and State look people up by object name on every call, so tests hold names rather than
 * references. Several tests call Restart and then load a second mission inside the same test, so
 * later assertions see only the freshly loaded scene. Polling loops cap their waits so that a
 * stuck behaviour fails an assertion instead of hanging.
 */
using UnityEngine;
using Xunit;

/// <summary>Enemies, civilians, vehicles, drones, level events and zombie mode.</summary>
public class NpcTests : Play
{
    static Enemy_AI Ai(string name) => Host.Find(name).GetComponent<Enemy_AI>();
    /// <summary>
    /// Reduces the layer-0 animator state to one of two known names; any other state, such as a
    /// walk, comes back as "other".
    /// </summary>
    static string State(string name) => Ai(name).enemyAnime.GetCurrentAnimatorStateInfo(0).IsName("Begin_State") ? "Begin_State"
        : Ai(name).enemyAnime.GetCurrentAnimatorStateInfo(0).IsName("Idle_Blend_Tree") ? "Idle_Blend_Tree" : "other";

    [Fact]
    public void People_idle_walk_their_path_and_escape_at_its_end()
    {
        // Mission 5 on the default tab; FromMenu taps StartAnywayButton for any mission above 0
        // and leaves the player past the briefing.
        FromMenu(5);
        Vector3 start = Host.Find("Walker").transform.position;
        bool idled = false;
        // Polls every 0.25 s for at most 20 tries (5 s) and stops at the first idle frame.
        for (int i = 0; i < 20 && !idled; i++) { host.Wait(0.25f); idled = State("Enemy_1") == "Idle_Blend_Tree"; }
        Assert.True(idled);
        host.Wait(2);
        // The walker must have moved more than one unit along +z within 2 s of idling, which shows
        // it follows its path.
        Assert.True(Host.Find("Walker").transform.position.z > start.z + 1);
        host.Wait(8);
        Assert.True(Shown("MissionFailScreen"));
        Assert.Equal("The Suspect Escaped !", Text("FailText"));
    }

    [Fact]
    public void A_shot_nearby_alerts_enemies_who_run_to_free_hiding_spots()
    {
        FromMenu(6);
        ScopeIn();
        AimAt("Crate");
        Fire();
        // Only requires that the mood has left Idle straight after the shot; the exact mood is
        // checked as Hiding 8 s later.
        Assert.NotEqual(Enemy_AI.mood.Idle, Ai("Enemy_1").enemyMood);
        host.Wait(8);
        Assert.Equal(Enemy_AI.mood.Hiding, Ai("Enemy_1").enemyMood);
        Assert.True(Host.Find("HidingSpot1").GetComponent<Hiding_Spot>().isSpotTaken);
        Assert.True(Host.Find("HidingSpot2").GetComponent<Hiding_Spot>().isSpotTaken);
        // Takes the nearer of the two spots, so the check does not depend on which spot Enemy_1
        // chose: at 0.3 and 6.0 units it uses 0.3 and passes.
        float near = Mathf.Min(Vector3.Distance(Host.Find("Enemy_1").transform.position, Host.Find("HidingSpot1").transform.position),
            Vector3.Distance(Host.Find("Enemy_1").transform.position, Host.Find("HidingSpot2").transform.position));
        Assert.True(near < 0.5f);
    }

    [Fact]
    public void An_alerted_attacker_kills_the_player()
    {
        FromMenu(7);
        ScopeIn();
        AimAt("Crate");
        Fire();
        host.Wait(10);
        Assert.True(Shown("MissionFailScreen"));
        Assert.Equal("You were shot!", Text("FailText"));
    }

    [Fact]
    public void An_enemy_kills_its_targets_in_turn()
    {
        FromMenu(8);
        // Nobody is shot, so after 16 s both bystanders must be dead and the civilian fail text
        // shown.
        host.Wait(16);
        Assert.True(Ai("Bystander1").isDead);
        Assert.True(Ai("Bystander2").isDead);
        Assert.Equal("Game Over : A civilian was killed", Text("FailText"));

        // The same mission again; Shoot keeps firing at the Robber until isDead, up to four shots.
        Restart();
        FromMenu(8);
        Shoot("Robber");
        Assert.True(Ai("Robber").isDead);
        Assert.False(Ai("Bystander1").isDead);
    }

    [Fact]
    public void A_captor_kills_his_hostage_in_time_unless_shot_first()
    {
        FromMenu(9);
        host.Wait(12);
        Assert.True(Ai("Hostage").isDead);
        Assert.True(Shown("MissionFailScreen"));

        Restart();
        FromMenu(9);
        Shoot("Captor");
        // One second after the captor dies, the hostage is alive and its mood has switched to
        // running.
        host.Wait(1);
        Assert.False(Ai("Hostage").isDead);
        Assert.Equal(Enemy_AI.mood.running, Ai("Hostage").enemyMood);
    }

    [Fact]
    public void An_escaper_climbs_the_ladder_and_rides_the_rope_up()
    {
        FromMenu(10);
        Transform escaper = Host.Find("Escaper").transform;
        float highest = 0;
        // Waits up to 40 × 0.5 s = 20 s for customIdleState 8 and records the peak height on the
        // way, so the climb is checked even if the escaper later drops.
        for (int i = 0; i < 40 && Ai("Escaper").customIdleState != 8; i++) { host.Wait(0.5f); highest = Mathf.Max(highest, escaper.position.y); }
        Assert.True(highest > 5);
        Assert.Equal(8, Ai("Escaper").customIdleState);
        float onRope = escaper.position.y;
        host.Wait(2);
        // Once the rope state is reached, the escaper must rise by more than one unit within 2 s.
        Assert.True(escaper.position.y > onRope + 1);
    }

    [Fact]
    public void Two_men_meet_talk_and_the_level_fails_when_they_get_away()
    {
        FromMenu(11);
        bool talked = false;
        // Polls Contact1's animator for Talk every 0.25 s, up to 10 s.
        for (int i = 0; i < 40 && !talked; i++) { host.Wait(0.25f); talked = Ai("Contact1").enemyAnime.GetCurrentAnimatorStateInfo(0).IsName("Talk"); }
        Assert.True(talked);
        Assert.True(Vector3.Distance(Host.Find("Contact1").transform.position, Host.Find("Contact2").transform.position) < 3);
        host.Wait(14);
        Assert.True(Shown("MissionFailScreen"));
        Assert.Equal("The Suspect escaped", Text("FailText"));
    }

    [Fact]
    public void Vehicles_drive_wait_pick_up_and_drop_off_their_passengers()
    {
        FromMenu(12);
        Transform car = Host.Find("Car").transform, traffic = Host.Find("Traffic").transform;
        Vector3 parked = car.position, lane = traffic.position;
        host.Wait(2);
        // The parked car must not move until its driver is shot, while the traffic car moves on
        // its own.
        Assert.Equal(parked, car.position);
        Assert.NotEqual(lane, traffic.position);
        Shoot("Driver");
        host.Wait(2);
        // Once the driver is dead, the car must have moved more than two units along +z within 2
        // s.
        Assert.True(car.position.z > parked.z + 2);

        Restart();
        FromMenu(13);
        // In mission 13 the dropped passenger starts with its collider off and gets it back after
        // the drop, while the rider stays collider-less.
        Assert.False(Host.Find("Dropped").GetComponent<Collider>().enabled);
        host.Wait(8);
        Assert.True(Host.Find("Dropped").GetComponent<Collider>().enabled);
        Assert.False(Host.Find("Rider").GetComponent<Collider>().enabled);
        Assert.Equal("The target got away!", Text("FailText"));
    }

    [Fact]
    public void A_bike_falls_with_its_riders_a_zipliner_rides_down_and_a_paraglider_lands()
    {
        FromMenu(14);
        Transform zipliner = Host.Find("Zipliner").transform;
        float high = zipliner.position.y;
        // A single Shoot on BackSeater, after which the rider must be dead, the victim alive and
        // the zipliner more than two units lower.
        Shoot("BackSeater");
        Assert.True(Ai("BikeRider").isDead);
        Assert.False(Ai("BikeVictim").isDead);
        Assert.True(zipliner.position.y < high - 2);
        // Waits up to 60 × 0.5 s = 30 s for the paraglider to land.
        for (int i = 0; i < 60 && !Ai("Paraglider").landed; i++) host.Wait(0.5f);
        host.Wait(2);
        Assert.NotEqual(Enemy_AI.mood.ziplining, Ai("Zipliner").enemyMood);
        Assert.True(Ai("Paraglider").landed);
        Assert.Equal("The paraglider landed!", Text("FailText"));
        Assert.True(Host.Find("Bike").transform.position.y > -1);
    }

    [Fact]
    public void A_scout_goes_round_a_bomber_bombs_and_a_chopper_waits_for_its_passengers()
    {
        FromMenu(15);
        Drone_Script drone = Host.Find("ScoutDrone").GetComponent<Drone_Script>();
        Transform scout = drone.transform, chopper = Host.Find("Chopper").transform;
        Vector3 hover = chopper.position;
        int laps = 0;
        bool away = false;
        // A lap counts when the scout comes within 1.5 units of reconPath[1] and then returns
        // within 1.5 of reconPath[0]; the away flag stops a lingering drone from counting twice.
        // Stops after two laps or 40 s.
        for (int i = 0; i < 160 && laps < 2; i++)
        {
            host.Wait(0.25f);
            if (Vector3.Distance(scout.position, drone.reconPath[1].position) < 1.5f) away = true;
            else if (away && Vector3.Distance(scout.position, drone.reconPath[0].position) < 1.5f) { laps++; away = false; }
        }
        Assert.Equal(2, laps);
        // The chopper must hover in place for the whole recon.
        Assert.Equal(hover, chopper.position);
        Assert.Equal("Drones successfuly bombed the building.", Text("FailText"));
        Shoot("Pilot");
        host.Wait(2);
        Assert.True(chopper.position.z > hover.z + 2);
    }

    [Fact]
    public void A_decoy_mine_draws_an_enemy_to_it_and_blows_and_civilians_run_from_a_shot()
    {
        // Loads the mission scene directly rather than through the menu.
        Mission();
        Vector3 civilian = Host.Find("Civilian").transform.position;
        Tap("DecoyMineButton");
        ScopeIn();
        AimAt("Crate");
        // A raw tap rather than Fire, so the test can watch the enemy react frame by frame.
        Tap("ShootButton");
        // Steps single frames, up to 60, until the enemy's mood turns to checking.
        for (int i = 0; i < 60 && Ai("Enemy_1").enemyMood != Enemy_AI.mood.checking; i++) host.Step();
        Vector3 drawn = Host.Find("Enemy_1").transform.position;
        host.Wait(0.2f);
        // Speed is distance over 0.2 s and must lie between 1 and 10: moving 0.6 units gives 3
        // units per second.
        Assert.InRange(Vector3.Distance(drawn, Host.Find("Enemy_1").transform.position) / 0.2f, 1, 10);
        host.Wait(2);
        // The spawned mine is found by its clone name.
        Transform decoy = GameObject.Find("decoyMine(Clone)").transform;
        Assert.Equal(Enemy_AI.mood.checking, Ai("Enemy_1").enemyMood);
        Assert.True(Vector3.Distance(Host.Find("Enemy_1").transform.position, decoy.position) < 1.5f);
        Assert.Equal(Enemy_AI.mood.running, Ai("Civilian").enemyMood);
        Assert.True(Vector3.Distance(Host.Find("Civilian").transform.position, civilian) > 2);
        host.Wait(6);
        // Six more seconds and the drawn enemy is dead.
        Assert.True(Ai("Enemy_1").isDead);
    }

    [Fact]
    public void Level_events_smoke_fly_the_player_and_drive_him()
    {
        FromMenu(16);
        Assert.True(Shown("FuseSmoke"));
        Transform player = GameObject.Find("Player").transform;
        // Level 16 starts with the player parented under the helicopter interior.
        Assert.Equal("HeliInterior", player.parent.name);
        Vector3 flying = player.position;
        host.Wait(2);
        Assert.True(Vector3.Distance(player.position, flying) > 2);
        host.Wait(6);
        // After 8 s in total the helicopter must sit within 0.2 units of HeliPath3, with no
        // exceptions recorded.
        Assert.True(Vector3.Distance(player.parent.position, Host.Find("HeliPath3").transform.position) < 0.2f);
        Assert.Empty(UnityEngine.Debug.exceptions);

        Restart();
        FromMenu(17);
        player = GameObject.Find("Player").transform;
        // Level 17 parents the player to the car instead, and the car must move more than two
        // units along +z within 2 s.
        Assert.Equal("PlayerCar", player.parent.name);
        Vector3 driving = player.position;
        host.Wait(2);
        Assert.True(player.position.z > driving.z + 2);
    }

    [Fact]
    public void Zombie_mode_counts_down_and_kills_and_pays_when_time_is_up()
    {
        // Tab 2 counts as an upgrade in FromMenu, so StartAnywayButton is tapped even for mission
        // 0.
        FromMenu(0, tab: 2);
        Assert.True(Find<Player_UI>().inZombieMode);
        // Parsed with the invariant culture so that a "." decimal separator reads the same on
        // every locale.
        float left = float.Parse(Text("GameTimerText"), System.Globalization.CultureInfo.InvariantCulture);
        Assert.InRange(left, 10, 20);
        Shoot("Enemy_1");
        Assert.Equal("1", Text("ZombieKillsText"));
        // Twenty seconds covers the full range of timers the previous line accepts, so the round
        // must be over.
        host.Wait(20);
        Assert.True(Shown("ZombiesCompleteScreen"));
        Assert.Equal("20", Text("ZombiesReward"));
        Assert.Equal(20, PlayerPrefs.GetInt("Player_Gold"));
        // Spawned zombie clones must still exist after the round ends.
        Assert.Contains(Engine.objects, g => g.name == "Zombie(Clone)");
    }
}
