using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as example/Play does, in a data folder of its own, and keeps what it logs.
public abstract class GameTest : IDisposable
{
    protected readonly string _dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    private readonly StringWriter _log = new StringWriter();
    private readonly TextWriter _console = Console.Out;

    protected GameTest()
    {
        Console.SetOut(_log);
        Host.Start(_dataPath);
    }

    public void Dispose()
    {
        Console.SetOut(_console);
        EngineHost.Reset(_dataPath);
        Directory.Delete(_dataPath, true);
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Assert.True(Host.Run(command));
        }
    }

    protected string Log { get { return _log.ToString(); } }

    protected static string Scene { get { return SceneManager.GetActiveScene().name; } }

    // The text shown at the end of that object path, or null when it is not on the screen.
    protected static string Text(string path)
    {
        return Host.Texts().Where(t => t.StartsWith(path + ": ")).Select(t => t.Substring(path.Length + 2)).FirstOrDefault();
    }

    protected static T Find<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }
}
