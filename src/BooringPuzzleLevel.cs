/*
 * Runs one counting-puzzle level: each question lights up three PuzzleFrame objects with flowers
 * or balloons, plays a spoken prompt, and waits for the player to click the matching frame. Start
 * registers the sounds, hides the puzzle pieces, hooks the frame and replay handlers, and asks the
 * first question. askQ fills the frames, sets askedFrame and schedules click so that canClick
 * turns true once the prompt has played. frameClick reveals one random piece for each right answer
 * until all are shown, then raises LevelDone. Each wrong frame clicked during a question raises
 * BadClick once.
 */
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface.Navigation;
using EduUtils.Sound;
using EduUtils.Visual;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class BooringPuzzleLevel : MonoBehaviour
{
    public int difficulty = 0;
    public PuzzleFrame[] frames;
    public GameObject[] puzzlePieces;
    public GameObject puzzleFrame;

    /// <summary>
    /// allS must have no more than 35 entries, because Start copies it by index into the fixed
    /// 35-slot allSounds array.
    /// </summary>
    public AudioClip[] allS = new AudioClip[35];
    /// <summary>
    /// Filled only for hard questions that show more than one element: a count clip and then a
    /// colour/name clip. soundReplay turns it into a playlist again.
    /// </summary>
    private SoundClipList curSounds = new SoundClipList();
    private SoundClip[] allSounds = new SoundClip[35];

    /// <summary>
    /// countRandom draws how many elements each frame shows, and frameRandom draws which of the
    /// three frames is asked in easy mode. askQ rebuilds either one when its pool runs low or runs
    /// out.
    /// </summary>
    private Randomizer countRandom = new Randomizer(1, 10);
    private Randomizer frameRandom = new Randomizer(1, 3);
    /// <summary>
    /// Built in Start rather than here, because its range depends on puzzlePieces.Length.
    /// </summary>
    private Randomizer pieceRandom;

    private SoundManager sManager;

    /// <summary>
    /// Set by askQ for every question. frameClick compares clicked frames against it by reference.
    /// </summary>
    [ReadOnly]
    public PuzzleFrame askedFrame;
    private SoundClip donePuzzleFXClip;
    private SoundClip badFXClip;
    /// <summary>
    /// Gates both answering and replay. askQ's scheduled click call sets it true after the prompt;
    /// a right answer sets it false until the next prompt ends.
    /// </summary>
    public bool canClick;

    public AudioClip donePuzzleFX;
    public AudioClip badFX;

    public event UnityEngine.Events.UnityAction LevelDone;
    public event UnityEngine.Events.UnityAction BadClick;

    public GameObject replayBtn;
    private AudibleSound currentPlaying;
    private SoundPlaylist currentPlaylist;

    /// <summary>
    /// Frames already clicked wrongly in the current question. askQ replaces it, so each frame can
    /// cost at most one bad click per question.
    /// </summary>
    private List<PuzzleFrame> badClicks;
    public void Start()
    {
        // The sound manager is reset before any clip is registered. The clips from the addSound
        // calls below are then looked up by name on the VOICE layer.
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        donePuzzleFXClip = sManager.addSound(donePuzzleFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        for (int i = 0; i < allS.Length; i++)
        {
            allSounds[i] = sManager.addSound(allS[i], "VOICE");
        }

        // Every piece starts hidden. Each right answer reveals one, and the level ends once all
        // are active.
        foreach (GameObject g in puzzlePieces)
        {
            g.SetActive(false);
        }

        foreach(PuzzleFrame l in frames)
        {
            // The same handler serves hover and press for every frame; the clicked frame arrives
            // as target.
            l.gameObject.GetOrAddComponent<PuzzleFrameMouseEvent>().MouseEvent += frameClick;
        }
        replayBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += soundReplay;

        MouseEventProccessor.Instance.captureMouseMouveEvents = true;

        pieceRandom = new Randomizer(1, puzzlePieces.Length, false);
        askQ();
    }

    private void frameClick(PuzzleFrame target, MouseEventType type)
    {
        // On hover, all highlights are cleared first so that only the frame under the pointer
        // stays highlighted.
        if (type == MouseEventType.ENTER)
        {
            foreach (PuzzleFrame l in frames)
            {
                l.setHighlight(0);
            }
            target.setHighlight(1);
        }

        if(type == MouseEventType.EXIT)
        {
            foreach (PuzzleFrame l in frames)
            {
                l.setHighlight(0);
            }
        }

        // Presses are ignored while the prompt is still playing or after a right answer, until
        // askQ's next scheduled click call.
        if (type == MouseEventType.DOWN && canClick)
        {
            if (target == askedFrame)
            {
                // The draw starts at 1, so subtracting one gives a zero-based piece index.
                puzzlePieces[pieceRandom.getRandom(false)-1].SetActive(true);
                // The level is complete only when no piece is still inactive.
                bool done = true;
                foreach(GameObject g in puzzlePieces)
                {
                    if (g.activeSelf == false)
                    {
                        done = false;
                    }
                }
                if (done == true)
                {
                    Debug.Log("level complete");
                    // The replay and frame handlers are unhooked, so no further clicks reach this
                    // level after it finishes.
                    replayBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent -= soundReplay;
                    sManager.Play(donePuzzleFXClip);
                    foreach (PuzzleFrame l in frames)
                    {
                        l.gameObject.GetOrAddComponent<PuzzleFrameMouseEvent>().MouseEvent -= frameClick;
                    }
                    this.puzzleFrame.SetActive(false);
                    if (LevelDone != null)
                    {
                        LevelDone();
                    }
                }
                else
                {
                    Debug.Log("good click");
                    // Clicks are blocked before askQ, so the new prompt plays out before the next
                    // answer counts.
                    canClick = false;
                    askQ();
                }
              
            }
            else
            {
                Debug.Log("bad click!");
                // Repeated clicks on the same wrong frame in one question play no sound and are
                // not counted again.
                if (!badClicks.Contains(target))
                {
                    badClicks.Add(target);
                    sManager.Play(badFXClip);
                    if (BadClick != null)
                    {
                        BadClick();
                    }
                    

                }
                
            }
        }
    }

    private void soundReplay(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClick)
        {
            Debug.Log(this.GetInstanceID());
            if (this.currentPlaying != null)
            {
                this.currentPlaying.Stop();
            }

            // The manager's levelsShown is still at most 1 while the first (easy) level is up, so
            // the easy prompt key is used. Later levels use the hard key format.
            if (GameObject.Find("SCRIPT").GetComponent<BooringPuzzleLevelManager>().levelsShown <= 1)
            {
                // The easy key is count, underscore, first element's object name; for example,
                // three elements of an object named Item give "3_Item".
                this.currentPlaying = this.sManager.getLayerByName("VOICE").getSoundByName(this.askedFrame.activeElements.Count.ToString() + "_" + this.askedFrame.activeElements[0].gameObject.name).Play();
            } else
            {
                if (this.askedFrame.activeElements.Count == 1)
                {
                    // For one element, the key adds the part of the current child's name before
                    // its first underscore; for example, child "A_B" on object Item gives
                    // "1_Item_A".
                    this.currentPlaying = this.sManager.getLayerByName("VOICE").getSoundByName(this.askedFrame.activeElements.Count.ToString() + "_" + this.askedFrame.activeElements[0].gameObject.name+"_"+this.askedFrame.activeElements[0].CurrentChild.name.Split('_')[0]).Play();

                }
                else
                {
                    if (this.currentPlaylist != null)
                    {
                        this.currentPlaylist.Stop();
                    }


                    // For several elements, the count clip and colour clip stored by askQ are
                    // played again as a playlist.
                    this.currentPlaylist = this.sManager.createPlaylist(this.curSounds.getList());
                    this.currentPlaylist.Play();
                }
            }
            
        }
        
    }

    private void askQ()
    {
        Debug.Log(this.GetInstanceID());
        badClicks = new List<PuzzleFrame>();
        curSounds = new SoundClipList();
        // countRandom is rebuilt once fewer than three numbers are left in it, and frameRandom
        // once it is empty.
        if (countRandom.randomRule.getNumbersLeft() < 3)
        {
            countRandom = new Randomizer(1, 10);
        }
        
        if(frameRandom.randomRule.hasNumbersLeft() == false)
        {
            frameRandom = new Randomizer(1, 3);
        }

      


        // Easy mode: all three frames show flowers with counts drawn separately, and one frame is
        // picked at random as the answer.
        if (this.difficulty == 0)
        {
          
            foreach (PuzzleFrame p in frames)
            {
                p.showElements(0, countRandom.getRandom(false), difficulty);
            }
            // frameRandom's 1-based draw picks one of the three frames.
            this.askedFrame = frames[frameRandom.getRandom(false) - 1];

            Debug.Log("asking for: " + askedFrame.activeElements.Count.ToString()+"_"+ askedFrame.activeElements[0].gameObject.name);

            if(this.currentPlaying != null)
            {
                this.currentPlaying.Stop();
            }
            // The prompt plays, and the same clip's length delays click, so answering opens only
            // after the prompt ends.
            this.currentPlaying = this.sManager.getLayerByName("VOICE").getSoundByName(askedFrame.activeElements.Count.ToString() + "_" + askedFrame.activeElements[0].gameObject.name).Play();

            var clip = this.sManager.getLayerByName("VOICE").getSoundByName(askedFrame.activeElements.Count.ToString() + "_" + askedFrame.activeElements[0].gameObject.name);
            Invoke("click", clip.Length);
        }else
        {
            
            // Hard mode: r picks a colour, and elementCount is shared by all frames. typeRandom
            // assigns the three roles (answer, wrong count, wrong colour) to the frames in random
            // order.
            var r = new Randomizer(1, 6);
            int elementCount = countRandom.getRandom(false);
            int type = r.getRandom(false);

            var typeRandom = new Randomizer(1,3);
            for(int i  = 0; i < 3; i++)
            {
                PuzzleFrame currentFrame = frames[typeRandom.getRandom(false)-1];
                if (i == 0)
                {
                    askedFrame = currentFrame;
                    // The first role is the answer: elementCount balloons in colour r's last draw.
                    currentFrame.showElements(1, elementCount, difficulty, r.randomRule.getLastBlock());
                }

                if (i == 1)
                {
                    // The second frame is the decoy with the same colour but a count off by one.
                    // At the ends of the range it moves inward, so 10 gives 9 and 1 gives 2;
                    // otherwise it goes up or down by one at even odds.
                    if(this.countRandom.randomRule.getLastBlock() == 10)
                    {
                        currentFrame.showElements(1, elementCount-1, difficulty, r.randomRule.getLastBlock());
                    }else if(this.countRandom.randomRule.getLastBlock() == 1)
                    {
                        currentFrame.showElements(1, elementCount+1, difficulty, r.randomRule.getLastBlock());
                    }else
                    {
                        if(UnityEngine.Random.value <= 0.5f)
                        {
                            currentFrame.showElements(1, elementCount - 1, difficulty, r.randomRule.getLastBlock());
                        }else
                        {
                            currentFrame.showElements(1, elementCount + 1, difficulty, r.randomRule.getLastBlock());
                        }
                    }
                    
                }

                if (i == 2)
                {
                    // The third frame keeps the count but takes a fresh colour from r, so it
                    // differs from the answer by colour.
                    currentFrame.showElements(1, elementCount, difficulty,r.getRandom(false));
                }
            }

        
            if(askedFrame.activeElements.Count == 0)
            {
                Debug.Log("a");
            } else if (askedFrame.activeElements.Count == 1)
            {
                if (this.currentPlaying != null)
                {
                    this.currentPlaying.Stop();
                }
                Debug.Log("asking for: " + askedFrame.activeElements.Count.ToString()+"_"+ this.askedFrame.activeElements[0].gameObject.name + "_" + this.askedFrame.activeElements[0].CurrentChild.name.Split('_')[0]);
                // With a single element, the prompt is one clip keyed as count, object name and
                // colour prefix.
                this.currentPlaying = this.sManager.getLayerByName("VOICE").getSoundByName(this.askedFrame.activeElements.Count.ToString() + "_" + this.askedFrame.activeElements[0].gameObject.name + "_" + this.askedFrame.activeElements[0].CurrentChild.name.Split('_')[0]).Play();
                var clip = this.sManager.getLayerByName("VOICE").getSoundByName(this.askedFrame.activeElements.Count.ToString() + "_" + this.askedFrame.activeElements[0].gameObject.name + "_" + this.askedFrame.activeElements[0].CurrentChild.name.Split('_')[0]);
                Invoke("click", clip.Length);
            }else
            {

                if (this.currentPlaylist != null)
                {
                    this.currentPlaylist.Stop();
                }
                Debug.Log("asking for: " + askedFrame.activeElements.Count.ToString()+", "+ this.askedFrame.activeElements[0].CurrentChild.name.Split('_')[0]+"_"+ this.askedFrame.activeElements[0].gameObject.name);
                // With several elements, the prompt is two clips played in order: the bare count,
                // then the colour prefix plus the object name.
                curSounds.Add(this.sManager.getLayerByName("VOICE").getSoundByName(askedFrame.activeElements.Count.ToString()));
                curSounds.Add(this.sManager.getLayerByName("VOICE").getSoundByName(this.askedFrame.activeElements[0].CurrentChild.name.Split('_')[0] + "_" + this.askedFrame.activeElements[0].gameObject.name));

                if(this.currentPlaylist != null)
                {
                    this.currentPlaylist.Stop();
                }
              
                currentPlaylist = this.sManager.createPlaylist(curSounds.getList());
                // Clicking opens after the whole playlist, so totalLength covers both clips.
                Invoke("click", currentPlaylist.totalLength);
                currentPlaylist.Play();
            }
        }
    }

    /// <summary>
    /// Called by name through Invoke once the prompt audio has had time to finish.
    /// </summary>
    private void click()
    {
        this.canClick = true;
    }


}
