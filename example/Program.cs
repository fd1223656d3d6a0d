// Prints what SC2Replay reads from one replay: dotnet run --project example -- FILE.SC2Replay
using PHP.Core;

// SC2Replay gets the current context and a null second argument; the same construction is used by
// the tests.
var replay = new SC2Replay(ScriptContext.CurrentContext, null);
// parseReplay returns an object, so `is false` matches only the boolean it gives when the file has
// no MPQ user-data signature.
if (replay.parseReplay(new MPQFile(args[0])) is false)
{
    Console.WriteLine($"{args[0]} is no replay archive");
    return;
}
Console.WriteLine($"{replay.getMapName()}, {replay.getFormattedGameLength()}, version {replay.getVersion()}");
Console.WriteLine($"{replay.getTeamSize()} at {replay.getGameSpeedText()} speed on {replay.getRealm()}");
// Only players with a team above 0, so observers are not printed.
foreach (var player in (PhpArray)replay.getActualPlayers())
{
    var p = (PhpArray)player.Value;
    // won is set only once the game events decide a winner; until then the key reads as null.
    Console.WriteLine($"{p["name"]} ({p["race"]}), team {p["team"]}, {p["sColor"]}, won: {p["won"] ?? "unknown"}");
}
foreach (var message in (PhpArray)replay.getMessages())
{
    var m = (PhpArray)message.Value;
    Console.WriteLine($"[{replay.getFormattedSecs(m["time"])}] {m["name"]}: {m["message"]}");
}
