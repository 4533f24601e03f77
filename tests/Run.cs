using System;
using System.IO;
using Xunit;

// The engine stand-in and the game keep their state in statics, as Unity does: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh install: its own data folder, removed after the test.</summary>
public sealed class Install : IDisposable
{
    public string DataPath { get; } = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    public Install()
    {
        Directory.CreateDirectory(DataPath);
    }

    public void Dispose()
    {
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }
}
