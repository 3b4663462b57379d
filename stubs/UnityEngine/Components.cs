// Stand-in for the Unity engine's built-in components and services: camera, renderers, animator,
// plain 2D physics, audio that prints what it plays, particle systems, time, input, debug log,
// application paths, resources and scene loading. Plain: it lets the scripts run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
        /// <summary>
        /// Returns the screen position unchanged, while Unity maps it through the camera's
        /// projection and placement into world space.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;
        public float pixelsPerUnit = 100;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100)
        {
            if (texture == null) throw new ArgumentNullException(nameof(texture));
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit };
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        /// <summary>
        /// The box is centred on the object's position and sized from the sprite rect alone, while
        /// Unity's bounds also follow the sprite's pivot and the object's scale and rotation.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, sprite == null ? Vector3.zero
            : new Vector3(sprite.rect.width / sprite.pixelsPerUnit, sprite.rect.height / sprite.pixelsPerUnit, 0));
        internal override string Describe() => color.a < 1 ? $"alpha {color.a:0.##}" : null;
    }

    public class LineRenderer : Behaviour
    {
        [SerializeField] Vector3[] points = new Vector3[0];
        public int positionCount { get => points.Length; set => Array.Resize(ref points, value); }
        public void SetPositions(Vector3[] positions) => Array.Copy(positions, points, Math.Min(positions.Length, points.Length));
        public Vector3 GetPosition(int index) => points[index];
        internal override string Describe() => points.Length == 0 ? null : $"line of {points.Length} points {points[0]}..{points[points.Length - 1]}";
    }

    public class Animator : Behaviour
    {
        public string state { get; private set; }
        /// <summary>
        /// Only records the state name for the listing and evaluates no clip, while Unity's
        /// Animator plays the state's animation on the animated properties.
        /// </summary>
        public void Play(string stateName) => state = stateName;
        internal override string Describe() => state == null ? null : $"animation {state}";
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public float mass = 1, rotation, gravityScale = 1;
        public void AddForce(Vector2 force) => velocity = velocity + force * (Engine.step / mass);

        /// <summary>
        /// Falls by gravity and moves by its velocity; moving down onto a solid collider that has no
        /// body, it stops on its top.
        /// </summary>
        internal void Move(Dictionary<Collider2D, Rigidbody2D> bodies)
        {
            velocity.y -= 9.81f * gravityScale * Engine.step;
            float drop = velocity.y * Engine.step, lift = 0;
            transform.position = transform.position + (Vector3)velocity * Engine.step;
            if (drop >= 0) return;
            // Only this downward landing on a non-trigger collider with no body is resolved.
            // Sideways and upward overlaps and body-to-body contacts pass through, unlike Unity's
            // physics, which separates colliding solids.
            foreach (var own in bodies.Where(c => c.Value == this && !c.Key.isTrigger))
                foreach (var ground in bodies.Where(c => c.Value == null && !c.Key.isTrigger))
                {
                    Rect a = own.Key.box, b = ground.Key.box;
                    float top = b.y + b.height;
                    if (a.x < b.x + b.width && b.x < a.x + a.width && a.y < top && a.y - drop >= top - 1e-3f)
                        lift = Math.Max(lift, top - a.y);
                }
            if (lift == 0) return;
            transform.position = transform.position + new Vector3(0, lift);
            velocity.y = 0;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public bool IsTouching(Collider2D other) => Engine.contacts.Contains((this, other)) || Engine.contacts.Contains((other, this));

        /// <summary>The Rigidbody2D on this object or a parent, if any.</summary>
        internal Rigidbody2D body
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.gameObject.GetComponent<Rigidbody2D>() is Rigidbody2D b) return b;
                return null;
            }
        }

        /// <summary>
        /// Any collider other than BoxCollider2D counts as a 1 by 1 box, so a PolygonCollider2D
        /// ignores its points, unlike Unity, which uses the polygon's shape.
        /// </summary>
        internal virtual Vector2 extent => new Vector2(1, 1);

        /// <summary>A box of the collider's size times the object's scale, at the object's position.</summary>
        internal Rect box
        {
            get
            {
                Vector3 p = transform.position, s = transform.localScale;
                float w = Math.Abs(extent.x * s.x), h = Math.Abs(extent.y * s.y);
                return new Rect(p.x - w / 2, p.y - h / 2, w, h);
            }
        }
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 extent => size;
        internal override string Describe() => size.x == 1 && size.y == 1 ? null : $"box {size.x:0.##} x {size.y:0.##}";
    }
    public class PolygonCollider2D : Collider2D { }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public class AudioClip : Object
    {
        public int samples, frequency;
        public float length => (float)samples / frequency;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
    }

    /// <summary>The speaker: every clip played is printed as "♪ name".</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        double startedAt = double.NaN;
        public bool isPlaying => !double.IsNaN(startedAt) && !destroyed && (loop || Engine.now < startedAt + clip.length - 1e-6);
        public void Play()
        {
            startedAt = Engine.now;
            Console.WriteLine("♪ " + clip.name);
        }
        public void Stop() => startedAt = double.NaN;
    }

    public class ParticleSystem : Component
    {
        public bool playOnAwake = true, loop;
        public float duration = 1;
        double startedAt = double.NaN;
        public bool isPlaying => !double.IsNaN(startedAt);
        public void Play() => startedAt = Engine.now;
        public void Stop() => startedAt = double.NaN;
        internal override void OnWake() { if (playOnAwake) Play(); }
        internal override void Tick() { if (isPlaying && !loop && Engine.now >= startedAt + duration - 1e-6) Stop(); }
        internal override string Describe() => isPlaying ? "particles playing" : null;
    }

    public static class Time
    {
        public static float time => (float)Engine.now;
        public static float deltaTime => Engine.step;
        public static float fixedDeltaTime => Engine.step;
    }

    public enum KeyCode { None = 0, Return = 13, Escape = 27, Space = 32 }

    public static class Input
    {
        internal static readonly bool[] down = new bool[3], up = new bool[3];
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetMouseButtonUp(int button) => up[button];
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        internal static void EndFrame()
        {
            Array.Clear(down);
            Array.Clear(up);
            keys.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        static string Folder(string path) => Directory.CreateDirectory(path).FullName;
        public static string dataPath => Folder(Path.Combine(AppContext.BaseDirectory, "Data"));
        public static string persistentDataPath =>
            Folder(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Program"));
        public static bool isPlaying => true;
    }

    public static class Resources
    {
        /// <summary>Reads Resources/&lt;path&gt;.png beside the program: width and height from the PNG header.</summary>
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            // Only Texture2D loads, only from a PNG file and with its size but no pixels; any
            // other type gives null here. Unity loads any asset type stored under a Resources
            // folder.
            if (typeof(T) != typeof(Texture2D) || !File.Exists(file)) return null;
            var b = File.ReadAllBytes(file);
            int Int(int at) => (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3];
            return (T)(Object)new Texture2D(Int(16), Int(20)) { name = path };
        }
    }

    public partial class GameObject
    {
        public static GameObject FindWithTag(string tag) => Engine.SceneObjects(true).FirstOrDefault(g => g.tag == tag);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };

        /// <summary>Takes effect at the end of the frame; an unknown scene prints an error and nothing changes.</summary>
        public static void LoadScene(string sceneName)
        {
            if (!Engine.builders.ContainsKey(sceneName))
            {
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            Engine.pendingScene = sceneName;
        }

        internal static void Loaded(string name) => sceneLoaded?.Invoke(new Scene { name = name }, LoadSceneMode.Single);
    }
}
