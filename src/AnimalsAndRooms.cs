/*
 * Runs a three-level listen-and-pick game. Each round plays a voice prompt, lets the player choose
 * among four buttons, and on a correct pick reveals the matching scene object before the next
 * round starts. Start registers all audio and opens level one. Each doGameLvlN shows its level
 * container, hooks click handlers onto its buttons and calls putQLvlN, which either builds the
 * next round or, once the round counter runs out, fades to the next level. Shared fields carry
 * round state between handlers: curLvl, corAnimNr, counter, the click-enable flags and the lists
 * of already clicked targets; level three adds a second step where the chosen object must be
 * matched to one of four rooms.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface.Navigation;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = System.Random;

public class AnimalsAndRooms : MonoBehaviour
{

    /// <summary>
    /// Index of the active level, 0 to 2; replaySound uses it to pick the sound array, and each
    /// putQLvlN advances it when its level ends.
    /// </summary>
    private int curLvl = 0;

    /// <summary>
    /// Index of the asked item in the current level's sound and object arrays; click handlers
    /// compare a button's ObjectSequence index against it.
    /// </summary>
    private int corAnimNr;

    public GameObject[] levels = new GameObject[3];

    /// <summary>
    /// Set by click() only after the prompt has played and cleared on a correct answer, so buttons
    /// ignore clicks while a prompt plays or while the next round is pending.
    /// </summary>
    private bool canClick = false;

    /// <summary>
    /// Rounds started in the current level; it is incremented before the end check, so a limit of 7
    /// gives six rounds and a limit of 9 gives eight.
    /// </summary>
    private int counter;
    
    public GameObject[] lvl1Btns = new GameObject[4];
    public GameObject[] lvl2Btns = new GameObject[4];
    public GameObject[] lvl3Btns = new GameObject[4];
    
    public GameObject soundReplayBtn;

    /// <summary>
    /// Objects revealed on a correct answer, indexed by the same number as the matching voice clip
    /// in lvl1S, lvl2S and lvl3S.
    /// </summary>
    public GameObject[] lvl1Obj = new GameObject[11];
    public GameObject[] lvl2Obj = new GameObject[12];
    public GameObject[] lvl3Obj = new GameObject[8];
    
    /// <summary>
    /// Room targets for level three; a room's position in this array is compared with corRoomIndex.
    /// </summary>
    public GameObject[] lvl3Rooms = new GameObject[4];

    /// <summary>
    /// Picks the asked item in level one; it is a field, so it persists across rounds, unlike the
    /// per-round Randomizer used for wrong options.
    /// </summary>
    private Randomizer animToAsk = new Randomizer(0, 10);
    
    /// <summary>
    /// Even item indices for level two; each pairs with the next odd index, and putQLvl2 asks for
    /// one member of a pair.
    /// </summary>
    private int[] animToAskLvl2 = { 0, 2, 4, 6, 8, 10 };

    private Randomizer toAskLvl2 = new Randomizer(0, 5);

    private Randomizer objRand = new Randomizer(0, 7);
    
    /// <summary>
    /// Highlight objects parallel to each level's button array: clicking button i hides the others
    /// and activates entry i.
    /// </summary>
    public GameObject[] lvl1Cadru = new GameObject[4];
    public GameObject[] lvl2Cadru = new GameObject[4];
    public GameObject[] lvl3Cadru = new GameObject[4];
    
    public SpriteRenderer screenFade;

    public GameObject clickEffect;
    public GameObject animalEffect;
    public AudioClip bg;
    public AudioClip goodFX;
    public AudioClip badFX;
    
    
    public AudioClip[] lvl1S = new AudioClip[11];
    public AudioClip[] lvl2S = new AudioClip[12];
    public AudioClip[] lvl3S = new AudioClip[8];

    /// <summary>
    /// True between a correct object pick and a correct room pick in level three; replaySound also
    /// accepts clicks while it is set.
    /// </summary>
    private bool canClickOnRoom;

    /// <summary>
    /// Room expected for the current level-three object, derived from corAnimNr in putQLvl3.
    /// </summary>
    private int corRoomIndex;

    /// <summary>
    /// Button whose object was picked correctly in level three; checkRoomLvl3 reads its
    /// ObjectSequence index to reveal the matching object.
    /// </summary>
    private GameObject curObject;

    /// <summary>
    /// Targets already clicked in the current round; clicks on them are ignored, so one button is
    /// penalized at most once per round. Each putQLvlN recreates the list.
    /// </summary>
    private List<GameObject> clickedAlready;
    private List<GameObject> clickedAlreadyRoom;

    /// <summary>
    /// Clips registered on the VOICE layer, index-aligned with lvl1S, lvl2S and lvl3S.
    /// </summary>
    private SoundClip[] soundsLvl1 = new SoundClip[11];
    private SoundClip[] soundsLvl2 = new SoundClip[12];
    private SoundClip[] soundsLvl3 = new SoundClip[8];
    
    
    private SoundManager sManager;
    
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip bgClip;
    /// <summary>
    /// Sound started by the replay button; each new round and each replay stops it first, so a
    /// replayed prompt doesn't keep playing over the next one.
    /// </summary>
    private AudibleSound curSound;
    /// <summary>
    /// Wrong clicks summed over all three levels and handed to StarCounter when the game ends.
    /// </summary>
    private int badClicks;
    // Start is called before the first frame update
    void Start()
    {
        // Clears the sound manager before registering this scene's clips; the background clip
        // loops on the BACKGROUND layer, turned down to 0.126 volume.
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        
        sManager.Play(bgClip).loop = true;

        for (int i = 0; i < lvl1S.Length; i++)
        {
            soundsLvl1[i] = sManager.addSound(lvl1S[i], "VOICE");
        }
        
        for (int i = 0; i < lvl2S.Length; i++)
        {
            soundsLvl2[i] = sManager.addSound(lvl2S[i], "VOICE");
        }
        
        for (int i = 0; i < lvl3S.Length; i++)
        {
            soundsLvl3[i] = sManager.addSound(lvl3S[i], "VOICE");
        }
        // Hides every level container so that only the one opened by doGameLvlN is visible.
        for (int i = 0; i < levels.Length; i++)
        {
            levels[i].SetActive(false);
        }
        // One replay button serves all levels; replaySound reads curLvl to choose the clip.
        soundReplayBtn.AddComponent<MouseEventSystem>().MouseEvent += replaySound;
        doGameLvl1();
    }

    private void doGameLvl1()
    {
        // curLvl is still 0 here, so this opens the first level.
        levels[curLvl].SetActive(true);
        for (int i = 0; i < lvl1Obj.Length; i++)
        {
            lvl1Obj[i].SetActive(false);
        }
        for (int i = 0; i < lvl1Btns.Length; i++)
        {
            // Handlers are attached at runtime by adding a MouseEventSystem component to each
            // button; every handler acts only on CLICK events.
            lvl1Btns[i].AddComponent<MouseEventSystem>().MouseEvent += checkLvl1;
        }

        putQLvl1();
    }

    private void replaySound(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            // Replay works only once a prompt has finished, and also during the room step of level
            // three.
            if (canClick || canClickOnRoom)
            {
                if (curSound != null)
                {
                    curSound.Stop();
                }

                if (curLvl == 0)
                {
                    curSound = sManager.Play(soundsLvl1[corAnimNr]);
                }
                else if (curLvl == 1)
                {
                    curSound = sManager.Play(soundsLvl2[corAnimNr]);
                }
                else
                {
                    curSound = sManager.Play(soundsLvl3[corAnimNr]);
                }
            }
        }

    }
    private void putQLvl1()
    {
        if (curSound != null)
        {
            curSound.Stop();
        }
        counter++;
        // The counter reaches 7 after the sixth round's correct answer, which ends level one.
        if (counter == 7)
        {
            Debug.Log("go to LVL2");
            curLvl++;
            counter = 0;
            corAnimNr = 0;
            screenFade.gameObject.SetActive(true);
            // DOTween fades the overlay in over 0.8 s and swaps levels once it is fully opaque;
            // the second tween starts at 0.9 s and fades it back out, so the swap happens behind a
            // covered screen.
            screenFade.DOFade(1f, 0.8f).OnComplete(doGameLvl2);
            screenFade.DOFade(0f, 0.8f).SetDelay(0.9f);
        }
        else
        {
            // A fresh list makes buttons that were penalized in the previous round clickable
            // again.
            clickedAlready = new List<GameObject>();
            for (int i = 0; i < lvl1Cadru.Length; i++)
            {
                lvl1Cadru[i].SetActive(false);
            }

            corAnimNr = animToAsk.getRandom();
            // Three wrong options are drawn by rejection: a draw equal to corAnimNr is discarded
            // by decrementing i, so the loop repeats until three non-matching values are added.
            // Wrong options are not checked against each other.
            Randomizer pos = new Randomizer(0, 10);
            List<int> ans = new List<int>();
            ans.Add(corAnimNr);
            for (int i = 0; i < 3; i++)
            {
                int rand = pos.getRandom();

                if (rand == corAnimNr)
                {
                    i--;
                }
                else
                {
                    ans.Add(rand);
                }
            }

            // Shuffles the options so the correct answer lands on a random button; ans[i] goes to
            // button i.
            ArrayUtils.randomizeList(ref ans);

            for (int i = 0; i < lvl1Btns.Length; i++)
            {
                lvl1Btns[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)ans[i];
            }

            Debug.Log(corAnimNr);
            ans.printList();

            // Invoke delays click() by the prompt's length, so the buttons are enabled only after
            // the question has been heard.
            Invoke("click", sManager.Play(soundsLvl1[corAnimNr]).Sound.Length);
        }
    }

    void click()
    {
        canClick = true;
    }
    private void checkLvl1(GameObject target,MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            if (canClick)
            {
                // A correct pick clears canClick, so only wrong picks need to be added to the list
                // below.
                if (!clickedAlready.Contains(target))
                {
                    Instantiate(clickEffect).transform.position = target.transform.position;
                    for (int i = 0; i < lvl1Cadru.Length; i++)
                    {
                        lvl1Cadru[i].SetActive(false);
                    }

                    // The clicked button's position selects the highlight at the same index.
                    int targetIndex = Array.IndexOf(lvl1Btns, target);
                    lvl1Cadru[targetIndex].SetActive(true);
                    if (target.GetComponent<ObjectSequence>().CurrentChildIndex == corAnimNr)
                    {
                        Debug.Log("ok");
                        sManager.Play(goodFXClip);
                        // The button's option value also indexes lvl1Obj, which reveals that
                        // object and places the effect at its position.
                        lvl1Obj[(int)target.GetComponent<ObjectSequence>().CurrentChildIndex].SetActive(true);
                        Instantiate(animalEffect).transform.position =
                            lvl1Obj[(int)target.GetComponent<ObjectSequence>().CurrentChildIndex].transform.position;
                        canClick = false;
                        // A one-second pause before the next round lets the good sound and the
                        // effect play.
                        Invoke("putQLvl1",1f);
                    }
                    else
                    {
                        Debug.Log("not ok");
                        badClicks++;
                        clickedAlready.Add(target);
                        sManager.Play(badFXClip);
                    }
                }
            }
        }
    }

    private void doGameLvl2()
    {
        for (int i = 0; i < levels.Length; i++)
        {
            levels[i].SetActive(false);
        }
        levels[curLvl].SetActive(true);
        for (int i = 0; i < lvl2Obj.Length; i++)
        {
            lvl2Obj[i].SetActive(false);
        }
        for (int i = 0; i < lvl2Btns.Length; i++)
        {
            lvl2Btns[i].AddComponent<MouseEventSystem>().MouseEvent += checkLvl2;
        }

        putQLvl2();
    }
    
    private void putQLvl2()
    {
        if (curSound != null)
        {
            curSound.Stop();
        }
        counter++;
        // As in level one, 7 means six rounds have been answered.
        if (counter == 7)
        {
            Debug.Log("go to LVL3");
            curLvl++;
            counter = 0;
            corAnimNr = 0;
            screenFade.gameObject.SetActive(true);
            screenFade.DOFade(1f, 0.8f).OnComplete(doGameLvl3);
            screenFade.DOFade(0f, 0.8f).SetDelay(0.9f);
        }
        else
        {
            for (int i = 0; i < lvl2Cadru.Length; i++)
            {
                lvl2Cadru[i].SetActive(false);
            }
            clickedAlready = new List<GameObject>();
            List<int> ans = new List<int>();
            // Example: index 2 gives animToAskLvl2[2] = 4. Direction 0 asks for item 4 with 5 as
            // the extra option; direction 1 asks for item 5 with 4 as the extra option.
            int index = toAskLvl2.getRandom();
            Randomizer direction = new Randomizer(0, 1);
            int direc = direction.getRandom();
            if (direc == 0)
            {
                corAnimNr = animToAskLvl2[index];
                ans.Add(corAnimNr + 1);
            }
            else
            {
                corAnimNr = animToAskLvl2[index] + 1;
                ans.Add(corAnimNr - 1);
            }

            ans.Add(corAnimNr);
            
            // Two fillers are drawn, rejecting corAnimNr and its neighbours; for corAnimNr 4 that
            // rejects 3, 4 and 5.
            Randomizer pos = new Randomizer(0, 11);
            for (int i = 0; i < 2; i++)
            {
                int rand = pos.getRandom();

                if (rand == corAnimNr || rand == corAnimNr+1 || rand == corAnimNr-1)
                {
                    i--;
                }
                else
                {
                    ans.Add(rand);
                }
            }

            ArrayUtils.randomizeList(ref ans);

            for (int i = 0; i < lvl2Btns.Length; i++)
            {
                lvl2Btns[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)ans[i];
            }

            Debug.Log(corAnimNr);
            ans.printList();

            Invoke("click", sManager.Play(soundsLvl2[corAnimNr]).Sound.Length);
        }
    }
    private void checkLvl2(GameObject target,MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            if (canClick)
            {
                if (!clickedAlready.Contains(target))
                {
                    Instantiate(clickEffect).transform.position = target.transform.position;
                    for (int i = 0; i < lvl2Cadru.Length; i++)
                    {
                        lvl2Cadru[i].SetActive(false);
                    }

                    // Unlike level one, every clicked button is recorded, whether correct or not.
                    clickedAlready.Add(target);
                    int targetIndex = Array.IndexOf(lvl2Btns, target);
                    lvl2Cadru[targetIndex].SetActive(true);
                    if (target.GetComponent<ObjectSequence>().CurrentChildIndex == corAnimNr)
                    {
                        Debug.Log("ok");
                        sManager.Play(goodFXClip);
                        lvl2Obj[(int)target.GetComponent<ObjectSequence>().CurrentChildIndex].SetActive(true);
                        Instantiate(animalEffect).transform.position =
                            lvl2Obj[(int)target.GetComponent<ObjectSequence>().CurrentChildIndex].transform.position;
                        canClick = false;
                        Invoke("putQLvl2",1f);
                    }
                    else
                    {
                        badClicks++;
                        Debug.Log("not ok");
                        sManager.Play(badFXClip);
                    }
                }
            }
        }
    }
    
    private void doGameLvl3()
    {
        for (int i = 0; i < levels.Length; i++)
        {
            levels[i].SetActive(false);
        }
        levels[curLvl].SetActive(true);
        for (int i = 0; i < lvl3Obj.Length; i++)
        {
            lvl3Obj[i].SetActive(false);
        }
        for (int i = 0; i < lvl3Btns.Length; i++)
        {
            lvl3Btns[i].AddComponent<MouseEventSystem>().MouseEvent += checkLvl3;
        }
        // The rooms get their own handler, which acts only while canClickOnRoom is set.
        for (int i = 0; i < lvl3Rooms.Length; i++)
        {
            lvl3Rooms[i].AddComponent<MouseEventSystem>().MouseEvent += checkRoomLvl3;
        }

        putQLvl3();
    }
    
    private void putQLvl3()
    {
        if (curSound != null)
        {
            curSound.Stop();
        }
        counter++;
        // A limit of 9 means eight rounds. The end records the wrong clicks with StarCounter and
        // loads the StarsView scene through Navigator instead of fading.
        if (counter == 9)
        {
            Debug.Log("END GAME GOOD");
            curLvl++;
            counter = 0;
            StarCounter.setAnswers(60,badClicks);
            Navigator.getInstance().LoadLevel("StarsView");
        }
        else
        {
            clickedAlready = new List<GameObject>();
            // Room clicks are tracked separately, so a wrong room is penalized once per round.
            clickedAlreadyRoom = new List<GameObject>();
            for (int i = 0; i < lvl3Cadru.Length; i++)
            {
                lvl3Cadru[i].SetActive(false);
            }
            corAnimNr = objRand.getRandom();
            // Groups item indices into room indices: 6 goes to room 0, 2 and 5 to room 1, 0 and 3
            // to room 2, and anything else to room 3.
            if (corAnimNr == 6)
            {
                corRoomIndex = 0; //room 1
            }
            else if (corAnimNr == 2 || corAnimNr == 5)
            {
                corRoomIndex = 1; //room 2
            }
            else if (corAnimNr == 0 || corAnimNr == 3)
            {
                corRoomIndex = 2; //room 3
            }
            else
            {
                corRoomIndex = 3; //room 4
            }
            Randomizer pos = new Randomizer(0, 7);
            List<int> ans = new List<int>();
            ans.Add(corAnimNr);
            for (int i = 0; i < 3; i++)
            {
                int rand = pos.getRandom();

                if (rand == corAnimNr)
                {
                    i--;
                }
                else
                {
                    ans.Add(rand);
                }
            }

            ArrayUtils.randomizeList(ref ans);

            for (int i = 0; i < lvl3Btns.Length; i++)
            {
                lvl3Btns[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)ans[i];
            }

            Debug.Log(corAnimNr);
            ans.printList();

            Invoke("click", sManager.Play(soundsLvl3[corAnimNr]).Sound.Length);
        }
    }

    private void checkRoomLvl3(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            if (canClickOnRoom)
            {
                if (!clickedAlreadyRoom.Contains(target))
                {
                    // The room's array position is compared with corRoomIndex set in putQLvl3.
                    int targetIndex = Array.IndexOf(lvl3Rooms, target);
                    clickedAlreadyRoom.Add(target);
                    if (targetIndex == corRoomIndex)
                    {
                        Debug.Log("ok");
                        sManager.Play(goodFXClip);
                        Instantiate(animalEffect).transform.position = target.transform.position;
                        // Reveals the object picked in the first step, read from curObject's
                        // ObjectSequence index.
                        lvl3Obj[(int)curObject.GetComponent<ObjectSequence>().CurrentChildIndex].SetActive(true);
                        // Both flags are cleared so that neither step accepts clicks until the
                        // next round's prompt ends.
                        canClick = false;
                        canClickOnRoom = false;
                        Invoke("putQLvl3", 1f);
                    }
                    else
                    {
                        Debug.Log("not ok");
                        badClicks++;
                        sManager.Play(badFXClip);
                    }
                }
            }
        }
    }
    private void checkLvl3(GameObject target,MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            if (canClick)
            {
                if (!clickedAlready.Contains(target))
                {
                    Instantiate(clickEffect).transform.position = target.transform.position;
                    for (int i = 0; i < lvl3Cadru.Length; i++)
                    {
                        lvl3Cadru[i].SetActive(false);
                    }
                    clickedAlready.Add(target);
                    int targetIndex = Array.IndexOf(lvl3Btns, target);
                    lvl3Cadru[targetIndex].SetActive(true);
                    if (target.GetComponent<ObjectSequence>().CurrentChildIndex == corAnimNr)
                    {
                        Debug.Log("ok");
                        sManager.Play(goodFXClip);
                        // A correct object pick moves the round to the room step: curObject keeps
                        // the pick, buttons lock and rooms unlock, and replay still works through
                        // canClickOnRoom.
                        curObject = target;
                        canClickOnRoom = true;
                        canClick = false;
                    }
                    else
                    {
                        Debug.Log("not ok");
                        badClicks++;
                        sManager.Play(badFXClip);
                    }
                }
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
