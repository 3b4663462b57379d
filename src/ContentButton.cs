using UnityEngine;

/// <summary>
/// Holds only the index of the chapter's starting page and has no behaviour.
/// </summary>
public class ContentButton : MonoBehaviour
{
    public int chapterPageIndex; // Startseite des Kapitels
}
