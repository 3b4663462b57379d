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
            Wait(1.05f);
        }
        Click(Showing(Cards, asked));
        Wait(0.8f);
        Assert.Equal(asked, Shown(Find("animal")));
    }

    static void Touch(string a, string b) => EngineHost.Touch(Find(a), Find(b));

    static void FailOnTheRock()
    {
        Click("playButton");
        Touch("animal", "rock");
        Wait(2.2f);
    }

    static void SwimThroughStarfish(params string[] starfish)
    {
        Click("playButton");
        foreach (var s in starfish) Touch("animal", s);
        Wait(9.2f);
    }

    [Fact]
    public void CardRoundsAndPuzzlesPlayThroughToStarsView()
    {
        Load("cap2game1");
        CardRound(wrongFirst: true);
        var marker = Find("marker1");
        EngineHost.Drag(marker, new Vector3(-3, 3.5f));
        Assert.Equal(new Vector3(-3, 3.5f), marker.transform.position);
        var line = Find("path").GetComponent<LineRenderer>();
        Assert.Contains(Enumerable.Range(0, line.positionCount).Select(line.GetPosition), p => (p - new Vector3(-3, 3.5f, -1)).magnitude < 0.05f);
        SwimThroughStarfish("starfish1", "starfish2");
        Assert.Contains("level finish good", Out);
        CardRound();
        FailOnTheRock();
        Assert.Contains("level finish bad", Out);
        SwimThroughStarfish("starfish1");
        EndsInStarsView(2);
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
        Assert.Equal(stopped, animal.position);
        Click("playButton");
        Wait(0.5f);
        Assert.NotEqual(stopped, animal.position);
        var marker = Find("marker2");
        var before = marker.transform.position;
        EngineHost.Drag(marker, new Vector3(0, -4));
        Assert.Equal(before, marker.transform.position);
        Touch("animal", "rock");
        Wait(2.2f);
        FailOnTheRock();
        SwimThroughStarfish("starfish1", "starfish2");
        CardRound();
        SwimThroughStarfish("starfish1");
        Assert.Contains("went wrong: 1 times", Out);
    }

    [Fact]
    public void SharkSwimsToItsEndAndBackFlipping()
    {
        Load("cap2game1");
        var shark = Find("Shark").transform;
        Wait(4.05f);
        Assert.Equal((8f, -1f), ((float)System.Math.Round(shark.position.x), shark.localScale.x));
        Wait(4);
        Assert.Equal((-8f, 1f), ((float)System.Math.Round(shark.position.x), shark.localScale.x));
    }
}
