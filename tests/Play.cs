// Test helper: runs the host's scenes with the host's commands and keeps every line printed.
// Static state is shared, so the tests run one at a time.
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play : IDisposable
{
    public readonly List<string> lines = new List<string>();

    /// <summary>
    /// Starts at the scene with empty PlayerPrefs, after the given KEY=VALUE prefs are set;
    /// GlobalManager's choices are as the test set them, and go back to their defaults after it.
    /// </summary>
    public Play(string scene, params string[] prefs)
    {
        EngineHost.output = lines.Add;
        EngineHost.Reset(null);
        foreach (string p in prefs) PlayerPrefs.SetInt(p.Split('=')[0], int.Parse(p.Split('=')[1]));
        Host.Open(scene);
    }

    public Play Do(params string[] commands)
    {
        foreach (string c in commands) Host.Do(c);
        return this;
    }

    /// <summary>What the screen command prints now.</summary>
    public List<string> Screen()
    {
        int n = lines.Count;
        Host.Do("screen");
        return lines.Skip(n).ToList();
    }

    public int Pref(string key) { return PlayerPrefs.GetInt(key, -1); }

    public void Dispose()
    {
        EngineHost.Reset(null);
        GlobalManager.characterSelected = 1;
        GlobalManager.triageSelected = 1;
        GlobalManager.currentScenario = 1;
        GlobalManager.scenarioLevel = string.Empty;
        EngineHost.output = Console.WriteLine;
    }
}
