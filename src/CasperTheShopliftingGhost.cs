/*
 * Runs a word-to-item shopping game. Each item slot shows a random product, and each question
 * plays a spoken product name that the player must click. Start registers the sounds, randomizes
 * the item slots and hooks the click handlers, then askQ picks an item, matches the text sequence
 * to it and opens clicks after the prompt. A right click tweens the item into the basket and, when
 * the tween completes, asks the next question. Wrong clicks change Casper's pose briefly and are
 * counted for the final score.
 */
using EduUtils.GameUtil;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using UnityEngine.SceneManagement;

using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.Interface.Navigation;

public class CasperTheShopliftingGhost : MonoBehaviour
{
    /// <summary>
    /// The number of questions askQ puts before the game ends.
    /// </summary>
    public int toAsk = 5;
  
    /// <summary>
    /// The order of itemsS must follow the order of text.children, because prompts and replays
    /// index itemsSounds by text.CurrentChildIndex.
    /// </summary>
    public AudioClip[] itemsS = new AudioClip[12];
    public AudioClip[] goodS = new AudioClip[3];
    public AudioClip[] badS = new AudioClip[3];

    /// <summary>
    /// itemRandom picks which product each slot shows, and qRandom picks which slot is asked; both
    /// draws start at 1 and are reduced by one to index.
    /// </summary>
    private Randomizer itemRandom = new Randomizer(1, 12);
    private Randomizer qRandom = new Randomizer(1, 7);

    private SoundClip[] itemsSounds = new SoundClip[12];
    private SoundClip[] goodSounds = new SoundClip[3];
    private SoundClip[] badSounds = new SoundClip[3];

    /// <summary>
    /// Items already moved to the basket; itemClick ignores them.
    /// </summary>
    private List<GameObject> inTheBasket = new List<GameObject>();

    /// <summary>
    /// Only x and y are used, as the end point of the two basket tweens.
    /// </summary>
    public Vector3 targetPosition;

    public ObjectSequence[] items;
    public ObjectSequence text;

    public ObjectSequence casper;

    [ReadOnly]
    public int asked;

    private SoundManager sManager;
    public bool canClick;

    public ParticleSystemCleaner goodEffectPrefab; 
    public AudioClip bg;
    private SoundClip bgClip;

    public GameObject replaySoundBtn;

    private AudibleSound curSound;
    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;
        for(int i = 0; i < itemsS.Length; i++)
        {
            itemsSounds[i] = sManager.addSound(itemsS[i], "VOICE");
        }

        for (int i = 0; i < goodS.Length; i++)
        {
            goodSounds[i] = sManager.addSound(goodS[i], "VOICE");
        }

        for (int i = 0; i < badS.Length; i++)
        {
            badSounds[i] = sManager.addSound(badS[i], "VOICE");
        }

        replaySoundBtn.AddComponent<MouseEventSystem>().MouseEvent += replaySound;

        foreach ( ObjectSequence s in this.items)
        {
            // Each slot shows a random one of the 12 products, so two slots may show the same
            // product.
            s.CurrentChildIndex = (uint)this.itemRandom.getRandom(false)-1;
            s.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += itemClick;
        }
        askQ();
    }

    private List<ObjectSequence> badClicksList;
    private int badClicks = 0;
    /// <summary>
    /// The replay is allowed only when clicks are open. It stops the current voice first, so
    /// prompts never overlap.
    /// </summary>
    private void replaySound(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.DOWN && canClick)
        {
            if(curSound != null)
            {
                curSound.Stop();
            }
            curSound = sManager.Play(itemsSounds[(int)text.CurrentChildIndex]);
        }
    }
    private void itemClick(ObjectSequence target, MouseEventType type)
    {
        // Presses count only after the prompt has played and only on items not yet in the basket.
        if (type == MouseEventType.DOWN && canClick && !inTheBasket.Contains(target.gameObject))
        {
            // Picks the same index for whichever good or bad clip plays, within the three-entry
            // sound arrays.
            var soundLottery = new Randomizer(0, 2);
            int random = soundLottery.getRandom(false);


            // A click is right when the item's shown child has the same name as the text's current
            // child.
            if (target.CurrentChild.name == text.CurrentChild.name)
            {
                Debug.Log("good click");
                // A higher sorting order draws the picked item above the others while it moves.
                target.CurrentChild.GetComponent<SpriteRenderer>().sortingOrder = 1;

                if(curSound != null)
                {
                    curSound.Stop();
                }
                sManager.Play(goodSounds[random]);
                canClick = false;
                casper.CurrentChildIndex = 1;
                // The item moves along x for half a second, then along y after a half-second
                // delay. Only the y tween calls itemTweenDone, so the next question waits for
                // both.
                target.transform.DOMoveX(targetPosition.x, 0.5f).SetEase(Ease.Linear);
                target.transform.DOMoveY(targetPosition.y, 0.5f).SetEase(Ease.Linear).SetDelay(0.5f).OnComplete(itemTweenDone);
                Instantiate(goodEffectPrefab, target.transform.position, default(Quaternion));

                inTheBasket.Add(target.gameObject);
            }
            else
            {
                // Only the first wrong click on each item per question counts; askQ clears this
                // list.
                if (!this.badClicksList.Contains(target))
                {
                    // Casper switches to pose 2 and casperToNormal returns him to pose 0 after one
                    // second.
                    this.casper.CurrentChildIndex = 2;
                    StartCoroutine(casperToNormal());

                    if(curSound != null)
                    {
                        curSound.Stop();
                    }
                    badClicks++;
                    curSound = sManager.Play(badSounds[random]);
                    this.badClicksList.Add(target);
                }


                
            }
        }
    }

    IEnumerator casperToNormal()
    {
        yield return new WaitForSeconds(1.0f);
        this.casper.CurrentChildIndex = 0;
    }

    private void itemTweenDone()
    {
        casper.CurrentChildIndex = 0;
        askQ();
    }
    /// <summary>
    /// After toAsk questions the game scores against 20 and switches to the stars scene.
    /// </summary>
    private void askQ()
    {
        if(this.asked >= toAsk)
        {
            Debug.Log("end game good!");
            StarCounter.setAnswers(20, badClicks);
            Navigator.getInstance().LoadLevel("StarsView");
            return;
        }

        badClicksList = new List<ObjectSequence>();
        // The draw is read back through getLastBlock, which picks the asked slot.
        this.qRandom.getRandom(false);

        int foundedIndex = -1;

        // Searches for the text child named like the asked item's product. If none matches,
        // foundedIndex stays at -1 and the exception below is thrown.
        for(int i = 0; i < text.children.Length; i++)
        {
            if(text.children[i].name == items[this.qRandom.randomRule.getLastBlock()-1].CurrentChild.name)
            {
                foundedIndex = i;
            }
        }

        if(foundedIndex == -1)
        {
            throw new System.Exception("Somethign went wrong, couldnt find text called:" + items[this.qRandom.randomRule.getLastBlock() - 1].CurrentChild.name);
        }

        text.setCurrentChildIndex(foundedIndex);



        Debug.Log("asking for: " + text.CurrentChild.name);

        // Playing the prompt returns its sound, and that sound's length delays click so answering
        // opens after the prompt.
        Invoke("click", this.sManager.Play(this.itemsSounds[(int)this.text.CurrentChildIndex]).Sound.Length);
    

        // The count rises only after a question is actually asked, so after toAsk questions the
        // next askQ call ends the game.
        this.asked++;
      
    }

    private void click()
    {
        this.canClick = true;
    }

}
