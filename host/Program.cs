// The start: fills the scene table, starts the game server's stand-in on loopback, loads "_Start"
// and hands the typed commands of standard input to the engine's stand-in.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        // The data folder is created if missing, and the prefs path is set before any scene is
        // loaded, so scenes read and write their prefs in this folder.
        string dataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "game-host");
        Directory.CreateDirectory(dataDir);
        PlayerPrefs.FilePath = Path.Combine(dataDir, "PlayerPrefs.json");
        // The server stays null when its start fails; a using block on a null resource disposes
        // nothing, so the game runs either way.
        GameServer.Server server = null;
        try
        {
            server = GameServer.Server.Start(Path.Combine(Resources.Root, "Missions", "MissionInfo.asset"), Path.Combine(dataDir, "server.json"));
        }
        catch (System.Net.HttpListenerException e)
        {
            // Another start already serves the address: the game talks to that one while it runs.
            Console.Error.WriteLine("The game server's stand-in did not start here (" + e.Message + ").");
        }
        using (server)
        {
            SceneTable.Register();
            Engine.Start("_Start");
            Engine.Wait(0.1f);
            Print();
            // Steps until the menu is loaded, capped at 500 steps, so a start that never reaches
            // the menu still falls through to the command loop instead of hanging.
            for (int i = 0; i < 500 && Application.loadedLevelName != "Menu"; i++)
            {
                Engine.Step();
            }
            Engine.Wait(1.0f);
            Print();

            string line;
            // Ends at end of input, when ReadLine returns null, or when Run returns false, which
            // happens only for "quit".
            while ((line = Console.ReadLine()) != null)
            {
                if (!Run(line.Trim()))
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Cuts the line at the first space: the whole rest is the text for click, type, key and wait,
    /// and its words are the numbers or names for the two-value forms. A failed command prints a
    /// message and returns early, skipping Print. Example: "click 3 4" gives args ["3","4"] and
    /// clicks the point; "click New Game" clicks the drawn text.
    /// </summary>
    private static bool Run(string line)
    {
        int space = line.IndexOf(' ');
        string command = space < 0 ? line : line.Substring(0, space);
        string arg = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
        // RemoveEmptyEntries keeps extra spaces from making empty words, so "tap 1   2" still
        // gives two arguments.
        string[] args = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float x, y;
        switch (command)
        {
            case "":
                return true;
            case "quit":
                return false;
            case "click":
                // Two numbers are tried first; anything else, even a single number, is matched as
                // text, with a literal backslash-n turned into a newline to match labels drawn on
                // several lines.
                if (args.Length == 2 && TryFloat(args[0], out x) && TryFloat(args[1], out y))
                {
                    Engine.Click(x, y);
                }
                else if (!Engine.Click(arg.Replace("\\n", "\n")))
                {
                    Console.WriteLine("nothing drawn with the text \"" + arg + "\"");
                    return true;
                }
                break;
            case "type":
                Engine.Type(arg);
                break;
            case "key":
                if (!Engine.Key(arg))
                {
                    Console.WriteLine("unknown key " + arg);
                    return true;
                }
                break;
            case "tap":
                if (args.Length != 2 || !TryFloat(args[0], out x) || !TryFloat(args[1], out y))
                {
                    Console.WriteLine("usage: tap X Y");
                    return true;
                }
                Engine.Tap(x, y);
                break;
            case "wait":
                // The whole rest is parsed, so "wait 1 2" fails and prints the usage.
                if (!TryFloat(arg, out x))
                {
                    Console.WriteLine("usage: wait SECONDS");
                    return true;
                }
                Engine.Wait(x);
                break;
            case "touch":
                if (args.Length != 2 || !Engine.Touch(args[0], args[1]))
                {
                    Console.WriteLine("usage: touch A B (the names of two objects of the scene)");
                    return true;
                }
                break;
            default:
                Console.WriteLine("commands: click TEXT | click X Y | type TEXT | key NAME | tap X Y | wait SECONDS | touch A B | quit");
                return true;
        }
        Print();
        return true;
    }

    private static bool TryFloat(string s, out float value)
    {
        // The invariant culture makes '.' the decimal point whatever the system locale is, so
        // "0.5" parses and "0,5" fails.
        return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    private static void Print()
    {
        Console.WriteLine("== " + Application.loadedLevelName + " ==");
        Console.Write(GUI.Describe());
        // Flushing makes the output appear before the next ReadLine blocks when standard output is
        // piped.
        Console.Out.Flush();
    }
}
