/*
 * Tests cap2game1, which alternates card rounds with swim puzzles. In a card round the spoken sea
 * animal's card is clicked; in a swim puzzle markers are dragged and play runs the animal along a
 * path. CardRound and Swim are the shared steps. The output text is checked for starfish
 * collected, obstacles hit and each level's good or bad finish, and a third test times the shark's
 * movement.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameFishiesTests : Play
{
    static readonly string[] Sea = { "fish", "turtle", "seal", "dolphin" };
    static readonly string[] Cards = { "card1", "card2", "card3", "card4" };

    /// <summary>A card round answered right (after a wrong card if asked); the puzzle then shows the animal heard.</summary>
    void CardRound(bool wrongFirst = false)
    {
        string asked = AwaitPrompt(Sea);
        if (wrongFirst)
        {
            Click(Showing(Cards, asked, wrong: true));
            // The pause after a wrong card comes before the right card is clicked.
            Wait(1.05f);
        }
        Click(Showing(Cards, asked));
        Wait(0.8f);
        Assert.Equal(asked, Shown(Find("animal")));
    }

    /// <summary>Drags markers to the points, then plays the puzzle to its end.</summary>
    static void Swim(params (string marker, float x, float y)[] drags)
    {
        foreach (var (marker, x, y) in drags) EngineHost.Drag(Find(marker), new Vector3(x, y));
        Click("playButton");
        Wait(9.2f);
    }

    [Fact]
    public void CardRoundsAndPuzzlesPlayThroughToStarsView()
    {
        Load("cap2game1");
        CardRound(wrongFirst: true);
        // Playing without moving any marker is expected to fail the first puzzle and collect no
        // starfish.
        Swim();
        Assert.Contains("level finish bad", Out);
        Assert.DoesNotContain("Collected starfish", Out);
        var marker = Find("marker1");
        EngineHost.Drag(marker, new Vector3(-3, 2));
        Assert.Equal(new Vector3(-3, 2), marker.transform.position);
        var line = Find("path").GetComponent<LineRenderer>();
        // The path line must pass within 0.05 of the dragged point, taken at z -1 rather than at
        // the marker's z of 0.
        Assert.Contains(Enumerable.Range(0, line.positionCount).Select(line.GetPosition), p => (p - new Vector3(-3, 2, -1)).magnitude < 0.05f);
        Swim(("marker2", 3, -2));
        // The earlier failed run collected no starfish, so both counted starfish come from this
        // run.
        Assert.Equal(2, Count(Out, "Collected starfish"));
        Assert.Contains("level finish good", Out);
        CardRound();
        // Placing marker2 at (0, -2) is expected to make the run hit an obstacle, and (0, 2) then
        // finishes the last puzzle.
        Swim(("marker2", 0, -2));
        Assert.Contains("Hit obstacle", Out);
        Swim(("marker2", 0, 2));
        EndsInStarsView(3);
    }

    [Fact]
    public void StopPausesPlayResumesMarkersStayAndAPuzzleCountsOnce()
    {
        Load("cap2game1");
        CardRound();
        var animal = Find("animal").transform;
        Click("playButton");
        Wait(1);
        Click("stopButton");
        var stopped = animal.position;
        Wait(1);
        // Stop freezes the animal where it is, and play moves it on from there.
        Assert.Equal(stopped, animal.position);
        Click("playButton");
        Wait(0.5f);
        Assert.NotEqual(stopped, animal.position);
        var marker = Find("marker2");
        var before = marker.transform.position;
        EngineHost.Drag(marker, new Vector3(0, -4));
        // A drag made during a run leaves the marker where it was.
        Assert.Equal(before, marker.transform.position);
        Wait(8);
        Swim(("marker1", 0, 3));
        // Two bad finishes are expected: the resumed run and the run with marker1 at (0, 3).
        Assert.Equal(2, Count(Out, "level finish bad"));
        Swim(("marker1", -3, 2), ("marker2", 3, -2));
        CardRound();
        Swim(("marker2", 0, 2));
        // Although this puzzle failed twice, the output reports one wrong time.
        Assert.Contains("went wrong: 1 times", Out);
    }

    [Fact]
    public void SharkSwimsToItsEndAndBackFlipping()
    {
        Load("cap2game1");
        var shark = Find("Shark").transform;
        Wait(4.05f);
        // Rounding x to a whole number absorbs frame timing. Around 4 seconds the shark is at x 8
        // with its scale flipped to -1, and four seconds later it is back at -8 with scale 1.
        Assert.Equal((8f, -1f), ((float)System.Math.Round(shark.position.x), shark.localScale.x));
        Wait(4);
        Assert.Equal((-8f, 1f), ((float)System.Math.Round(shark.position.x), shark.localScale.x));
    }
}
