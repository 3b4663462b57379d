/*
 * Shows the tutorial image and plays the voice instruction for the current chapter. Then, on a
 * press of any mouse button anywhere, it loads that chapter's first game scene once.
 */
using UnityEngine;

using EduUtils.Sound;
using EduUtils.Interface.Navigation;
using EduUtils.Interface.InterfacePlayList;

public class Tutorials : MonoBehaviour
{
	public GameObject[] images;
	public AudioClip[] cerinte;
	SoundClip[] cerinteClips;
	bool canClick = true;
	public GameObject continueButton;
	// Start is called before the first frame update
	void Start()
	{
		cerinteClips = SoundManager.getInstance().addSounds(cerinte, SoundManager.getInstance().getLayerByName("VOICE")).ToArray();
		foreach(GameObject gameObject in images)
		{
			gameObject.SetActive(false);
		}
		// currentChapterIndex is 0-based and indexes both images and the voice clips, so each
		// array needs an entry for every chapter.
		images[ActionList.currentChapterIndex].SetActive(true);
		cerinteClips[ActionList.currentChapterIndex].Play();
	}

	// Update is called once per frame
	void Update()
	{
		if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2))
		{
			// canClick and the empty sceneToLoad check together stop a second load from further
			// presses.
			if (canClick && Navigator.getInstance().sceneToLoad == "")
			{
				canClick = false;
				// For example, chapter index 1 loads scene "cap2game1".
				Navigator.getInstance().LoadLevel("cap" + (ActionList.currentChapterIndex + 1) + "game1");
			}
		}
	}
}
