/*
 * Drives a level sequence that alternates card rounds (BOORING) with instantiated LineDragger
 * puzzles (FUN), as listed in types. Start registers every clip with the SoundManager, wires the
 * play, stop and restart buttons, subscribes to the card round, and renders the first level. The
 * card round's CardClick and each puzzle's LevelDone advance levelIndex or count a mistake, and
 * renderLevel swaps the shown level. When levelIndex passes the end of types, the mistake count
 * goes to StarCounter and the StarsView scene is loaded.
 */
using EduUtils.Events;
using EduUtils.Sound;
using UnityEngine;

using System.Collections.Generic;

using EduUtils.Interface.Navigation;
using EduUtils.Interface.Popup;

using UnityEngine.Events;

public class FishiesLevelManager : MonoBehaviour
{
	/// <summary>
	/// Puzzle prefabs, taken in order through funLevelIndex, which only advances when a puzzle is
	/// solved.
	/// </summary>
	public LineDragger[] levels;
	public GameObject playButton;
	public GameObject restartButton;
	public GameObject stopButton;
	public BooringLevel booringLevel;
	public int funLevelIndex;
	public int levelIndex;

	public enum LevelType
	{
		BOORING,FUN
	}

	/// <summary>
	/// levelIndex walks this list; every entry after the last leads to the end of the game.
	/// </summary>
	public LevelType[] types;

	public bool canClick=true;

	/// <summary>
	/// Once levelIndex reaches types.Length the game has ended, and no puzzle's buttons act.
	/// </summary>
	public LevelType currentLevelType => levelIndex < types.Length ? types[levelIndex] : LevelType.BOORING;

	[ReadOnly]
	public GameObject currentLevel;

	[Header("Sounds")]
	public AudioClip bg;
	public AudioClip goodFX;
	public AudioClip badFX;
	public AudioClip goodFXBooringLevel;
	public AudioClip badFXBooringLevel;
	public AudioClip goodFXLineDragger;
	public AudioClip badFXLineDragger;
	/// <summary>
	/// Registered in the VOICE layer, where BooringLevel finds its prompt by clip name.
	/// </summary>
	public AudioClip[] animalS = new AudioClip[4];
	private SoundClip[] animalSounds = new SoundClip[4];


	private LineDragger currentFunLevel;
	public SoundManager sManager;
	private SoundClip bgClip;
	[HideInInspector]
	public SoundClip goodFXClip;
	[HideInInspector]
	public SoundClip badFXClip;
	[HideInInspector]
	public SoundClip goodFXBooringLevelClip;
	[HideInInspector]
	public SoundClip badFXBooringLevelClip;
	[HideInInspector]
	public SoundClip goodFXLineDraggerClip;
	[HideInInspector]
	public SoundClip badFXLineDraggerClip;

	/// <summary>
	/// Mistakes from both level kinds, passed to StarCounter at the end.
	/// </summary>
	private int badClicks=0;

	/// <summary>
	/// Puzzle indices already failed once, so repeated failures of one puzzle count a single
	/// mistake.
	/// </summary>
	private List<int> badLevelsList = new List<int>();

	void Start()
	{
		// Reset before getInstance so this scene starts from a fresh SoundManager.
		SoundManager.reset();
		sManager = SoundManager.getInstance();

		bgClip = sManager.addSound(bg, "BACKGROUND");
		goodFXClip = sManager.addSound(goodFX, "SFX");
		badFXClip = sManager.addSound(badFX, "SFX");
		goodFXBooringLevelClip = sManager.addSound(goodFXBooringLevel, "SFX");
		badFXBooringLevelClip = sManager.addSound(badFXBooringLevel, "SFX");
		goodFXLineDraggerClip = sManager.addSound(goodFXLineDragger, "SFX");
		badFXLineDraggerClip = sManager.addSound(badFXLineDragger, "SFX");

		sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
		sManager.Play(bgClip).loop = true;

		for (int i = 0; i < animalS.Length; i++)
		{
			animalSounds[i] = sManager.addSound(animalS[i], "VOICE");
		}

		playButton.AddComponent<MouseEventSystem>().MouseEvent += playButonClick;
		restartButton.AddComponent<MouseEventSystem>().MouseEvent += restartButtonClick;
		stopButton.AddComponent<MouseEventSystem>().MouseEvent += stopButtonClick;

		booringLevel.CardClick += BooringLevel_CardClick;
		
		renderLevel();
	}

	private void renderLevel()
	{	
		// The card round is one shared object that is only deactivated; puzzles are instances and
		// are destroyed.
		if (currentLevel != null)
		{	
			if (currentLevel.GetComponent<BooringLevel>() != null)
			{
				currentLevel.SetActive(false);
			}
			else
			{
				Destroy(currentLevel);
			}
		}

		if (levelIndex < types.Length)
		{
			if (currentLevelType == LevelType.BOORING)
			{
				// Activating it again runs BooringLevel.OnEnable, which draws a new target; with
				// two BOORING entries in a row, the deactivate and activate pair reruns it.
				currentLevel=booringLevel.gameObject;
			}
			else
			{
				currentFunLevel= Instantiate(levels[funLevelIndex]);
				currentFunLevel.LevelDone += funLevelDone;
				currentLevel = currentFunLevel.gameObject;
				// The puzzle's animal is set to the target from the preceding card round.
				currentFunLevel.animal.setCurrentChildIndex(booringLevel.cardRandom.randomRule.getLastBlock()-1);
				playButton.SetActive(true);
				stopButton.SetActive(false);
			}

			currentLevel.SetActive(true);
		}
		else
		{
			Debug.Log("End game!");
			// Reports 20 answers together with the counted mistakes.
			StarCounter.setAnswers(20,badClicks);
			Navigator.getInstance().LoadLevel("StarsView");
			canClick = false;
			
		}
	}

	private void BooringLevel_CardClick(bool good)
	{
		// Only a good click advances; a wrong click stays in the same card round and only adds to
		// badClicks.
		if (good)
		{
			levelIndex++;
			renderLevel();
		}
		else
		{
			badClicks++;
		}
	}

	private void funLevelDone(bool good)
	{
		if (good)
		{
			Debug.Log("level finish good");
			sManager.Play(goodFXClip);
			levelIndex++;
			funLevelIndex++;
		}
		else
		{
			Debug.Log("level finish bad");
			sManager.Play(badFXClip);
			// A failed puzzle counts as a mistake only the first time that index fails.
			if (!badLevelsList.Contains(funLevelIndex))
			{
				badLevelsList.Add(funLevelIndex);
				badClicks++;
			}
		}

		// After 1 s the level is rebuilt; after a failure funLevelIndex is unchanged, so a fresh
		// copy of the same puzzle replaces the old one.
		Invoke("renderLevel", 1f);
	}

	private void stopButtonClick(GameObject target, MouseEventType type)
	{

		if (type == MouseEventType.MOUSE_DOWN)
		{
			// The play, stop and restart buttons act only while a puzzle is shown.
			if (currentLevelType == LevelType.FUN)
			{
				currentFunLevel.Pause();
				stopButton.SetActive(false);
				playButton.SetActive(true);
			}
		}
	}

	private void restartButtonClick(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.MOUSE_DOWN)
		{
			if (currentLevelType == LevelType.FUN)
			{
				if (canClick)
				{
					// Destroys the current puzzle instance and builds a new one from the same
					// prefab.
					renderLevel();
				}
			}
		}
	}

	private void playButonClick(GameObject target, MouseEventType type)
	{

		if (type == MouseEventType.MOUSE_DOWN)
		{
			if (currentLevelType == LevelType.FUN)
			{
				currentFunLevel.Play();
				stopButton.SetActive(true);
				playButton.SetActive(false);
			}
		}
	}
}
