/*
 * Shared base of the test classes. Its constructor points the console at a StringWriter and starts
 * the host on a temporary folder named by a fresh GUID. Dispose turns off StoreStandIn's purchase
 * switch, restores the console, resets the host and deletes the folder. Tests drive the game only
 * through Run's text commands and read the printed log. The attribute below runs them one at a
 * time because the console and the static host are shared by the whole process.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays on a fresh world and data folder, through the host's own set-up and commands.
public abstract class Game : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "cars-test-" + Guid.NewGuid().ToString("N"));
    readonly StringWriter _log = new StringWriter();
    readonly TextWriter _console = Console.Out;

    protected Game()
    {
        Console.SetOut(_log);
        Host.Start(dataPath);
    }

    public void Dispose()
    {
        UnityEngine.Purchasing.StoreStandIn.purchasesSucceed = false;
        Console.SetOut(_console);
        UnityHost.Reset();
        Directory.Delete(dataPath, true);
    }

    // Runs the commands and returns what they printed.
    protected string Run(params string[] commands)
    {
        // Output is cut from the log length taken before the commands, so only their own lines
        // come back.
        var start = _log.GetStringBuilder().Length;
        foreach (var command in commands)
            Host.Command(command);
        return _log.ToString().Substring(start);
    }

    protected string Log => _log.ToString();

    protected static GameObject Find(string name) =>
        UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).First(g => g.name == name);

    protected static T Field<T>(object target, string name)
    {
        for (var type = target.GetType(); type != null; type = type.BaseType)
        {
            var field = type.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (field != null)
                return (T)field.GetValue(target);
        }
        throw new MissingFieldException(name);
    }
}
