/*
 * Drives a scene from the console. Main registers the scenes, loads the scene named by the first
 * argument (or Interface_Capitol) and passes each input line to Run until input ends or Run
 * returns false. Run splits the line into words, finds any named object with GameObject.Find and
 * hands the action to EngineHost. When click, down, hover or drag names no object found, a frame
 * still passes.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace Example
{
    /// <summary>The engine host's part: loads a scene and plays it from typed commands, one a line.</summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // UTF-8 output lets names such as grün print as written.
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            Scenes.Setup();
            EngineHost.LoadScene(args.Length > 0 ? args[0] : "Interface_Capitol");
            string line;
            while ((line = Console.ReadLine()) != null && Run(line)) { }
        }

        /// <summary>
        /// The invariant culture makes 1.5 parse with a dot, whatever the system locale.
        /// </summary>
        static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        /// <summary>Runs one command; false on quit.</summary>
        public static bool Run(string line)
        {
            // Runs of spaces produce no empty words, so a blank line gives zero words and is
            // skipped.
            var w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return true;
            GameObject Target(int i)
            {
                // A missing word and an unknown name both print a message and return null.
                var g = i < w.Length ? GameObject.Find(w[i]) : null;
                if (g == null) Console.WriteLine("nothing called " + (i < w.Length ? w[i] : "?") + " here");
                return g;
            }
            GameObject t;
            switch (w[0])
            {
                case "quit": return false;
                // click needs a found target; otherwise only one frame passes.
                case "click": if ((t = Target(1)) != null) EngineHost.Click(t); else EngineHost.Frame(); break;
                case "down": if ((t = Target(1)) != null) EngineHost.Press(t); else EngineHost.Frame(); break;
                case "up": EngineHost.Release(); break;
                case "hover":
                    // hover with no name leaves the current target; with a name it hovers that
                    // object.
                    if (w.Length == 1) EngineHost.Leave();
                    else if ((t = Target(1)) != null) EngineHost.Hover(t); else EngineHost.Frame();
                    break;
                // drag takes a name and then x and y for the point to drag to.
                case "drag": if ((t = Target(1)) != null) EngineHost.Drag(t, new Vector3(Number(w[2]), Number(w[3]))); else EngineHost.Frame(); break;
                // Key names match KeyCode without regard to case, so space gives KeyCode.Space.
                case "key": EngineHost.PressKey(Enum.Parse<KeyCode>(w[1], true)); break;
                case "move":
                    // move sets the world position directly with z 0, and a frame runs whether or
                    // not the object was found.
                    if ((t = Target(1)) != null) t.transform.position = new Vector3(Number(w[2]), Number(w[3]));
                    EngineHost.Frame();
                    break;
                case "wait": EngineHost.Run(Number(w[1])); break;
                // look prints the engine's listing and then advances one frame.
                case "look": Console.Write(EngineHost.Listing()); EngineHost.Frame(); break;
                default: Console.WriteLine("commands: click, down, up, hover, drag, key, move, wait, look, quit"); break;
            }
            return true;
        }
    }
}
