using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The program started by a test, played through the host's input as a player would.</summary>
public abstract class Play : Fresh
{
    protected Host host;

    protected void Start(string scene = "Main_Menu")
    {
        Scenes.Register();
        host = new Host(null, Scenes.IndexOf(scene));
    }

    /// <summary>The mission scene alone, as the editor starts it, past its briefing.</summary>
    protected void Mission(bool start = true)
    {
        Start(Scenes.Mission);
        if (!start) return;
        Tap("StartMissionButton");
        host.Wait(3);
    }

    /// <summary>A mission started from the menu past the tutorial, on the tab given (the
    /// secondary missions by default), past its briefing.</summary>
    protected void FromMenu(int mission, int energy = 10, int tab = 0)
    {
        TutorialDone();
        PlayerPrefs.SetInt("_secondaryMissionsIndex", mission);
        PlayerPrefs.SetInt("Mission_Tab", tab);
        Start();
        if (Shown("CloseDailyButton")) Tap("CloseDailyButton");
        Tap("PlayButton");
        Tap("StartButton");
        // The starting gun meets the first secondary mission only; the others ask for an upgrade.
        bool upgrade = mission > 0 || tab > 0;
        Assert.Equal(upgrade, Shown("StartAnywayButton"));
        if (upgrade) Tap("StartAnywayButton");
        host.Wait(1);
        PlayerPrefs.SetInt("Player_Energy", energy);
        Tap("StartMissionButton");
        host.Wait(3);
    }

    /// <summary>A player past the tutorial.</summary>
    protected static void TutorialDone() => PlayerPrefs.SetInt("Tutorial_Progress", 3);

    /// <summary>Scopes in and shoots every person so named in the head, one after the other, as
    /// often as it takes: the scope sways.</summary>
    protected void Shoot(params string[] people)
    {
        foreach (string person in people)
        {
            Enemy_AI ai = Host.Find(person).GetComponent<Enemy_AI>();
            for (int shot = 0; shot < 4 && !ai.isDead; shot++)
            {
                for (int wait = 0; wait < 40 && !Find<Reloading_Script>().readyForSlider; wait++) host.Wait(0.5f);
                if (!Find<Player_Scoping>().scoping) ScopeIn();
                AimAt(person);
                Fire();
            }
        }
    }

    /// <summary>Taps the shoot button and waits until the shot is over.</summary>
    protected void Fire()
    {
        Tap("ShootButton");
        ShotOver();
        host.Wait(1);
    }

    /// <summary>Waits until the shot being taken is over.</summary>
    protected void ShotOver()
    {
        for (int wait = 0; wait < 60 && Find<Player_Fire>().takingShot; wait++) host.Wait(0.5f);
    }

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    protected static string Text(string name) => Host.Find(name)?.GetComponent<UnityEngine.UI.Text>()?.text;
    protected static bool Shown(string name) => Host.Find(name) != null;
    protected static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    protected void Tap(string name)
    {
        if (!host.Tap(name)) throw new InvalidOperationException("nothing to tap named " + name);
    }

    /// <summary>Pushes the zoom slider up until the scope is on.</summary>
    protected void ScopeIn()
    {
        host.Drag("ZoomSlider", 60, 0);
        host.Wait(0.5f);
    }

    /// <summary>Drags the view towards the object so named, on its body part so named for a
    /// person (any part when none is named), until the crosshair is on it.</summary>
    protected void AimAt(string name, string part = "head")
    {
        Player_Scoping ps = Find<Player_Scoping>();
        Transform target = Host.Find(name).transform;
        Transform spot = target.GetComponentsInChildren<Transform>().FirstOrDefault(t => t.name == part) ?? target;
        Vector3 offset = spot == target && target.GetComponent<Enemy_AI>() != null ? Vector3.up * 1.7f : Vector3.zero;
        if (spot == target) part = null;
        for (int i = 0; i < 40; i++)
        {
            bool onIt = ps.aimingAtSomething && ps.aimedObject != null && ps.aimedObject.name == name
                || (ps.aimingAtEnemy || ps.aimingAtInnocent) && ps.aimedEnemy != null && ps.aimedEnemy.name == name
                    && (part == null || ps.aimedBody != null && ps.aimedBody.name == part);
            if (onIt && ps.scoping) return;
            Vector3 to = spot.position + offset - ps.scopeCam.transform.position;
            float yaw = Mathf.DeltaAngle(ps.scopeCam.transform.eulerAngles.y, Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg);
            float pitch = Mathf.DeltaAngle(ps.scopeCam.transform.eulerAngles.x, -Mathf.Atan2(to.y, new Vector2(to.x, to.z).magnitude) * Mathf.Rad2Deg);
            float zoom = Mathf.Max(1, ps.currentZoom);
            host.Drag("MovePad", Mathf.Clamp(yaw * zoom, -30, 30), Mathf.Clamp(-pitch * zoom, -30, 30));
            host.Wait(0.2f);
        }
    }
}
