// Host API of the Unity stand-in, no part of Unity's surface: what the engine's host (example/ and
// tests/) does to a running game. Register scene builders, load scenes, run frames, feed the
// pointer and keys, mark prefabs, and list what the player sees.
using System;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class EngineHost
    {
        static GameObject pressed, hovered;
        static bool dragged;

        public static string Scene => Engine.sceneName;
        public static float Step => Engine.step;

        public static void Register(string scene, Action builder) => Engine.builders[scene] = builder;

        /// <summary>Loads the scene at the end of this frame and runs the frame after it, where Start runs.</summary>
        public static void LoadScene(string scene)
        {
            SceneManagement.SceneManager.LoadScene(scene);
            Frame();
            Frame();
        }

        public static void Frame() => Engine.Frame();

        public static void Run(float seconds)
        {
            for (int i = Math.Max(1, (int)Math.Round(seconds / Engine.step)); i > 0; i--) Engine.Frame();
        }

        /// <summary>An object outside the scene: not found, not listed, no callbacks, its active flag kept.</summary>
        public static T MarkPrefab<T>(T prefab) where T : Object
        {
            var g = prefab as GameObject ?? (prefab as Component).gameObject;
            if (g.transform.parent != null) g.transform.SetParent(null);
            Engine.RemoveRoot(g);
            return prefab;
        }

        static void InFrame(Action action)
        {
            Engine.inputPhase.Add(action);
            Engine.Frame();
        }

        public static void Press(GameObject target) => InFrame(() =>
        {
            Input.down[0] = true;
            Input.mousePosition = target.transform.position;
            pressed = target;
            dragged = false;
            Engine.Send(target, "OnMouseDown");
        });

        public static void Release() => InFrame(() =>
        {
            Input.up[0] = true;
            var target = pressed;
            pressed = null;
            Engine.Send(target, "OnMouseUp");
            if (!dragged) Engine.Send(target, "OnMouseUpAsButton");
        });

        /// <summary>Left button down on the object for one frame, up the next.</summary>
        public static void Click(GameObject target)
        {
            Press(target);
            Release();
        }

        public static void MovePointer(Vector3 position) => InFrame(() =>
        {
            dragged = true;
            Input.mousePosition = position;
        });

        /// <summary>Press on the object, move the pointer to the point over a few frames, release.</summary>
        public static void Drag(GameObject target, Vector3 to)
        {
            Press(target);
            var from = target.transform.position;
            for (int i = 1; i <= 5; i++) MovePointer(Vector3.Lerp(from, to, i / 5f));
            Release();
        }

        public static void Hover(GameObject target) => InFrame(() =>
        {
            if (hovered == target) return;
            Engine.Send(hovered, "OnMouseExit");
            hovered = target;
            Input.mousePosition = target.transform.position;
            Engine.Send(target, "OnMouseEnter");
        });

        public static void Leave() => InFrame(() =>
        {
            Engine.Send(hovered, "OnMouseExit");
            hovered = null;
        });

        public static void PressKey(KeyCode key) => InFrame(() => Input.keys.Add(key));

        /// <summary>The active scene, one object a line, indented under its parent.</summary>
        public static string Listing()
        {
            var text = new StringBuilder();
            void Walk(GameObject g, int depth)
            {
                if (!g.active || g.hidden) return;
                var t = g.transform;
                text.Append(new string(' ', depth * 2)).Append(g.name).Append(' ').Append(t.position);
                if (t.localScale != Vector3.one) text.Append(" scale ").Append(t.localScale);
                foreach (var c in g.components)
                    if (c.Describe() is string d) text.Append(", ").Append(d);
                text.AppendLine();
                foreach (Transform child in t) Walk(child.gameObject, depth + 1);
            }
            foreach (var r in Engine.roots.ToList()) Walk(r, 0);
            return text.ToString();
        }
    }
}
