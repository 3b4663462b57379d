/*
 * Runs a listening game where the player clicks the dwarf whose clothing colors match a spoken
 * phrase built from voice clips. Start registers the sounds and click handlers, then MakeDwarfs
 * colors every dwarf's shirt, pants and shoes, and askQ picks a dwarf and plays its phrase. A
 * correct click lights that dwarf's eyes and starts a particle effect whose completion calls askQ
 * again. Wrong clicks on unlit dwarfs are counted. canClick gates all input; the code sets it true
 * only in click, which runs after a delay once each question is asked. When every dwarf's eyes are
 * lit, level 0 moves to level 1 with fresh colors, and after level 1 the bad-click count goes to
 * StarCounter and the stars scene loads.
 */
using UnityEngine;
using EduUtils.Native;
using EduUtils;
using System;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Interface.Navigation;
using System.Collections.Generic;
using EduUtils.Sound;
using EduUtils.Architecture;

public class DwarfGame : MonoBehaviour {
	public Dwarf[] dwarfs;

    [Serializable]
    public struct DwarfColor {
        public float red;
        public float green;
        public float blue;
        public string name;


        public DwarfColor(float red, float green, float blue, string name) {
            this.red = red;
            this.green = green;
            this.blue = blue;
            this.name = name;
        }

        /// <summary>
        /// Only red, green and blue are compared, so two colors with different names but the same
        /// components are equal; the direct cast requires obj to be a DwarfColor.
        /// </summary>
        public override bool Equals(object obj) {
            DwarfColor other = (DwarfColor)obj;

            return other.red == this.red && this.green == other.green && this.blue == other.blue;
        }

        public override int GetHashCode() {
            // Equal colors have equal components and therefore equal hashes; for example red 1,
            // green 0.5, blue 0.5 gives RoundToInt(0.125) = 0 plus RoundToInt(2) = 2, so 2.
            return Mathf.RoundToInt(red * green * blue * blue) + Mathf.RoundToInt(red + green + blue);
        }
    }

    public DwarfColor[] predefColors;

	/// <summary>
	/// MakeDwarfs recreates this at each level, and askQ subtracts 1 from its draws to index
	/// dwarfs.
	/// </summary>
	private Randomizer dwarfRandom;

	/// <summary>
	/// The dwarf the current phrase describes; dwarfClick treats only a click on this dwarf as
	/// correct.
	/// </summary>
	public Dwarf selectedDwarf;
    [ReadOnly]
    public int currentLevel;
    [ReadOnly]
    public bool canClick = false;


    // ----------------------------------
    //              SOUNDS
    // ----------------------------------

    public AudioClip bg;
    public AudioClip goodFX;
    public AudioClip badFX;
    /// <summary>
    /// Start registers every clip on the VOICE layer, where askQ looks them up by name. The loop
    /// runs over allS.Length while allSounds is fixed at 14, so allS must not hold more than 14
    /// clips.
    /// </summary>
    public AudioClip[] allS = new AudioClip[14];
    private SoundClip[] allSounds = new SoundClip[14];

    /// <summary>
    /// Clips of the latest phrase, kept so replaySound can rebuild the same playlist.
    /// </summary>
    private List<SoundClip> curSounds = new List<SoundClip>(); 

    public GameObject replayBtn;
    
    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip bgClip;

    /// <summary>
    /// Dwarfs already penalized in the current question; askQ replaces it with an empty list each
    /// time.
    /// </summary>
    private List<Dwarf> badClicksList;
    /// <summary>
    /// Accumulates over both levels and is reported once at the end of the game.
    /// </summary>
    private int badClicks;

    void Start() {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;

        sManager.Play(bgClip).loop = true;

        for(int i = 0; i < allS.Length; i ++) {
            allSounds[i] = sManager.addSound(allS[i], "VOICE");
        }

        replayBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += replaySound;

        foreach(Dwarf d in dwarfs) {
            // Each dwarf's DwarfMouseEvent delivers the clicked Dwarf itself to dwarfClick.
            d.gameObject.AddComponent<DwarfMouseEvent>().MouseEvent += dwarfClick;
        }
        
        // MakeDwarfs must come first, because askQ draws from dwarfRandom, which MakeDwarfs
        // creates, and reads the colors it assigns.
        MakeDwarfs();
        askQ();
    }

    /// <summary>
    /// The one playlist currently playing; every path stops it before starting another, so phrases
    /// never overlap.
    /// </summary>
    SoundPlaylist currentPlaylist;

    /// <summary>
    /// Ignored while canClick is false, so the phrase cannot be replayed before the delay ends or
    /// during the success effect.
    /// </summary>
    void replaySound(GameObject target, MouseEventType type) {
        if (type == MouseEventType.CLICK && canClick) {
            if (currentPlaylist != null) currentPlaylist.Stop();

            currentPlaylist = sManager.createPlaylist(curSounds);
            currentPlaylist.Play();

        }
    }

    /// <summary>
    /// On a correct click, canClick goes false, which blocks all clicks until the next question's
    /// delay ends; the next question starts only when goodEffect raises ParticleSystemDone.
    /// ResetEvent runs before goodEffectDone is subscribed.
    /// </summary>
    void dwarfClick(Dwarf target, MouseEventType type) {
        if (type == MouseEventType.CLICK && canClick) {
            if(selectedDwarf == target) {
                selectedDwarf.eyes.SetActive(true);
                selectedDwarf.goodEffect.attachedParticleSystem.Play();
                selectedDwarf.goodEffect.ResetEvent();
                selectedDwarf.goodEffect.ParticleSystemDone += goodEffectDone;

                canClick = false;

                if (currentPlaylist != null) currentPlaylist.Stop();

                sManager.Play(goodFXClip); 
            } else {
                Debug.Log("bad click!");

                // A wrong dwarf counts only if its eyes are still off and it has not been
                // penalized this question, so repeated clicks on it add just one bad click.
                if (!target.eyes.activeSelf && ! badClicksList.Contains(target)) {
                    sManager.Play(badFXClip);
                    badClicksList.Add(target);
                    badClicks++;
                }
            }
        }
    }

    /// <summary>
    /// Stops the effect on the dwarf that was just found and moves on to the next question.
    /// </summary>
    void goodEffectDone(ParticleSystemEvent target) {
        selectedDwarf.goodEffect.attachedParticleSystem.Stop();

        askQ();
    }

    public void MakeDwarfs() {
        // Every dwarf's eyes are switched off here, so MakeDwarfs also resets the lit state for
        // the new level.
        dwarfRandom = new Randomizer(1, 7);
        Dwarf.ElementType[] elementTypes = { Dwarf.ElementType.SHIRT, Dwarf.ElementType.PANTS, Dwarf.ElementType.SHOES };
        if(currentLevel == 0) {
            foreach(Dwarf.ElementType elementType in elementTypes) {
                // Each element type gets its own Randomizer over the palette, and each dwarf takes
                // one draw from it, minus 1 to index predefColors.
                Randomizer myRandomizer = new Randomizer(1, predefColors.Length);
                foreach(Dwarf d in dwarfs) {
                    d.setColor(elementType, predefColors[myRandomizer.getRandom() - 1]);
                    d.eyes.SetActive(false);
                }
            }
        }
        else {
            Randomizer ruleRandomizer = new Randomizer(1, 3);
            // The returned value is discarded; afterwards only
            // ruleRandomizer.randomRule.getLastBlock is read.
            ruleRandomizer.getRandom();
            foreach(Dwarf.ElementType elementType in elementTypes) {
                Randomizer myRandomizer = new Randomizer(1, predefColors.Length);
                foreach(Dwarf d in dwarfs) {
                    // Only the element whose integer value equals that last block minus 1 draws
                    // with getRandom(true); the other elements use the plain draw.
                    if((int) elementType == ruleRandomizer.randomRule.getLastBlock() - 1) {
                        d.setColor(elementType, predefColors[myRandomizer.getRandom(true) - 1]);
                    } else {
                        d.setColor(elementType, predefColors[myRandomizer.getRandom() - 1]);
                    }
                    d.eyes.SetActive(false);
                }
            }
        }
    }

    void askQ() {
        badClicksList = new List<Dwarf>();

        Randomizer typeRandomizer = new Randomizer(1, 3);

        // Stays true only if every dwarf's eyes are active, meaning all dwarfs at this level have
        // been found.
        bool doReset = true;
        foreach(Dwarf d in dwarfs) {
            if(d.eyes.activeSelf == false) {
                doReset = false;
            }
        }

        if(doReset) {
            // Only levels 0 and 1 exist: finishing level 0 recolors the dwarfs for level 1, and
            // finishing level 1 ends the game and returns before any new phrase.
            if(currentLevel < 1) {
                currentLevel ++;
                MakeDwarfs();
            } else {
                Debug.Log("end game good!");
                StarCounter.setAnswers(42, badClicks);
                Navigator.getInstance().LoadLevel("StarsView");
                return;
            }
        }

        curSounds = new List<SoundClip>();

        if(currentLevel == 0) {
            selectedDwarf = dwarfs[dwarfRandom.getRandom() - 1];
            // The cast applies before the subtraction, so a draw of 1 yields the element type with
            // value 0.
            Dwarf.ElementType type1 = (Dwarf.ElementType) typeRandomizer.getRandom() - 1;
            string type1Str = type1.ToString();
            string color1Str = selectedDwarf.elementColors[type1].name;

            // Input opens 2.3 seconds after asking, whether or not the three-clip phrase has
            // finished.
            Invoke("click", 2.3f);

            // SHIRT takes the article das and the other types take die. Clips are looked up by the
            // color's name and by the enum's ToString, so the VOICE clips must carry exactly those
            // names.
            if(type1 == Dwarf.ElementType.SHIRT) {
                Debug.Log("ask: das " + color1Str + " " + type1Str);
                curSounds.Add(sManager.getLayerByName("VOICE").getSoundByName("das"));
                curSounds.Add(sManager.getLayerByName("VOICE").getSoundByName(color1Str));
                curSounds.Add(sManager.getLayerByName("VOICE").getSoundByName(type1Str));

                if(currentPlaylist != null) currentPlaylist.Stop();
                currentPlaylist = sManager.createPlaylist(curSounds);
                currentPlaylist.Play();
            } else {
                Debug.Log("ask: die " + color1Str + " " + type1Str);
                curSounds.Add(sManager.getLayerByName("VOICE").getSoundByName("die"));
                curSounds.Add(sManager.getLayerByName("VOICE").getSoundByName(color1Str));
                curSounds.Add(sManager.getLayerByName("VOICE").getSoundByName(type1Str));

                if(currentPlaylist != null) currentPlaylist.Stop();
                currentPlaylist = sManager.createPlaylist(curSounds);
                currentPlaylist.Play();
            }
            
        } else {
            selectedDwarf = dwarfs[dwarfRandom.getRandom() - 1];

            Dwarf.ElementType type1 = (Dwarf.ElementType) typeRandomizer.getRandom() - 1;
            string type1Str = type1.ToString();
            string color1Str = selectedDwarf.elementColors[type1].name;

            // The second type is drawn from the same typeRandomizer as the first and read from the
            // same selected dwarf.
            Dwarf.ElementType type2 = (Dwarf.ElementType) typeRandomizer.getRandom() - 1;
            string type2Str = type2.ToString();
            string color2Str = selectedDwarf.elementColors[type2].name;

            // das goes before whichever of the two types is SHIRT when exactly one is; every other
            // combination uses die for both.
            if(type1Str == "SHIRT" && type2Str != "SHIRT") {
                Debug.Log("ask: das " + color1Str + " " + type1Str + " und die " + color2Str + " " + type2Str);
                curSounds.Add(sManager.getLayerByName("VOICE").getSoundByName("das"));
                curSounds.Add(sManager.getLayerByName("VOICE").getSoundByName(color1Str));
                curSounds.Add(sManager.getLayerByName("VOICE").getSoundByName(type1Str));
                curSounds.Add(sManager.getLayerByName("VOICE").getSoundByName("und"));

                curSounds.Add(sManager.getLayerByName("VOICE").getSoundByName("die"));
                curSounds.Add(sManager.getLayerByName("VOICE").getSoundByName(color2Str));
                curSounds.Add(sManager.getLayerByName("VOICE").getSoundByName(type2Str));
            } else if (type1Str != "SHIRT" && type2Str == "SHIRT") {
                Debug.Log("ask: die " + color1Str + " " + type1Str + " und das " + color2Str + " " + type2Str);
                curSounds.Add(sManager.getLayerByName("VOICE").getSoundByName("die"));
                curSounds.Add(sManager.getLayerByName("VOICE").getSoundByName(color1Str));
                curSounds.Add(sManager.getLayerByName("VOICE").getSoundByName(type1Str));
                curSounds.Add(sManager.getLayerByName("VOICE").getSoundByName("und"));

                curSounds.Add(sManager.getLayerByName("VOICE").getSoundByName("das"));
                curSounds.Add(sManager.getLayerByName("VOICE").getSoundByName(color2Str));
                curSounds.Add(sManager.getLayerByName("VOICE").getSoundByName(type2Str));
            } else {
                Debug.Log("ask: die " + color1Str + " " + type1Str + " und die " + color2Str + " " + type2Str);
                curSounds.Add(sManager.getLayerByName("VOICE").getSoundByName("die"));
                curSounds.Add(sManager.getLayerByName("VOICE").getSoundByName(color1Str));
                curSounds.Add(sManager.getLayerByName("VOICE").getSoundByName(type1Str));
                curSounds.Add(sManager.getLayerByName("VOICE").getSoundByName("und"));

                curSounds.Add(sManager.getLayerByName("VOICE").getSoundByName("die"));
                curSounds.Add(sManager.getLayerByName("VOICE").getSoundByName(color2Str));
                curSounds.Add(sManager.getLayerByName("VOICE").getSoundByName(type2Str));
            }

            if(currentPlaylist != null) currentPlaylist.Stop();
            currentPlaylist = sManager.createPlaylist(curSounds);
            currentPlaylist.Play();

            // The phrase here has seven clips, and input opens after 4 seconds.
            Invoke("click", 4f);
        }
    }

    /// <summary>
    /// Invoke calls this by its string name, so renaming the method breaks both delayed calls in
    /// askQ.
    /// </summary>
    void click() {
        canClick = true;
    }


    // Update is called once per frame
    void Update () {
        
    }
}

/// <summary>
/// Specializes GenericMouseEvent for Dwarf so that the MouseEvent handler receives the Dwarf as its
/// target, matching dwarfClick's signature.
/// </summary>
public class DwarfMouseEvent : GenericMouseEvent<Dwarf> {
}
