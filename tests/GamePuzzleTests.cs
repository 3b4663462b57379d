/*
 * Tests cap3game1, where a prompt asks for a count of flowers on the easy level, or a count and
 * colour of balloons on the hard level. Clicking the matching frame of three reveals a puzzle
 * piece. Shows reads a frame's count and first colour from its ObjectSequence children, and Asked
 * parses the prompt. Frame uses both to pick a right or a wrong frame. Other tests cover hover
 * highlighting and a press made too early.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class GamePuzzleTests : Play
{
    static readonly string[] Colours = { "red", "blue", "green", "yellow", "orange", "purple" };
    static readonly string[] EasyVoices = Enumerable.Range(1, 10).Select(n => n + "_flower").ToArray();
    /// <summary>
    /// A hard prompt is either colour_balloon, whose count is spoken as a separate number, or
    /// 1_balloon_colour.
    /// </summary>
    static readonly string[] HardVoices = Colours.Select(c => c + "_balloon").Concat(Colours.Select(c => "1_balloon_" + c)).ToArray();

    static GameObject[] Frames(string level) => new[] { 1, 2, 3 }.Select(i => Find($"{level}/frame{i}")).ToArray();

    /// <summary>What a frame shows: how many flowers or balloons, and the colour of the first.</summary>
    static (int, string) Shows(GameObject frame)
    {
        var shown = frame.GetComponentsInChildren<ObjectSequence>();
        // The colour is the part of the current child's name before the first underscore; a frame
        // with no ObjectSequence throws at shown[0].
        return (shown.Length, shown[0].CurrentChild.name.Split('_')[0]);
    }

    /// <summary>The count and colour asked for, from the prompt heard (colour null for flowers).</summary>
    (int, string) Asked(string level)
    {
        string heard = AwaitPrompt(level == "easy" ? EasyVoices : HardVoices);
        var parts = heard.Split('_');
        // For example, 3_flower gives (3, null), 1_balloon_red gives (1, red), and red_balloon
        // takes its count from the last heard integer.
        if (level == "easy") return (int.Parse(parts[0]), null);
        if (parts[0] == "1") return (1, parts[2]);
        return (int.Parse(Heard(Out).Last(h => int.TryParse(h, out _))), parts[0]);
    }

    static GameObject Frame(string level, (int count, string colour) asked, bool wrong = false) =>
        Frames(level).First(f => (Shows(f).Item1 == asked.count && (asked.colour == null || Shows(f).Item2 == asked.colour)) != wrong);

    [Fact]
    public void BothLevelsAnsweredFromThePromptsEndInStarsView()
    {
        Load("cap3game1");
        foreach (var level in new[] { "easy", "hard" })
        {
            // Skip(1) drops the puzzleFrame's own transform, which leaves the pieces, inactive
            // ones included.
            var pieces = Find(level + "/puzzleFrame").GetComponentsInChildren<Transform>(true).Skip(1).Select(t => t.gameObject).ToArray();
            for (int q = 1; q <= 4; q++)
            {
                var asked = Asked(level);
                if (q == 1) Click(Frame(level, asked, wrong: true));
                Click(Frame(level, asked));
                // Each right answer activates one more piece, so after question q exactly q pieces
                // are active.
                Assert.Equal(q, pieces.Count(p => p.activeSelf));
            }
            Wait(1.1f);
        }
        EndsInStarsView(2);
    }

    [Fact]
    public void HoverHighlightsOneFrameAndLeavingClearsIt()
    {
        Load("cap3game1");
        string[] Lit() => Frames("easy").Where(f => f.transform.Find("highlight").gameObject.activeSelf).Select(f => f.name).ToArray();
        EngineHost.Hover(Find("easy/frame1"));
        EngineHost.Hover(Find("easy/frame2"));
        // Hovering over a second frame moves the highlight rather than adding a second one.
        Assert.Equal(new[] { "frame2" }, Lit());
        EngineHost.Leave();
        Assert.Empty(Lit());
    }

    [Fact]
    public void EarlyPressIsIgnoredAndTheSameWrongFrameCountsOnce()
    {
        Load("cap3game1");
        Wait(0.1f);
        // Reads the count from the last heard word without awaiting the prompt; for example,
        // 4_flower gives 4.
        var asked = (int.Parse(Heard(Out).Last().Split('_')[0]), (string)null);
        int mark = Mark;
        Click(Frame("easy", asked));
        Assert.Empty(Heard(Since(mark)));
        // The early press reveals no piece, because the puzzleFrame still has only its own
        // transform.
        Assert.Single(Find("easy/puzzleFrame").GetComponentsInChildren<Transform>());
        Wait(1);
        var wrong = Frame("easy", asked, wrong: true);
        Click(wrong);
        Click(wrong);
        Assert.Single(Heard(Since(mark)), "bad");
    }
}
