using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Example;
using UnityEngine;
using Xunit;

/// <summary>Plays the example's scenes as a player: what is heard (♪ lines) and printed is captured.</summary>
public abstract class Play : IDisposable
{
    readonly StringWriter output = new StringWriter(), errors = new StringWriter();
    readonly TextWriter oldOut = Console.Out, oldError = Console.Error;

    protected Play()
    {
        Scenes.Setup();
        Console.SetOut(output);
        Console.SetError(errors);
    }

    public void Dispose()
    {
        Console.SetOut(oldOut);
        Console.SetError(oldError);
    }

    protected string Out => output.ToString();
    protected string Errors => errors.ToString();
    protected int Mark => output.GetStringBuilder().Length;
    protected string Since(int mark) => Out.Substring(mark);
    protected static string[] Heard(string text) => Regex.Matches(text, "♪ (.*)").Select(m => m.Groups[1].Value.Trim()).ToArray();
    protected static int Count(string text, string what) => Regex.Matches(text, Regex.Escape(what)).Count;

    int promptsHeard;

    /// <summary>Waits until one of the voice clips is heard, then for the clip to end; its name.</summary>
    protected string AwaitPrompt(string[] voices, float clipLength = 1)
    {
        int mark = promptsHeard;
        promptsHeard = Mark;
        for (int i = 0; i < 200; i++)
        {
            var heard = Heard(Since(mark)).Where(voices.Contains).ToArray();
            if (heard.Length > 0)
            {
                promptsHeard = Mark;
                Wait(clipLength + 0.05f);
                return heard.Last();
            }
            Wait(0.05f);
        }
        throw new InvalidOperationException("no prompt heard");
    }

    /// <summary>The ObjectSequence under the path whose shown child has the name (or not, if wrong).</summary>
    protected static GameObject Showing(string[] paths, string name, bool wrong = false) =>
        paths.Select(Find).First(g => (Shown(g) == name) != wrong);

    /// <summary>The name of the child an ObjectSequence shows.</summary>
    protected static string Shown(GameObject g) => g.GetComponent<EduUtils.Visual.ObjectSequence>().CurrentChild.name;

    /// <summary>The game handed its mistakes to the star screen and loaded it.</summary>
    protected void EndsInStarsView(int wrong)
    {
        Assert.Contains($"went wrong: {wrong} times", Out);
        Assert.Equal("StarsView", EngineHost.Scene);
    }

    protected static void Load(string scene) => EngineHost.LoadScene(scene);
    protected static void Wait(float seconds) => EngineHost.Run(seconds);
    protected static GameObject Find(string name) => GameObject.Find(name) ?? throw new InvalidOperationException("no " + name);
    protected static void Click(string name) => EngineHost.Click(Find(name));
    protected static void Click(GameObject g) => EngineHost.Click(g);
}
