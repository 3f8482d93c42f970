using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the start program does: the scene table, the server's stand-in on loopback,
/// PlayerPrefs in a file of the test's own, and every static of the game set back as at launch.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string m_dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected GameServer.Server m_server;

    protected GameTest()
    {
        Directory.CreateDirectory(m_dir);
        RestoreStatics();
        Engine.Reset();
        PlayerPrefs.FilePath = Path.Combine(m_dir, "PlayerPrefs.json");
        StartServer();
        SceneTable.Register();
    }

    private static Dictionary<FieldInfo, object> s_launchStatics;

    // The game keeps much of its state in statics: each test gets them back as they were at
    // launch (collections copied, so that a test's changes stay its own).
    private static void RestoreStatics()
    {
        if (s_launchStatics == null)
        {
            s_launchStatics = new Dictionary<FieldInfo, object>();
            foreach (Type type in typeof(GUIBase).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
            {
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsLiteral && !f.IsInitOnly)
                    {
                        s_launchStatics[f] = f.GetValue(null);
                    }
                }
            }
        }
        foreach (KeyValuePair<FieldInfo, object> pair in s_launchStatics)
        {
            object value = pair.Value;
            if (value is Array array)
            {
                value = array.Clone();
            }
            else if (value is ICollection && value.GetType().IsGenericType)
            {
                value = Activator.CreateInstance(value.GetType(), value);
            }
            pair.Key.SetValue(null, value);
        }
    }

    protected void StartServer()
    {
        m_server = GameServer.Server.Start(Path.Combine(Resources.Root, "Missions", "MissionInfo.asset"), Path.Combine(m_dir, "server.json"));
    }

    /// <summary>Loads "_Start" and steps until the menu has settled.</summary>
    protected void StartGame()
    {
        Engine.Start("_Start");
        ReachMenu();
    }

    protected static void ReachMenu()
    {
        ReachScene("Menu");
        Engine.Wait(1.0f);
    }

    /// <summary>Steps until the scene is loaded (500 frames at most).</summary>
    protected static void ReachScene(string scene)
    {
        for (int i = 0; i < 500 && Application.loadedLevelName != scene; i++)
        {
            Engine.Step();
        }
    }

    protected static bool IsDrawn(string text)
    {
        return GUI.Drawn.Any(d => d.Text == text);
    }

    protected static bool IsDrawnContaining(string part)
    {
        return GUI.Drawn.Any(d => d.Text != null && d.Text.Contains(part));
    }

    protected static void Click(string text)
    {
        Assert.True(Engine.Click(text), "nothing drawn with the text \"" + text + "\":\n" + GUI.Describe());
    }

    public void Dispose()
    {
        m_server.Dispose();
        Engine.Reset();
        try { Directory.Delete(m_dir, true); } catch (IOException) { }
    }
}
