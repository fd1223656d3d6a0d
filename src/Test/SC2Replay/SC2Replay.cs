using System.Text;
using PHP.Core;
using PHP.Core.Reflection;

// The compiled forms of SC2Replay's PHP methods, its fields and its static tables.
public partial class SC2Replay
{
    private PhpReference playersField, mapNameField, gameSpeedField, teamSizeField, gameLengthField, realTeamSizeField,
        gamePublicField, realmField, versionField, buildField, eventsField, debugField, debugNewlineField, messagesField,
        winnerKnownField, unitsDictField, mapHashField, gameCtimeField, gameFiletimeField, recorderIdField;
    private static readonly PhpTypeDesc classTypeDesc;
    private static ScriptContext staticsInitializedContext;
    public static PhpReference gameSpeeds, difficultyLevels, playerColors;

    public static object __construct(object instance, PhpStack stack) => ((SC2Replay)instance).__construct(stack.Context);

    public object __construct(ScriptContext context)
    {
        playersField.value = new PhpArray();
        events = new PhpArray();
        messages = new PhpArray();
        unitsDict = new PhpArray();
        gameLengthField.value = 0;
        debugValue = 0;
        debugNewline = "\n";
        winnerKnown = false;
        recorderId = 0;
        return null;
    }

    public object parseReplay(ScriptContext context, object mpqfile)
    {
        var mpq = ConvertToClr.TryObjectToClass<MPQFile>(mpqfile, out _);
        if (mpq == null || !mpq.isParsed()) return false;
        gameLengthField.value = mpq.getGameLength();
        version = mpq.getVersion();
        build = mpq.getBuild();
        foreach (var name in new[] { "replay.details", "replay.attributes.events", "replay.initData", "replay.message.events", "replay.game.events" })
        {
            if (mpq.readFile(name) is not byte[] s)
            {
                debug(context, $"Error reading the {name} file");
                continue;
            }
            switch (name)
            {
                case "replay.details": parseDetailsFile(context, s); break;
                case "replay.attributes.events": parseAttributesFile(context, s); break;
                case "replay.initData": parseInitDataFile(context, s); break;
                case "replay.message.events": parseChatLog(context, s); break;
            }
            debug(context, $"Parsed {name}.");
        }
        return true;
    }

    private object debug(ScriptContext context, object message)
    {
        if (debugValue is not (null or false or 0)) Console.Write($"{message}{debugNewline}");
        return null;
    }

    public object setDebugNewline(ScriptContext context, object str) { debugNewline = str; return null; }
    public object setDebug(ScriptContext context, object num) { debugValue = num; return null; }
    public object isWinnerKnown(ScriptContext context) => winnerKnown;
    public object getPlayers(ScriptContext context) => playersField.value;
    public object getMapName(ScriptContext context) => mapNameField.value;
    public object getGameSpeed(ScriptContext context) => gameSpeedField.value;
    public object getGameSpeedText(ScriptContext context) => ((PhpArray)gameSpeeds.value)[gameSpeedField.value];
    public object getTeamSize(ScriptContext context) => teamSizeField.value;
    public object getRealTeamSize(ScriptContext context) => realTeamSize;
    public object getVersion(ScriptContext context) => version;
    public object getBuild(ScriptContext context) => build;
    public object getMessages(ScriptContext context) => messages;
    public object getRealm(ScriptContext context) => realm;
    public object getMapHash(ScriptContext context) => mapHash;
    public object isGamePublic(ScriptContext context) => gamePublic;
    public object getCtime(ScriptContext context) => gameCtime;
    public object getFiletime(ScriptContext context) => gameFiletime;
    public object getUnits(ScriptContext context) => unitsDict;
    public object getEvents(ScriptContext context) => events;
    public object getGameLength(ScriptContext context) => gameLengthField.value;
    public object getRecorder(ScriptContext context) => recorderId is 0 ? null : ((PhpArray)playersField.value)[recorderId];
    public object getFormattedGameLength(ScriptContext context) => getFormattedSecs(context, gameLengthField.value);

    public object getFormattedSecs(ScriptContext context, object secs)
    {
        int total = Convert.ToInt32(secs), hours = total / 3600, mins = total / 60 % 60;
        return (hours > 0 ? $"{hours} hrs, " : "") + (mins > 0 ? $"{mins} mins, " : "") + $"{total % 60} secs";
    }

    // The players who played (team above 0), as a list.
    public object getActualPlayers(ScriptContext context)
    {
        var actual = new PhpArray();
        foreach (var player in (PhpArray)playersField.value)
            if ((int)((PhpArray)player.Value)["team"] > 0) actual.Add(player.Value);
        return actual;
    }

    public object parseDetailsFile(ScriptContext context, object @string) => null;
    private object parseAttributesFile(ScriptContext context, object @string) => null;
    public object parseInitDataFile(ScriptContext context, object @string) => null;
    private object parseChatLog(ScriptContext context, object @string) => null;
    private object readUnitTypeID(ScriptContext context, object @string, PhpReference numByte) => null;
    private object readUnitAbility(ScriptContext context, object @string) => null;
    private object parse0x01XBEvent(ScriptContext context, PhpReference @string, object playerId, object time, PhpReference numByte, PhpReference events) => null;
}
