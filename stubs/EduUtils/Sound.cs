// Working replacement for the maker's EduUtils library, written from its callers in src/: the
// SoundManager with layers, clips and playlists (EduUtils.Sound). It plays through the engine's
// AudioSource on an object of the current scene, so a scene load silences it.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EduUtils.Sound
{
    public class SoundLayer
    {
        public string name;
        internal readonly List<SoundClip> clips = new List<SoundClip>();

        public float Volume { get; set; } = 1;

        public SoundClip getSoundByName(string clipName) => clips.FirstOrDefault(c => c.clip.name == clipName);
    }

    public class SoundClip
    {
        internal AudioClip clip;
        internal SoundLayer layer;
        public float Length => clip.length;
        public AudibleSound Play() => SoundManager.getInstance().Play(this);
    }

    public class AudibleSound
    {
        internal AudioSource source;
        public SoundClip Sound { get; internal set; }
        public bool loop { get => source.loop; set => source.loop = value; }
        public bool isPlaying => source != null && source.isPlaying;
        public void Play() { if (source != null) source.Play(); }
        public void Stop() { if (source != null) source.Stop(); }
    }

    /// <summary>Plays its clips one after another.</summary>
    public class SoundPlaylist
    {
        readonly List<SoundClip> clips;
        Coroutine running;
        AudibleSound current;
        internal SoundPlaylist(List<SoundClip> clips) { this.clips = clips.ToList(); }

        public float totalLength => clips.Sum(c => c.Length);

        public void Play()
        {
            Stop();
            running = SoundManager.getInstance().Host.StartCoroutine(PlayAll());
        }

        IEnumerator PlayAll()
        {
            foreach (var c in clips)
            {
                current = c.Play();
                yield return new WaitForSeconds(c.Length);
            }
        }

        public void Stop()
        {
            if (running != null) SoundManager.getInstance().Host.StopCoroutine(running);
            current?.Stop();
        }
    }

    public class SoundManager
    {
        static SoundManager instance;
        readonly Dictionary<string, SoundLayer> layers = new Dictionary<string, SoundLayer>();
        GameObject speaker;

        public static SoundManager getInstance() => instance ?? (instance = new SoundManager());

        /// <summary>Stops every sound and forgets every layer and clip.</summary>
        public static void reset()
        {
            instance?.StopAll();
            instance = new SoundManager { speaker = instance?.speaker };
        }

        internal MonoBehaviour Host
        {
            get
            {
                if (speaker == null)
                {
                    speaker = new GameObject("SoundManager") { hidden = true };
                    speaker.AddComponent<SpeakerBehaviour>();
                }
                return speaker.GetComponent<SpeakerBehaviour>();
            }
        }

        public SoundLayer getLayerByName(string layerName)
        {
            if (!layers.TryGetValue(layerName, out var layer)) layers[layerName] = layer = new SoundLayer { name = layerName };
            return layer;
        }

        public SoundClip addSound(AudioClip clip, string layerName) => addSound(clip, getLayerByName(layerName));

        public SoundClip addSound(AudioClip clip, SoundLayer layer)
        {
            var s = new SoundClip { clip = clip, layer = layer };
            layer.clips.Add(s);
            return s;
        }

        public List<SoundClip> addSounds(AudioClip[] clips, SoundLayer layer) => clips.Select(c => addSound(c, layer)).ToList();

        public AudibleSound Play(SoundClip clip)
        {
            var source = Host.gameObject.AddComponent<AudioSource>();
            source.clip = clip.clip;
            source.volume = clip.layer.Volume;
            source.Play();
            return new AudibleSound { source = source, Sound = clip };
        }

        public IEnumerator PlayWithDelay(SoundClip clip, float delay)
        {
            yield return new WaitForSeconds(delay);
            Play(clip);
        }

        public void StopAll()
        {
            if (speaker != null) foreach (var s in speaker.GetComponents<AudioSource>()) s.Stop();
        }

        public SoundPlaylist createPlaylist(List<SoundClip> clips) => new SoundPlaylist(clips);
    }

    /// <summary>The script on the speaker object, which runs the playlists' coroutines.</summary>
    internal class SpeakerBehaviour : MonoBehaviour { }
}
