/*
 * Runs a level where the player drags intermediate path points, then an animal swims the resulting
 * path collecting starfish and avoiding obstacles. Dragging sets PathCreator.genPath so the line
 * preview redraws, Play builds one DOTween path tween and later resumes it, and LevelDone reports
 * false after an obstacle's effect finishes or, when the path completes, whether every starfish
 * was collected.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Events;
using UnityEngine.Events;
using EduUtils.Visual;
using EduUtils.Common;

public class LineDragger : MonoBehaviour
{
    public ObjectSequence animal;
    public PathCreator creator;

    public GameObject[] starfish;
    public GameObject[] obstacles;
    public ParticleSystemCleaner badEffectprefab;
    [ReadOnly]
    public GameObject dragTarget;
    public AudioClip goodFX;
    public AudioClip badFX;

    public FishiesLevelManager gameManager;

    private Tweener pathTween;
    public event UnityAction<bool> LevelDone;
    // Use this for initialization
    void Start()
    {
        animal.gameObject.AddComponent<ColliderEventSystem>().TriggerEntered += animalCollision;
        foreach (Transform t in creator.IntermediateObject)
        {
            t.gameObject.AddComponent<MouseEventSystem>().MouseEvent += dragableMouseDown;
        }
    }

    private void animalCollision(ColliderEventSystem trigger, Collider2D other)
    {
        // Anything touched that is not in obstacles, also when that list is empty, is hidden and
        // counted as collected.
        if (obstacles == null || obstacles.Length == 0 || System.Array.IndexOf(obstacles, other.gameObject) == -1)
        {
            other.gameObject.SetActive(false);
            Debug.Log("Collected starfish");
            gameManager.sManager.Play(gameManager.goodFXLineDraggerClip);
            return;
        }

        Debug.Log("Hit obstacle");
        gameManager.sManager.Play(gameManager.badFXLineDraggerClip);
        // Hiding the animal makes later Play and Pause return early; the level ends only when the
        // spawned effect raises ParticleSystemDone.
        animal.gameObject.SetActive(false);
        pathTween.Pause();
        Instantiate(badEffectprefab.gameObject, animal.transform.position, new Quaternion()).GetComponent<ParticleSystemCleaner>().ParticleSystemDone += badEffectDone;
    }

    private void badEffectDone(ParticleSystemEvent target)
    {
        if (LevelDone != null)
        {
            LevelDone(false);
        }
    }

    private void dragableMouseDown(GameObject target, MouseEventType type)
    {
        // Points can be grabbed only while no path tween exists, before the first Play or after a
        // path completed.
        if (type == MouseEventType.DOWN && pathTween == null)
        {
            creator.genPath = true;
            dragTarget = target;
        }
    }

    private void Update()
    {
        if (dragTarget != null)
        {
            Vector3 position = EDUCam.Instance.attachedCamera.ScreenToWorldPoint(EDUCam.Instance.mousePosition);
            position.z = 0;
            dragTarget.transform.position = position;
        }

        // Releasing any button ends the drag; creator.Update runs once more while genPath is still
        // true, so the final positions are drawn before the preview stops.
        if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1) || Input.GetMouseButtonUp(2))
        {
            dragTarget = null;
            creator.Update();
            creator.genPath = false;
        }
    }

    public void Play()
    {
        if (!animal.gameObject.activeSelf)
        {
            return;
        }

        if (pathTween == null)
        {
            creator.setGrayscale();
            animal.transform.position = creator.startObject.position;
            // DOPath starts from the animal's current position, which is why it is moved to the
            // start object first; getRealPath lists only intermediate and end points. The swim
            // lasts 8 seconds at constant speed.
            pathTween = animal.transform.DOPath(creator.getRealPath(), 8f, PathType.CatmullRom, PathMode.TopDown2D, 31, null).SetLookAt(0.1f).SetEase(Ease.Linear).OnComplete(doneTween);
        }
        else
        {
            pathTween.Play();
        }
        animal.CurrentChild.GetComponent<Animator>().Play("swim");
    }

    public void Pause()
    {
        if (!animal.gameObject.activeSelf)
        {
            return;
        }

        animal.CurrentChild.GetComponent<Animator>().Play("idle");
        if (pathTween != null)
        {
            pathTween.Pause();
        }
    }

    private void doneTween()
    {
        // Clearing the tween lets the next Play build a new one and re-enables dragging.
        pathTween = null;
        bool allStarsFound = true;
        foreach (GameObject g in starfish)
        {
            if (g.activeSelf)
            {
                allStarsFound = false;
            }
        }
        if (LevelDone != null)
        {
            LevelDone(allStarsFound);
        }
    }
}
