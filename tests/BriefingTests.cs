// The train, bus and city briefings, and the briefing row on the path screen.
using System.Globalization;
using UnityEngine;
using Xunit;

public class BriefingTests
{
    /// <summary>Runs frames until S seconds after the briefing's Start (its first frame, at 0.02 s).</summary>
    static void At(Play p, float s)
    {
        // The briefing's Start runs in frame 1, so S seconds after it is the absolute time S +
        // 0.02; the wait is that minus the current Time.time, rounded to hundredths with a dot in
        // any culture. From time 0, At(p, 7) asks for "wait 7.02"; if Time.time is already 7.12,
        // At(p, 7.1) asks for "wait 0.00".
        p.Do("wait " + (s + EngineHost.frameTime - Time.time).ToString("0.00", CultureInfo.InvariantCulture));
    }

    /// <summary>The call is not heard before S seconds; just after, it has played and its subtitle shows.</summary>
    static List<string> Subtitle(Play p, float s, string call, string text)
    {
        // Checking 0.1 s before and 0.1 s after pins the call to within a tenth of a second of S
        // in both directions.
        At(p, s - 0.1f);
        Assert.DoesNotContain("sound " + call, p.lines);
        At(p, s + 0.1f);
        Assert.Contains("sound " + call, p.lines);
        // The screen is read just after the call, so the subtitle must still be showing 0.1 s in;
        // it is returned so callers can check what else is shown with it.
        List<string> screen = p.Screen();
        Assert.Contains(screen, l => l.StartsWith("text " + text));
        return screen;
    }

    /// <summary>
    /// Level lines keep their order, so comparing them with a sequence checks every scene load and
    /// its order.
    /// </summary>
    static IEnumerable<string> Levels(Play p) { return p.lines.Where(l => l.StartsWith("level")); }

    [Fact]
    public void TrainBriefingPlaysTheCallsThenSavesFadesAndOpensPartOne()
    {
        using Play p = new Play("02_briefing");
        GlobalManager.currentScenario = 2;
        Assert.Contains("fade 1", p.Screen());
        At(p, 3.1f);
        Assert.Contains("fade 0", p.Screen());
        Assert.Equal(1, Camera.main.audio.volume);
        At(p, 6.9f);
        Assert.Contains("text Avon Valley, Western Australia", p.Screen());
        Subtitle(p, 7, "Call01", "Ambulance, what's the address of the emergency?");
        Subtitle(p, 25, "Call06", "How many people are on the train?");
        Subtitle(p, 39, "Call10", "OK, no worries.  Help is on its way");
        // Exactly ten call sounds in order, each once: i = 1 gives "sound Call01", i = 10 gives
        // "sound Call10".
        Assert.Equal(Enumerable.Range(1, 10).Select(i => "sound Call" + i.ToString("00")), p.lines.Where(l => l.StartsWith("sound Call")));
        At(p, 43.9f);
        // The complete mark is written between 43.9 and 44.1 s; before that the test expects Pref
        // to give -1.
        Assert.Equal(-1, p.Pref("02_briefing_Complete"));
        At(p, 44.1f);
        Assert.Equal(1, p.Pref("02_briefing_Complete"));
        At(p, 47.1f);
        List<string> screen = p.Screen();
        Assert.Contains("fade 1", screen);
        // By 47.1 s the screen has faded to black, with neither the red Back button nor an OK
        // button left.
        Assert.DoesNotContain(screen, l => l == "button Back_Red.png" || l.StartsWith("text OK"));
        Assert.Equal(0, Camera.main.audio.volume);
        At(p, 50.2f);
        // Only two loads: the briefing goes straight to the path screen, with no LoadPath step in
        // between.
        Assert.Equal(new[] { "level 02_briefing", "level 03Path" }, Levels(p));
        screen = p.Screen();
        Assert.Equal(2, screen.Count(l => l == "button Train.png"));
        Assert.Single(screen, "button TrainOverlay.png");
    }

    [Fact]
    public void BackLeavesTheBriefingWithoutTheMarkAndTheBriefingButtonComesBack()
    {
        using Play p = new Play("02_briefing");
        GlobalManager.currentScenario = 2;
        // Back is tapped 8 s in, mid-briefing; the 4 s that follow cover the trip through LoadPath
        // to 03Path.
        p.Do("wait 8", "tap Back_Red.png", "wait 4");
        Assert.Equal(new[] { "level 02_briefing", "level LoadPath", "level 03Path" }, Levels(p));
        Assert.Equal(-1, p.Pref("02_briefing_Complete"));
        Assert.Equal(2, p.Screen().Count(l => l == "button TrainOverlay.png"));
        p.Do("tap Train.png", "wait 1");
        // Skip(3) drops the three loads checked above, so only the loads caused by tapping Train
        // are compared.
        Assert.Equal(new[] { "level Load02_briefing", "level 02_briefing" }, Levels(p).Skip(3));
    }

    [Fact]
    public void BusBriefingChangesTheCallScreensWithTheSubtitles()
    {
        using Play p = new Play("03_briefing");
        (float, string, string, string)[] calls =
        {
            (7, "Call01", "911, where's the emergency?", "screen01.png"),
            (13.2f, "Call02", "We just had a man, ah, wreck a bus", "screen02.png"),
            (16.2f, "Call03", "OK, you are going north-bound?", "screen03.png"),
            (21, "Call04", "Do you know the make of the van?", "screen03.png"),
            (28, "Call05", "It's a bus --A bus?", "screen04.png"),
            (32.5f, "Call06", "It just ran off the embankment", "screen05.png"),
        };
        // Each subtitle shows the base screen image plus one call screen; Call04 keeps
        // screen03.png, which Call03 brought up.
        foreach ((float s, string call, string text, string image) in calls)
            Assert.Equal(new[] { "button screen_base.png", "button " + image }, Subtitle(p, s, call, text).Where(l => l.StartsWith("button screen")));
        Assert.Equal(1, GameObject.Find("Background").renderer.material.color.a);
        At(p, 44.1f);
        Assert.Equal(1, p.Pref("03_briefing_Complete"));
        At(p, 45.1f);
        Assert.DoesNotContain(p.Screen(), l => l.StartsWith("button screen"));
        // By 45.1 s the background's alpha has reached 0 and the call screens have gone.
        Assert.Equal(0, GameObject.Find("Background").renderer.material.color.a);
        At(p, 50.1f);
        Assert.Equal(new[] { "level 03_briefing", "level 03Path" }, Levels(p));
    }

    [Fact]
    public void CityBriefingFliesSixShotsAndTheSixthExplodes()
    {
        using Play p = new Play("04_briefing");
        float[] startX = { -2955.772f, -2999.656f, -3010.814f, -3003.401f, -2914.247f, -2930.056f };
        for (int i = 0; i < 6; i++)
        {
            // Shots start 11.5 s apart and each is checked 0.5 s in: i = 2 checks 23.5 s against x
            // = -3010.814, to two decimal places.
            At(p, 11.5f * i + 0.5f);
            Assert.Equal(startX[i], Camera.main.transform.position.x, 2);
        }
        Assert.Single(p.lines, "sound CityTheme");
        At(p, 58.4f);
        Assert.NotNull(GameObject.Find("Briefcase"));
        Assert.Null(GameObject.Find("ExplosionSmoke"));
        // The explosion falls between 58.4 and 58.6 s: the briefcase and the static tables go, and
        // the dynamic tables and smoke appear.
        At(p, 58.6f);
        Assert.DoesNotContain(p.Screen(), l => l.StartsWith("fade"));
        Assert.Null(GameObject.Find("Briefcase"));
        Assert.Null(GameObject.Find("StaticCafeTables"));
        Assert.NotNull(GameObject.Find("DynamicCafeTables"));
        Assert.NotNull(GameObject.Find("ExplosionSmoke"));
        GameObject casualties = GameObject.Find("Casualties");
        // Four casualty colliders stop being triggers and four rigidbodies stop being kinematic.
        Assert.Equal(4, casualties.GetComponentsInChildren<Collider>().Count(c => !c.isTrigger));
        Assert.Equal(4, casualties.GetComponentsInChildren<Rigidbody>().Count(r => !r.isKinematic));
        Assert.Equal(255, GameObject.Find("MainStreetRoad").renderer.lightmapIndex);
        Assert.Equal(255, GameObject.Find("MainStreetSidewalk").renderer.lightmapIndex);
        Assert.True(GameObject.Find("Explosion").GetComponent<Explosion>().exploded);
        Assert.Equal(1, p.Pref("04_briefing_Complete"));
        At(p, 74);
        Assert.Equal(new[] { "level 04_briefing", "level 03Path" }, Levels(p));
    }
}
