/*
 * Plays the cap1game1 scene from start to finish. It runs two rounds of six spoken prompts, each
 * answered on four picture buttons, then eight furniture prompts, each answered with a picture and
 * then a room. A second test checks the replay button and repeated wrong clicks. Each answer is
 * chosen by matching the last prompt heard against the buttons shown, so the tests follow whatever
 * order the game uses.
 */
using System.Linq;
using Xunit;

public class GameAnimalsTests : Play
{
    static readonly string[] Animals = { "dog", "cat", "horse", "pig", "goat", "duck", "rabbit", "mouse", "frog", "fox", "owl" };
    static readonly string[] Pairs = { "bee", "honey", "cow", "milk", "chicken", "egg", "sheep", "wool", "squirrel", "nut", "bird", "nest" };
    static readonly string[] Furniture = { "bedroom_bed", "livingroom_sofa", "bathroom_bathtub", "bedroom_wardrobe", "livingroom_tv", "bathroom_toilet", "kitchen_stove", "livingroom_armchair" };

    /// <summary>
    /// Builds the button paths for a level, so level 2 gives lvl2/btn1 through lvl2/btn4.
    /// </summary>
    static string[] Buttons(int level) => Enumerable.Range(1, 4).Select(i => $"lvl{level}/btn{i}").ToArray();

    [Fact]
    public void ThreeRoundsWithOneWrongPickEachEndInStarsView()
    {
        Load("cap1game1");
        for (int round = 1; round <= 2; round++)
            for (int q = 0; q < 6; q++)
            {
                string asked = AwaitPrompt(round == 1 ? Animals : Pairs);
                if (q == 0) Click(Showing(Buttons(round), asked, wrong: true));
                Click(Showing(Buttons(round), asked));
                // Only the good and bad sounds are compared: the first question of a round expects
                // a bad and then a good, and every later question a single good.
                Assert.Equal(q == 0 ? new[] { "bad", "good" } : new[] { "good" }, Heard(Out).Where(h => h == "good" || h == "bad").TakeLast(q == 0 ? 2 : 1));
            }
        var asked3 = Enumerable.Range(0, 8).Select(q =>
        {
            string asked = AwaitPrompt(Furniture);
            Click(Showing(Buttons(3), asked));
            // On the first furniture question a wrong room, one the asked name does not start
            // with, is clicked first. The right room is the part before the underscore, so
            // kitchen_stove gives kitchen.
            if (q == 0) Click(new[] { "kitchen", "bathroom", "bedroom", "livingroom" }.First(r => !asked.StartsWith(r)));
            Click(asked.Split('_')[0]);
            return asked;
        }).ToArray();
        // Sorting both sides proves that the eight prompts named each furniture item exactly once,
        // in whatever order they came.
        Assert.Equal(Furniture.OrderBy(f => f), asked3.OrderBy(f => f));
        Wait(1.2f);
        EndsInStarsView(3);
    }

    [Fact]
    public void WrongPictureCountsOnceAndReplayOnlyWhileAnAnswerIsPending()
    {
        Load("cap1game1");
        string asked = Heard(Out).Last();
        Click("soundReplayBtn");
        // A replay straight after loading must not repeat the prompt, while one after 1.05 seconds
        // does.
        Assert.Single(Heard(Out), asked);
        Wait(1.05f);
        Click("soundReplayBtn");
        Assert.Equal(2, Heard(Out).Count(h => h == asked));
        var wrong = Showing(Buttons(1), asked, wrong: true);
        Click(wrong);
        Click(wrong);
        Assert.Single(Heard(Out), "bad");
        Click(Showing(Buttons(1), asked));
        int mark = Mark;
        Click("soundReplayBtn");
        // Once the right picture is clicked no answer is pending, so replay adds nothing to the
        // output.
        Assert.Empty(Heard(Since(mark)));
    }
}
