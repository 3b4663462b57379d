/*
 * Runs a two-level counting game in which a spoken prompt asks the player to circle a number of
 * matching objects and then press a check button; level 2 also asks for a colour. Start registers
 * every clip with the SoundManager and opens level 1. Each putQ method fills the ten object slots
 * with shuffled frames and starts a chain of Invoke-driven voice steps that ends in click, which
 * enables selection. selector toggles circles and keeps allSelected, and the check handlers
 * compare it with corNr, corObj and corColorNr. A right answer moves the objects into the bag and
 * schedules the next question, while a wrong one is counted at most once per question; four right
 * answers lead to level 2, and five more end the game. The flags canClick, canClickOnCheck,
 * canStartSound and newSound are shared by the voice chain, the NewSound coroutine and the input
 * handlers, and decide which of them may act.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Sound;
using Random = UnityEngine.Random;
using EduUtils.Common;
using EduUtils.Interface.Navigation;


public class MagicLamp : MonoBehaviour
{
    //Game obj
    public GameObject[] levels = new GameObject[2];
    public GameObject clickEffect, starsEffect, soundReplayBtn, checkBtn;
    /// <summary>
    /// Both arrays share initPos and circles, which have ten entries and are indexed by an object's
    /// position in the array of the active level.
    /// </summary>
    public GameObject[] lvl1Objects = new GameObject[10], lvl2Objects = new GameObject[10];
    public GameObject smoke, circle, bagPos, monkeyHead;

    //Color utils
    public Color[] allColors = { new Color(0, 0, 0, 1), new Color(-0.4f, -0.7f, -1, 1), new Color(1, -1, -1, 1), new Color(1, -1, 1, 1), new Color(1, 1, -1, 1), new Color(0, -0.5f, 1, 1), new Color(-1, -0.2f, -1, 1) };

    //Random utils
    Randomizer objRandLvl1 = new Randomizer(0, 3), objRandLvl2 = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(0, 2), colorRand = new Randomizer(0, 6);
    /// <summary>
    /// corNr is the asked count, corObj the frame index of the asked object kind, and corColorNr an
    /// index into allColors used only in level 2. The voice for a count is nrSound[corNr - 2], so a
    /// corNr of 2 plays nrSound[0].
    /// </summary>
    int corColorNr, corNr, corObj;

    //Other utils
    GameObject[] circles = new GameObject[10];
    /// <summary>
    /// Objects that currently carry a selection circle; a new list is made for each question.
    /// </summary>
    List<GameObject> allSelected = new List<GameObject>();
    /// <summary>
    /// canClick is set by click() once the prompt has finished, and canClickOnCheck is true while
    /// at least one object is selected.
    /// </summary>
    bool canClick, canClickOnCheck;
    /// <summary>
    /// Starting positions are restored before every question, because correctly chosen objects are
    /// moved onto the bag.
    /// </summary>
    Vector3[] initPos = new Vector3[10];
    /// <summary>
    /// One frame index per object slot, built in slot order and then shuffled.
    /// </summary>
    List<int> frames = new List<int>();
    /// <summary>
    /// counter counts right answers in the current level; curLevel is 0 or 1 and decides which
    /// object array, check handler and voice chain are in use.
    /// </summary>
    int counter, curLevel;

    //SoundUtils
    public AudioClip[] nrS = new AudioClip[9], colorS = new AudioClip[7], lvl1S = new AudioClip[4], lvl2S = new AudioClip[3];
    public AudioClip bg, goodFX, badFX, clickFX;
    SoundManager sManager;
    SoundClip[] nrSound = new SoundClip[9], colorSound = new SoundClip[7], lvl1Sound = new SoundClip[4], lvl2Sound = new SoundClip[3];
    SoundClip goodFXClip, badFXClip, clickFXClip, bgClip;
    AudibleSound curSound;
    /// <summary>
    /// badClicks counts questions with at least one wrong check. globCounter counts right answers
    /// over both levels, so it identifies the current question, and badGlobCountList holds the
    /// values that have already been penalised.
    /// </summary>
    int badClicks;
    List<int> badGlobCountList = new List<int>();
    int globCounter;
    AudibleSound currentSound;
    /// <summary>
    /// Set when a new question queues its prompt; a voice step that still runs from the previous
    /// chain sees it and stops instead of continuing.
    /// </summary>
    bool newSound;
    /// <summary>
    /// False while a prompt chain is playing, which blocks replay and makes NewSound wait.
    /// </summary>
    bool canStartSound = true;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        // The voice arrays below are filled in the same order as the inspector clip arrays, so an
        // index means the same thing in both.
        bgClip = sManager.addSound(bg, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;
        soundReplayBtn.AddComponent<MouseEventSystem>().MouseEvent += replaySound;
        for (int a = 0; a < nrS.Length; a++)
        {
            nrSound[a] = sManager.addSound(nrS[a], "VOICE");
        }
        for (int a = 0; a < colorS.Length; a++)
        {
            colorSound[a] = sManager.addSound(colorS[a], "VOICE");
        }
        for (int a = 0; a < lvl1S.Length; a++)
        {
            lvl1Sound[a] = sManager.addSound(lvl1S[a], "VOICE");
        }
        for (int a = 0; a < lvl2S.Length; a++)
        {
            lvl2Sound[a] = sManager.addSound(lvl2S[a], "VOICE");
        }
        doGameLvl1();
    }

    void replaySound(GameObject target, MouseEventType type)
    {
        // Replay works only once selection is open and no other prompt chain is running.
        if (type == MouseEventType.MouseDown && canClick == true && canStartSound == true)
        {
            canStartSound = false;
            sManager.StopAll();
            if (currentSound != null)
            {
                currentSound.Stop();
            }
            // Replay restarts the chain from the number, and the level decides whether the object
            // name or the colour follows.
            currentSound = sManager.Play(nrSound[corNr - 2]);
            if (curLevel == 0)
            {
                Invoke("nextSound", currentSound.Sound.Length);
            }
            else
            {
                Invoke("nextSound1", currentSound.Sound.Length);
            }
        }
    }

    void doGameLvl1()
    {
        smoke.transform.localScale = new Vector3(0f, 0f, 0f);
        for (int a = 0; a < levels.Length; a++)
        {
            levels[a].SetActive(false);
        }
        for (int a = 0; a < lvl1Objects.Length; a++)
        {
            lvl1Objects[a].transform.localScale = new Vector3(0f, 0f, 0f);
            // These subscriptions stay in place until doGameLvl2 removes them.
            lvl1Objects[a].AddComponent<MouseEventSystem>().MouseEvent += selector;
            initPos[a] = lvl1Objects[a].transform.position;
        }
        checkBtn.AddComponent<MouseEventSystem>().MouseEvent += checkLvl1;
        levels[0].SetActive(true);
        smoke.transform.DOScale(new Vector3(1, 1, 0), 0.7f).SetEase(Ease.OutBack);
        // The first question waits 1.2 s, which is longer than the 0.7 s smoke tween.
        Invoke("putQLvl1", 1.2f);
    }

    void putQLvl1()
    {
        monkeyHead.GetComponent<ObjectSequence>().setCurrentChildIndex(0);
        allSelected = new List<GameObject>();
        frames = new List<int>();
        // allSame is how many slots get the correct kind, and corNr is drawn with a lower bound of
        // 2 and allSame as its upper bound. For example, allSame 5 with corNr 3 gives five slots
        // of corObj, five of another kind, and an answer of three.
        Randomizer objNr = new Randomizer(3, 9);
        int allSame = objNr.getRandom();
        Debug.Log("allSame: " + allSame);
        Randomizer goodNr = new Randomizer(2, allSame);
        corNr = goodNr.getRandom();
        corObj = objRandLvl1.getRandom();
        Debug.Log("corObj: " + corObj);

        // Above 6, all ten slots get the correct kind and corNr is drawn again between 6 and 9, so
        // the task becomes counting out part of a uniform set.
        if (allSame > 6)
        {
            goodNr = new Randomizer(6, 9);
            corNr = goodNr.getRandom();
            for (int a = 0; a < lvl1Objects.Length; a++)
            {
                // When corObj is 3, each slot gets its own frame from Randomizer(3, 8), and
                // checkLvl1 accepts any frame of 3 or more for this kind.
                if (corObj == 3)
                {
                    Randomizer randRocks = new Randomizer(3, 8);
                    int rock = randRocks.getRandom();
                    frames.Add(rock);
                }
                else
                {
                    frames.Add(corObj);
                }
            }
        }
        else
        {
            for (int a = 0; a < allSame; a++)
            {
                if (corObj == 3)
                {
                    Randomizer randRocks = new Randomizer(3, 8);
                    int rock = randRocks.getRandom();
                    frames.Add(rock);
                }
                else
                {
                    frames.Add(corObj);
                }
            }
            // A second kind different from corObj fills the rest; the loop draws again until they
            // differ.
            Randomizer randGoodObj = new Randomizer(0, 3);
            int randObj = randGoodObj.getRandom();
            while (randObj == corObj)
            {
                randObj = randGoodObj.getRandom();
            }
            for (int a = allSame; a < lvl1Objects.Length; a++)
            {
                if (randObj == 3)
                {
                    Randomizer randRocks = new Randomizer(3, 8);
                    int rock = randRocks.getRandom();
                    frames.Add(rock);
                }
                else
                {
                    frames.Add(randObj);
                }
            }
        }
        Debug.Log("corNr: " + corNr);
        // frames always has exactly lvl1Objects.Length entries (allSame plus the rest, or one per
        // slot), so after the shuffle each slot gets one entry.
        ArrayUtils.randomizeList(ref frames);
        for (int a = 0; a < lvl1Objects.Length; a++)
        {
            lvl1Objects[a].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)frames[a];
            lvl1Objects[a].transform.position = initPos[a];
            lvl1Objects[a].transform.DOScale(new Vector3(1, 1, 0), 0.3f).SetEase(Ease.OutBack).SetDelay(0.05f * a);
        }
        // NewSound waits until any earlier chain has finished or been aborted before it plays the
        // number.
        newSound = true;
        StartCoroutine(NewSound(nrSound[corNr - 2], "nextSound"));
    }


    /// <summary>
    /// Second step of the level 1 prompt: it plays the object name and then schedules click. A
    /// stale step that finds newSound set stops the sound, clears newSound (which releases
    /// NewSound's wait) and ends its chain.
    /// </summary>
    void nextSound()
    {
        sManager.StopAll();
        if (currentSound != null && canStartSound == false && newSound == true)
        {
            currentSound.Stop();
            newSound = false;
            return;
        }
        currentSound = sManager.Play(lvl1Sound[corObj]);
        Invoke("click", currentSound.Sound.Length);
    }

    /// <summary>
    /// Last step of every prompt chain: it allows replay and selection again.
    /// </summary>
    void click()
    {
        sManager.StopAll();
        canStartSound = true;
        canClick = true;
    }

    /// <summary>
    /// Toggles selection. An empty circles slot means the object is not selected, so clicking slot
    /// 4 twice first adds a circle and the object, then destroys the circle and removes the object.
    /// </summary>
    void selector(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown && canClick == true)
        {
            sManager.Play(clickFXClip);
            GameObject allEff = Instantiate(clickEffect);
            allEff.transform.position = target.transform.position;
            int index = 0;
            if (curLevel == 0)
            {
                index = System.Array.IndexOf(lvl1Objects, target);
            }
            else
            {
                index = System.Array.IndexOf(lvl2Objects, target);
            }
            if (circles[index] == null)
            {
                GameObject newCircle = Instantiate(circle);
                newCircle.transform.position = target.transform.position;
                circles[index] = newCircle;
                allSelected.Add(target);
            }
            else
            {
                Destroy(circles[index]);
                allSelected.Remove(target);
            }

            // The check button only reacts while at least one object is selected.
            if (allSelected.Count < 1)
            {
                canClickOnCheck = false;
            }
            else
            {
                canClickOnCheck = true;
            }
        }
    }

    /// <summary>
    /// The count must equal corNr before the frames are compared. For example, with corNr 3 and
    /// three objects circled, the answer passes only if every frame equals corObj, or, when corObj
    /// is 3, every frame is 3 or more.
    /// </summary>
    void checkLvl1(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown && canClickOnCheck == true)
        {
            if (allSelected.Count == corNr)
            {
                //verify array
                bool ok = true;
                for (int a = 0; a < allSelected.Count; a++)
                {
                    if (corObj != 3)
                    {
                        if (allSelected[a].GetComponent<ObjectSequence>().CurrentChildIndex != (uint)corObj)
                        {
                            ok = false;
                        }
                    }
                    else
                    {
                        if (corObj == 3 && allSelected[a].GetComponent<ObjectSequence>().CurrentChildIndex < 3)
                        {
                            ok = false;
                        }
                    }
                }
                if (ok == true)
                {
                    Debug.Log("ok");
                    monkeyHead.GetComponent<ObjectSequence>().setCurrentChildIndex(1);
                    canClickOnCheck = false;
                    canClick = false;
                    // A replay's pending steps end with the answer, so its click can't open
                    // selection before the next question has been asked.
                    CancelInvoke();
                    canStartSound = true;
                    for (int a = 0; a < allSelected.Count; a++)
                    {
                        allSelected[a].transform.DOMove(new Vector3(bagPos.transform.position.x, bagPos.transform.position.y, 0f), 0.3f).SetEase(Ease.OutBack);
                        allSelected[a].transform.DOScale(new Vector3(0.5f, 0.5f, 0f), 0.3f).SetEase(Ease.OutBack);
                    }
                    Invoke("effectMaker", 0.3f);
                    // The destroyed circles stay in the array, but Unity compares destroyed
                    // objects equal to null, so selector treats those slots as free.
                    for (int a = 0; a < circles.Length; a++)
                    {
                        Destroy(circles[a]);
                    }

                    // Raising globCounter lets a wrong answer on the next question be counted
                    // again.
                    counter++;
                    globCounter++;
                    if (counter == 4)
                    {
                        Debug.Log("next level");
                        // The objects shrink at 0.4 s and the smoke shrinks from 1 s to 1.5 s;
                        // level 2 starts at 1.5 s.
                        Invoke("scaleItDown", 0.4f);
                        smoke.transform.DOScale(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.OutBack).SetDelay(1f);
                        Invoke("doGameLvl2", 1.5f);
                    }
                    else
                    {
                        Invoke("scaleItDown", 0.4f);
                        Invoke("putQLvl1", 1.2f);
                    }
                }
                else
                {
                    monkeyHead.GetComponent<ObjectSequence>().setCurrentChildIndex(2);
                    Debug.Log("not ok objects");
                    doBadClick();
                }
            }
            else
            {
                monkeyHead.GetComponent<ObjectSequence>().setCurrentChildIndex(2);
                Debug.Log("not ok number");
                doBadClick();
            }
        }
    }

    /// <summary>
    /// Plays the error sound and counts a miss only for the first wrong check of a question,
    /// because later ones share the same globCounter.
    /// </summary>
    void doBadClick()
    {
        if (!badGlobCountList.Contains(globCounter))
        {
            sManager.Play(badFXClip);
            badClicks += 1;
            badGlobCountList.Add(globCounter);
            Debug.Log("Counted bad click");
        }
    }

    /// <summary>
    /// Runs 0.3 s after the move, which is when the 0.3 s tweens into the bag end, and shows stars
    /// just above the bag.
    /// </summary>
    void effectMaker()
    {
        sManager.Play(goodFXClip);
        GameObject currStar = Instantiate(starsEffect);
        currStar.transform.position = new Vector3(bagPos.transform.position.x, bagPos.transform.position.y + 1.256f, 0f);
    }

    /// <summary>
    /// Shrinks the level 1 objects with a 0.05 s stagger per slot.
    /// </summary>
    void scaleItDown()
    {
        for (int a = 0; a < lvl1Objects.Length; a++)
        {
            lvl1Objects[a].transform.DOScale(new Vector3(0, 0, 0), 0.3f).SetEase(Ease.OutBack).SetDelay(0.05f * a);
        }
    }

    /// <summary>
    /// Moves the input handlers from the level 1 objects and checkLvl1 to the level 2 objects and
    /// checkLvl2, and overwrites initPos with the level 2 positions. lvl1Objects must have at least
    /// as many entries as lvl2Objects.
    /// </summary>
    void doGameLvl2()
    {
        for (int a = 0; a < levels.Length; a++)
        {
            levels[a].SetActive(false);
        }
        for (int a = 0; a < lvl2Objects.Length; a++)
        {
            initPos[a] = lvl2Objects[a].transform.position;
            lvl2Objects[a].transform.localScale = new Vector3(0f, 0f, 0f);
            lvl1Objects[a].GetComponent<MouseEventSystem>().MouseEvent -= selector;
            lvl2Objects[a].AddComponent<MouseEventSystem>().MouseEvent += selector;
        }
        // Setting curLevel makes selector and replay use the level 2 array and voice chain, and
        // counter starts again from zero.
        curLevel = 1;
        counter = 0;
        checkBtn.GetComponent<MouseEventSystem>().MouseEvent -= checkLvl1;
        checkBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += checkLvl2;
        levels[1].SetActive(true);
        smoke.transform.DOScale(new Vector3(1, 1, 0), 0.7f).SetEase(Ease.OutBack);
        Invoke("putQLvl2", 1.2f);
    }

    /// <summary>
    /// Random.Range(0, 10) &lt; 5 picks one of two question types with even odds. In the first, the
    /// kinds differ and every object has colour corColorNr. In the second, every object is corObj
    /// and the colours differ, so only a match on both frame and colour is correct.
    /// </summary>
    void putQLvl2()
    {
        allSelected = new List<GameObject>();
        frames = new List<int>();
        monkeyHead.GetComponent<ObjectSequence>().setCurrentChildIndex(0);
        // allSame and corNr are drawn as in level 1, but allSame comes from Randomizer(3, 6).
        Randomizer myRand = new Randomizer(3, 6);
        int allSame = myRand.getRandom();
        Randomizer goodNr = new Randomizer(2, allSame);
        corNr = goodNr.getRandom();
        Debug.Log("corNr: " + corNr);
        corObj = objRandLvl2.getRandom();
        Debug.Log("corObj: " + corObj);
        corColorNr = colorRand.getRandom();
        Debug.Log("corColorNr: " + corColorNr);
        if (Random.Range(0, 10) < 5)
        {
            Randomizer colorSecond = new Randomizer(0, 2);
            int colorObj = colorSecond.getRandom();
            for (int a = 0; a < lvl2Objects.Length; a++)
            {
                if (a < allSame)
                {
                    frames.Add(corObj);
                }
                else
                {
                    // colorObj is drawn once before the loop, so every non-matching slot gets the
                    // same other kind.
                    while (colorObj == corObj)
                    {
                        colorObj = colorSecond.getRandom();
                    }
                    frames.Add(colorObj);
                }
            }
            ArrayUtils.randomizeList(ref frames);
            for (int a = 0; a < lvl2Objects.Length; a++)
            {
                lvl2Objects[a].GetComponent<ObjectSequence>().setCurrentChildIndex(frames[a]);
                // The colour is applied to the child shown after the frame change, so it must
                // follow setCurrentChildIndex.
                lvl2Objects[a].GetComponent<ObjectSequence>().CurrentChild.GetComponentInChildren<_2dxFX_Color>()._Color = allColors[corColorNr];
            }
        }
        else
        {
            List<int> changeColor = new List<int>();
            Randomizer colorSecond = new Randomizer(0, 6);
            int colorObj = colorSecond.getRandom();

            for (int a = 0; a < lvl2Objects.Length; a++)
            {
                lvl2Objects[a].GetComponent<ObjectSequence>().setCurrentChildIndex(corObj);
                if (a < allSame)
                {
                    changeColor.Add(corColorNr);
                }
                else
                {
                    // In this branch too, one other colour is shared by every slot that doesn't
                    // match.
                    while (colorObj == corColorNr)
                    {
                        colorObj = colorSecond.getRandom();
                    }
                    changeColor.Add(colorObj);
                }
            }
            // Here the colours are shuffled, since every slot already shows corObj.
            ArrayUtils.randomizeList(ref changeColor);
            for (int a = 0; a < lvl2Objects.Length; a++)
            {
                lvl2Objects[a].GetComponent<ObjectSequence>().CurrentChild.GetComponentInChildren<_2dxFX_Color>()._Color = allColors[changeColor[a]];
            }
        }
        for (int a = 0; a < lvl2Objects.Length; a++)
        {
            lvl2Objects[a].transform.position = initPos[a];
            lvl2Objects[a].transform.DOScale(new Vector3(1, 1, 0), 0.3f).SetEase(Ease.OutBack).SetDelay(0.05f * a);
        }
        newSound = true;
        // The level 2 chain plays the number, then the colour (nextSound1), then the object
        // (nextSound2), and ends in click.
        StartCoroutine(NewSound(nrSound[corNr - 2], "nextSound1"));
    }

    /// <summary>
    /// Waits until the previous chain has either been aborted (newSound cleared by a stale step) or
    /// has finished (canStartSound set by click), plays the number, and schedules the next step
    /// after the clip's length. After a right answer canStartSound is already true, so the wait
    /// ends at once.
    /// </summary>
    IEnumerator NewSound(SoundClip currentNewSound, string methodName)
    {
        yield return new WaitUntil(() => newSound == false || canStartSound == true);
        Debug.Log("a");
        newSound = false;
        canStartSound = false;
        currentSound = sManager.Play(currentNewSound);
        Invoke(methodName, currentSound.Sound.Length);
    }
    /// <summary>
    /// Second step of the level 2 prompt: it plays the colour name, unless a newer prompt is
    /// pending.
    /// </summary>
    void nextSound1()
    {
        sManager.StopAll();
        if (currentSound != null && canStartSound == false && newSound == true)
        {
            currentSound.Stop();
            newSound = false;
            return;
        }
        currentSound = sManager.Play(colorSound[corColorNr]);
        Invoke("nextSound2", currentSound.Sound.Length);
    }

    /// <summary>
    /// Third step: it plays the object name and then schedules click.
    /// </summary>
    void nextSound2()
    {
        sManager.StopAll();
        if (currentSound != null && canStartSound == false && newSound == true)
        {
            currentSound.Stop();
            newSound = false;
            return;
        }
        currentSound = sManager.Play(lvl2Sound[corObj]);
        Invoke("click", currentSound.Sound.Length);
    }

    /// <summary>
    /// Any selected object that doesn't match both frame and colour fails the check at once;
    /// otherwise the number of matches must equal corNr. For example, with corNr 3, three matching
    /// objects pass and two matching ones fail.
    /// </summary>
    void checkLvl2(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown && canClickOnCheck == true)
        {
            int counterObj = 0;
            for (int a = 0; a < allSelected.Count; a++)
            {
                if (allSelected[a].GetComponent<ObjectSequence>().CurrentChildIndex == (uint)corObj && allSelected[a].GetComponent<ObjectSequence>().CurrentChild.GetComponentInChildren<_2dxFX_Color>()._Color == allColors[corColorNr])
                {
                    counterObj++;
                }
                else
                {
                    monkeyHead.GetComponent<ObjectSequence>().setCurrentChildIndex(2);
                    Debug.Log("not ok");
                    doBadClick();
                    return;
                }
            }
            if (counterObj == corNr)
            {
                Debug.Log("ok");
                monkeyHead.GetComponent<ObjectSequence>().setCurrentChildIndex(1);
                canClickOnCheck = false;
                canClick = false;
                // As in checkLvl1, pending voice steps are dropped before sound is allowed again.
                CancelInvoke();
                canStartSound = true;
                for (int a = 0; a < allSelected.Count; a++)
                {
                    allSelected[a].transform.DOMove(new Vector3(bagPos.transform.position.x, bagPos.transform.position.y, 0f), 0.3f).SetEase(Ease.OutBack);
                    allSelected[a].transform.DOScale(new Vector3(0.5f, 0.5f, 0f), 0.3f).SetEase(Ease.OutBack);
                }
                Invoke("effectMaker", 0.3f);
                for (int a = 0; a < circles.Length; a++)
                {
                    Destroy(circles[a]);
                }
                globCounter++;
                counter++;
                // Five right answers in level 2 end the game.
                if (counter == 5)
                {
                    Invoke("doEndGameGood", 1.5f);
                }
                else
                {
                    Invoke("scaleItDown2", 0.4f);
                    Invoke("putQLvl2", 1.2f);
                }
            }
            else
            {
                Debug.Log("not ok");
                doBadClick();
                monkeyHead.GetComponent<ObjectSequence>().setCurrentChildIndex(2);
            }
        }
    }

    void doEndGameGood()
    {
        // 9 is the total number of questions: four in level 1 and five in level 2.
        StarCounter.setAnswers(9, badClicks);
        Navigator.getInstance().LoadLevel("StarsView");
    }

    /// <summary>
    /// Shrinks the level 2 objects with the same 0.05 s stagger as scaleItDown.
    /// </summary>
    void scaleItDown2()
    {
        for (int a = 0; a < lvl2Objects.Length; a++)
        {
            lvl2Objects[a].transform.DOScale(new Vector3(0, 0, 0), 0.3f).SetEase(Ease.OutBack).SetDelay(0.05f * a);
        }
    }

    void Update()
    {

    }
}
