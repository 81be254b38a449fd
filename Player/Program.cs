// The start: a console program that plays Unity's part. It builds the scene, runs frames in real
// time and reads a player's commands from standard input, one a line.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

static class Program
{
    const string Usage = "commands: click PATH | type PATH TEXT | wait SECONDS | drag X1 Y1 X2 Y2 | send OBJECT METHOD [ARG] | pause | screen | quit";

    /// <summary>
    /// Builds the scene once, then loops until quit. Each pass runs one engine frame with the real
    /// time since the last pass, runs any queued commands and sleeps about 16 ms. Only a quit
    /// command, typed or added at end of input, leaves the loop.
    /// </summary>
    public static void Main(string[] args)
    {
        // The flag may stand anywhere among the arguments, and it is set before Scene.Build, so
        // the platform is already Android for the whole build.
        if (Array.IndexOf(args, "--android") >= 0)
        {
            Application.platform = RuntimePlatform.Android;
        }
        Scene.Build();
        BlockingCollection<string> lines = new BlockingCollection<string>();
        // Console.ReadLine blocks, so this thread moves lines into the queue while frames keep
        // running. When input ends it adds quit, which makes Main return.
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Add(line);
            }
            lines.Add("quit");
        });
        reader.IsBackground = true;
        reader.Start();
        Console.WriteLine(Usage);

        Stopwatch clock = Stopwatch.StartNew();
        // The first frames build the first screen before any command is read.
        double last = 0, waitUntil = 0.1;
        while (true)
        {
            double now = clock.Elapsed.TotalSeconds;
            // The first frame gets nearly zero seconds, since last starts at 0 just as the clock
            // does.
            EngineHost.Frame((float)(now - last));
            last = now;
            string command;
            // Commands run only once the wait has passed. A wait moves waitUntil past now, which
            // ends this loop at once and leaves later lines queued: "wait 2" at 5 s makes the next
            // command run on the first frame at or after 7 s.
            while (now >= waitUntil && lines.TryTake(out command))
            {
                List<string> words = Split(command);
                if (words.Count == 0)
                {
                    continue;
                }
                switch (words[0])
                {
                    case "click":
                        EngineHost.Click(Arg(words, 1));
                        break;
                    case "type":
                        EngineHost.Type(Arg(words, 1), Arg(words, 2));
                        break;
                    case "wait":
                        // A missing or unreadable number counts as 0, and a negative one puts
                        // waitUntil in the past, so neither delays anything.
                        waitUntil = now + Number(Arg(words, 1));
                        break;
                    case "drag":
                        EngineHost.Drag(Number(Arg(words, 1)), Number(Arg(words, 2)), Number(Arg(words, 3)), Number(Arg(words, 4)));
                        break;
                    case "send":
                        EngineHost.Send(Arg(words, 1), Arg(words, 2), words.Count > 3 ? words[3] : null);
                        break;
                    case "pause":
                        EngineHost.Pause(true);
                        EngineHost.Pause(false);
                        break;
                    case "screen":
                        Console.WriteLine(EngineHost.DumpScreen());
                        break;
                    case "quit":
                        EngineHost.Quit();
                        return;
                    default:
                        Console.WriteLine(Usage);
                        break;
                }
            }
            Thread.Sleep(16);
        }
    }

    /// <summary>
    /// Splits a command into words; a quoted word may hold spaces, and the word after the ones
    /// the command takes (TEXT, ARG) is the rest of the line.
    /// </summary>
    static List<string> Split(string line)
    {
        List<string> words = new List<string>();
        int i = 0;
        while (i < line.Length)
        {
            if (line[i] == ' ')
            {
                i++;
                continue;
            }
            // Once type has its PATH, or send has OBJECT and METHOD, the rest of the line becomes
            // one word, trimmed at the end and stripped of one pair of enclosing quotes: type
            // Box/Input "a b" gives type, Box/Input and a b.
            if ((words.Count == 2 && words[0] == "type") || (words.Count == 3 && words[0] == "send"))
            {
                string rest = line.Substring(i).TrimEnd();
                words.Add(rest.Length > 1 && rest[0] == '"' && rest[rest.Length - 1] == '"' ? rest.Substring(1, rest.Length - 2) : rest);
                break;
            }
            int end;
            if (line[i] == '"')
            {
                // An unclosed quote runs to the end of the line; i then passes the length and the
                // loop stops.
                end = line.IndexOf('"', i + 1);
                end = end < 0 ? line.Length : end;
                words.Add(line.Substring(i + 1, end - i - 1));
                i = end + 1;
                continue;
            }
            end = line.IndexOf(' ', i);
            end = end < 0 ? line.Length : end;
            words.Add(line.Substring(i, end - i));
            i = end;
        }
        return words;
    }

    static string Arg(List<string> words, int index)
    {
        // A missing word gives an empty string rather than an exception.
        return index < words.Count ? words[index] : "";
    }

    static float Number(string text)
    {
        float value;
        // Invariant culture makes 0.5 parse the same under any system locale; anything unparsable
        // gives 0.
        return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
    }
}
