using System;
using System.Linq;
using UnityEngine;

/// <summary>The program started by a test, played through the host's input as a player would.</summary>
public abstract class Play : Fresh
{
    protected Host host;

    protected void Start(string scene = "Main_Menu")
    {
        Scenes.Register();
        host = new Host(null, Scenes.IndexOf(scene));
    }

    /// <summary>A player past the tutorial.</summary>
    protected static void TutorialDone() => PlayerPrefs.SetInt("Tutorial_Progress", 3);

    /// <summary>Scopes in and shoots every person so named, one after the other.</summary>
    protected void Shoot(params string[] people)
    {
        ScopeIn();
        foreach (string person in people)
        {
            AimAt(person);
            Tap("ShootButton");
            host.Wait(4);
        }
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

    /// <summary>Drags the view towards the person so named until the crosshair is on it.</summary>
    protected void AimAt(string name)
    {
        Player_Scoping ps = Find<Player_Scoping>();
        Transform target = Host.Find(name).transform;
        for (int i = 0; i < 40 && !(ps.aimedEnemy != null && ps.aimedEnemy.name == name && (ps.aimingAtEnemy || ps.aimingAtInnocent)); i++)
        {
            Vector3 to = target.position + Vector3.up * 1.7f - ps.scopeCam.transform.position;
            float angle = Mathf.DeltaAngle(ps.scopeCam.transform.eulerAngles.y, Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg);
            host.Drag("MovePad", Mathf.Clamp(angle * ps.currentZoom, -30, 30), 0);
            host.Wait(0.2f);
        }
    }
}
