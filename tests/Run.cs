using System;
using System.IO;
using System.Text.Json.Nodes;
using Xunit;

// The engine stand-in and the game keep their state in statics, as Unity does: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh install: the data folder, emptied before and after the test. It is one folder for the whole run, as a
/// device has one: the game keeps it in statics (CustomLogger) that outlive a start of the player.
/// </summary>
public sealed class Install : IDisposable
{
    public string DataPath { get; } = Path.Combine(Path.GetTempPath(), "game-tests", Environment.ProcessId.ToString());

    public Install()
    {
        Dispose();
        Directory.CreateDirectory(DataPath);
    }

    public void Dispose()
    {
        try { Directory.Delete(DataPath, true); } catch (DirectoryNotFoundException) { }
    }
}

/// <summary>The player's settings file with the values a test changes.</summary>
public static class Settings
{
    public static string With(string apkMode = "LOCAL_ACCOUNTS", bool unplugged = true, string serverUrl = null, Action<JsonNode> change = null)
    {
        var settings = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "settings.json")));
        settings["AppConfig"]["APKMode"] = apkMode;
        settings["AppConfig"]["UnpluggedMode"] = unplugged;
        if (serverUrl != null) settings["Player"] = new JsonObject { ["localServerURL"] = serverUrl };
        if (change != null) change(settings);
        return settings.ToJsonString();
    }
}
