// The example program: does the engine's part for the game's scripts. It builds the scenes, then
// reads one command a line from standard input and runs it, then one frame, until the input ends or
// the game quits.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UIElements;

namespace Example
{
  public static class Program
  {
    public static void Main()
    {
      var quit = false;
      Application.quitting += () => quit = true;
      new Scenes();
      string line;
      while (!quit && (line = Console.ReadLine()) != null)
      {
        Run(line);
      }
    }

    public static void Run(string line)
    {
      var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
      int frames = 1;
      switch (words.FirstOrDefault())
      {
        case "frames":
          frames = int.Parse(words[1]);
          break;
        case "move":
          InputSystem.SetControl("<Gamepad>/leftStick", new Vector2(float.Parse(words[1]), float.Parse(words[2])));
          break;
        case "aim":
          InputSystem.SetControl("<Mouse>/position", new Vector2(float.Parse(words[1]), float.Parse(words[2])));
          break;
        case "shoot":
          InputSystem.SetControl("<Mouse>/leftButton", words[1] == "on" ? 1f : 0f);
          break;
        case "escape":
          InputSystem.SetControl("<Keyboard>/escape", 1f);
          Engine.Step();
          InputSystem.SetControl("<Keyboard>/escape", 0f);
          return;
        case "click":
          UIDocument.Displayed().OfType<Button>().Where(b => b.name == words[1] || b.ClassListContains(words[1]))
            .ElementAt(words.Length > 2 ? int.Parse(words[2]) - 1 : 0).clickable.Click();
          break;
        case "type":
          UIDocument.Displayed().OfType<TextField>().First().value = line.Substring(line.IndexOf("type") + 5);
          break;
        case "screen":
          Console.Write(Engine.Describe());
          break;
        default:
          Console.WriteLine($"Unknown command: {line}");
          return;
      }
      for (int i = 0; i < frames; i++)
      {
        Engine.Step();
      }
    }
  }
}
