/*
 * Runs one multiple-choice card round in which a voice prompt names a target and the player clicks
 * the card that shows it. OnEnable draws a new target from cardRandom, plays the matching VOICE
 * clip, gives every card a random face and re-enables the card click handlers. Each valid click
 * locks input, plays the good or bad clip through the manager's SoundManager, and disables that
 * card. After the clip, CardClick is raised with the result, or input is only unlocked for repeat
 * mistakes. Start and OnEnable share the started flag, so the handlers are added once whichever
 * runs first.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Core;
using EduUtils.Events;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.GameUtil;

using UnityEngine;
using UnityEngine.Events;

public class BooringLevel : MonoBehaviour
{
      /// <summary>
      /// Each card is an ObjectSequence showing one child; the index of the shown child is what a
      /// click is judged by.
      /// </summary>
      public ObjectSequence[] cards;

     public AudioClip goodFX;
     public AudioClip badFX;

      public GameObject replayBtn;
      public FishiesLevelManager gameManager;
      
      /// <summary>
      /// Redrawn on every OnEnable. Its last block minus one is the target child index, which
      /// FishiesLevelManager also reads for the fun level's animal.
      /// </summary>
      public Randomizer cardRandom=new Randomizer(1,4);

      /// <summary>
      /// Cleared by a valid click and restored by nextStep or nextStepNoDispatch once the feedback
      /// clip is over, so clicks during the clip are ignored.
      /// </summary>
      [ReadOnly]
      public bool canClick=true;

      public event UnityAction<bool> CardClick;

      private bool lastGood;

      private SequenceMouseEvent[] mouseEventComponents;

      private bool started;
      // Start is called before the first frame update
      void Start()
      {
            // OnEnable can call Start before Unity does; without this guard the second call would
            // subscribe every handler twice.
            if (started)
            {
                  return;
            }

            replayBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += soundReplay;

            mouseEventComponents=new SequenceMouseEvent[cards.Length];
            
            for (int i = 0; i < cards.Length; i++)
            {
                  SequenceMouseEvent m = cards[i].gameObject.GetOrAddComponent<SequenceMouseEvent>();
                  mouseEventComponents[i] = m;
                  m.MouseEvent += cardClick;
            }

            started = true;
      }

      /// <summary>
      /// Voice prompt started by the last OnEnable; the replay button restarts this same sound.
      /// </summary>
      private AudibleSound curSound;
      private void soundReplay(GameObject target, MouseEventType type)
      {
            if (type == MouseEventType.MOUSE_DOWN)
            {
                  if (canClick)
                  {
                        if(curSound!=null)
                        {
                              curSound.Stop();
                        }

                        curSound.Play();

                  }
            }
      }

      /// <summary>
      /// Cards already clicked wrongly this round; recreated empty on each OnEnable.
      /// </summary>
      private List<ObjectSequence> badClicksList;
      private void cardClick(ObjectSequence target, MouseEventType type)
      {
            if (type == MouseEventType.MOUSE_DOWN)
            {
                  if (canClick)
                  {
                        // With no subscriber the click is ignored completely: input stays unlocked
                        // and the card stays enabled.
                        if (CardClick != null)
                        {
                              canClick = false;
                              int lastClick = (int) target.CurrentChildIndex;

                       
                              // If the last draw was 3, only a card currently showing child index
                              // 2 counts as good.
                              lastGood = lastClick == cardRandom.randomRule.getLastBlock()-1;

                              if (lastGood)
                              {
                                   Debug.Log("good click");
                                   // The dispatch is scheduled 0.8 s before the good clip ends, so
                                   // a 2.0 s clip raises CardClick after 1.2 s.
                                   Invoke("nextStep", gameManager.sManager.Play(gameManager.goodFXBooringLevelClip).Sound.Length-.8f);
                              }
                              else
                              {
                                    Debug.Log("bad click");

                                    // Only the first wrong click on a card raises
                                    // CardClick(false), which the manager counts as a mistake; any
                                    // later wrong click on it only unlocks input.
                                    if (!badClicksList.Contains(target))
                                    {
                                          badClicksList.Add(target);
                                          Invoke("nextStep", gameManager.sManager.Play(gameManager.badFXBooringLevelClip).Sound.Length);
                                    }
                                    else
                                    {
                                          Invoke("nextStepNoDispatch", gameManager.sManager.Play(gameManager.badFXBooringLevelClip).Sound.Length);
                                    }
                              }

                              // The clicked card stops taking clicks until the next OnEnable turns
                              // its handler back on.
                              target.gameObject.GetComponent<SequenceMouseEvent>().enabled = false;
                              
                        }
                  }
            }
      }

      private void nextStep()
      {

            CardClick(lastGood);
            canClick = true;
      }

      private void nextStepNoDispatch()
      {
            canClick = true;
      }
      /// <summary>
      /// Runs each time the manager activates this object, including before Start on the first
      /// activation, so Start is forced here.
      /// </summary>
      private void OnEnable()
      {
            if (!started)
            {
                  Start();
            }

            badClicksList = new List<ObjectSequence>();




            canClick = true;

            // Separate from cardRandom, so each card's face is drawn independently of the target.
            Randomizer r = new Randomizer(1,4);

            cardRandom.getRandom();

            Debug.Log("Asking for:" + cards[0].children[cardRandom.randomRule.getLastBlock()-1].name);

            // The VOICE clip is looked up by the name of the target child on the first card, so
            // clip names must match child names.
            curSound = gameManager.sManager.getLayerByName("VOICE").getSoundByName(cards[0].children[cardRandom.randomRule.getLastBlock()-1].name).Play();
            foreach ( ObjectSequence card in cards)
            {
                  card.setCurrentChildIndex(r.getRandom()-1);
            }

            foreach (SequenceMouseEvent mMouseEvent in mouseEventComponents)
            {
                  mMouseEvent.enabled = true;
            }
      }
}
