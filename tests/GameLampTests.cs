/*
 * Tests cap7game1, where a spoken question asks for a number of one kind of object, and in round
 * two also of one colour. The player selects that many items and presses check. Question reads the
 * count, the object and the colour from the words heard and from the items' colour effects. Answer
 * clicks the items and reads how the monkey head looks. The tests use them to answer every
 * question and to check selection and repeated checks.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class GameLampTests : Play
{
    static readonly string[] Objects1 = { "cup", "key", "ring", "rock" };
    static readonly string[] Objects2 = { "vase", "crown", "bell" };

    /// <summary>Waits for the whole question; the items that answer it, rocks of different frames first.</summary>
    (int count, GameObject[] fitting) Question(int round)
    {
        string thing = AwaitPrompt(round == 1 ? Objects1 : Objects2);
        var heard = Heard(Out);
        // The count is the last heard word that parses as an integer.
        int count = int.Parse(heard.Last(h => int.TryParse(h, out _)));
        var colours = Find("SCRIPT").GetComponent<MagicLamp>().allColors;
        // Round one compares no colour, so default is never used there. In round two, the index of
        // the last heard colour name in Scenes.LampColours picks the matching entry of the lamp's
        // allColors.
        var colour = round == 1 ? default : colours[System.Array.IndexOf(Scenes.LampColours, heard.Last(Scenes.LampColours.Contains))];
        var fitting = Enumerable.Range(1, 10).Select(i => Find($"lvl{round}/item{i}"))
            .Where(g => Shown(g).StartsWith(thing) && (round == 1 || g.GetComponentInChildren<_2dxFX_Color>()._Color == colour))
            .GroupBy(Shown).SelectMany(g => g.Select((item, i) => (item, i))).OrderBy(p => p.i).Select(p => p.item).ToArray();
        return (count, fitting);
    }

    static bool Answer((int count, GameObject[] fitting) q, int leaveOut = 0)
    {
        // Clicks count minus leaveOut items, so a leaveOut of 1 submits one item too few.
        foreach (var item in q.fitting.Take(q.count - leaveOut)) Click(item);
        Click("checkBtn");
        return Shown(Find("monkeyHead")) == "happy";
    }

    [Fact]
    public void TwoRoundsOfCountingEndInStarsView()
    {
        Load("cap7game1");
        for (int round = 1; round <= 2; round++)
            for (int q = 0; q < (round == 1 ? 4 : 5); q++)
            {
                var question = Question(round);
                if (round == 1 && q == 0)
                {
                    Assert.False(Answer(question, leaveOut: 1));
                    // The same count minus one items are clicked again before the full answer; the
                    // second test shows that a second click deselects an item.
                    foreach (var item in question.fitting.Take(question.count - 1)) Click(item);
                }
                Assert.True(Answer(question));
            }
        Wait(1.6f);
        EndsInStarsView(1);
    }

    [Fact]
    public void SecondClickDeselectsWrongChecksCountOnceAndAnyRockCounts()
    {
        Load("cap7game1");
        var first = Question(1);
        Click(first.fitting[0]);
        Assert.NotNull(GameObject.Find("circle(Clone)"));
        Click(first.fitting[0]);
        Assert.Null(GameObject.Find("circle(Clone)"));
        Click(first.fitting[0]);
        Click("checkBtn");
        Click("checkBtn");
        // Pressing check twice on the same wrong selection gives one bad.
        Assert.Single(Heard(Out), "bad");
        // Clicking the item again deselects it, so Answer starts from an empty selection.
        Click(first.fitting[0]);
        Assert.True(Answer(first));
        for (int q = 1; q < 4; q++) Assert.True(Answer(Question(1)));
        Assert.Contains("corObj: 3", Out);
    }
}
