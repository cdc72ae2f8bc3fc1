// The main menu, clearing user data, scenario select and the path screen.
using Xunit;

/// <summary>
/// Each test drives scenes through Play, which records every printed line in p.lines; Screen()
/// returns only the lines printed by the screen command, so it describes the screen at that moment.
/// Play.Dispose restores GlobalManager's defaults, so each test starts from empty prefs and default
/// choices.
/// </summary>
public class MenuTests
{
    [Fact]
    public void MainMenuStartsTheMusicOnceAndShowsDashesWithNothingSaved()
    {
        using Play p = new Play("01Main");
        p.Do("wait 3");
        List<string> screen = p.Screen();
        Assert.Contains("text Music: Main Theme by Studio Band", screen);
        // With no saved prefs, each of the four stats shows a dash.
        Assert.Equal(4, screen.Count(l => l == "text --"));
        p.Do("tap Justin_en.png", "wait 1", "tap Back.png", "wait 1");
        // Only the scene-change lines are kept, so this checks the exact order: main menu, then
        // scenario select after the character tap, then back to the main menu.
        Assert.Equal(new[] { "level 01Main", "level 02Scenario", "level 01Main" }, p.lines.Where(l => l.StartsWith("level")));
        // Single proves the theme starts once, even though the main menu scene was opened a second
        // time.
        Assert.Single(p.lines, "sound MainTheme");
        // The Justin_en.png tap sets characterSelected to 2; Dispose puts it back to 1.
        Assert.Equal(2, GlobalManager.characterSelected);
        p.Do("tap Twitter.png", "tap Facebook.png");
        Assert.Contains("url http://twitter.com/example_sim", p.lines);
        Assert.Contains("url https://www.facebook.com/example.sim", p.lines);
    }

    [Fact]
    public void StatsPanelShowsTheSavedTotals()
    {
        using Play p = new Play("01Main", "totalStars=5", "totalTriaged=12", "totalAccuracy=83", "totalTime=140");
        // The music credit line is filtered out, so only the four totals remain, in the order
        // stars, triaged, accuracy, time.
        Assert.Equal(new[] { "text 5", "text 12", "text 83", "text 140" }, p.Screen().Where(l => l.StartsWith("text") && !l.Contains("Music")));
    }

    [Fact]
    public void ClearUserDataAsksThenWritesZeroToEveryProgressKey()
    {
        using Play p = new Play("01Main", "totalStars=5", "02_01Score=90000", "02_briefing_Complete=1");
        p.Do("tap Settings.png");
        // In C# "\\n" is a backslash followed by n, so the printed text holds those two
        // characters, not a line break.
        Assert.Contains("text Do you want to\\nclear all user data?", p.Screen());
        p.Do("tap No.png");
        Assert.DoesNotContain("button Yes.png", p.Screen());
        // Answering No leaves the saved prefs untouched.
        Assert.Equal(5, p.Pref("totalStars"));
        p.Do("tap Settings.png", "tap Yes.png");
        // After Yes, the four stats show 0 instead of dashes.
        Assert.Equal(4, p.Screen().Count(l => l == "text 0"));
        Assert.Equal(0, p.Pref("totalStars"));
        Assert.Equal(0, p.Pref("02_01Score"));
        Assert.Equal(0, p.Pref("02_briefing_Complete"));
        // Pref returns -1 for a missing key, so a 0 for keys never set proves that clearing writes
        // every progress key rather than deleting keys.
        Assert.Equal(0, p.Pref("04_02_Complete"));
        Assert.Equal(0, p.Pref("totalTimeCount"));
    }

    [Fact]
    public void ScenarioCardsSlideAndShowTheCentreCardsTitleAndStats()
    {
        using Play p = new Play("02Scenario", "02_01Score=120000", "02_02Score=90500", "02_01Stars=2", "02_02Stars=1", "02_01Time=180", "02_02Time=151");
        Assert.Contains("text The Academy", p.Screen());
        // A side card is drawn at scale 0.75; once centred it prints with no scale suffix.
        Assert.Contains("button TrainOverlay.png scale 0.75", p.Screen());
        p.Do("swipe left", "wait 1");
        List<string> screen = p.Screen();
        Assert.Contains("text Avon Valley Train", screen);
        Assert.DoesNotContain("text The Academy", screen);
        Assert.Contains("button TrainOverlay.png", screen);
        // The centre card's totals are sums of its saved parts: scores 120000 + 90500 = 210,500,
        // and stars 2 + 1 = 3, shown out of 6.
        Assert.Contains("text 210,500", screen);
        Assert.Contains("text 3/6", screen);
        Assert.Contains("text 166%", screen);
        Assert.Contains("sound swipeSound", p.lines);
        // A tap on a side card slides it to the centre, as a swipe does.
        p.Do("tap Academy.png", "wait 1");
        Assert.Contains("text The Academy", p.Screen());
        Assert.Contains("text --", p.Screen());
        // After one right swipe, four left swipes end on Bristol Bombing.
        p.Do("swipe right", "swipe left", "swipe left", "swipe left", "swipe left", "wait 1");
        Assert.Contains("text Bristol Bombing", p.Screen());
    }

    [Fact]
    public void ALockedCardStaysShutUntilThePreviousScenarioIsComplete()
    {
        using (Play p = new Play("02Scenario"))
        {
            // With nothing complete, the second card shows its overlay, and tapping it does not
            // load the path screen.
            p.Do("swipe left", "wait 1", "tap TrainOverlay.png", "wait 1");
            Assert.DoesNotContain("level 03Path", p.lines);
        }
        // Completing 01_02 unlocks the second scenario.
        using (Play p = new Play("02Scenario", "01_02_Complete=1"))
        {
            p.Do("swipe left", "wait 1", "tap Train.png", "wait 1");
            Assert.Contains("level 03Path", p.lines);
            // Choosing a card records its number in currentScenario before the path screen opens.
            Assert.Equal(2, GlobalManager.currentScenario);
            Assert.Contains("text Avon Valley Train", p.Screen());
        }
    }

    [Fact]
    public void TheChosenTriageMethodGrowsAndIsKept()
    {
        using Play p = new Play("02Scenario");
        p.Do("wait 1");
        // triageSelected starts at 1, so Sieve is the enlarged button.
        Assert.Contains("button TriageSieve.png scale 1.3", p.Screen());
        p.Do("tap TriageSTART.png", "wait 1");
        Assert.Contains("button TriageSTART.png scale 1.3", p.Screen());
        Assert.Contains("button TriageSieve.png", p.Screen());
        Assert.Equal(2, GlobalManager.triageSelected);
        // The choice is static GlobalManager state, so it survives a trip back to the main menu.
        p.Do("tap Back.png", "wait 1", "tap Paula_en.png", "wait 1", "wait 1");
        Assert.Contains("button TriageSTART.png scale 1.3", p.Screen());
        Assert.Contains("button TriageSieve.png", p.Screen());
    }

    [Fact]
    public void PathScreenOpensPartsInTurnAndLoadsEachThroughItsLoadScene()
    {
        // Play's constructor does not reset GlobalManager, so the scenario is set first. It is set
        // again below because Dispose puts it back to 1.
        GlobalManager.currentScenario = 3;
        using (Play p = new Play("03Path"))
        {
            List<string> screen = p.Screen();
            Assert.Contains("text Virginia Bus", screen);
            Assert.Contains("text Briefing", screen);
            // Two parts are still locked.
            Assert.Equal(2, screen.Count(l => l == "button BusOverlay.png"));
            p.Do("tap BusOverlay.png", "wait 1");
            // Tapping a locked part loads no scene; only Play.png then loads the briefing's load
            // scene.
            Assert.DoesNotContain("level", p.lines.Last());
            p.Do("tap Play.png", "wait 1");
            Assert.Contains("level Load03_briefing", p.lines);
        }
        GlobalManager.currentScenario = 3;
        using (Play p = new Play("03Path", "03_briefing_Complete=1", "03_01_Complete=1", "03_01Stars=2", "03_02Stars=3"))
        {
            List<string> screen = p.Screen();
            // With the briefing and part 1 complete, three parts are open, and the saved stars
            // give 2 + 3 = 5 full stars.
            Assert.Equal(3, screen.Count(l => l == "button Bus.png"));
            Assert.Equal(5, screen.Count(l => l == "button Star_Full.png"));
            p.Do("tap Bus.png", "wait 1");
            Assert.Contains("level Load03_part2", p.lines);
        }
        // currentScenario is back at 1 here, so The Academy shows, with no briefing and no Play
        // button.
        using (Play p = new Play("03Path", "01_01_Complete=1"))
        {
            List<string> screen = p.Screen();
            Assert.Contains("text The Academy", screen);
            Assert.DoesNotContain("text Briefing", screen);
            Assert.DoesNotContain("button Play.png", screen);
            p.Do("tap Back.png", "wait 1");
            Assert.Contains("level 02Scenario", p.lines);
        }
    }
}

public class InfoTests
{
    [Fact]
    public void InfoScreenOpensFromTheMenuAndEachButtonWorks()
    {
        using Play p = new Play("01Main");
        p.Do("tap Information.png", "wait 1");
        Assert.Contains("level 10Info", p.lines);
        foreach (string image in new[] { "Twitter.png", "Facebook.png", "Share-to-FB.png", "Share-to-TW.png", "Email-Friends.png", "sms.png", "Contact-Support.png", "Legal.png", "Review-App.png" })
        {
            int before = p.lines.Count;
            p.Do("tap " + image);
            // Each button must print exactly one url line.
            Assert.Single(p.lines.Skip(before), l => l.StartsWith("url "));
        }
        Assert.Contains("url http://twitter.com/example_sim", p.lines);
        Assert.Contains(p.lines, l => l.StartsWith("url https://twitter.com/intent/tweet?text=Check%20out"));
        Assert.Contains(p.lines, l => l.StartsWith("url mailto:?subject="));
        Assert.Contains(p.lines, l => l.StartsWith("url sms:?body=Check%20out"));
        Assert.Contains("url mailto:support@studio.example", p.lines);
        // Two taps leave the invite count at 4.
        p.Do("tap Invite-FB.png", "tap Invite-FB.png");
        Assert.Equal(4, p.Pref("totalFriendsInvited"));
        p.Do("tap Back.png", "wait 1");
        // Back returns to the main menu.
        Assert.Equal("level 01Main", p.lines.Last(l => l.StartsWith("level")));
    }
}
