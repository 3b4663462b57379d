/*
 * Turns a game object into an invisible clickable rectangle that reports its metadata string:
 * InitArea builds a transparent sprite and a matching BoxCollider2D, Start subscribes to mouse
 * events, and hovering shows a faint grey overlay.
 */
using EduUtils.Events;
using UnityEngine;

public class ClickablePageArea : MonoBehaviour
{
    [SerializeField]
    [ReadOnly]
    private string _metadata;

    private SpriteRenderer _areaRenderer;
    private Vector4 _overlayColorVector = new Vector4(0.25f, 0.25f, 0.25f, 0.25f);
    public bool CaptureEvents = true;
    public event System.Action<string> OnAreaClick;
    public event System.Action<string> OnAreaOver;
    public event System.Action OnAreaExit;

    // Getter und Setter für den Metadata-Wert
    public string Metadata
    {
        get { return _metadata; }
        private set { _metadata = value; }
    }

    public void Start()
    {
        gameObject.AddComponent<MouseEventSystem>().MouseEvent += OnBookAreaClick;
        MouseEventProccessor.Instance.captureMouseMouveEvents = true;
    }

    // Methode zum Initialisieren des Bereichs
    public void InitArea(Rect rect, string metadata)
    {
        Metadata = metadata;

        transform.position = rect.center;

        string uiLayerName = "layer5";

        // The pixel rect is the world size times 100, matching Sprite.Create's default of 100
        // pixels per unit, so a 2 by 1 rect gives a 200 by 100 region and a 2 by 1 unit sprite.
        Sprite sprite = Sprite.Create(
            Resources.Load<Texture2D>("Draw/rect"),
            new Rect(0, 0, rect.width * 100.0f, rect.height * 100.0f),
            new Vector2(0.5f, 0.5f)
        );

        _areaRenderer = gameObject.AddComponent<SpriteRenderer>();
        _areaRenderer.sprite = sprite;
        _areaRenderer.sortingLayerName = uiLayerName;
        // Fully transparent until ShowOverlay(true); the collider takes its size from these
        // renderer bounds.
        _areaRenderer.color = Vector4.zero;

        BoxCollider2D collider = gameObject.AddComponent<BoxCollider2D>();
        collider.size = _areaRenderer.bounds.size;
    }

    private void OnBookAreaClick(GameObject target, MouseEventType type)
    {
        // With CaptureEvents false no event is raised and the overlay never changes.
        if (type == MouseEventType.DOWN && CaptureEvents) // Linksklick
        {
            OnAreaClick?.Invoke(Metadata);
        }

        if (type == MouseEventType.OVER && CaptureEvents)
        {
            OnAreaOver?.Invoke(Metadata);
            ShowOverlay(true);
        }
        else if (type == MouseEventType.EXIT && CaptureEvents)
        {
            OnAreaExit?.Invoke();
            ShowOverlay(false);
        }
    }

    /// <summary>
    /// Needs InitArea to have run first, since the renderer is created there.
    /// </summary>
    public void ShowOverlay(bool show)
    {
        _areaRenderer.color = show ? _overlayColorVector : Vector4.zero;
    }
}
