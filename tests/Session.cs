// Plays the example in-process as a player does, with typed commands and a settings file of its own.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Keys = CommonConstant.CommonConstant;

// The engine stand-in and several scripts hold static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Session
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

    // Starts the scene as a returning player whose saved file holds these ints.
    public Session(string scene = "Title", int? level = null, int? stage = null, bool clearFlag = false, int? release = null)
    {
        var saved = new List<string>();
        if (level != null) saved.Add("int\t" + Keys.KEY_NOW_LEVEL + "\t" + level);
        if (stage != null) saved.Add("int\t" + Keys.KEY_NOW_STAGE + "\t" + stage);
        if (clearFlag) saved.Add("int\t" + Keys.KEY_CLEAR_FLAG + "\t1");
        if (release != null) saved.Add("int\t" + Keys.KEY_DICTIONARY_RELEASE + "\t" + release);
        File.WriteAllLines(prefs, saved);
        Host.Start(scene, prefs);
    }

    // Quits and starts the game again on the same settings file.
    public void Restart(string scene = "Title") => Host.Start(scene, prefs);

    // Runs the commands and returns what they printed.
    public string Run(params string[] commands)
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            foreach (string command in commands) Host.Run(command);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    // What `show` prints for the first object on screen of that name, or null.
    public string Line(string name) =>
        Run("show").Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith(name + " pos "));

    public bool Shown(string name) => Line(name) != null;

    // The active children of the object of that name, in sibling order.
    public static List<GameObject> Children(string parent)
    {
        Transform t = GameObject.Find(parent).transform;
        return Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).gameObject).Where(g => g.activeInHierarchy).ToList();
    }

    public static List<string> Names(string parent) => Children(parent).Select(g => g.name).ToList();

    public static float BarScale => GameObject.Find("LimitBar").transform.localScale.x;

    // OK, the countdown and the deal.
    public void Deal() => Run("tap OKButton", "wait 3.1");

    // Deals the stage, taps its target and waits out the attack.
    public void Clear(string target)
    {
        Deal();
        Run("tap CharacterField/" + target + "(Clone)", "wait 3.5");
    }
}
