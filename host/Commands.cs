using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    // The player's taps, one command a line:
    //   tap NAME            tap a button, toggle or list slot (its object's name or path)
    //   type NAME TEXT      type text into an input field
    //   pick NAME OPTION    pick a dropdown option by its text
    //   wait N              let N seconds of game time pass
    //   print               print the texts of the active UI
    //   quit
    // A frame runs after each command. Run ends when the game quits or the input ends.
    public class Commands
    {
        public const float FrameTime = 1f / 30f;

        readonly TextWriter _output;

        public Commands(TextWriter output)
        {
            _output = output;
        }

        public void Run(TextReader input)
        {
            Engine.Step(FrameTime);
            string line;
            while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
                Execute(line);
            Application.Quit();
        }

        public void Execute(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || Engine.QuitRequested)
                return;
            string name = words.Length > 1 ? words[1] : null;
            string text = words.Length > 2 ? words[2] : "";
            bool done;
            switch (words[0])
            {
                case "tap":
                    done = Taps.Tap(GameObject.Find(name));
                    break;
                case "type":
                    done = Taps.Type(GameObject.Find(name), text);
                    break;
                case "pick":
                    done = Pick(GameObject.Find(name), text);
                    break;
                case "wait":
                    float seconds;
                    done = float.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds);
                    if (done)
                        Engine.Run(seconds, FrameTime);
                    break;
                case "print":
                    Print();
                    done = true;
                    break;
                case "quit":
                    Application.Quit();
                    return;
                default:
                    done = false;
                    break;
            }
            if (!done)
                _output.WriteLine("? " + line);
            Engine.Step(FrameTime);
        }

        static bool Pick(GameObject target, string option)
        {
            Dropdown dropdown = target != null && target.activeInHierarchy ? target.GetComponent<Dropdown>() : null;
            int index = dropdown == null ? -1 : dropdown.options.FindIndex(o => o.text == option);
            if (index < 0 || !dropdown.IsInteractable())
                return false;
            dropdown.value = index;
            return true;
        }

        void Print()
        {
            foreach (Text label in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled && !string.IsNullOrEmpty(t.text)))
                _output.WriteLine(PathOf(label.transform) + ": " + label.text);
            _output.WriteLine("--");
        }

        static string PathOf(Transform t)
        {
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }
    }
}
