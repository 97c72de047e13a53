using System.Collections.Concurrent;
using UnrealCLR;
using UnrealEngine.Framework;
using UnrealEngine.Runtime;
using Xunit;
using Assert = Xunit.Assert;

namespace Tests;

/// <summary>
/// The world's game mode is shared, so the script tests run one at a time in this class.
/// </summary>
public class ScriptTests : ServerTests
{
    [Fact]
    public void ScriptStartWithoutSettingsLogsTheFailedStart()
    {
        Engine.SetGameMode(new GameModeBase(new ConcurrentDictionary<string, object>()));
        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        try { new LicenceValidation().OnExecuteStart(); }
        finally { Console.SetOut(console); }
        Assert.Contains("Error: Value cannot be null", log.ToString());
    }

    [Fact]
    public void MainWritesTheLicenceStateToTheGameMode()
    {
        var values = new ConcurrentDictionary<string, object>
        {
            ["url"] = url,
            ["companyName"] = "Company",
            ["productName"] = "Product",
        };
        Engine.SetGameMode(new GameModeBase(values));
        Main.OnExecuteStart();
        // Sends are repeated until the answer writes isValid, for up to 40 tries of 250 ms each,
        // about ten seconds.
        for (var i = 0; i < 40 && !values.ContainsKey("isValid"); i++)
        {
            Main.OnExecuteSendValidationData();
            Thread.Sleep(250);
        }
        Assert.False((bool)values["isValid"]);
        Main.OnExecuteStop();
        for (var i = 0; i < 40 && !values.ContainsKey("serverAvailable"); i++) Thread.Sleep(250);
        Assert.False((bool)values["serverAvailable"]);
    }
}
