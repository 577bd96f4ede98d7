using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game as the host starts it: saved data in a fresh temp folder, the engine and
/// the game's static state reset, the scene built and its first frame run. Commands are the
/// host's (README).
/// </summary>
public sealed class Play : IDisposable
{
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    public readonly StringWriter Log = new StringWriter();

    readonly int height;

    public Play(SystemLanguage language = SystemLanguage.ChineseSimplified, bool demo = false, int height = 1280)
    {
        this.height = height;
        Directory.CreateDirectory(Dir);
        Application.persistentDataPath = Dir;
        Application.systemLanguage = language;
        Debug.Output = Log;
        tj.sdk.UCGameSaSdk.Act.PaidForTests = false;
        TJSDKBase.PaidForTests = false;
        Restart(demo);
    }

    /// <summary>
    /// The game's static fields as a new process has them, copied before any run changed them.
    /// </summary>
    static readonly Dictionary<FieldInfo, object> Initial = Snapshot();

    static Dictionary<FieldInfo, object> Snapshot()
    {
        Dictionary<FieldInfo, object> values = new Dictionary<FieldInfo, object>();
        foreach (Type type in typeof(GameManager).Assembly.GetTypes())
        {
            if (!type.IsGenericTypeDefinition)
            {
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!field.IsLiteral && !field.IsInitOnly)
                    {
                        values[field] = Copy(field.GetValue(null));
                    }
                }
            }
        }
        return values;
    }

    static object Copy(object value)
    {
        if (value is Array)
        {
            return ((Array)value).Clone();
        }
        return value is ICollection ? Activator.CreateInstance(value.GetType(), value) : value;
    }

    /// <summary>
    /// Quits and starts again over the same saved data, as a new process would.
    /// </summary>
    public void Restart(bool demo = false)
    {
        Engine.Reset();
        foreach (KeyValuePair<FieldInfo, object> initial in Initial)
        {
            initial.Key.SetValue(null, Copy(initial.Value));
        }
        UnityEngine.Screen.height = height;
        UnityEngine.Random.InitState(1);
        Program.Start(demo);
    }

    /// <summary>
    /// Runs the host's commands and returns what they print.
    /// </summary>
    public string Do(params string[] commands)
    {
        string output = string.Empty;
        foreach (string command in commands)
        {
            output += Program.Command(command);
        }
        return output;
    }

    public string Screen
    {
        get { return Program.Dump(); }
    }

    /// <summary>
    /// A throw that scores on the basket shown, and the time for it to land.
    /// </summary>
    public void Score()
    {
        Do(GameCtrl.instance.CurrentDirection < 0 ? "swipe 360 300 64 660" : "swipe 360 300 656 660", "wait 2.5");
    }

    /// <summary>
    /// A throw straight up, which misses.
    /// </summary>
    public void Miss()
    {
        Do("swipe 360 300 360 660", "wait 3");
    }

    public void Dispose()
    {
        Debug.Output = Console.Out;
        Directory.Delete(Dir, true);
    }
}
