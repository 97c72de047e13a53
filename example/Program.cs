// Does the engine's part for the game scripts and no more: puts a game mode into the world through
// the engine stand-in, then calls UnrealCLR.Main as the engine would. Its argument is the licence URL.
using System.Collections.Concurrent;
using UnrealCLR;

var values = new ConcurrentDictionary<string, object>
{
    ["url"] = args[0],
    ["companyName"] = "Example Company",
    ["productName"] = "Example Product",
};
UnrealEngine.Runtime.Engine.SetGameMode(new UnrealEngine.Framework.GameModeBase(values));

Main.OnWorldPostBegin();
Main.OnExecuteStart();
// A send made before the connection is up is dropped, so it is repeated until the answer comes.
for (var i = 0; i < 20 && !values.ContainsKey("isValid"); i++)
{
    Main.OnExecuteSendValidationData();
    Thread.Sleep(250);
}
Main.OnWorldPrePhysicsTick(0.02f);
Print("After the answer");
Main.OnExecuteStop();
for (var i = 0; i < 20 && !values.ContainsKey("serverAvailable"); i++) Thread.Sleep(250);
Main.OnWorldEnd();
Print("After the stop");

void Print(string when) => Console.WriteLine($"{when}: isValid = {values.GetValueOrDefault("isValid", "not set")}, " +
    $"serverAvailable = {values.GetValueOrDefault("serverAvailable", "not set")}");
