using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine with its own data folder.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "lt-tests-" + Guid.NewGuid().ToString("N"));

    protected EngineTest()
    {
        PlayerLoop.Reset();
        Application.persistentDataPath = DataPath;
        PlayerPrefs.Reload();
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++) PlayerLoop.Step();
    }

    public void Dispose()
    {
        PlayerLoop.Reset();
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
    }
}
