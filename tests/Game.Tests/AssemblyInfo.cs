using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The engine stand-in is one world: tests run one at a time and reset it first.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestData
{
    // The tests keep their saved data (PlayerPrefs) apart from the start's.
    [ModuleInitializer]
    internal static void UseOwnDataFolder()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-data-tests"));
    }
}
