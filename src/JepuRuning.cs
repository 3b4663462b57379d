/*
 * Runs a side-scrolling course in which the character moves right at a constant speed, jumps on
 * any mouse button or Space, and stops at eggs to answer a spoken question. hitEgg freezes the
 * body and, after short Invoke delays, putQ reveals three answer items and playSound voices the
 * correct one before clicks are allowed. checkItem judges clicks: a right answer hides the group
 * and continueTravel resumes the run, while wrong answers are counted. Update follows with the
 * camera, fills the progress bar, and detects falls, which respawn at the nearest flag behind, and
 * the finish, which runs an end tween and loads StarsView. The flags dead and stopped gate input,
 * velocity and checks across Update and LateUpdate.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

using EduUtils.Events;
using EduUtils.Interface.Canvas.ButtonsTabsMenu;
using EduUtils.Interface.Navigation;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Common;

public class JepuRuning : MonoBehaviour
{

	public ScalingBar bar;
	public Animator jepu;

	public GameObject poofEffect;
	public GameObject goodEffect;
	public GameObject soundReplay;


	/// <summary>
	/// Horizontal velocity, set again every LateUpdate while running.
	/// </summary>
	public float speed = 4f;
	public float jumpForce;
	public GameObject groundHolder;

	[ReadOnly]
	public float cameraOffset;
	[ReadOnly]
	public bool dead;
	[ReadOnly]
	public bool stopped;

	[Header("Audio clips")]
	public AudioClip bg;
	public AudioClip jumpFX;
	public AudioClip fallFX;
	public AudioClip hitFX;

	[Header("Eggs")]
	public GameObject[] ansGr0=new GameObject[3];
	public GameObject[] ansGr1 = new GameObject[3];
	public GameObject[] ansGr2 = new GameObject[3];
	public GameObject[] ansGr3 = new GameObject[3];
	public GameObject[] ansGr4 = new GameObject[3];
	public GameObject[] ansGr5 = new GameObject[3];

	public GameObject[] eggs = new GameObject[6];

	/// <summary>
	/// Respawn points, expected in increasing x order.
	/// </summary>
	public GameObject[] flags = new GameObject[5];

	public AudioClip[] goodS = new AudioClip[3];
	public AudioClip[] badS = new AudioClip[3];

	public AudioClip[] itemS = new AudioClip[14];

	private List<GameObject[]> allAnsGr = new List<GameObject[]>();

	private Collider2D[] grounds;
	private Rigidbody2D body;

	private bool canClick;
	private bool canJump = true;


	/// <summary>
	/// Child index of the correct item for the current question.
	/// </summary>
	private int corItemNr;

	/// <summary>
	/// Items already clicked wrongly; clicks on them are ignored.
	/// </summary>
	private List<GameObject> clickedAlready = new List<GameObject>();

	/// <summary>
	/// Questions answered correctly so far; it picks both the answer group and the egg.
	/// </summary>
	private int counter;

	private Randomizer corItemRand = new Randomizer(0,13);
	private Randomizer eggColorRand = new Randomizer(0, 7);

	private SoundManager sManager;
	private SoundClip bgClip;
	private SoundClip[] goodSounds= new SoundClip[3];
	private SoundClip[] badSounds = new SoundClip[3];
	private SoundClip jumpFXClip;
	private SoundClip fallFXClip;
	private SoundClip hitFXClip;
	private SoundClip[] itemSounds = new SoundClip[14];


	private List<GameObject> alreadyFallen = new List<GameObject>();
	/// <summary>
	/// Height the character is snapped to at each egg, indexed like eggs.
	/// </summary>
	private float[] jepuY = {-.8821608f, -.8821602f, -.8821602f, -3.208706f, 0.4078398f, -3.208706f};


	private AudibleSound curSound;

	/// <summary>
	/// Wrong answers plus first falls per flag, passed to StarCounter.
	/// </summary>
	private int badClicks;

	private GameObject currentEggStop;

	// Start is called before the first frame update
	void Start()
	{
		SoundManager.reset();
		sManager = SoundManager.getInstance();

		bgClip = sManager.addSound(bg, "BACKGROUND");
		jumpFXClip = sManager.addSound(jumpFX, "SFX");
		fallFXClip = sManager.addSound(fallFX, "SFX");
		hitFXClip = sManager.addSound(hitFX, "SFX");

		sManager.Play(bgClip).loop = true;

		for (int i = 0; i < itemS.Length; i++)
		{
			itemSounds[i] = sManager.addSound(itemS[i], "VOICE");
		}
		for (int i = 0; i < goodS.Length; i++)
		{
			goodSounds[i] = sManager.addSound(goodS[i], "VOICE");
		}
		for (int i = 0; i < badS.Length; i++)
		{
			badSounds[i] = sManager.addSound(badS[i], "VOICE");
		}


		soundReplay.AddComponent<MouseEventSystem>().MouseEvent += replaySound;

		allAnsGr.Add(ansGr0);
		allAnsGr.Add(ansGr1);
		allAnsGr.Add(ansGr2);
		allAnsGr.Add(ansGr3);
		allAnsGr.Add(ansGr4);
		allAnsGr.Add(ansGr5);

		for (int i = 0; i < allAnsGr.Count; i++)
		{
			for (int j = 0; j < allAnsGr[i].Length; j++)
			{
				// Hidden by scale zero until putQ tweens the group in.
				allAnsGr[i][j].transform.localScale = new Vector3(0, 0, 0);
				allAnsGr[i][j].AddComponent<MouseEventSystem>().MouseEvent += checkItem;

			}

			// Gives each egg a random color child.
			int random = eggColorRand.getRandom();
			eggs[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)random;
		}

		grounds = groundHolder.GetComponentsInChildren<Collider2D>();
		// Keeps the camera at this fixed horizontal offset in Update.
		cameraOffset = Camera.main.transform.position.x - jepu.gameObject.transform.position.x;
		body = jepu.gameObject.GetComponent<Rigidbody2D>();
	}

	private void replaySound(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.MOUSE_DOWN)
		{
			if (canClick)
			{
				// A replay is ignored while the prompt is still playing.
				if (curSound != null && curSound.isPlaying)
				{
					return;
				}
				if (curSound != null)
				{
					curSound.Stop();
				}
				curSound=sManager.Play(itemSounds[corItemNr]);
			}
		}
	}

	private void addJumpForce()
	{
		// Only one jump until backToWalk sets canJump again.
		if (canJump)
		{
			body.AddForce(new Vector2(0f, jumpForce));

			Debug.Log("jump");
			jepu.Play("jump_jepu");
			sManager.Play(jumpFXClip);
			canJump = false;
		}
	}

	public void backToWalk()
	{

		// Public entry that restores running and jumping after a landing, unless the character has
		// fallen.
		if (dead)
		{
			return;
		}
		jepu.Play("run_jepu");
		canJump = true;
	}

	/// <summary>
	/// True when the character's child polygon collider touches any collider under groundHolder.
	/// </summary>
	bool grounded()
	{
		foreach (Collider2D ground in grounds)
		{
			if (jepu.gameObject.GetComponentInChildren<PolygonCollider2D>().IsTouching(ground))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Shows the poof effect where the object was, plays the hit sound and removes it.
	/// </summary>
	public void hitSuni(GameObject curSuni)
	{
		Instantiate(poofEffect).transform.position = curSuni.transform.position;
		sManager.Play(hitFXClip);
		Destroy(curSuni);
		Debug.Log("not ok");
	}

	public void hitEgg(GameObject curEgg)
	{
		// Stops the run: the egg's collider is turned off so it cannot trigger again, and the body
		// is made kinematic.
		stopped = true;
		jepu.Play("idle_question_jepu");

		curEgg.GetComponent<BoxCollider2D>().enabled = false;
		jepu.gameObject.GetComponent<Rigidbody2D>().isKinematic = true;

		int index = System.Array.IndexOf(eggs, curEgg);

		// The egg's position in eggs selects its height from jepuY.
		jepu.gameObject.transform.position = new Vector3(jepu.gameObject.transform.position.x, jepuY[index], 0f);

		body.velocity = Vector2.zero;

		currentEggStop = curEgg;
		// putQ and the question follow 0.5 s later.
		Invoke("putQ", 0.5f);

	}

	private void putQ()
	{
		jepu.Play("idle_question_jepu");
		currentEggStop.GetComponent<BoxCollider2D>().enabled = false;

		// Draws the correct item, then two more that are each redrawn until they differ from it.
		corItemNr = corItemRand.getRandom();


		List<int> rand = new List<int>();

		rand.Add(corItemNr);
		Randomizer newRand = new Randomizer(1, 13);

		for (int i = 0; i < 2; i++)
		{
			int random = newRand.getRandom();
			while (random == corItemNr)
			{
				 random = newRand.getRandom();
			}
			rand.Add(random);
		}

		// Randomizes the order so the correct item's position varies.
		ArrayUtils.randomizeList(ref rand);



		for (int i = 0; i < allAnsGr[counter].Length; i++)
		{
			allAnsGr[counter][i].GetComponent<ObjectSequence>().CurrentChildIndex=(uint)rand[i];
			// Item i starts growing after 0.05·i s, so the third item begins at 0.1 s.
			allAnsGr[counter][i].transform.DOScale(new Vector3(1, 1, 0), 0.05f).SetEase(Ease.Linear).SetDelay(0.05f*i);
		}

		for (int i = 0; i < allAnsGr[counter].Length; i++)
		{
			if (allAnsGr[counter][i].GetComponent<ObjectSequence>().CurrentChildIndex == corItemNr)
			{
				Debug.Log(allAnsGr[counter][i].gameObject.GetComponent<ObjectSequence>().CurrentChild.name);
			}
		}

		Invoke("playSound",0.5f);

	}

	private void playSound()
	{
		// Clicks stay locked until the item's clip has played through.
		Invoke("click", sManager.Play(itemSounds[corItemNr]).Sound.Length);


	}

	private void click()
	{
		canClick = true;
	}

	private void checkItem(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.MOUSE_DOWN)
		{
			if (canClick)
			{
				if (clickedAlready.Contains(target))
				{
					return;
				}
				// Picks one of the three good or bad voice clips.
				Randomizer r = new Randomizer(0, 2);
				int random = r.getRandom();
				if (target.GetComponent<ObjectSequence>().CurrentChildIndex == corItemNr)
				{
					Debug.Log("ok");
					sManager.Play(goodSounds[random]);
					Instantiate(goodEffect).transform.position=eggs[counter].transform.position;
					eggs[counter].transform.DOScale(new Vector3(0, 0, 0), 0.05f).SetEase(Ease.Linear);
					for (int i = 0; i < allAnsGr[counter].Length; i++)
					{
						allAnsGr[counter][i].transform.DOScale(new Vector3(0, 0, 0), 0.05f).SetEase(Ease.Linear).SetDelay(0.05f * i);
					}

					jepu.Play("idle_question_jepu");

					// Clicks lock at once, and the run resumes after 1 s.
					Invoke("continueTravel", 1f);
					canClick = false;

					counter++;


				}
				else
				{
					Debug.Log("not ok");
					// The item is remembered so clicking it again adds no further mistake.
					clickedAlready.Add(target);
					badClicks++;
					jepu.Play("bad_question_jepu");
					sManager.Play(badSounds[random]);
				}
			}
		}

	}

	private void continueTravel()
	{

		stopped = false;
		jepu.Play("run_jepu");
		jepu.gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
	}

	// Update is called once per frame
	void Update()
	{
		if (dead)
		{
			return;

		}
		if (!stopped)
		{
			// Jump input only counts while running.
			if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2) || Input.GetKeyDown(KeyCode.Space))
			{

				addJumpForce();
			}
		}
		// Progress as a percentage of the x at which the finish is detected; x = 132.2 gives 50.
		bar.precentage = body.transform.position.x / 264.4f * 100;
		Camera.main.transform.position = new Vector3(jepu.gameObject.transform.position.x + cameraOffset, Camera.main.transform.position.y, Camera.main.transform.position.z);
		// Because Update returns early while dead is set, a fall triggers once, and the respawn
		// follows 0.5 s later.
		if (body.transform.position.y < -3.4f)
		{
			jepu.Play("fall_jepu");
			sManager.Play(fallFXClip);
			dead = true;
			Invoke("replayFromBegining", 0.5f);

		}

		// Past x 264.4 both flags are set, so input and the speed reset stop while finalRun tweens
		// the body.
		if (body.transform.position.x > 264.4f)
		{
			dead = true;
			stopped = true;
			finalRun();
		}
	}


	private void finalRun()
	{
		// Puts the character at ground height and tweens it to x 276 over 2.3 s.
		body.transform.position=new Vector3(body.transform.position.x,-3.208706f,0f);
		jepu.Play("run_jepu");
		body.transform.DOMove(new Vector3(276f,body.transform.position.y,0f), 2.3f).SetEase(Ease.Linear);
		// 2.35 s leaves the 2.3 s tween time to finish first.
		Invoke("endGameGood", 2.35f);
	}

	private void endGameGood()
	{
		Debug.Log("GOOD END");
		// Reports 17 answers with the mistake count.
		StarCounter.setAnswers(17, badClicks);
		Navigator.getInstance().LoadLevel("StarsView");
		jepu.Play("idle_question_jepu");
	}

	private void replayFromBegining()
	{
		Debug.Log("restart");
		// Respawns at the left flag of the pair whose x range holds the character; if flags[0] is
		// at 10 and flags[1] at 50, a fall at 30 restarts at 10.
		for (int i = 0; i < flags.Length; i++)
		{
			if (i + 1 < flags.Length)
			{
				if (jepu.gameObject.transform.position.x > flags[i].transform.position.x && jepu.gameObject.transform.position.x < flags[i + 1].transform.position.x)
				{
					jepu.transform.position = new Vector3(flags[i].transform.position.x, -3.17f, 0f);
					dead = false;
					canJump = true;
					continueTravel();
					// A fall counts as a mistake only the first time per flag.
					if(!alreadyFallen.Contains(flags[i]))
					{
						alreadyFallen.Add(flags[i]);
						badClicks++;
					}
				}
			}
			else if (jepu.gameObject.transform.position.x > flags[4].transform.position.x)
			{
				// Past the last flag, the respawn is at flags[4].
				jepu.transform.position = new Vector3(flags[4].transform.position.x, -3.17f, 0f);
				dead = false;
				canJump = true;
				continueTravel();
				if (!alreadyFallen.Contains(flags[i]))
				{
					alreadyFallen.Add(flags[i]);
					badClicks++;
				}
			}
		}
		
	}

	private void LateUpdate()
	{
		if (dead)
		{
			return;

		}
		if (!stopped)
		{
			// Sets only horizontal velocity, so jumps and gravity keep the vertical part.
			body.velocity = new Vector2(speed, body.velocity.y);
			// Limits tilt to between −25 and 25 degrees.
			body.rotation = Mathf.Clamp(body.rotation, -25, 25);
		}
	}
}
