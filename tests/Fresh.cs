using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game keeps static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The log, captured, and a fresh kit.
/// </summary>
public abstract class Fresh : IDisposable
{
    protected readonly StringWriter log = new StringWriter();

    protected Fresh()
    {
        Console.SetOut(log);
    }

    public void Dispose() { }

    /// <summary>The kit alone on a new TJDK.GO, on the Android player.</summary>
    protected static void Kit()
    {
        Engine.Reset();
        PlayerPrefs.Open(null);
        Application.platform = RuntimePlatform.Android;
    }
}
