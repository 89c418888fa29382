using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game on the stand-in as the example does, from a fresh TransitionScene.</summary>
public abstract class Play
{
    private readonly StringWriter output = new();
    private int mark;

    protected Play()
    {
        Engine.Reset();
        Engine.Output = output;
        Scenes.Register();
        UnityEngine.Random.InitState(1);
        SceneManager.LoadScene("TransitionScene");
        Engine.Step();
    }

    /// <summary>The lines printed since the last call.</summary>
    protected string[] Lines()
    {
        string text = output.ToString();
        string[] lines = text[mark..].Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l[(l.IndexOf(']') + 2)..].TrimEnd()).ToArray();
        mark = text.Length;
        return lines;
    }

    protected static void Wait(float seconds)
    {
        for (int frames = (int)Math.Round(seconds / Time.deltaTime); frames > 0; frames--)
            Engine.Step();
    }

    protected static string Text(string name) => GameObject.Find(name).GetComponent<TMPro.TMP_Text>().text;

    /// <summary>Steps, pressing Space each frame if asked, until the line is printed.</summary>
    protected void Until(string line, bool space = false)
    {
        int from = output.ToString().Length;
        for (int frames = 0; frames < 3000; frames++)
        {
            Engine.Step(space);
            if (output.ToString()[from..].Contains("] " + line + Environment.NewLine))
                return;
        }
        Assert.Fail("never printed: " + line);
    }
}
