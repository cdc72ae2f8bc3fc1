// The levels, triage, HUD, score panel, debrief, leaving and touch, and the rules they rest on.
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class LevelTests
{
    /// <summary>The cards of Sieve, START and SALT, each at its answer code less one.</summary>
    static readonly string[][] cards =
    {
        new[] { "TriageCardImmediate.png", "TriageCardUrgent.png", "TriageCardDelayed.png", "TriageCardDead.png" },
        new[] { "STARTImmediate.png", "STARTDelayed.png", "STARTMinor.png", "STARTExpectant.png" },
        new[] { "SALTImmediate.png", "SALTDelayed.png", "SALTMinimal.png", "SALTExpectant.png", "SALTDead.png" },
    };

    /// <summary>The card of the casualty's answer in the chosen method, read from the casualty.</summary>
    static string Right(string casualty)
    {
        int method = GlobalManager.triageSelected;
        // The answer is read from the private field of the chosen method, so the test follows
        // whatever casualty data the level has picked. For triageSelected 2 the field is
        // resultSTART, and a value of 3 gives cards[1][2], "STARTMinor.png". Any triageSelected
        // outside 1 to 3 throws IndexOutOfRangeException here.
        FieldInfo answer = typeof(CasualtyBehaviour).GetField(new[] { "resultSieve", "resultSTART", "resultSALT" }[method - 1], BindingFlags.Instance | BindingFlags.NonPublic);
        return cards[method - 1][(int)answer.GetValue(GameObject.Find(casualty).GetComponent<CasualtyBehaviour>()) - 1];
    }

    /// <summary>Walks to the casualty with a double click and clicks it: the camera flies to it.</summary>
    static void Walk(Play p, string casualty)
    {
        // The double click starts the walk, 6 s lets it finish, then the click on the casualty
        // flies the camera in and 2.1 s lets it arrive.
        p.Do("doubleclick " + casualty, "wait 6", "click " + casualty, "wait 2.1");
    }

    /// <summary>Walks to the casualty, confirms the card and waits for the camera to come back.</summary>
    static void Triage(Play p, string casualty, string card)
    {
        Walk(p, casualty);
        // The tapped card is then confirmed with Yes; 2.1 s lets the camera return before the next
        // step.
        p.Do("tap " + card, "tap Yes.png", "wait 2.1");
    }

    static string Page(Play p)
    {
        // Gives null when no line mentions the green check mark, that is, when no tutorial page is
        // showing.
        return p.Screen().FirstOrDefault(l => l.Contains("green check mark"));
    }

    static float FromOverview()
    {
        return Vector3.Distance(Camera.main.transform.position, GameObject.Find("Overview Camera").transform.position);
    }

    static float Distance(Play p, string casualty)
    {
        // The casualty's screen line is split on spaces and its third field read as the distance,
        // so a line "casualty Train_01b 52.3" gives 52.3.
        return float.Parse(p.Screen().Single(l => l.StartsWith("casualty " + casualty)).Split(' ')[2]);
    }

    static string Colour(string casualty)
    {
        // Only the first renderer is read; Color.ToString gives the form "RGBA(1.000, 0.180,
        // 0.180, 1.000)" used in the asserts below.
        return GameObject.Find(casualty).GetComponentsInChildren<Renderer>()[0].material.color.ToString();
    }

    [Fact]
    public void AcademyTutorialRunsItsPagesInOrderToTheScorePanel()
    {
        // Set before the level loads so that the path screen's Academy level spawns this
        // character, seen below as Justin(Clone).
        GlobalManager.characterSelected = 2;
        using Play p = new Play("03Path");
        p.Do("tap Academy.png", "wait 0.6");
        Assert.Equal("level 01_part1", p.lines.Last(l => l.StartsWith("level")));
        Assert.NotNull(GameObject.Find("Justin(Clone)"));
        // A few frames into the fly-in from the overview.
        Assert.True(FromOverview() < 5);
        // The first page must not show at 8.1 s after the tap but must show by 8.6 s.
        p.Do("wait 7.5");
        Assert.DoesNotContain("button Yes.png", p.Screen());
        p.Do("wait 0.5");
        Assert.Contains("button Yes.png", p.Screen());
        List<string> pages = new List<string> { Page(p) };
        Transform player = GameObject.FindWithTag("Player").transform;
        float yaw = player.eulerAngles.y;
        // Confirming the first page and dragging 200 pixels to the right turns the player by about
        // 60 degrees.
        p.Do("tap Yes.png", "drag 200 0");
        // DeltaAngle measures the shortest turn, so a yaw going from 350 to 50 degrees still
        // counts as 60.
        Assert.Equal(60f, Mathf.DeltaAngle(yaw, player.eulerAngles.y), 1);
        p.Do("wait 5.1");
        pages.Add(Page(p));
        p.Do("tap Yes.png", "doubleclick 512 500", "wait 11.5");
        pages.Add(Page(p));
        Assert.Contains("text 0/1", p.Screen());
        // While the DISPLAY page shows, the HUD sits at y = -240; once the page is confirmed it
        // slides to -20 within 2.1 s.
        Assert.Equal(-240, UIButton.find("HUD.png").position.y);
        p.Do("tap Yes.png", "wait 2.1");
        Assert.Equal(-20, UIButton.find("HUD.png").position.y);
        pages.Add(Page(p));
        p.Do("tap Yes.png");
        Walk(p, "Train_01b");
        pages.Add(Page(p));
        p.Do("tap Yes.png");
        Assert.Contains("button VitalSignsBG.png", p.Screen());
        p.Do("tap " + Right("Train_01b"), "tap Yes.png", "wait 8");
        // Each page title is the text after "text " up to its first full stop or literal
        // backslash, so "text Welcome to the Academy. ..." gives "Welcome to the Academy".
        Assert.Equal(new[] { "Welcome to the Academy", "MOVEMENT", "DISPLAY", "TRIAGE", "VITAL SIGNS" }, pages.Select(l => l.Substring(5, l.IndexOfAny(new[] { '.', '\\' }) - 5)));
        Assert.Contains("text 1/1 correct", p.Screen());
        Assert.DoesNotContain(p.lines, l => l.StartsWith("error"));
    }

    [Fact]
    public void TheVitalSignsPageLeavesNoTextBehindWhenReadForLongerThanTheFallbackTime()
    {
        using Play p = new Play("01_part1");
        // Replays the tutorial's steps with the same waits as the test above, up to the TRIAGE
        // page, which is confirmed.
        p.Do("wait 8.1", "tap Yes.png", "drag 200 0", "wait 5.1", "tap Yes.png", "doubleclick 512 500", "wait 11.5", "tap Yes.png", "wait 2.1", "tap Yes.png");
        Walk(p, "Train_01b");
        // The vital signs page is left open for 20 s before Yes; after it none of the three sign
        // texts may remain.
        p.Do("wait 20", "tap Yes.png");
        Assert.DoesNotContain(p.Screen(), l => l.StartsWith("text Capillary Refill") || l.StartsWith("text Heart rate") || l.StartsWith("text Respiration rate"));
    }

    [Fact]
    public void AcademyPartTwoEndsAfterBothAndTheDebriefNamesEachAnswerInTheChosenMethod()
    {
        // Seed 13: Train_01b has a head wound (Sieve Urgent, START and SALT Immediate), Train_02b a
        // massive head injury (Sieve and START Immediate, SALT Expectant). Train_01b gets a wrong card.
        var methods = new[]
        {
            (1, "TriageCardBase.png", "TriageCardImmediate.png", "TriageCardImmediate.png", "Priority 1: Immediate", "Priority 2: Urgent", "Priority 1: Immediate"),
            (2, "STARTBase.png", "STARTDelayed.png", "STARTImmediate.png", "Delayed", "Immediate", "Immediate"),
            (3, "SALTBase.png", "SALTDelayed.png", "SALTExpectant.png", "Delayed", "Immediate", "Expectant"),
        };
        foreach (var (method, panel, wrong, right, chosen, firstAnswer, secondAnswer) in methods)
        {
            // The seed is set again for each method so that all three runs get the same injuries.
            UnityEngine.Random.seed = 13;
            GlobalManager.triageSelected = method;
            using Play p = new Play("01_part2");
            p.Do("wait 8.1");
            Assert.StartsWith("text Welcome to the Academy Part II.", Page(p));
            p.Do("tap Yes.png");
            Assert.Contains("text 0/2", p.Screen());
            Walk(p, "Train_01b");
            Assert.Contains("button " + panel, p.Screen());
            // Train_01b gets the wrong card on purpose, so the debrief has one Incorrect entry and
            // one Correct entry.
            p.Do("tap " + wrong, "tap Yes.png", "wait 2.1");
            Triage(p, "Train_02b", right);
            p.Do("wait 8");
            Assert.Contains("text 1/2 correct", p.Screen());
            p.Do("tap DebriefButton.png");
            // The debrief lines are compared in order, first casualty first; the "\\n" in them is
            // a literal backslash and n in the screen text.
            Assert.Equal(new[]
            {
                "text Incorrect", "text You selected:\\n   " + chosen, "text The correct answer:\\n   " + firstAnswer,
                "text Correct", "text You selected:\\n   " + secondAnswer, "text The correct answer:\\n   " + secondAnswer,
            }, p.Screen().Where(l => Regex.IsMatch(l, "^text (Correct|Incorrect|You selected|The correct)")));
            // The stats panel is hidden while the debrief shows, and Back swaps the two panels
            // again.
            Assert.DoesNotContain("button StatsBG.png", p.Screen());
            p.Do("tap Back_Red.png");
            Assert.Contains("button StatsBG.png", p.Screen());
            Assert.DoesNotContain("button DebriefBG.png", p.Screen());
        }
    }

    [Fact]
    public void TrainBusAndCityPartsLoadFromThePathScreenAndEndAfterFourTriages()
    {
        foreach (int scenario in new[] { 2, 3, 4 })
            foreach (int part in new[] { 1, 2 })
            {
                GlobalManager.currentScenario = scenario;
                using Play p = new Play("03Path", "0" + scenario + "_briefing_Complete=1", "0" + scenario + "_01_Complete=" + (part - 1));
                // Scenario 2 taps Train.png, 3 taps Bus.png, 4 taps City.png.
                p.Do("tap " + new[] { "Train", "Bus", "City" }[scenario - 2] + ".png", "wait 0.6");
                Assert.Equal("level 0" + scenario + "_part" + part, p.lines.Last(l => l.StartsWith("level")));
                p.Do("wait 8");
                Assert.Contains("text 0/4", p.Screen());
                // Every scenario names its casualties Train_01b to Train_04b, and each one gets
                // its right card.
                for (int i = 1; i <= 4; i++) Triage(p, "Train_0" + i + "b", Right("Train_0" + i + "b"));
                Assert.Contains("text 4/4", p.Screen());
                Assert.Contains("button StatsBG.png", p.Screen());
            }
    }

    [Fact]
    public void TriagingShowsTheSignsAndCardsAndCountsTheConfirmedCard()
    {
        // Seed 26: Train_01b refills in over 2 s with heart 130 and breaths 22, Train_02b in under 2 s, Train_03b is dead.
        UnityEngine.Random.seed = 26;
        using Play p = new Play("02_part1");
        p.Do("wait 8.1");
        Walk(p, "Train_01b");
        List<string> screen = p.Screen();
        Assert.Contains("text Awareness: A, cannot walk", screen);
        // Substring(7) drops "button ", and both sides are ordered, so the set of triage buttons
        // shown must be exactly the four Sieve cards, the card base and the vital signs panel.
        Assert.Equal(cards[0].Append("TriageCardBase.png").Append("VitalSignsBG.png").Order(), screen.Where(l => Regex.IsMatch(l, "button (Triage|Vital|SALT|START)")).Select(l => l.Substring(7)).Order());
        foreach (var (button, sound, rate) in new[] { ("heart.png", "sound heartbeatUp", 130), ("lungs.png", "sound breathIn", 22) })
        {
            int before = p.lines.Count;
            // The heart or lungs button is tapped on, left for 60 s and tapped off; at 130 per
            // minute the test accepts 129 or 130 sounds, leaving room for a beat cut off at the
            // end.
            p.Do("tap " + button, "wait 60", "tap " + button, "wait 1");
            Assert.InRange(p.lines.Skip(before).Count(l => l == sound), rate - 1, rate);
            before = p.lines.Count;
            // Five silent seconds after the second tap show that the sounds have stopped.
            p.Do("wait 5");
            Assert.Empty(p.lines.Skip(before));
        }
        // Train_01b, whose refill is over 2 s, is expected to complete at 3 s, and Train_02b,
        // under 2 s, at 1 s; each is checked 0.1 s before and 0.1 s after.
        foreach (var (casualty, refill) in new[] { ("Train_01b", 3f), ("Train_02b", 1f) })
        {
            if (casualty != "Train_01b") Walk(p, casualty);
            p.Do("press blood.png", "release blood.png", "wait " + (refill - 0.1f));
            Assert.DoesNotContain("sound refillCompleteSound", p.lines);
            p.Do("wait 0.2");
            Assert.Single(p.lines, "sound refillCompleteSound");
            p.lines.Clear();
            // The first Delayed choice is cancelled with No, which must close the confirmation;
            // the second is confirmed and closes the vital signs panel.
            p.Do("tap TriageCardDelayed.png");
            Assert.Contains("text You selected\\nPriority 3 : Delayed", p.Screen());
            p.Do("tap No.png");
            Assert.DoesNotContain("button ConfirmationBG.png", p.Screen());
            p.Do("tap TriageCardDelayed.png", "tap Yes.png");
            Assert.DoesNotContain("button VitalSignsBG.png", p.Screen());
            p.Do("wait 2.1");
        }
        // Both confirmed cards count towards the total, whether or not Delayed was their right
        // answer.
        Assert.Contains("text 2/4", p.Screen());
        Walk(p, "Train_03b");
        Assert.Contains("text Awareness: U", p.Screen());
        p.lines.Clear();
        // A dead casualty gives no refill, heart or breath sounds at all.
        p.Do("press blood.png", "release blood.png", "tap heart.png", "tap lungs.png", "wait 5");
        Assert.Empty(p.lines);
    }

    [Fact]
    public void HudTimesAndCountsEachCasualtyOnceAndGameOverStopsItFliesOutAndTakesBack()
    {
        using Play p = new Play("02_part1");
        // The clock starts with the level after 8.1 s, so 65 s more reads 01:05.
        p.Do("wait 8.1", "wait 65");
        Assert.Contains("text 01:05", p.Screen());
        Triage(p, "Train_01b", "TriageCardDelayed.png");
        // Triaging Train_01b again with another card must leave the count at 1/4: each casualty is
        // counted once.
        p.Do("click Train_01b", "wait 2.1", "tap TriageCardUrgent.png", "tap Yes.png", "wait 2.1");
        Assert.Contains("text 1/4", p.Screen());
        Triage(p, "Train_02b", "TriageCardDelayed.png");
        Triage(p, "Train_03b", "TriageCardDelayed.png");
        Assert.Contains("button Back_Red.png", p.Screen());
        Walk(p, "Train_04b");
        // No wait after the fourth confirmation: the count reaches 4/4 and the Back button goes at
        // once.
        p.Do("tap TriageCardDelayed.png", "tap Yes.png");
        Assert.Contains("text 4/4", p.Screen());
        Assert.DoesNotContain("button Back_Red.png", p.Screen());
        // The clock line shown at game over must still be on screen unchanged 5 s later.
        string time = p.Screen().Single(l => Regex.IsMatch(l, @"^text \d\d:\d\d$"));
        p.Do("wait 5");
        Assert.Contains(time, p.Screen());
        Assert.True(FromOverview() < 0.01f);
    }

    [Fact]
    public void ScorePanelCountsUpLightsStarsSavesTheBestAndGoesBackToThePathWithPartTwoOpen()
    {
        GlobalManager.currentScenario = 2;
        using Play p = new Play("03Path", "02_briefing_Complete=1", "02_01Score=280000", "02_01Stars=2", "totalStars=4");
        p.Do("tap Train.png", "wait 8.6");
        for (int i = 1; i <= 3; i++) Triage(p, "Train_0" + i + "b", Right("Train_0" + i + "b"));
        Walk(p, "Train_04b");
        p.Do("tap " + Right("Train_04b"));
        // All correct in 120 s of the 240 allowed: 50,000 + 100,000 * 240 / 120.
        while (!p.Screen().Contains("text 02:00")) p.Do("wait 0.1");
        p.Do("tap Yes.png");
        List<int> atStars = new List<int>();
        // 400 frames are 8 s of score counting; the counted score is read on each frame that plays
        // a star sound.
        for (int frame = 0; frame < 400; frame++)
        {
            int before = p.lines.Count;
            p.Do("wait 0.02");
            if (p.lines.Skip(before).Any(l => l.StartsWith("sound star")))
                atStars.Add(int.Parse(p.Screen().Single(l => Regex.IsMatch(l, @"^text [\d,]+$")).Substring(5).Replace(",", "")));
        }
        Assert.Equal(new[] { "sound ScoreCount", "sound starOneSound", "sound starTwoSound", "sound starThreeSound" }, p.lines.Where(l => l.StartsWith("sound S") || l.StartsWith("sound star")));
        Assert.Equal(3, atStars.Count);
        // Each star must light at its threshold (80,000, 150,000 or 200,000), or within 991 points
        // after it.
        foreach (var (score, star) in atStars.Zip(new[] { 80000, 150000, 200000 })) Assert.InRange(score, star, star + 991);
        Assert.False(GameObject.Find("ScoreCountSound").audio.isPlaying);
        List<string> screen = p.Screen();
        foreach (string text in new[] { "250,000", "4/4 correct", "100", "120/240 sec", "200" }) Assert.Contains("text " + text, screen);
        Assert.Equal(3, screen.Count(l => l == "button Star_Full.png"));
        // The best score stays at 280,000 because 250,000 is lower, the stars rise to 3, and
        // totalStars goes from 4 to 7, with the 3 new stars added to it.
        foreach (string pref in new[] { "02_01Score=280000", "02_01Stars=3", "02_01Time=200", "02_01_Complete=1", "totalStars=7", "totalTriaged=4", "totalAccuracy=100", "totalTime=200", "totalScore=250000" })
            Assert.Equal(int.Parse(pref.Split('=')[1]), p.Pref(pref.Split('=')[0]));
        p.Do("tap Back_Red.png", "wait 2.1");
        // Only the last three loads are checked, since the path screen and earlier loads come
        // before them.
        Assert.Equal(new[] { "level 02_part1", "level LoadPath", "level 03Path" }, p.lines.Where(l => l.StartsWith("level")).TakeLast(3));
        // Three Train buttons on the path screen show that part two is now open.
        Assert.Equal(3, p.Screen().Count(l => l == "button Train.png"));
    }

    [Fact]
    public void TheRedBackButtonOfEveryLevelFadesTheMusicAndReturnsToThePath()
    {
        foreach (string level in new[] { "01_part1", "01_part2", "02_part1", "02_part2", "03_part1", "03_part2", "04_part1", "04_part2" })
        {
            using Play p = new Play(level);
            AudioSource music = GameObject.Find("SoundTrack").audio;
            p.Do("wait 5");
            Assert.True(music.isPlaying && music.volume > 0.1f);
            p.Do("tap Back_Red.png", "wait 0.5");
            // 0.5 s after Back the music has faded to between 0.01 and 0.14, it is silent by 1.9
            // s, and LoadPath has not yet loaded; 0.2 s later the path screen is up.
            Assert.InRange(music.volume, 0.01f, 0.14f);
            p.Do("wait 1.4");
            Assert.Equal(0, music.volume);
            Assert.DoesNotContain("level LoadPath", p.lines);
            p.Do("wait 0.2");
            Assert.Equal(new[] { "level " + level, "level LoadPath", "level 03Path" }, p.lines.Where(l => l.StartsWith("level")));
        }
    }

    [Fact]
    public void AFingerTouchOnACasualtyDoesWhatAClickDoes()
    {
        using Play p = new Play("02_part1");
        // A touch before walking close must not open the vital signs, just as a click does not.
        p.Do("wait 8.1", "touch Train_01b");
        Assert.DoesNotContain("button VitalSignsBG.png", p.Screen());
        p.Do("doubleclick Train_01b", "wait 6", "touch Train_01b", "wait 2.1");
        Assert.Contains("button VitalSignsBG.png", p.Screen());
        // After the walk, the touch flies the camera to the casualty's own camera object, as a
        // click does.
        Assert.True(Vector3.Distance(Camera.main.transform.position, GameObject.Find("Camera Train_01b").transform.position) < 0.01f);
    }

    [Fact]
    public void ACasualtyIsRedWithinFortyUnitsOfTheFeetAndGreenOnceTriaged()
    {
        using Play p = new Play("02_part1");
        p.Do("wait 8.1", "click Train_01b");
        // At over 40 units away the casualty keeps its white colour and a click opens nothing.
        Assert.True(Distance(p, "Train_01b") > 40);
        Assert.Equal("RGBA(1.000, 1.000, 1.000, 1.000)", Colour("Train_01b"));
        Assert.DoesNotContain("button VitalSignsBG.png", p.Screen());
        p.Do("doubleclick Train_01b", "wait 1.3");
        Assert.True(Distance(p, "Train_01b") < 40);
        // Within 40 units it turns red, and after triage green, while the other casualties stay
        // white.
        Assert.Equal("RGBA(1.000, 0.180, 0.180, 1.000)", Colour("Train_01b"));
        p.Do("wait 5", "click Train_01b", "wait 2.1", "tap TriageCardDead.png", "tap Yes.png", "wait 2.1");
        Assert.Equal("RGBA(0.000, 1.000, 0.118, 1.000)", Colour("Train_01b"));
        Assert.Equal("RGBA(1.000, 1.000, 1.000, 1.000)", Colour("Train_02b"));
    }

    [Fact]
    public void EveryRowOfTheTriageDataAnswersAsTheThreeMethodsDoFromTheSignsShown()
    {
        // Splitting on '\n' leaves an empty last element only when the file ends with a newline,
        // which the next line requires.
        string[] rows = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "TriageData.txt")).Split('\n');
        Assert.Equal("", rows.Last());
        foreach (string[] fields in rows.SkipLast(1).Select(r => r.Split('\t')))
        {
            // Fields used: 6 is awareness (A, V, P or U), 8 breaths, 9 heart rate, 10 refill, 11
            // to 13 the answer codes, and 14 the description.
            Assert.True(fields.Length >= 15);
            Assert.Contains(fields[6], new[] { "A", "V", "P", "U" });
            Assert.Contains(fields[10], new[] { "<2", ">2" });
            int breaths = int.Parse(fields[8]), heart = int.Parse(fields[9]);
            bool dead = breaths == 0, walks = fields[14].Contains("walking"), slowRefill = fields[10] == ">2", obeys = fields[6] == "A";
            // Sieve: breaths 22, heart 130, refill "<2", not walking gives 1, because the heart
            // rate is over 120; with heart 100 it would give 2.
            int sieve = dead ? 4 : walks ? 3 : breaths < 10 || breaths > 29 || slowRefill || heart > 120 ? 1 : 2;
            // START marks breaths as fast only above 30, and uses awareness instead of heart rate:
            // 30 breaths with A and a quick refill gives 2.
            int start = dead ? 4 : walks ? 3 : breaths > 30 || slowRefill || !obeys ? 1 : 2;
            // SALT gives 4 instead of 1 when the description mentions "massive", and 5 for the
            // dead.
            int salt = dead ? 5 : walks ? 3 : breaths < 10 || breaths > 29 || slowRefill || !obeys ? (fields[14].Contains("massive") ? 4 : 1) : 2;
            // The file stores the codes as Sieve, SALT, START, which is not the order of the cards
            // table.
            Assert.Equal(new[] { sieve, salt, start }, new[] { int.Parse(fields[11]), int.Parse(fields[12]), int.Parse(fields[13]) });
            // A row with no breathing must also have a heart rate of 0.
            if (dead) Assert.Equal(0, heart);
        }
    }
}
