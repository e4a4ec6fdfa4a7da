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
    //   tap NAME            tap a button, toggle or list slot (its object's name, or a path from a root or
    //                       from any object so named; NAME#N in a path: the N-th active child so named)
    //   drag NAME ONTO      drag a slot and drop it onto another
    //   swipe NAME DX DY    a finger on NAME moved DX, DY pixels over a frame, then lifted
    //   hold NAME DX DY     a finger on NAME moved DX, DY pixels and kept down (a joystick held)
    //   release NAME        the finger held on NAME lifted
    //   type NAME TEXT      type text into an input field
    //   pick NAME OPTION    pick a dropdown option by its text
    //   slide NAME VALUE    drag a slider to VALUE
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
                    done = Taps.Tap(Find(name));
                    break;
                case "drag":
                    done = Taps.Drag(Find(name), Vector2.zero, Vector2.one, Find(text));
                    break;
                case "swipe":
                    done = Hold(Find(name), text);
                    Engine.Step(FrameTime);
                    Release(Find(name));
                    break;
                case "hold":
                    done = Hold(Find(name), text);
                    break;
                case "release":
                    done = Release(Find(name));
                    break;
                case "type":
                    done = Taps.Type(GameObject.Find(name), text);
                    break;
                case "pick":
                    done = Pick(GameObject.Find(name), text);
                    break;
                case "slide":
                    done = Slide(Find(name), text);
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

        // NAME, or a path from a root or from any object so named (Info/Actions/Use); a part NAME#N is the
        // N-th active child so named
        public static GameObject Find(string path)
        {
            if (path == null || !path.Contains("/") && !path.Contains("#"))
                return GameObject.Find(path);
            string[] parts = path.Split('/');
            foreach (Transform start in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == parts[0]))
            {
                Transform t = start;
                for (int i = 1; t != null && i < parts.Length; i++)
                    t = Child(t, parts[i]);
                if (t != null)
                    return t.gameObject;
            }
            return null;
        }

        static Transform Child(Transform parent, string name)
        {
            int n = 1, hash = name.LastIndexOf('#');
            if (hash >= 0 && int.TryParse(name.Substring(hash + 1), out n))
                name = name.Substring(0, hash);
            return parent.Cast<Transform>().Where(c => c.name == name && c.gameObject.activeInHierarchy).Skip(n - 1).FirstOrDefault();
        }

        // the finger stays on the screen through the frame it moves in
        static bool Hold(GameObject target, string by)
        {
            string[] d = by.Split(' ');
            float x, y;
            if (d.Length != 2 || !float.TryParse(d[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) || !float.TryParse(d[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                return false;
            Input.SetTouchCount(1);
            return Taps.Hold(target, Vector2.zero, new Vector2(x, y));
        }

        static bool Release(GameObject target)
        {
            Input.SetTouchCount(0);
            return Taps.Release(target);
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

        // the handle dragged to value: the slider takes it within its range and fires onValueChanged
        static bool Slide(GameObject target, string value)
        {
            Slider slider = target != null && target.activeInHierarchy ? target.GetComponent<Slider>() : null;
            float v;
            if (slider == null || !slider.IsInteractable() || !float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                return false;
            slider.value = v;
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
