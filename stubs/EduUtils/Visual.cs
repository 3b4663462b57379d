// Working replacement for the maker's EduUtils library, written from its callers in src/:
// ObjectSequence, ScalingBar and EDUCam (EduUtils.Visual).
using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>Shows one of its children: the current one is active, the others are not.</summary>
    public class ObjectSequence : MonoBehaviour
    {
        public GameObject[] children = new GameObject[0];
        [SerializeField]
        uint currentChildIndex;

        public uint CurrentChildIndex
        {
            get => currentChildIndex;
            set
            {
                currentChildIndex = value;
                Show();
            }
        }

        public GameObject CurrentChild => children[currentChildIndex];

        public void setCurrentChildIndex(int index) => CurrentChildIndex = (uint)index;

        void Awake() => Show();

        void Show()
        {
            for (int i = 0; i < children.Length; i++) children[i].SetActive(i == currentChildIndex);
        }
    }

    /// <summary>A progress bar; the listing shows its percentage.</summary>
    public class ScalingBar : MonoBehaviour
    {
        public float precentage;
        internal override string Describe() => $"bar {precentage:0.#}%";
    }

    /// <summary>The game camera: the camera on its object and the pointer's screen position.</summary>
    public class EDUCam : MonoBehaviour
    {
        public static EDUCam Instance { get; private set; }
        public Camera attachedCamera => GetComponent<Camera>();
        public Vector3 mousePosition => Input.mousePosition;

        void Awake() => Instance = this;
    }
}
