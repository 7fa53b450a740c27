using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

// The engine's state is static, as Unity's is, so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the example's scene for a test, with PlayerPrefs of its own.</summary>
public abstract class Play
{
    StringWriter log;

    protected Play() => Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "cupsort-test-" + Guid.NewGuid() + ".json"));

    /// <summary>A new run of the example, with the PlayerPrefs of the earlier runs; returns what its first frame logged.</summary>
    protected string Start(params string[] args)
    {
        Example.Start(args, log = new StringWriter());
        return log.ToString();
    }

    /// <summary>Runs the commands and returns what they logged.</summary>
    protected string Run(params string[] commands) => Capture(() => { foreach (var c in commands) Example.Command(c); });

    /// <summary>Returns what the action logged.</summary>
    protected string Capture(Action act)
    {
        int from = log.ToString().Length;
        act();
        return log.ToString().Substring(from);
    }

    /// <summary>The line of `show` that starts with the given words, less those words.</summary>
    protected string Show(string line) => Run("show").Split('\n').First(l => l.StartsWith(line + " ") || l.StartsWith(line + ":")).Substring(line.Length).TrimStart(':', ' ').TrimEnd();

    protected bool Quit => Application.quit;

    /// <summary>The Android activity's calls in a log: each method with its arguments but the activity and the slot names.</summary>
    protected static string Calls(string log) => string.Join(" | ", Regex.Matches(log, @"Android: currentActivity\.(\w+)\((.*)\)").Select(m =>
        (m.Groups[1].Value + " " + string.Join(" ", m.Groups[2].Value.Split(", ").Where(a => a != "currentActivity" && !a.StartsWith("<")))).Trim()));
}
