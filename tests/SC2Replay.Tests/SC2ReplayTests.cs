/*
 * xUnit tests that parse the replays in a data folder beside the test assembly and check what the
 * getters return. Show joins whole player, message and unit lists into one string, so a single
 * assertion covers a list. Read fails a test at once when parseReplay does not return true. The
 * expected strings fix the parsers' rules: slot numbering, team counts, chat lengths, the
 * recorder, unit first and last sightings, the winner rules and the debug text.
 */
using PHP.Core;
using Xunit;

public class SC2ReplayTests
{
    /// <summary>
    /// Each name maps to data/NAME.SC2Replay under the test assembly's folder.
    /// </summary>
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
        // 754 is the header's frame count divided by 16 and rounded up. 754 seconds is the 12
        // mins, 34 secs checked below.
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
        // A path string is no MPQFile, and the test assembly lacks the MPQ signature, so both give
        // false.
        Assert.Equal(false, replay.parseReplay(Data("sample")));
        Assert.Equal(false, replay.parseReplay(new MPQFile(typeof(SC2ReplayTests).Assembly.Location)));
    }

    [Fact]
    public void DebugEchoesEachFileWithTheNewline()
    {
        var output = new StringWriter();
        // Debug messages go to Console, so the standard output writer is replaced to capture them.
        Console.SetOut(output);
        var replay = new SC2Replay(ScriptContext.CurrentContext, null);
        replay.setDebug(1);
        replay.setDebugNewline("<br />");
        replay.parseReplay(new MPQFile(Data("unknown")));
        // The missing message file is reported and the next file is still read. The unknown event
        // names its starting byte, and the game events still count as parsed.
        Assert.Equal("Parsed replay.details.<br />Parsed replay.attributes.events.<br />Parsed replay.initData.<br />"
            + "Error reading the replay.message.events file<br />Unknown event: type 6, code 0x00, player 1, byte 66<br />"
            + "Parsed replay.game.events.<br />", output.ToString());
    }

    [Fact]
    public void ReadsPlayersSettingsRealmAndChat()
    {
        var replay = Read("sample");
        Assert.Equal("Desert Oasis 1284582600", $"{replay.getMapName()} {replay.getCtime()}");
        Assert.Equal("1:Alice False 1 1|2:Bob False 2 2|3:Carol True 0 3", Show(replay.getPlayers(), "name", "isObs", "team", "id"));
        // Actual players are numbered from 0, and difficulty is the index of the code in the
        // difficulty list.
        Assert.Equal("0:Terran B4141E Red 2|1:Zerg 0042FF Blue 2", Show(replay.getActualPlayers(), "race", "color", "sColor", "difficulty"));
        Assert.Equal("1v1 1v1 Faster False EU 00ef0d4bab7db75247b8f080ff1a13e133fdc79d6a7fc1f1809bdde2264edc7b",
            $"{replay.getTeamSize()} {replay.getRealTeamSize()} {replay.getGameSpeedText()} {replay.isGamePublic()} {replay.getRealm()} {replay.getMapHash()}");
        // The 70-character message needs the 0x08 length bit on top of its length byte.
        Assert.Equal("0:1 Alice 0 20 gl hf|1:2 Bob 2 30 you too|2:1 Alice 0 81 This message is seventy characters long, so its length needs bit 0x08.",
            Show(replay.getMessages(), "id", "name", "target", "time", "message"));
        // Alice is the only human with no join entry in the chat log.
        Assert.Equal("Alice", ((PhpArray)replay.getRecorder())["name"]);
    }

    [Fact]
    public void ParseDetailsFileReadsTheDetailsBytes()
    {
        var replay = new SC2Replay(ScriptContext.CurrentContext, null);
        replay.parseDetailsFile(new MPQFile(Data("sample")).readFile("replay.details"));
        // Without the attributes pass, the players stay keyed by their details order.
        Assert.Equal("1:Alice 1234567 1 False|2:Bob 7654321 2 False", Show(replay.getPlayers(), "name", "uid", "uidIndex", "isComp"));
        // The raw file time is kept as read, and getCtime gives it in Unix seconds.
        Assert.Equal(129290562000000000L, replay.getFiletime());
    }

    [Fact]
    public void SlotsAndTeamsFollowTheAttributes()
    {
        // Slot 2 is open, so Bob and Carol move to slots 3 and 4.
        Assert.Equal("1:Alice 1 1|3:Bob 3 2|4:Carol 4 0", Show(Read("open").getPlayers(), "name", "id", "team"));
        Assert.Equal("0:Alice 1|1:Bob 2", Show(Read("custom").getActualPlayers(), "name", "team"));
        var twoVsOne = Read("twovsone");
        Assert.Equal("2v1", twoVsOne.getRealTeamSize());
        // Dave, a computer in slot 3, joins team 1 with Alice, which gives 2v1; Carol has team 0.
        Assert.Equal("1:Alice False 1|2:Bob False 2|3:Dave True 1|4:Carol False 0", Show(twoVsOne.getPlayers(), "name", "isComp", "team"));
    }

    [Fact]
    public void RecorderIsTheOneHumanWithoutAJoinEntry()
    {
        Assert.Equal("Alice", ((PhpArray)Read("twovsone").getRecorder())["name"]);
        // Without exactly one human lacking a join entry, getRecorder gives null.
        Assert.Null(Read("norecorder").getRecorder());
    }

    [Fact]
    public void WalksAbilitiesUnitsAndWhoWon()
    {
        var replay = Read("sample");
        // t is frames / 16, and a is the 3-byte ability code taken from each 32-byte record.
        Assert.Equal("0:1 5 526848|1:2 6 720896|2:1 95 526848", Show(replay.getEvents(), "p", "t", "a"));
        var units = (PhpArray)replay.getUnits();
        // Units are grouped by player and keyed by their 2-byte id.
        Assert.Equal("1036:11521 2 2|1040:11521 2 2", Show(units[1], "type", "firstSeen", "lastSeen"));
        Assert.Equal("1312:27393 8 8", Show(units[2], "type", "firstSeen", "lastSeen"));
        Assert.Equal(true, replay.isWinnerKnown());
        // won is written into the player arrays themselves.
        Assert.Equal("0:Alice 1|1:Bob 0", Show(replay.getActualPlayers(), "name", "won"));
    }

    [Fact]
    public void UnknownEventStopsTheWalk()
    {
        var replay = Read("unknown");
        Assert.Equal("0:1 5 526848", Show(replay.getEvents(), "p", "t", "a"));
        // The walk stops at the unknown event, so no winner is decided.
        Assert.Equal(false, replay.isWinnerKnown());
    }

    [Fact]
    public void WinnerFollowsWhoLeft()
    {
        // Nobody left, so both teams are still in and the winner stays unknown.
        Assert.Equal(false, Read("stay").isWinnerKnown());
        // Both left, so the winner is the team of the player counted out last.
        Assert.Equal("0:Alice 1|1:Bob 0", Show(Read("bothleave").getActualPlayers(), "name", "won"));
    }

    [Fact]
    public void UnitSelectedAgainKeepsItsFirstSeen()
    {
        // A second selection moves only lastSeen.
        Assert.Equal("1036:11521 2 96|1040:11521 2 2", Show(((PhpArray)Read("twice").getUnits())[1], "type", "firstSeen", "lastSeen"));
    }
}
