// Stand-in for the game engine's managed framework, which no registry serves: only what the scripts
// call, so that they build and run outside the engine. Not the engine.
using System.Collections.Concurrent;

namespace UnrealEngine.Framework
{
    public enum LogLevel { Warning, Error }

    public static class Debug
    {
        public static void Log(LogLevel level, string message) => Console.WriteLine($"{level}: {message}");
    }

    public static class Assert
    {
        // A failed assertion is logged and play goes on, so the async void scripts are not brought down.
        public static void IsTrue(bool condition)
        {
            if (!condition) Debug.Log(LogLevel.Error, "Assertion failed");
        }
    }

    /// <summary>
    /// Holds the named values that the engine's side puts into it and that the scripts read and write.
    /// </summary>
    public class GameModeBase
    {
        private readonly ConcurrentDictionary<string, object> _values;

        public GameModeBase(ConcurrentDictionary<string, object> values) => _values = values;

        public bool IsSpawned => World.gameMode == this;

        public bool GetString(string name, ref string value)
        {
            if (!_values.TryGetValue(name, out var found) || found is not string text) return false;
            value = text;
            return true;
        }

        public bool SetBool(string name, bool value)
        {
            _values[name] = value;
            return true;
        }
    }

    public static class World
    {
        internal static GameModeBase gameMode;

        public static GameModeBase GetGameMode() => gameMode;
    }
}

namespace UnrealEngine.Runtime
{
    /// <summary>
    /// The engine's side: puts the game mode into the world before it calls the scripts.
    /// </summary>
    public static class Engine
    {
        public static void SetGameMode(Framework.GameModeBase mode) => Framework.World.gameMode = mode;
    }
}
