/*
 * Registers every scene builder with EngineHost and holds the helpers the builders share. Setup
 * acts only on its first call. It registers each Table entry under its name, registers each game
 * again as capNgame1, logs every scene load and answers CAPITOL navigation requests by loading
 * Interface_Capitol. The helpers make named GameObjects at local positions, add components, and
 * create clips, ObjectSequences, particle effects, prefabs, a tagged camera and colliders. The
 * partial class's game builders use them to fill their scripts' fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EduUtils.Interface.Events;
using EduUtils.Interface.Navigation;
using EduUtils.Interface.NavigationLogic;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    /// <summary>
    /// The scene table: each scene is built in code with the objects, components, values and clips
    /// its scripts use. Missing art and sound are blank placeholders: named empty objects and silent
    /// clips of a set length.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>
        /// This flag stops a second Setup call from registering scenes twice or adding a second set
        /// of handlers.
        /// </summary>
        static bool ready;

        /// <summary>The scenes in the table's order; the games are also capNgame1, N counted from 1.</summary>
        public static readonly List<(string name, Action build)> Table = new List<(string, Action)>
        {
            ("Interface_Capitol", InterfaceCapitol),
            ("Tutorials", Tutorials),
            ("StarsView", StarsView),
            ("AnimalsAndRooms", AnimalsAndRooms),
            ("Fishies", Fishies),
            ("BooringPuzzle", BooringPuzzle),
            ("Casper", Casper),
            ("Dwarfs", Dwarfs),
            ("Jepu", Jepu),
            ("MagicLamp", MagicLamp),
            ("StarCatcher", StarCatcher),
        };
        /// <summary>
        /// This order sets the capNgame1 names, so cap1game1 is AnimalsAndRooms and cap8game1 is
        /// StarCatcher. Each entry must match a Table name for First to find it.
        /// </summary>
        static readonly string[] Games = { "AnimalsAndRooms", "Fishies", "BooringPuzzle", "Casper", "Dwarfs", "Jepu", "MagicLamp", "StarCatcher" };

        public static void Setup()
        {
            if (ready) return;
            ready = true;
            foreach (var (name, build) in Table) EngineHost.Register(name, build);
            // Each game's build action is looked up by name in Table and registered again under
            // its capNgame1 name.
            for (int i = 0; i < Games.Length; i++) EngineHost.Register($"cap{i + 1}game1", Table.First(s => s.name == Games[i]).build);
            SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("scene " + scene.name);
            // The chapter interface listens to navigation requests and opens itself for a CAPITOL target.
            NavigationEventSystem.getInstance().NavigationStart += p =>
            {
                if (p.targetType == NavigationEventParams.NavigationTargetType.CAPITOL) Navigator.getInstance().LoadLevel("Interface_Capitol");
            };
        }

        // ---- building blocks ----

        static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
        {
            var g = new GameObject(name);
            // SetParent with false keeps local values, so x and y are relative to the parent;
            // without a parent they are world coordinates.
            if (parent != null) g.transform.SetParent(parent.transform, false);
            g.transform.localPosition = new Vector3(x, y);
            // A component added to an inactive object does not wake until the object is activated.
            g.SetActive(active);
            return g;
        }

        static T Add<T>(string name, GameObject parent = null, float x = 0, float y = 0) where T : Component => Obj(name, parent, x, y).AddComponent<T>();

        /// <summary>
        /// This makes a mono clip at 1000 samples per second, so seconds × 1000 samples; Clip("bg",
        /// 60) has 60000 samples. The clip does not stream.
        /// </summary>
        static AudioClip Clip(string name, float seconds = 1) => AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
        static AudioClip[] Clips(float seconds, params string[] names) => names.Select(n => Clip(n, seconds)).ToArray();

        /// <summary>An ObjectSequence with one child a name, showing the first.</summary>
        static ObjectSequence Seq(string name, GameObject parent, float x, float y, IEnumerable<string> children)
        {
            var s = Add<ObjectSequence>(name, parent, x, y);
            // Each name becomes one child of the sequence, in order, and index 0 shows the first.
            s.children = children.Select(c => Obj(c, s.gameObject)).ToArray();
            s.CurrentChildIndex = 0;
            return s;
        }

        static ParticleSystem Effect(string name, GameObject parent = null, float duration = 1, bool playOnAwake = true)
        {
            var p = Add<ParticleSystem>(name, parent);
            p.duration = duration;
            // With playOnAwake false, the effect waits until something plays it.
            p.playOnAwake = playOnAwake;
            return p;
        }

        /// <summary>A prefab: a particle effect that cleans itself up once it has played.</summary>
        static T EffectPrefab<T>(string name) where T : Component
        {
            var p = Effect(name);
            // The particle system and the added T share one object; the T is returned after being
            // marked as a prefab.
            return EngineHost.MarkPrefab(p.gameObject.AddComponent<T>());
        }

        static GameObject Camera(float x = 0, float y = 0)
        {
            var camera = Obj("Main Camera", null, x, y);
            // The MainCamera tag lets Camera.main find this camera.
            camera.tag = "MainCamera";
            camera.AddComponent<UnityEngine.Camera>();
            return camera;
        }

        static T Collider<T>(GameObject g, bool trigger = true) where T : Collider2D
        {
            var c = g.AddComponent<T>();
            // The collider is a trigger by default; pass false for a solid one.
            c.isTrigger = trigger;
            return c;
        }

        /// <summary>
        /// The range includes both ends, so Numbered("star", 1, 3) gives star1, star2 and star3.
        /// </summary>
        static string[] Numbered(string prefix, int from, int to) => Enumerable.Range(from, to - from + 1).Select(i => prefix + i).ToArray();

        // ---- scenes ----

        static void StarsView()
        {
            var counter = Add<StarCounter>("StarCounter");
            // The three stars sit at x -2, 0 and 2.
            counter.stars = Numbered("star", 1, 3).Select((n, i) => Obj(n, counter.gameObject, i * 2 - 2, 0)).ToArray();
            counter.starSound = Clip("star", 0.5f);
            // There are four two-second clips, stars0 to stars3, at indices 0 to 3.
            counter.starTextSound = Clips(2, Numbered("stars", 0, 3));
            var random = Add<RandomEffect>("RandomEffect");
            random.effects = Numbered("effect", 1, 3).Select(n => Effect(n, random.gameObject, 1, false)).ToArray();
            // The effects loop but do not play on awake.
            foreach (var e in random.effects) e.loop = true;
        }

        static void Tutorials()
        {
            var tutorials = Add<global::Tutorials>("SCRIPT");
            // There are eight images and eight three-second prompts, paired by index.
            tutorials.images = Numbered("image", 1, 8).Select(n => Obj(n, tutorials.gameObject)).ToArray();
            tutorials.cerinte = Clips(3, Numbered("tutorial", 1, 8));
            tutorials.continueButton = Obj("continueButton", null, 6, -4);
            Add<GameCloseButtonGerman>("closeBtn", null, 8, 4);
        }
    }
}
