using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Launches the game and runs the user's commands, one a line, from the file named as the
/// argument or from stdin; the game ends with the input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        Host.Boot(Application.persistentDataPath);

        string line;
        while ((line = input.ReadLine()) != null)
        {
            string[] words = line.Trim().Split((char[])null, 4, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            try
            {
                if (!Run(words))
                {
                    return;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("! " + (e.InnerException ?? e).Message);
            }
        }
    }

    /// <summary>
    /// One command; false once the app has quit.
    /// </summary>
    private static bool Run(string[] words)
    {
        switch (words[0])
        {
            case "wait":
                Host.Wait(double.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "frames":
                Host.Frames(int.Parse(words[1]));
                break;
            case "tap":
                Host.Tap(int.Parse(words[1]), int.Parse(words[2]));
                break;
            case "click":
                Host.Click(words[1]);
                break;
            case "call":
                Host.Call(words[1], words[2], words.Length > 3 ? words[3] : null);
                Host.Frames(1);
                break;
            case "show":
                Console.WriteLine(Host.Show(words.Length > 1 ? words[1] : null));
                break;
            case "tree":
                Console.WriteLine(Host.Tree(words[1]));
                break;
            case "pause":
                Host.Pause(true);
                break;
            case "resume":
                Host.Pause(false);
                Host.Frames(1);
                break;
            case "away":
                Host.Away(double.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "restart":
                Host.Quit();
                Host.Boot(Application.persistentDataPath, words.Length > 1 ? double.Parse(words[1], CultureInfo.InvariantCulture) : 0);
                break;
            case "quit":
                Host.Quit();
                return false;
            default:
                Console.WriteLine("! unknown command " + words[0]);
                break;
        }
        return true;
    }
}
