/*
 * Runs a session of exactly two puzzle levels: one random easy level, then one random hard level,
 * followed by the stars screen. Level completion plays a particle effect, and the effect's done
 * event shows the next level. Bad clicks from every level are summed for the final score.
 */
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.UI;


using EduUtils.Sound;
using EduUtils.Interface.Navigation;

public class BooringPuzzleLevelManager : MonoBehaviour
{
    public BooringPuzzleLevel[] easyLevels;
    public BooringPuzzleLevel[] hardLevels;
    public ParticleSystemEvent goodEffect;

    [ReadOnly]
    public int levelsShown = 0;

    private Randomizer easyLevelRandom;
    private Randomizer hardLevelRandom;
    public AudioClip bg;
    /// <summary>
    /// Wrong clicks summed over both levels and passed to StarCounter at the end.
    /// </summary>
    private int badClicks = 0;
    private SoundManager sManager;
    private SoundClip bgClip;
    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        // The background clip loops at a low volume for the whole session.
        sManager.Play(bgClip).loop = true;
        easyLevelRandom = new Randomizer(1, easyLevels.Length);
        hardLevelRandom = new Randomizer(1, hardLevels.Length);

        for (int i = 0; i < easyLevels.Length; i++)
        {
            // Each level reports to the same two handlers, so whichever level is active drives
            // progress and scoring.
            easyLevels[i].LevelDone += LevelComplete;
            easyLevels[i].BadClick += doBadClick;
        }

        for (int i = 0; i < hardLevels.Length; i++)
        {
            hardLevels[i].LevelDone += LevelComplete;
            hardLevels[i].BadClick += doBadClick;
        }

        showLevel();
        // The next level is shown only after the effect finishes, not as soon as LevelDone fires.
        goodEffect.ParticleSystemDone += effetDone;
    }

    private void doBadClick()
    {
        this.badClicks++;
    }
    private void effetDone(ParticleSystemEvent target)
    {
        showLevel();
    }

    private void LevelComplete()
    {
        goodEffect.attachedParticleSystem.Play();
    }

    private void showLevel()
    {
        Debug.Log("Show level(" + levelsShown + ")!");
        foreach(BooringPuzzleLevel l in easyLevels)
        {
            l.gameObject.SetActive(false);
        }
        foreach(BooringPuzzleLevel l in hardLevels)
        {
            l.gameObject.SetActive(false);
        }

        // With levelsShown at 0, an easy level is shown; at 1, a hard level; at 2 or more, the
        // game is scored. The counter rises only when a level is shown.
        if (levelsShown < 1)
        {
            this.easyLevels[easyLevelRandom.getRandom(false) - 1].gameObject.SetActive(true);
        }
        else if (this.levelsShown < 2)
        {
            this.hardLevels[hardLevelRandom.getRandom(false) - 1].gameObject.SetActive(true);
        }else
        {
            // The score is taken against 36 with the summed bad clicks, and then the stars scene
            // loads.
            StarCounter.setAnswers(36, badClicks);
            Navigator.getInstance().LoadLevel("StarsView");
            Debug.Log("end game!");
            return;
        }

        this.levelsShown++;
    }   
}
