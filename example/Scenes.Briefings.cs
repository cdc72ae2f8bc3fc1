// The host's scene table, the briefings: 02_briefing and 03_briefing (the emergency calls), 04_briefing (the city).
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Each entry is a builder that runs when its scene is loaded, by name.
    /// </summary>
    static partial void RegisterBriefings()
    {
        EngineHost.scenes["02_briefing"] = () =>
        {
            // The camera comes first because Menu sets the toolkit that Script's Fill gives to the
            // manager's UIToolkit fields.
            BriefingCamera();
            // true adds an AudioSource. The credit is set before the object is switched active.
            Script<Manager_02_Briefing>("Manager_02_Briefing", true, m => m.GoogleCredits = "Imagery: Example Maps");
        };
        EngineHost.scenes["03_briefing"] = () =>
        {
            BriefingCamera();
            GameObject background = new GameObject("Background");
            // A white material with alpha 0, so the background starts fully transparent.
            background.AddComponent<Renderer>().material.color = new Color(1, 1, 1, 0);
            Script<Manager_03_Briefing>("Manager_03_Briefing", true, m =>
            {
                m.backgroundImage = background;
                m.GoogleCredits = "Imagery: Example Maps";
                m.FlikrCredits = "Photo: Example Photographer";
            });
        };
        EngineHost.scenes["04_briefing"] = CityBriefing;
    }

    /// <summary>A briefing's main camera: the fade (texture named after its field) and the sound it fades, silent at first.</summary>
    static void BriefingCamera()
    {
        GameObject cam = Menu();
        cam.AddComponent<AudioSource>().volume = 0;
        // Fill gives empty AudioClip and Texture2D fields an object named after the field, and
        // UIToolkit fields the toolkit Menu just made.
        Fill(cam.AddComponent<FadeInOut>());
    }

    static void CityBriefing()
    {
        // A plain scene object, active or not, with a Renderer if asked.
        GameObject Thing(string name, bool active, bool withRenderer)
        {
            GameObject go = new GameObject(name);
            if (withRenderer) go.AddComponent<Renderer>();
            // Deactivated only after the Renderer is added, so the component is added to an active
            // object.
            go.SetActive(active);
            return go;
        }

        BriefingCamera();
        Script<SoundTrack>("SoundTrack", true, s =>
        {
            s.TrackName = "City Theme";
            s.TrackArtist = "Studio Band";
            s.audio.clip = new AudioClip("CityTheme");
        });
        GameObject explosion = Thing("Explosion", true, true), road = Thing("MainStreetRoad", true, true), sidewalk = Thing("MainStreetSidewalk", true, true);
        // Hidden until the Explosion component gets its Explode message, which shows the renderer
        // again.
        explosion.renderer.enabled = false;
        explosion.AddComponent<Explosion>();
        road.renderer.lightmapIndex = sidewalk.renderer.lightmapIndex = 0;
        GameObject casualties = new GameObject("Casualties");
        // Four bodies, Casualty01 to Casualty04, under Casualties. Each has a trigger collider and
        // a kinematic Rigidbody.
        for (int i = 1; i <= 4; i++)
        {
            GameObject body = new GameObject("Casualty0" + i);
            body.transform.parent = casualties.transform;
            body.AddComponent<BoxCollider>().isTrigger = true;
            body.AddComponent<Rigidbody>().isKinematic = true;
        }
        // The manager is built last, with no AudioSource, so every field it is given already
        // points at a built object.
        Script<Manager_04_Briefing>("Manager_04_Briefing", false, m =>
        {
            m.explosion = explosion;
            m.explosionSmoke = Thing("ExplosionSmoke", false, false);
            m.briefcase = Thing("Briefcase", true, false);
            m.staticCafeTables = Thing("StaticCafeTables", true, false);
            m.dynamicCafeTables = Thing("DynamicCafeTables", false, false);
            m.casualties = casualties;
            m.mainStreetRoad = road;
            m.mainStreetSidewalk = sidewalk;
        });
    }
}
