// The host's scene table, the levels 01_part1 ... 04_part2: one builder lays each out around its manager's start pose.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    static partial void RegisterLevels()
    {
        Level<PlayManager>("01_part1", 1);
        Level<Manager_01_02>("01_part2", 2);
        Level<Manager_02_01>("02_part1", 4);
        Level<Manager_02_02>("02_part2", 4);
        Level<Manager_03_01>("03_part1", 4);
        Level<Manager_03_02>("03_part2", 4);
        Level<Manager_04_01>("04_part1", 4);
        Level<Manager_04_02>("04_part2", 4);
    }

    /// <summary>
    /// A level whose manager is T: the objects reached through a static instance first, the
    /// manager last. The casualties Train_01b ... lie on the ground in a line ahead of the start
    /// pose (the manager's own), 50 units apart and a little to either side, so each is a five
    /// second walk from the one before and in view from it.
    /// </summary>
    static void Level<T>(string scene, int casualties) where T : MonoBehaviour, new()
    {
        EngineHost.scenes[scene] = () =>
        {
            T probe = new T();
            Vector3 start = Private<Vector3>(probe, "startPosition"), turn = Private<Vector3>(probe, "startRotation");
            Vector3 ahead = Quaternion.Euler(turn) * Vector3.forward, side = Quaternion.Euler(turn) * Vector3.right;
            Vector3 feet = start - Vector3.up;
            bool tutorial = probe is PlayManager;

            // The main camera waits where CameraFollow keeps it behind the start pose.
            GameObject cam = Menu();
            CameraFollow follow = cam.AddComponent<CameraFollow>();
            Aim(cam, start - ahead * follow.distance + Vector3.up * follow.height, start);
            Script<OnTouchDown>("OnTouchDown");
            Camera overview = Aim(new GameObject("Overview Camera"), feet - ahead * 60 + Vector3.up * 150, feet + ahead * 25 * (casualties + 1)).AddComponent<Camera>();
            Script<DebriefManager>("DebriefManager", false, d => d.BackgroundImage = EngineHost.MakePrefab(new GameObject("DebriefBackground")));
            Script<SoundTrack>("SoundTrack", true, s =>
            {
                s.TrackName = "Level Theme";
                s.TrackArtist = "Studio Band";
                s.audio.clip = new AudioClip("LevelTheme");
            });
            Script<HUDManager>("HUDManager");
            Script<ScoreManager>("ScoreManager", true);
            Script<ScoreCountSound>("ScoreCountSound", true, s => s.audio.clip = new AudioClip("ScoreCount"));

            GameObject ground = new GameObject("Ground");
            ground.transform.position = feet - Vector3.up * 0.5f;
            ground.AddComponent<BoxCollider>().size = new Vector3(1000, 1, 1000);
            GameObject paula = Player("Paula"), justin = Player("Justin");

            GameObject group = new GameObject("Casualties");
            TextAsset data = new TextAsset("TriageData", File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "TriageData.txt")));
            for (int i = 1; i <= casualties; i++)
            {
                Vector3 at = feet + ahead * (50 * i) + side * (i % 2 == 1 ? -6 : 6);
                Camera near = Aim(new GameObject("Camera Train_0" + i + "b"), at - ahead * 6 + Vector3.up * 4, at).AddComponent<Camera>();
                Script<CasualtyBehaviour>("Train_0" + i + "b", true, c =>
                {
                    c.transform.parent = group.transform;
                    c.transform.position = at;
                    c.gameObject.AddComponent<SphereCollider>().radius = 2;
                    Child(c.gameObject, "Body", Vector3.zero).AddComponent<Renderer>();
                    c.triageSource = data;
                    c.camera2 = near;
                    c.inTrainingMode = tutorial;
                    c.highlightActive = !tutorial;
                });
            }

            Script<T>(typeof(T).Name, false, m =>
            {
                typeof(T).GetField("overviewPosition").SetValue(m, overview);
                typeof(T).GetField("paulaPrefab").SetValue(m, paula);
                typeof(T).GetField("justinPrefab").SetValue(m, justin);
                FieldInfo credits = typeof(T).GetField("GoogleCredits");
                if (credits != null) credits.SetValue(m, "Imagery: Example Maps");
                PlayManager play = m as PlayManager;
                if (play != null)
                {
                    play.resetPosition = start;
                    play.resetRotation = turn;
                }
            });
        };
    }

    static V Private<V>(object script, string field)
    {
        return (V)script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(script);
    }

    static GameObject Aim(GameObject go, Vector3 from, Vector3 at)
    {
        go.transform.position = from;
        go.transform.rotation = Quaternion.LookRotation(at - from);
        return go;
    }

    static GameObject Child(GameObject parent, string name, Vector3 offset)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = offset;
        return child;
    }

    /// <summary>A character prefab: tagged Player, with a child tagged Foot at its feet.</summary>
    static GameObject Player(string name)
    {
        GameObject body = EngineHost.MakePrefab(new GameObject(name));
        body.tag = "Player";
        body.AddComponent<Character>();
        Child(body, "Foot", -Vector3.up).tag = "Foot";
        return body;
    }
}
