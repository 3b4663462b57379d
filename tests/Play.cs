using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Example;
using UnityEngine;

/// <summary>Plays the example's scenes as a player: what is heard (♪ lines) and printed is captured.</summary>
public abstract class Play : IDisposable
{
    readonly StringWriter output = new StringWriter(), errors = new StringWriter();
    readonly TextWriter oldOut = Console.Out, oldError = Console.Error;

    protected Play()
    {
        Scenes.Setup();
        EduUtils.Interface.Navigation.Navigator.getInstance().sceneToLoad = "";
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

    protected static void Load(string scene) => EngineHost.LoadScene(scene);
    protected static void Wait(float seconds) => EngineHost.Run(seconds);
    protected static GameObject Find(string name) => GameObject.Find(name) ?? throw new InvalidOperationException("no " + name);
    protected static void Click(string name) => EngineHost.Click(Find(name));
    protected static void Click(GameObject g) => EngineHost.Click(g);
}
