/*
 * Shows a set number of flowers or balloons inside one clickable frame and records them in
 * activeElements, which the level reads to build prompt keys. Highlighting swaps between the
 * frame's two background sprites.
 */
using EduUtils.Visual;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.GameUtil;
using UnityEngine.UI;

public class PuzzleFrame : MonoBehaviour
{
    public ObjectSequence[] flowers;
    public ObjectSequence[] baloons;
    public GameObject[] backgroundSprites;

    /// <summary>
    /// Holds the shown elements in array order, so activeElements[0] is always the first entry of
    /// the chosen array.
    /// </summary>
    [ReadOnly]
    public List<ObjectSequence> activeElements;
    public void showElements(int type, int count, int difficulty, int color = 0)
    {
        foreach (ObjectSequence l in flowers)
        {
            l.gameObject.SetActive(false);
        }
        foreach (ObjectSequence l in baloons)
        {
            l.gameObject.SetActive(false);
        }

        // Everything is hidden and the list is rebuilt, so no element from an earlier question
        // stays visible.
        activeElements = new List<ObjectSequence>();
        ObjectSequence[] targetType;
        if (type == 0)
        {
            targetType = flowers;
        }
        else
        {
            targetType = baloons;
        }

        // count must not exceed the length of the chosen array, because the first count entries
        // are shown.
        if (difficulty == 0)
        {
            Randomizer r;
            // The range comes from the first element's child count, so every element of the type
            // needs at least that many children.
            r = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(1, targetType[0].children.Length);
            for (int i = 0; i < count; i++)
            {
                activeElements.Add(targetType[i]);
                targetType[i].gameObject.SetActive(true);
                targetType[i].CurrentChildIndex = (uint)r.getRandom(false) - 1;
            }
        } else
        {
            for (int i = 0; i < count; i++)
            {
                activeElements.Add(targetType[i]);
                targetType[i].gameObject.SetActive(true);
                // In hard mode, every shown element gets the same child index given as color, so
                // the frame shows one colour.
                targetType[i].CurrentChildIndex = (uint)color;
            }
        }
    }

    public void setHighlight(int status)
    {
        // A status of 1 shows the highlight sprite; any other value shows the normal one.
        if(status == 1)
        {
            this.backgroundSprites[0].SetActive(false);
            this.backgroundSprites[1].SetActive(true);
        }else
        {
            this.backgroundSprites[1].SetActive(false);
            this.backgroundSprites[0].SetActive(true);
        }
    }
}
