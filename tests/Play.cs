using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine, an empty save folder and default save data, with the
/// host's scenes registered.
/// </summary>
public abstract class Play : IDisposable
{
    protected readonly string saveDir = Path.Combine(Path.GetTempPath(), "play-" + Guid.NewGuid().ToString("N"));

    protected Play()
    {
        Engine.Reset();
        Engine.Output = null;
        Application.persistentDataPath = saveDir;
        Screen.width = 750;
        Screen.height = 1334;
        UnityEngine.Random.InitState(1);
        PlayerData.Instance.Delete();
        HavingItemData.Instance.Delete();
        ZukanData.Instance.Delete();
        Scenes.Register();
        Engine.Printed.Clear();
    }

    public void Dispose()
    {
        Engine.Reset();
        if (Directory.Exists(saveDir)) Directory.Delete(saveDir, true);
    }

    /// <summary>Builds a scene and runs its first frame, as the start does.</summary>
    protected static void Load(string scene)
    {
        Engine.LoadSceneNow(scene);
        Engine.Frame();
    }

    protected static void Click(string name, int n = 1)
    {
        Assert.Null(Program.Run(new[] { "click", name, n.ToString() }));
    }

    protected static T Find<T>(string name, int n = 1)
    {
        GameObject go = Engine.Find(name, n);
        Assert.True(go != null, "no active object " + name);
        return go.GetComponent<T>();
    }

    protected static string TextOf(string name) { return Find<UnityEngine.UI.Text>(name).text; }

    protected static bool Printed(string line) { return Engine.Printed.Contains(line); }
}
