using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the example's levels from a clean engine and PlayerPrefs, capturing what it prints.</summary>
static class Session
{
    static StringWriter output;

    public static void Level(int level)
    {
        Host.Reset();
        PlayerPrefs.DeleteAll();
        output = new StringWriter();
        Console.SetOut(output);
        Program.Boot(level);
    }

    /// <summary>Types the commands and returns what they printed; no script may throw.</summary>
    public static string Do(params string[] commands)
    {
        int start = output.GetStringBuilder().Length;
        foreach (string command in commands)
            Program.Do(command);
        string printed = output.ToString().Substring(start);
        Assert.DoesNotContain("Exception:", printed);
        return printed;
    }

    public static string Log { get { return output.ToString(); } }

    public static T Get<T>(string path) where T : class
    {
        return Program.Find(path).GetComponent<T>();
    }

    public static string Text(string path)
    {
        return Get<UILabel>(path).text;
    }
}
