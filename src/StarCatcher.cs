/*
 * Runs a shape game of eight levels: a choosing round asks for the spoken shape, which also sets
 * the main characters' shape, and each level ends when a StarCollider reports a star hit. Level
 * templates in lvls stay inactive and every level plays on a fresh copy at the origin. canClick
 * gates the mouse handlers and is first set by click after the shape prompt; currentLevel indexes
 * both lvls and stars.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Interface.Navigation;

public class StarCatcher : MonoBehaviour {
 
	public GameObject[] lvls = new GameObject[8];
	public GameObject[] mainCharacter = new GameObject[8];
	public GameObject[] shapesToChoose = new GameObject[3];
	public GameObject[] stars = new GameObject[8];

	public GameObject chooseShapeLvl;
	public GameObject reloadBtn;
	public GameObject effect;

	public SpriteRenderer screenFader;

	public AudioClip[] shapesS = new AudioClip[3];
	public AudioClip[] goodS = new AudioClip[3];
	public AudioClip[] badS = new AudioClip[3];
	public GameObject soundReplayBtn;

	private Randomizer shapeRand = new Randomizer(0, 2);
	public int currentLevel;
	private List<GameObject> clickedAlreay = new List<GameObject>();

	public AudioClip bg, goodFX;

	private SoundClip[] shapesSound = new SoundClip[3];
	private SoundClip[] goodSounds = new SoundClip[3];
	private SoundClip[] badSounds = new SoundClip[3];

	private SoundClip goodFXClip, bgClip;
	public bool canClick;

	private int shapeNr;
	private GameObject curLvl;
	private SoundManager sManager;
	private AudibleSound curSound;
	private int badClicks;

	// Use this for initialization
	void Start () {

		SoundManager.reset ();
		sManager = SoundManager.getInstance ();



		bgClip = sManager.addSound (bg, "BACKGROUND");
		goodFXClip = sManager.addSound (goodFX, "SFX");

		sManager.getLayerByName ("BACKGROUND").Volume = 0.126f;
		sManager.Play (bgClip).loop = true;


		for(int x = 0; x < shapesS.Length; ++x){
			shapesSound[x] = sManager.addSound (shapesS[x], "VOICE");
		}

		for(int x = 0; x < 3; ++x){
			goodSounds[x] = sManager.addSound (goodS[x], "VOICE");
			badSounds[x]  = sManager.addSound (badS[x], "VOICE");
		}

		foreach(GameObject g in shapesToChoose){
			g.AddComponent<MouseEventSystem>().MouseEvent += checkShape;
		}

		reloadBtn.AddComponent<MouseEventSystem>().MouseEvent += reloadLevel;
		soundReplayBtn.AddComponent<MouseEventSystem>().MouseEvent += replaySound;

		reloadBtn.SetActive (false);

		shapeChooser ();
	}

	void reloadLevel (GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.DOWN) {
			if(canClick){
				if(curLvl!=null){
					// Destroying the played copy and cloning the template again restarts the level
					// from its starting state.
					Destroy(curLvl);
				}
				lvls[currentLevel].SetActive (false);
				curLvl = Instantiate (lvls [currentLevel]);
				curLvl.transform.position = new Vector3 (0, 0, 0);
				curLvl.SetActive (true);
			}
		}
				
	}

	void shapeChooser(){
		if(curLvl!=null){
			Destroy(curLvl);
		}
		for(int x = 0; x < lvls.Length; ++x){
			lvls [x].SetActive (false);
		}
		clickedAlreay = new List<GameObject>();
		chooseShapeLvl.SetActive (true);

		List<int> positions = new List<int>();

		// The same index selects the child of each main character, of the answer buttons and the
		// voice prompt.
		shapeNr = shapeRand.getRandom ();

		for(var i = 0; i < mainCharacter.Length; i++)
		{
			if(mainCharacter[i] != null)
			{
				mainCharacter[i].GetComponent<ObjectSequence>().setCurrentChildIndex(shapeNr);
			}
		}

		positions.Add (shapeNr);

		Randomizer missingShape = new Randomizer (0, 2);
		//randomize remaining objects
		for (int x = 0; x < 2; ++x) {
			int y = missingShape.getRandom ();
			// The two other answers are redrawn until they differ from shapeNr; with the target,
			// three values are shuffled across shapesToChoose.
			while (y == shapeNr) {
				y = missingShape.getRandom ();
			}
			positions.Add (y);
		}

		//shuffle the array
		ArrayUtils.randomizeList (ref positions);


		for (int x = 0; x < shapesToChoose.Length; ++x) {
			shapesToChoose [x].GetComponent<ObjectSequence> ().setCurrentChildIndex (positions [x]);

        }

        // Clicks are enabled only after the prompt has played for its full length.
        Invoke("click", sManager.Play(shapesSound[shapeNr]).Sound.Length);

    }

    void replaySound (GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.DOWN) {
			if(canClick){
				// Only the previous replay is stopped, not the prompt played by shapeChooser.
				if(curSound!=null){
					curSound.Stop();
				}
				curSound = sManager.Play (shapesSound[shapeNr]);
			}
		}
	}

    void click () {
		canClick = true;
	}

	void checkShape (GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.DOWN) {
			// A wrong shape is kept in clickedAlreay, so clicking it again adds no further bad
			// click.
			if (canClick && !clickedAlreay.Contains (target)) {
				Randomizer r = new Randomizer (0, 2);
				int rand = r.getRandom ();

				if (target.GetComponent<ObjectSequence> ().CurrentChildIndex == shapeNr) {
					Debug.Log ("ok");
					sManager.Play (goodSounds[rand]);
					// Fades to full cover, swaps in the level once covered, then fades back after
					// a 0.9 second delay so the swap stays hidden.
					screenFader.DOFade (1, 0.8f).OnComplete (nextLevel);;
					screenFader.DOFade (0, 0.8f).SetDelay (0.9f);
				} else {
					badClicks++;
					Debug.Log ("not ok");
					clickedAlreay.Add (target);
					sManager.Play (badSounds[rand]);
				}
			}
		}
	}

	void nextLevel(){
		chooseShapeLvl.SetActive (false);
		for(int x = 0; x < lvls.Length; ++x){
			lvls [x].SetActive (false);
		}
		if(curLvl!=null){
			Destroy(curLvl);
		}
		curLvl = Instantiate (lvls [currentLevel]);
		curLvl.transform.position = new Vector3 (0, 0, 0);
		curLvl.SetActive (true);
		reloadBtn.SetActive (true);


	}

	public void starHit(GameObject other){
		sManager.Play(goodFXClip);

		// Hides the shape that reached the star; the level's star icon switches to child 1 and the
		// counter advances.
		other.SetActive (false);
		GameObject eff = Instantiate (effect);
		eff.transform.position = stars [currentLevel].transform.position;

		stars [currentLevel].GetComponent<ObjectSequence>().setCurrentChildIndex(1);

		currentLevel++;

		// After the eighth star the game ends and results are stored; at 3 and 6 a new choosing
		// round starts, otherwise the next level loads. Example: finishing level index 2 makes
		// currentLevel 3, so shapeChooser runs and the next correct pick instantiates lvls[3].
		if(currentLevel==8){
			Debug.Log("end game good");
			canClick = false;
			StarCounter.setAnswers(6, badClicks);
			Navigator.getInstance().LoadLevel("StarsView");
		}

		if(currentLevel==3 || currentLevel==6){
			reloadBtn.SetActive (false);
			screenFader.DOFade (1, 0.8f).OnComplete (shapeChooser);
			screenFader.DOFade (0, 0.8f).SetDelay (0.9f);
		}
		else if(currentLevel<8){
			reloadBtn.SetActive (false);
			screenFader.DOFade (1, 0.8f).OnComplete (nextLevel);
			screenFader.DOFade (0, 0.8f).SetDelay (0.9f);
		}

	}

	// Update is called once per frame
	void Update () {
		
	}
}
