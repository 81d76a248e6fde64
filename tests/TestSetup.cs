using System;
using System.IO;
using UnityEngine;
using Xunit;

// The stand-in engine is one static world, so tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh stand-in engine with PlayerPrefs in a temp folder.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected EngineTest()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "escaperoom-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Application.persistentDataPath);
        Host.Reset();
    }

    public void Dispose()
    {
        Host.Reset();
    }
}
