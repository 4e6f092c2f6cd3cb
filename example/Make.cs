using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the Unity editor does when it lays out a scene: objects, components, wiring and data
/// assets. The scene builders use these.
/// </summary>
public static class Make
{
    static readonly Dictionary<Type, ScriptableObject> assets = new Dictionary<Type, ScriptableObject>();

    /// <summary>A data asset, filled once from Data/&lt;Type&gt;.json beside the program.</summary>
    public static T Data<T>() where T : ScriptableObject, new()
    {
        if (!assets.TryGetValue(typeof(T), out ScriptableObject asset))
        {
            asset = ScriptableObject.CreateInstance<T>();
            JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", typeof(T).Name + ".json")), asset);
            assets[typeof(T)] = asset;
        }
        return (T)asset;
    }

    public static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        if (tag != null) go.tag = tag;
        go.SetActive(active);
        return go;
    }

    /// <summary>A UI object: it has a RectTransform.</summary>
    public static GameObject UI(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = Obj(name, parent, active);
        go.AddComponent<RectTransform>();
        return go;
    }

    public static Text Text(string name, GameObject parent, string text = "", bool active = true)
    {
        Text t = UI(name, parent, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Image(string name, GameObject parent, bool active = true)
    {
        return UI(name, parent, active).AddComponent<Image>();
    }

    /// <summary>A button wired to target.method(arg); named after the handler unless a field holds it.</summary>
    public static Button Button(GameObject parent, Component target, string method, object arg = null, string name = null, bool active = true)
    {
        Button b = UI(name ?? method + (arg == null ? "" : ":" + arg.ToString().ToLowerInvariant()), parent, active).AddComponent<Button>();
        b.onClick.AddPersistentListener(target, method, arg);
        return b;
    }

    public static Slider Slider(string name, GameObject parent, float value, Component target = null, string method = null)
    {
        Slider s = UI(name, parent).AddComponent<Slider>();
        s.value = value;
        if (target != null) s.onValueChanged.AddPersistentListener(target, method);
        return s;
    }

    /// <summary>Every scene's camera (tag MainCamera, ScreenResizer) and SoundManager with its blank clips.</summary>
    public static void CameraAndSound()
    {
        GameObject cam = Obj("Main Camera", null, true, "MainCamera");
        cam.AddComponent<Camera>();
        cam.AddComponent<ScreenResizer>();
        SoundManager sound = Obj("SoundManager").AddComponent<SoundManager>();
        for (int i = 0; i < sound.BGM.Length; i++) sound.BGM[i] = new AudioClip("bgm" + i);
        for (int i = 0; i < sound.SE.Length; i++) sound.SE[i] = new AudioClip("se" + i);
    }
}
