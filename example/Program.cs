// Does Unity's part for the stand-in in stubs/: registers the scenes, seeds Random from the optional
// argument, loads TransitionScene and plays standard input as frames (space, mouse X Y, wait S).
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scenes.Register();
if (args.Length > 0)
    UnityEngine.Random.InitState(int.Parse(args[0]));
SceneManager.LoadScene("TransitionScene");
for (string line; (line = Console.ReadLine()) != null;)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0 || words[0].StartsWith('#'))
        continue;
    switch (words[0])
    {
        case "space":
            Engine.Step(space: true);
            break;
        case "mouse":
            Engine.Step(mouseX: float.Parse(words[1]), mouseY: float.Parse(words[2]));
            break;
        case "wait":
            for (int frames = (int)Math.Round(float.Parse(words[1]) / Time.deltaTime); frames > 0; frames--)
                Engine.Step();
            break;
        default:
            Console.Error.WriteLine("unknown input: " + line);
            break;
    }
}
