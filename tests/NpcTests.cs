using UnityEngine;
using Xunit;

/// <summary>Enemies, civilians, vehicles, drones, level events and zombie mode.</summary>
public class NpcTests : Play
{
    static Enemy_AI Ai(string name) => Host.Find(name).GetComponent<Enemy_AI>();
    static string State(string name) => Ai(name).enemyAnime.GetCurrentAnimatorStateInfo(0).IsName("Begin_State") ? "Begin_State"
        : Ai(name).enemyAnime.GetCurrentAnimatorStateInfo(0).IsName("Idle_Blend_Tree") ? "Idle_Blend_Tree"
        : Ai(name).enemyAnime.GetCurrentAnimatorStateInfo(0).IsName("Idle_Call") ? "Idle_Call" : "other";

    [Fact]
    public void People_idle_walk_their_path_take_calls_and_escape_at_its_end()
    {
        FromMenu(5);
        Vector3 start = Host.Find("Walker").transform.position;
        Assert.Equal("Idle_Call", State("Caller"));
        bool idled = false;
        for (int i = 0; i < 20 && !idled; i++) { host.Wait(0.25f); idled = State("Enemy_1") == "Idle_Blend_Tree"; }
        Assert.True(idled);
        host.Wait(2);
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
        Assert.NotEqual(Enemy_AI.mood.Idle, Ai("Enemy_1").enemyMood);
        host.Wait(8);
        Assert.Equal(Enemy_AI.mood.Hiding, Ai("Enemy_1").enemyMood);
        Assert.True(Host.Find("HidingSpot1").GetComponent<Hiding_Spot>().isSpotTaken);
        Assert.True(Host.Find("HidingSpot2").GetComponent<Hiding_Spot>().isSpotTaken);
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
        host.Wait(6);
        Assert.True(Ai("Bystander1").isDead);
        Assert.True(Ai("Bystander2").isDead);
        Assert.Equal("Game Over : A civilian was killed", Text("FailText"));
    }
}
