using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Base of the tests that run the app's scene as the example loads it, driven by the example's commands.
/// </summary>
public abstract class AppTest : EngineTest
{
    static int nextPort = 17000;
    protected Commands commands = new Commands(Host.Frame);
    protected int port, broadcastPort;

    /// <summary>The player panel also shows for the controller, as the inspector sets it.</summary>
    protected const string ShowPlayerPanel = "set PlayerPanel RoleEnablerController.enabledForRoles CONTROLLER CLIENT";

    /// <summary>Loads the scene on ports of its own and runs its first frame.</summary>
    protected void Load(GameRole role = GameRole.CONTROLLER)
    {
        port = ++nextPort;
        broadcastPort = port + 1000;
        Host.LoadScene(() => AppScene.Build(role, port, broadcastPort));
        commands.Step();
    }

    /// <summary>Runs each command as the example does; an unknown or failing one fails the test.</summary>
    protected void Run(params string[] lines)
    {
        foreach (var line in lines) Assert.True(commands.Run(line), line);
    }

    protected static GameObject Find(string name)
    {
        return Host.AllObjects.First(g => g.name == name);
    }

    protected static T Find<T>(string name) where T : Component
    {
        return Find(name).GetComponent<T>();
    }

    /// <summary>The names of the object's active children.</summary>
    protected static string[] Kids(string name)
    {
        return Find(name).transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name).ToArray();
    }

    protected static bool Logged(string text)
    {
        lock (Host.Logs) return Host.Logs.Any(l => l.Contains(text));
    }
}
