/*
 * Turns a replay archive into players, game settings, chat, unit selections and ability events,
 * kept in fields that the getters return as they are. parseReplay first copies the length, version
 * and build from the MPQFile header. It then hands five inner files to their parsers in turn, and
 * each parser builds on what the earlier ones stored. A file that cannot be read is reported
 * through debug and skipped, so the later parsers work from whatever was left before it.
 */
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

    /// <summary>
    /// Every list starts empty, and debug output stays off until setDebug is given a value other
    /// than null, false or 0.
    /// </summary>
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
        // An argument that does not convert to MPQFile, or one whose header was not parsed, gives
        // false before any field changes.
        if (mpq == null || !mpq.isParsed()) return false;
        gameLengthField.value = mpq.getGameLength();
        version = mpq.getVersion();
        build = mpq.getBuild();
        // The order matters. Attributes need the build and the details players, initData and the
        // chat log need the players keyed by slot, and the game events need the actual players and
        // the recorder.
        foreach (var name in new[] { "replay.details", "replay.attributes.events", "replay.initData", "replay.message.events", "replay.game.events" })
        {
            // A missing file is reported and skipped, and parseReplay still returns true.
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
                case "replay.game.events": parseGameEvents(s); break;
            }
            debug(context, $"Parsed {name}.");
        }
        return true;

        // Abilities, selected units and players leaving; who won when the walk reaches the end.
        void parseGameEvents(byte[] s)
        {
            var @string = new PhpReference(s);
            // The ability parser and the unit type reader take PhpReference arguments, so the
            // offset is copied into numByte before each call and read back after it.
            var numByte = new PhpReference(0);
            var left = new List<int>();
            for (int at = 0, frames = 0; at < s.Length;)
            {
                int start = at;
                frames += readTimestamp(s, ref at);
                // The flags byte holds the event type in its top 3 bits, the player in its low 4
                // bits and a global bit 0x10. For example, 0x61 gives type 3, player 1, not
                // global. Each event's time is frames / 16.
                int flags = MPQFile.readByte(s, ref at), type = flags >> 5, player = flags & 0x0F, global = flags & 0x10;
                int code = MPQFile.readByte(s, ref at), low = code & 0x0F, skip = 0, time = frames / 16;
                // A global event from a player is unknown. Type 0 codes are accepted only as
                // listed (5 when global; 0x0B, 0x0C, 0x2B and 0x2C from a player) and carry no
                // payload. Code 0x09 of type 1 records the player as having left and is followed
                // by nothing.
                if (global != 0 && player > 0) skip = -1;
                else if (type == 0) skip = (code == 5 ? global != 0 : player > 0 && code is 0x0B or 0x0C or 0x2B or 0x2C) ? 0 : -1;
                else if (type == 1 && code == 0x09) left.Add(player);
                else if (type == 1 && low == 0x0B && code <= 0x9B)
                {
                    // Codes 0x0B, 0x1B up to 0x9B hold a 32-byte ability record, read by
                    // parse0x01XBEvent.
                    numByte.value = at;
                    parse0x01XBEvent(context, @string, player, time, numByte, eventsField);
                    at = (int)numByte.value;
                }
                else if (type == 1 && low == 0x0C && code <= 0xAC)
                {
                    // Values after a deselection map of d bits; when d % 8 is k > 0 they are realigned across the raw bytes.
                    at++;
                    // The whole bytes of the deselection map are skipped. Its k leftover bits
                    // shift every value that follows.
                    int d = MPQFile.readByte(s, ref at), k = d % 8, mask = (1 << k) - 1, i = 0;
                    at += d / 8;
                    var v = new byte[Math.Min(s.Length - at, 2042)]; // the longest the values can be: 2 counts, 255 types, 255 units
                    // Each realigned byte keeps the high 8 - k bits of its own byte and takes the
                    // low k bits of the next one. With k = 3, the bytes 0xAB 0xCD give 0xA8 | 0x05
                    // = 0xAD. When k is 0 the mask is 0 and the bytes are copied unchanged.
                    for (int j = 0; j < v.Length; j++) v[j] = (byte)(s[at + j] & ~mask | (at + j + 1 < s.Length ? s[at + j + 1] & mask : 0));
                    var types = new List<object>();
                    // Unit types come as a count of (type id, how many) pairs. The list repeats
                    // each id, so a position in it matches the unit at the same position.
                    for (int n = MPQFile.readByte(v, ref i); n > 0; n--)
                    {
                        numByte.value = i;
                        object id = readUnitTypeID(context, v, numByte);
                        i = (int)numByte.value;
                        types.AddRange(Enumerable.Repeat(id, MPQFile.readByte(v, ref i)));
                    }
                    // Each unit takes 4 bytes, and its id is the first two, big-endian. Units past
                    // the end of the type list get a null type.
                    for (int u = 0, n = MPQFile.readByte(v, ref i); u < n; u++, i += 4)
                    {
                        // A player's unit map is created on that player's first selection.
                        var units = (PhpArray)((PhpArray)unitsDict)[player] ?? (PhpArray)(((PhpArray)unitsDict)[player] = new PhpArray());
                        int id = v[i] << 8 | v[i + 1];
                        // A unit seen before keeps its type and firstSeen; only lastSeen moves.
                        if (units[id] is PhpArray unit) unit["lastSeen"] = time;
                        else units[id] = new PhpArray { ["type"] = types.ElementAtOrDefault(u), ["firstSeen"] = time, ["lastSeen"] = time };
                    }
                    // i counts bytes of v, which start at at. One more byte is consumed when the
                    // map left a partial byte.
                    at += i + (k > 0 ? 1 : 0);
                }
                else if (type == 1 && low == 0x0D && code <= 0x9D)
                {
                    int b1 = MPQFile.readByte(s, ref at);
                    // A first byte above 3 is followed by b1 / 8 bytes. When b1 has 0x04 set, 1
                    // more byte follows, or 2 when the next byte has both 0x02 and 0x04 set. For
                    // example, b1 = 20 skips 2 bytes plus 1 or 2.
                    if (b1 > 3) at += b1 / 8 + ((b1 & 4) == 0 ? 0 : (s[at] & 6) == 6 ? 2 : 1);
                }
                else if (type == 3 && low == 0x01)
                {
                    at += 3;
                    // After 3 skipped bytes, bits 0x70 of the next byte choose the form. The forms
                    // 0x10, 0x30 and 0x50 skip a byte, read the following byte as new flags and go
                    // on as 0x20. A 0x20 form with 0x20 set does the same once more, and 2 bytes
                    // follow for 0x40, or for 0x20 with 0x40 set.
                    int f = MPQFile.readByte(s, ref at), m = f & 0x70;
                    if (m is 0x10 or 0x30 or 0x50) { f = s[++at]; at++; m = 0x20; }
                    if (m == 0x20 && (f & 0x20) != 0) { f = s[++at]; at++; }
                    if (m == 0x20 && (f & 0x40) != 0 || m == 0x40) at += 2;
                }
                else skip = (type, code) switch
                {
                    (1, >= 0x1F and <= 0x8F) when low == 0x0F => 17,
                    (2, 0x06) or (3, 0x87) => 8,
                    (2, 0x07) or (4, 0x18 or 0x87) or (5, 0x89) => 4,
                    (3, 0x08) => 10,
                    (3, 0x18) => 162,
                    (4, 0x16) => 24,
                    (4, 0xC6) => 16,
                    (4, 0x1C or 0x3C) => 0,
                    (4, _) when low == 0x02 => 2,
                    _ => -1,
                };
                // The switch above gives the fixed payload length of each other known pair. Any
                // other event gets -1, and the walk stops there for good, since its length cannot
                // be known. Events and units stay as far as they were read, and no winner is
                // decided.
                if (skip < 0)
                {
                    debug(context, $"Unknown event: type {type}, code 0x{code:X2}, player {player}, byte {start}");
                    return;
                }
                at += skip;
            }
            // Players of a team who left are counted out, the recorder last; the one team with players left won,
            // or, with none left, the team of the last one counted out.
            var actual = ((PhpArray)getActualPlayers(context)).Select(p => (PhpArray)p.Value).ToList();
            // Only departures of actual players count. OrderBy is stable and puts false before
            // true, so a recorder who left moves to the end.
            var gone = left.Where(id => actual.Any(p => p["id"].Equals(id))).OrderBy(id => recorderId.Equals(id)).ToList();
            // A team stays in while any of its players never left.
            var teams = actual.Where(p => !gone.Contains((int)p["id"])).Select(p => p["team"]).Distinct().ToList();
            // With everyone gone, the team of the last one counted out wins. For example, left =
            // [1, 2] with recorder 1 orders gone as [2, 1], so player 1's team wins.
            if (teams.Count == 0 && gone.Count > 0) teams.Add(actual.First(p => p["id"].Equals(gone[^1]))["team"]);
            // Two or more teams still in, or none at all, leave the winner unknown.
            if (teams.Count != 1) return;
            winnerKnown = true;
            // actual holds the same arrays as the players field, so won is written to the players
            // themselves: 1 for the winning team, 0 for every other actual player.
            foreach (var p in actual) p["won"] = p["team"].Equals(teams[0]) ? 1 : 0;
        }
    }

    private object debug(ScriptContext context, object message)
    {
        // Each message is written with the current newline text after it.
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
    /// <summary>
    /// recorderId stays 0 unless the chat log finds exactly one human without a join entry, and
    /// then this gives null.
    /// </summary>
    public object getRecorder(ScriptContext context) => recorderId is 0 ? null : ((PhpArray)playersField.value)[recorderId];
    public object getFormattedGameLength(ScriptContext context) => getFormattedSecs(context, gameLengthField.value);

    public object getFormattedSecs(ScriptContext context, object secs)
    {
        // For example, 3725 gives 1 hour, 3725 / 60 % 60 = 2 minutes and 5 seconds. Zero hours or
        // minutes are left out, but seconds are always shown.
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

    // The players in slot order (id = position + 1), the map name and the game's date.
    public object parseDetailsFile(ScriptContext context, object @string)
    {
        int numByte = 0;
        // The root is a map: entry 0 holds the player list, entry 1 the map name and entry 5 the
        // file time.
        var details = (PhpArray)MPQFile.parseSerializedData((byte[])@string, ref numByte);
        var list = (PhpArray)details[0];
        var players = new PhpArray();
        for (int i = 0; i < list.Count; i++)
        {
            var p = (PhpArray)list[i];
            var profile = (PhpArray)p[1];
            var c = (PhpArray)p[3];
            // Players are keyed 1, 2, … by list position until the attributes move them to their
            // slots. The color parts 180, 20 and 30 become B4141E.
            players[i + 1] = new PhpArray
            {
                ["name"] = Encoding.UTF8.GetString((byte[])p[0]), ["uid"] = profile[4], ["uidIndex"] = profile[2],
                ["race"] = Encoding.UTF8.GetString((byte[])p[2]), ["color"] = $"{c[1]:X2}{c[2]:X2}{c[3]:X2}",
                ["isComp"] = profile[4] is 0, ["isObs"] = false, ["team"] = 0, ["id"] = i + 1,
            };
        }
        playersField.value = players;
        mapNameField.value = Encoding.UTF8.GetString((byte[])details[1]);
        gameFiletime = details[5];
        // Turns the Windows file time, counted in 100 ns ticks since 1601, into Unix seconds:
        // 129290562000000000 minus the ticks up to 1970, divided by 10^7, gives 1284582600.
        gameCtime = (Convert.ToInt64(details[5]) - 116444736000000000) / 10000000;
        return null;
    }

    // Moves the players to their slots and reads each one's settings and the game's.
    private object parseAttributesFile(ScriptContext context, object @string)
    {
        byte[] s = (byte[])@string;
        // From build 17326 on, the entry count starts at byte 5 instead of 4.
        int numByte = Convert.ToInt32(build) >= 17326 ? 5 : 4;
        var values = new Dictionary<(long, int), string>();
        // Each entry is 4 skipped bytes, a uint32 attribute id, a slot byte and a 4-byte value
        // stored reversed with zero padding. For example, 00 '1' 'v' '1' reads as "1v1". A later
        // entry for the same id and slot replaces an earlier one.
        for (long count = MPQFile.readUInt32(s, ref numByte); count > 0; count--)
        {
            numByte += 4;
            long id = MPQFile.readUInt32(s, ref numByte);
            int slot = MPQFile.readByte(s, ref numByte);
            values[(id, slot)] = Encoding.UTF8.GetString(MPQFile.readBytes(s, ref numByte, 4).Reverse().Where(b => b != 0).ToArray());
        }
        // With no entries, the players keep their details order and no setting is changed.
        if (values.Count == 0) return null;
        // Slot 0x10 holds the values for the whole game, and a missing pair gives null.
        string value(long id, int slot = 0x10) => values.GetValueOrDefault((id, slot));

        string teamSize = value(0x7D1);
        // The team attribute id follows the team size: 0x7D2 for 1v1 up to 0x7D6 for FFA. It is
        // 0x10 higher in a custom game whose 0x3E9 value is "no". An unlisted size gives IndexOf
        // -1, which makes it 0x7D1.
        long teamId = Array.IndexOf(new[] { "1v1", "2v2", "3v3", "4v4", "FFA" }, teamSize) + 0x7D2
            + (value(0x7D0) == "Cust" && value(0x3E9) == "no" ? 0x10 : 0);
        var details = (PhpArray)playersField.value;
        var players = new PhpArray();
        int next = 1;
        // Slots are walked from 1 until one has no 0x1F4 entry. Open slots take no player, and
        // every other slot takes the next details player, so with slot 2 open the second details
        // player lands in slot 3.
        for (int slot = 1; value(0x1F4, slot) is string kind; slot++)
        {
            // Once the details players run out, the remaining slots are skipped.
            if (kind == "Open" || details[next++] is not PhpArray p) continue;
            int color = int.Parse(value(0xBBA, slot)[2..]);
            p["id"] = slot;
            p["isComp"] = kind == "Comp";
            p["handicap"] = int.Parse(value(0xBBB, slot));
            // The difficulty is -1 when the code is not in the list.
            p["difficulty"] = Array.IndexOf(new[] { "VyEy", "Easy", "Medi", "Hard", "VyHd", "Insa" }, value(0xBBC, slot));
            p["srace"] = value(0xBB9, slot);
            p["colorIndex"] = color;
            p["sColor"] = ((PhpArray)playerColors.value)[color];
            // The team value is parsed from its second character on, and a slot without one gets
            // team 0.
            p["team"] = value(teamId, slot) is string team ? int.Parse(team[1..]) : 0;
            players[slot] = p;
        }
        // Counts the players of each team in team order and joins the counts with v, padded to at
        // least two numbers. Teams of 2 and 1 give 2v1, and a single team of 2 gives 2v0.
        var counts = players.Select(p => (int)((PhpArray)p.Value)["team"]).Where(t => t > 0)
            .GroupBy(t => t).OrderBy(g => g.Key).Select(g => g.Count()).ToList();
        realTeamSize = string.Join("v", counts.Concat(new[] { 0, 0 }).Take(Math.Max(2, counts.Count)));
        // Details players that no slot took are dropped here.
        playersField.value = players;
        teamSizeField.value = teamSize;
        // The speed is -1 for an unlisted code.
        gameSpeedField.value = Array.IndexOf(new[] { "Slor", "Slow", "Norm", "Fast", "Fasr" }, value(0xBB8));
        gamePublic = value(0xBC1) != "Priv";
        return null;
    }

    // Observers from the slot names; realm and map hash from the last cache handle.
    public object parseInitDataFile(ScriptContext context, object @string)
    {
        byte[] s = (byte[])@string;
        var players = (PhpArray)playersField.value;
        var names = players.Select(p => ((PhpArray)p.Value)["name"]).ToList();
        int numByte = 1;
        // s[0] is the number of slots. Each slot holds a name behind a length byte, followed by 5
        // skipped bytes.
        for (int slot = 1; slot <= s[0]; slot++)
        {
            int length = MPQFile.readByte(s, ref numByte);
            string name = Encoding.UTF8.GetString(MPQFile.readBytes(s, ref numByte, length));
            numByte += 5;
            // A name that is not already among the players becomes an observer keyed by its slot,
            // and empty names are skipped.
            if (name != "" && !names.Contains(name))
                players[slot] = new PhpArray { ["name"] = name, ["isObs"] = true, ["id"] = slot, ["isComp"] = false, ["team"] = 0 };
        }
        numByte += 25;
        // The next skip is 685 bytes plus the value of the byte found 25 bytes past the names.
        numByte += s[numByte] + 685;
        // Each 40-byte entry starting with s2ma overwrites realm, from its bytes 6 and 7, and the
        // hash, from the next 32 bytes. The loop stops at the first other tag, or when 40 bytes no
        // longer fit.
        for (; numByte + 40 <= s.Length && Encoding.ASCII.GetString(s, numByte, 4) == "s2ma"; numByte += 40)
        {
            realm = Encoding.ASCII.GetString(s, numByte + 6, 2);
            mapHash = Convert.ToHexStringLower(s, numByte + 8, 32);
        }
        return null;
    }

    // Frames since the previous entry: the low 2 bits of the first byte tell how many more bytes follow.
    private static int readTimestamp(byte[] s, ref int numByte)
    {
        // For example, 0x09 0x10: 9 >> 2 = 2, and 9 & 3 = 1 more byte follows, giving 2 << 8 |
        // 0x10 = 528.
        int first = MPQFile.readByte(s, ref numByte), frames = first >> 2;
        for (int more = first & 3; more > 0; more--) frames = frames << 8 | MPQFile.readByte(s, ref numByte);
        return frames;
    }

    // The chat messages, and the recorder: the one human player who has no 0x80 entry.
    private object parseChatLog(ScriptContext context, object @string)
    {
        byte[] s = (byte[])@string;
        var players = (PhpArray)playersField.value;
        var joined = new List<object>();
        for (int numByte = 0, frames = 0; numByte < s.Length;)
        {
            frames += readTimestamp(s, ref numByte);
            // The player is the low 4 bits of the second byte. An id that is not among the players
            // gives a null name.
            int id = MPQFile.readByte(s, ref numByte) & 0x0F, opcode = MPQFile.readByte(s, ref numByte);
            if (opcode == 0x80) joined.Add(id);
            // Opcode 0x80 marks a player joining and carries 4 bytes; 0x83 carries 8.
            numByte += opcode == 0x80 ? 4 : opcode == 0x83 ? 8 : 0;
            // No opcode with 0x80 set holds a message.
            if ((opcode & 0x80) != 0) continue;
            // The length is one byte, plus 64 when the opcode has 0x08 and 128 when it has 0x10,
            // so 70 characters are stored as 6 with 0x08 set. target is the opcode's low 2 bits.
            int length = MPQFile.readByte(s, ref numByte) + ((opcode & 0x08) != 0 ? 64 : 0) + ((opcode & 0x10) != 0 ? 128 : 0);
            ((PhpArray)messages).Add(new PhpArray
            {
                ["id"] = id, ["name"] = (players[id] as PhpArray)?["name"], ["target"] = opcode & 3, ["time"] = frames / 16,
                ["message"] = Encoding.UTF8.GetString(MPQFile.readBytes(s, ref numByte, length)),
            });
        }
        var humans = players.Select(p => (PhpArray)p.Value).Where(p => p["isComp"] is false && !joined.Contains(p["id"])).ToList();
        // With no such human, or several, recorderId stays 0.
        if (humans.Count == 1) recorderId = humans[0]["id"];
        return null;
    }

    // A 3-byte unit type id, big-endian.
    private object readUnitTypeID(ScriptContext context, object @string, PhpReference numByte)
    {
        int at = (int)numByte.value;
        numByte.value = at + 3;
        // For example, 0x00 0x2D 0x01 gives 11521.
        return MPQFile.readBytes((byte[])@string, ref at, 3).Aggregate(0, (id, b) => id << 8 | b);
    }

    // The ability code: bytes 4 to 6 of the event's 32, big-endian.
    private object readUnitAbility(ScriptContext context, object @string)
    {
        var s = (byte[])@string;
        // For example, 0x08 0x0A 0x00 gives 526848.
        return s[4] << 16 | s[5] << 8 | s[6];
    }

    private object parse0x01XBEvent(ScriptContext context, PhpReference @string, object playerId, object time, PhpReference numByte, PhpReference events)
    {
        int at = (int)numByte.value;
        byte[] data = MPQFile.readBytes((byte[])@string.value, ref at, 32);
        // The record is 32 bytes, or 33 when its byte 7 is 0x30 or 0x50.
        numByte.value = data[7] is 0x30 or 0x50 ? at + 1 : at;
        object ability = readUnitAbility(context, data);
        // An ability of 0xFFFF0F is not recorded.
        if ((int)ability != 0xFFFF0F) ((PhpArray)events.value).Add(new PhpArray { ["p"] = playerId, ["t"] = time, ["a"] = ability });
        return null;
    }
}
