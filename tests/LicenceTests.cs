using System.Collections.Concurrent;
using Xunit;

namespace Tests;

public class LicenceTests
{
    [Fact]
    public void ScriptStartWithoutSettingsLogsTheFailedStart()
    {
        UnrealEngine.Runtime.Engine.SetGameMode(new UnrealEngine.Framework.GameModeBase(new ConcurrentDictionary<string, object>()));
        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        try { new UnrealCLR.LicenceValidation().OnExecuteStart(); }
        finally { Console.SetOut(console); }
        Assert.Contains("Error: Value cannot be null", log.ToString());
    }
}
