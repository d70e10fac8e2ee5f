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

    // Every active text under that path, joined: a message shown in pieces, or a list.
    protected static string Screen(string path)
    {
        return string.Join(" ", Host.Texts().Where(t => t.StartsWith(path)).Select(t => t.Substring(t.IndexOf(": ") + 2)));
    }

    // The dialogue's message on the screen.
    protected static string Message()
    {
        return Screen("DialogueViewController/DialogueCanvas/NpcMessage/Messages/");
    }

    protected static int State
    {
        get { return Singleton<GameStateVariableManager>.Instance.GetGameStateCounter(GameStateCounter.scenario_state); }
    }

    // What a scene's button does: raises the event through the patient window.
    protected static void Event(string gameEvent)
    {
        Run("click PatientInteractionWindowManager CallEvent " + gameEvent);
    }

    protected static void Answer()
    {
        Run("click AnswerElement(Clone) ClickAnswer");
    }

    // Lets up to twenty seconds pass until the condition holds.
    protected static void WaitUntil(Func<bool> condition)
    {
        for (int i = 0; i < 200 && !condition(); i++)
        {
            Run("wait 0.1");
        }
    }

    protected static void AssertDialogue(string id)
    {
        string expected = "Placeholder for the dialogue " + id + ".";
        WaitUntil(() => Message() == expected);
        Assert.Equal(expected, Message());
    }

    protected static void AssertState(int state)
    {
        WaitUntil(() => State == state);
        Assert.Equal(state, State);
    }
}
