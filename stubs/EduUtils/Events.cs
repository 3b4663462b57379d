// Working replacement for the maker's EduUtils library, written from its callers in src/: mouse,
// collider and particle-system events raised from the engine's callbacks (EduUtils.Events).
using UnityEngine;

namespace EduUtils.Events
{
    public enum MouseEventType
    {
        DOWN, MOUSE_DOWN = DOWN, MouseDown = DOWN,
        CLICK, ENTER, OVER, EXIT
    }

    /// <summary>Whether ENTER, OVER and EXIT are raised; off until a script turns it on.</summary>
    public class MouseEventProccessor
    {
        public static MouseEventProccessor Instance { get; } = new MouseEventProccessor();
        public bool captureMouseMouveEvents;
    }

    /// <summary>
    /// Raises MouseEvent from the object's mouse callbacks, with the object's T component (or the
    /// GameObject) as target: DOWN on press, CLICK on release over the object, ENTER and OVER when
    /// the pointer comes over it and EXIT when it leaves.
    /// </summary>
    public class GenericMouseEvent<T> : MonoBehaviour where T : class
    {
        public delegate void MouseDelegate(T target, MouseEventType type);
        public event MouseDelegate MouseEvent;

        void Raise(MouseEventType type)
        {
            if (!enabled) return;
            var target = typeof(T) == typeof(GameObject) ? gameObject as T : GetComponent<T>();
            MouseEvent?.Invoke(target, type);
        }

        void OnMouseDown() => Raise(MouseEventType.DOWN);
        void OnMouseUpAsButton() => Raise(MouseEventType.CLICK);

        void OnMouseEnter()
        {
            if (!MouseEventProccessor.Instance.captureMouseMouveEvents) return;
            Raise(MouseEventType.ENTER);
            Raise(MouseEventType.OVER);
        }

        void OnMouseExit()
        {
            if (MouseEventProccessor.Instance.captureMouseMouveEvents) Raise(MouseEventType.EXIT);
        }
    }

    public class MouseEventSystem : GenericMouseEvent<GameObject> { }
    public class SequenceMouseEvent : GenericMouseEvent<Visual.ObjectSequence> { }

    public class ColliderEventSystem : MonoBehaviour
    {
        public delegate void TriggerDelegate(ColliderEventSystem self, Collider2D other);
        public event TriggerDelegate TriggerEntered;

        void OnTriggerEnter2D(Collider2D other) => TriggerEntered?.Invoke(this, other);
    }

    /// <summary>Raises ParticleSystemDone once its system stops after playing.</summary>
    public class ParticleSystemEvent : MonoBehaviour
    {
        public delegate void ParticleSystemDelegate(ParticleSystemEvent target);
        public event ParticleSystemDelegate ParticleSystemDone;
        bool playing;

        public ParticleSystem attachedParticleSystem => GetComponentInChildren<ParticleSystem>();

        public void ResetEvent() => ParticleSystemDone = null;

        void Update()
        {
            if (attachedParticleSystem.isPlaying) playing = true;
            else if (playing)
            {
                playing = false;
                ParticleSystemDone?.Invoke(this);
                Done();
            }
        }

        protected virtual void Done() { }
    }

    /// <summary>A particle-system event that also destroys its object once the system is done.</summary>
    public class ParticleSystemCleaner : ParticleSystemEvent
    {
        protected override void Done() => Destroy(gameObject);
    }
}
