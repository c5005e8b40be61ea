// Stands in for the game's prefabs, which live in engine scenes that are not written here. The engine asks this
// loader for every "GUI/..." and "Effect/..." path, as Unity's asset database would. By default a prefab is a
// GameObject named like the path's last part, with the script of that name, and each empty public field of a
// GameObject or component type gets a child of its own named after the field. The few prefabs that need more (children
// found by name, arrays of slots, values set in the inspector) get a few lines each in Prefabs.<Area>.cs.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Prefabs
{
    /// <summary>What a prefab holds beyond the default, keyed by its path without "GUI/".</summary>
    public static readonly Dictionary<string, Action<GameObject>> Extra = new Dictionary<string, Action<GameObject>>();

    static Prefabs()
    {
        AddActiveness();
        AddBattle();
        AddRewards();
        AddChat();
        AddCardGroup();
        AddWorldTree();
    }

    static partial void AddActiveness();
    static partial void AddBattle();
    static partial void AddRewards();
    static partial void AddChat();
    static partial void AddCardGroup();
    static partial void AddWorldTree();

    public static Object Load(string path)
    {
        if (!path.StartsWith("GUI/") && !path.StartsWith("Effect/"))
        {
            return null;
        }
        string key = path.StartsWith("GUI/") ? path.Substring(4) : path;
        GameObject go = new GameObject(key.Substring(key.LastIndexOf('/') + 1));
        Type script = typeof(UISystem).Assembly.GetType(go.name);
        if (script != null && typeof(MonoBehaviour).IsAssignableFrom(script))
        {
            Fill(go.AddComponent(script), 0);
        }
        Action<GameObject> extra;
        if (Extra.TryGetValue(key, out extra))
        {
            extra(go);
        }
        return go;
    }

    /// <summary>Another prefab, by its path without "GUI/" (an asset: no Awake or Start).</summary>
    public static GameObject Make(string path)
    {
        return (GameObject)Resources.Load("GUI/" + path);
    }

    public static GameObject Find(GameObject go, string path)
    {
        return go.transform.Find(path).gameObject;
    }

    /// <summary>Gives each empty public GameObject or component field a child of its own, named after the field.</summary>
    static void Fill(Component owner, int depth)
    {
        if (depth > 3)
        {
            return;
        }
        foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            Type type = field.FieldType;
            bool isObject = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            if (!isObject || field.GetValue(owner) != null || type.IsAbstract)
            {
                continue;
            }
            GameObject child = new GameObject(field.Name);
            child.transform.parent = owner.transform;
            if (type == typeof(GameObject))
            {
                field.SetValue(owner, child);
            }
            else if (type == typeof(Transform))
            {
                field.SetValue(owner, child.transform);
            }
            else
            {
                Component made = child.AddComponent(type);
                field.SetValue(owner, made);
                Fill(made, depth + 1);
            }
        }
    }
}
