using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A new start of the program for each test: no objects, and PlayerPrefs in a file of
/// the test's own.</summary>
public abstract class Fresh : IDisposable
{
    protected readonly string prefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

    protected Fresh()
    {
        Engine.Reset();
        PlayerPrefs.path = prefsPath;
        UnityEngine.Debug.logger = null;
        UnityEngine.Random.InitState(20261213);
    }

    /// <summary>Leaves the program and starts it again on the same stored PlayerPrefs.</summary>
    protected void Restart()
    {
        PlayerPrefs.Save();
        Engine.Reset();
        PlayerPrefs.path = prefsPath;
    }

    /// <summary>Every test ends with no exception thrown by a script.</summary>
    public void Dispose()
    {
        var thrown = UnityEngine.Debug.exceptions.Select(e => e.GetType().Name + ": " + e.StackTrace?.Split('\n')[0]).ToList();
        Engine.Reset();
        File.Delete(prefsPath);
        Assert.Empty(thrown);
    }
}
