using System;
using System.Linq;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The engine's part: starts the game at scene 0, then reads one line at a time from standard input:
    /// a button's object name clicks it, "name=value" types into an input field or moves a slider, and
    /// "part trigger|hit|leave tag [colour]" delivers a trigger, collision or collision end to a car part,
    /// "speed X" sets the car body's velocity along x. Each line is input to a frame; after the next frame, which
    /// shows what it did, the texts now shown are printed. "wait SECONDS" steps that much game time instead.
    /// The program ends at the end of input or when the game quits.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Scenes.Boot();
            Scenes.StepUntilScene(1);
            Print();
            string line;
            while (!Engine.quitting && (line = Console.ReadLine()) != null)
            {
                string input = line.Trim();
                try
                {
                    if (input.StartsWith("wait "))
                    {
                        for (int frames = (int)Math.Round(float.Parse(input.Substring(5)) / Time.fixedDeltaTime); frames > 0; frames--)
                        {
                            Engine.Step();
                        }
                    }
                    else
                    {
                        Engine.Step(() => Scenes.Input(input));
                        Engine.Step();
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("Error: " + e);
                }
                Print();
            }
            Engine.Quit();
            Firebase.Database.FirebaseDatabase.DefaultInstance.GoOffline();
        }

        static void Print()
        {
            Console.WriteLine("--- scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex + " ---");
            foreach (var text in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>().Select(t => (t.gameObject, t.text))
                .Concat(UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.InputField>().Select(f => (f.gameObject, f.text))))
            {
                if (text.text != "")
                {
                    Console.WriteLine(text.gameObject.name + ": " + text.text.Replace(Environment.NewLine, " / "));
                }
            }
        }
    }
}
