// Jobs 1, 2, 4 and 5: the main menu, clearing user data, scenario select and the path screen.
using Xunit;

public class MenuTests
{
    [Fact]
    public void MainMenuStartsTheMusicOnceAndShowsDashesWithNothingSaved()
    {
        using Play p = new Play("01Main");
        p.Do("wait 3");
        List<string> screen = p.Screen();
        Assert.Contains("text Music: Main Theme by Studio Band", screen);
        Assert.Equal(4, screen.Count(l => l == "text --"));
        p.Do("tap Justin_en.png", "wait 1", "tap Back.png", "wait 1");
        Assert.Equal(new[] { "level 01Main", "level 02Scenario", "level 01Main" }, p.lines.Where(l => l.StartsWith("level")));
        Assert.Single(p.lines, "sound MainTheme");
        Assert.Equal(2, GlobalManager.characterSelected);
        p.Do("tap Twitter.png", "tap Facebook.png");
        Assert.Contains("url http://twitter.com/example_sim", p.lines);
        Assert.Contains("url https://www.facebook.com/example.sim", p.lines);
    }
}
