// The host's scene table: the only place the game's scenes are described. Each entry builds the
// objects that the scene held in Unity, with the scripts' fields set as the scene set them.
using System;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The toolkit of the scene being built; scripts' UIToolkit fields get it.</summary>
    static UIToolkit ui;

    public static void Register()
    {
        EngineHost.scenes.Clear();
        EngineHost.scenes["01Main"] = MainMenu;
        EngineHost.scenes["02Scenario"] = () => { Menu(); Script<StatsManager>("StatsManager"); Script<ScenarioManager>("ScenarioManager", true); };
        EngineHost.scenes["03Path"] = () => { Menu(); Script<PathManager>("PathManager"); };
        EngineHost.scenes["10Info"] = () => { Menu(); Script<InfoManager>("InfoManager"); };
        Loader("LoadPath", "03Path");
        foreach (string n in new[] { "01", "02", "03", "04" })
        {
            Loader("Load" + n + "_part1", n + "_part1");
            Loader("Load" + n + "_part2", n + "_part2");
            if (n != "01") Loader("Load" + n + "_briefing", n + "_briefing");
        }
        RegisterLevels();
        RegisterBriefings();
    }

    static partial void RegisterLevels();
    static partial void RegisterBriefings();

    static void Loader(string scene, string target)
    {
        EngineHost.scenes[scene] = () => Script<LoadScene>("LoadScene", false, l => l.SceneName = target);
    }

    /// <summary>A menu screen: the main camera and the toolkit.</summary>
    static GameObject Menu()
    {
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<GUILayer>();
        ui = Script<UIToolkit>("UIToolkit");
        return cam;
    }

    static void MainMenu()
    {
        Menu();
        GameObject track = EngineHost.MakePrefab(new GameObject("MainSoundTrack"));
        MainSoundTrack music = track.AddComponent<MainSoundTrack>();
        music.TrackName = "Main Theme";
        music.TrackArtist = "Studio Band";
        track.AddComponent<AudioSource>().clip = new AudioClip("MainTheme");
        Script<MainManager>("MainManager", false, m => m.soundTrackPrefab = track);
    }

    /// <summary>
    /// An object with the script (and an AudioSource if asked), woken once its fields are set:
    /// empty AudioClip and Texture2D fields get one named after the field, UIToolkit fields the
    /// scene's toolkit.
    /// </summary>
    static T Script<T>(string name, bool withAudio = false, Action<T> setup = null) where T : MonoBehaviour, new()
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        if (withAudio) go.AddComponent<AudioSource>();
        T script = go.AddComponent<T>();
        Fill(script);
        if (setup != null) setup(script);
        go.SetActive(true);
        return script;
    }

    static void Fill(object script)
    {
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (f.GetValue(script) != null) continue;
            if (f.FieldType == typeof(AudioClip)) f.SetValue(script, new AudioClip(f.Name));
            else if (f.FieldType == typeof(Texture2D)) f.SetValue(script, new Texture2D(f.Name));
            else if (f.FieldType == typeof(UIToolkit)) f.SetValue(script, ui);
        }
    }
}
