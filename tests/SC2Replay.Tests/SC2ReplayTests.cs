using PHP.Core;
using Xunit;

public class SC2ReplayTests
{
    private static string Data(string name) => Path.Combine(AppContext.BaseDirectory, "data", name + ".SC2Replay");

    private static SC2Replay Read(string name)
    {
        var replay = new SC2Replay(ScriptContext.CurrentContext, null);
        Assert.Equal(true, replay.parseReplay(new MPQFile(Data(name))));
        return replay;
    }

    // Each entry as "key:value value …", the values under the given keys.
    private static string Show(object array, params string[] keys) =>
        string.Join("|", ((PhpArray)array).Select(e => $"{e.Key}:" + string.Join(" ", keys.Select(k => ((PhpArray)e.Value)[k]))));

    [Fact]
    public void ParseReplayTakesTheArchiveHeader()
    {
        var replay = Read("sample");
        Assert.Equal("1.0.3.16291 16291 754", $"{replay.getVersion()} {replay.getBuild()} {replay.getGameLength()}");
        Assert.Equal("12 mins, 34 secs", replay.getFormattedGameLength());
    }

    [Fact]
    public void FormattedSecsLeavesOutZeroHoursAndMinutes()
    {
        var replay = new SC2Replay(ScriptContext.CurrentContext, null);
        Assert.Equal("1 hrs, 2 mins, 5 secs", replay.getFormattedSecs(3725));
        Assert.Equal("59 secs", replay.getFormattedSecs(59));
    }

    [Fact]
    public void ParseReplayRefusesWhatIsNoOpenedArchive()
    {
        var replay = new SC2Replay(ScriptContext.CurrentContext, null);
        Assert.Equal(false, replay.parseReplay(Data("sample")));
        Assert.Equal(false, replay.parseReplay(new MPQFile(typeof(SC2ReplayTests).Assembly.Location)));
    }

    [Fact]
    public void DebugEchoesEachFileWithTheNewline()
    {
        var output = new StringWriter();
        Console.SetOut(output);
        var replay = new SC2Replay(ScriptContext.CurrentContext, null);
        replay.setDebug(1);
        replay.setDebugNewline("<br />");
        replay.parseReplay(new MPQFile(Data("unknown")));
        Assert.Equal("Parsed replay.details.<br />Parsed replay.attributes.events.<br />Parsed replay.initData.<br />"
            + "Error reading the replay.message.events file<br />Parsed replay.game.events.<br />", output.ToString());
    }
}
