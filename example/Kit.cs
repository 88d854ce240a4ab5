using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// What a scene file holds, written in code: objects, their components and inspector values.
/// References the builders leave unset are completed as an editor's scene would hold them: a
/// manager that the scene has once is linked, and any other object, widget or art is a blank
/// placeholder named after its field. What the scripts fill themselves as they play stays empty.
/// </summary>
public static class Kit
{
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        if (!active) go.SetActive(false);
        return go;
    }

    public static T Make<T>(string name, Transform parent = null) where T : Component => Obj(name, parent).AddComponent<T>();

    public static Text Label(string name, Transform parent, string text = "")
    {
        Text t = Make<Text>(name, parent);
        t.text = text;
        return t;
    }

    public static Button Btn(string name, Transform parent, UnityAction onClick = null)
    {
        Button b = Make<Button>(name, parent);
        b.targetGraphic = b.gameObject.AddComponent<Image>();
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    /// <summary>A sound that the game's scripts find by name.</summary>
    public static AudioSource Sound(string name, Transform parent)
    {
        AudioSource a = Make<AudioSource>(name, parent);
        a.clip = new AudioClip { name = name };
        a.playOnAwake = false;
        return a;
    }

    static readonly Assembly game = typeof(Player_Wallet).Assembly;
    static readonly HashSet<Component> asBuilt = new HashSet<Component>();

    /// <summary>Leaves the unset references of <paramref name="c"/> unset: its script checks them.</summary>
    public static T AsBuilt<T>(T c) where T : Component { asBuilt.Add(c); return c; }

    /// <summary>Fills every unset reference of the scene's own scripts; run at the end of a build.</summary>
    public static void Complete()
    {
        var all = Engine.objects.ToList();
        var byType = all.SelectMany(g => g.GetComponents<Component>()).GroupBy(c => c.GetType()).ToDictionary(g => g.Key, g => g.ToList());
        foreach (GameObject go in all)
            foreach (Component c in go.GetComponents<MonoBehaviour>().Where(m => m.GetType().Assembly == game && !asBuilt.Contains(m)))
                Fill(c, byType);
        asBuilt.Clear();
    }

    /// <summary>Fields that the scripts set as they play: what is aimed at, hit, shot or shown.</summary>
    static readonly HashSet<string> runTime = new HashSet<string> {
        "aimedEnemy", "aimedEnemyDouble", "aimedObject", "aimedBody", "lastTargetEnemy", "lastBullet", "bulletSpawnPoint",
        "lastAlive", "currentSprite", "l1Sprite", "l2Sprite", "r1Sprite", "r2Sprite", "currentHeliLookPoint", "screenshot" };

    static void Fill(Component c, Dictionary<Type, List<Component>> byType)
    {
        for (Type t = c.GetType(); t.Assembly == game; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!(f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) || f.IsInitOnly || runTime.Contains(f.Name)) continue;
                if (!typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) || (UnityEngine.Object)f.GetValue(c) != null) continue;
                object v = Placeholder(f.FieldType, f.Name, c.transform, byType);
                if (v != null) f.SetValue(c, v);
            }
    }

    static object Placeholder(Type type, string name, Transform parent, Dictionary<Type, List<Component>> byType)
    {
        if (type == typeof(GameObject)) return Obj(name, parent);
        if (type == typeof(Transform) || type == typeof(RectTransform)) return Obj(name, parent).transform;
        if (typeof(Component).IsAssignableFrom(type))
        {
            if (type.Assembly == game)
            {
                var found = byType.Where(kv => type.IsAssignableFrom(kv.Key)).SelectMany(kv => kv.Value).ToList();
                return found.Count == 1 ? found[0] : null;
            }
            return Obj(name, parent).AddComponent(type);
        }
        var asset = (UnityEngine.Object)Activator.CreateInstance(type);
        asset.name = name;
        return asset;
    }
}
