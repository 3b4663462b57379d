/*
 * Tests cap8game1, where a spoken shape is matched among three choices on levels 1, 4 and 7, and
 * every level is won by tapping the obstacle shape until it shrinks. Tap returns the shape's scale
 * after the taps.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameStarsTests : Play
{
    static readonly string[] Shapes = { "Circles", "Squares", "Triangles" };
    static readonly string[] Choices = { "choice1", "choice2", "choice3" };

    static float Tap(int times)
    {
        for (int i = 0; i < times; i++)
        {
            Click("obstacle_shape");
            Wait(0.1f);
        }
        return Find("obstacle_shape").transform.localScale.x;
    }

    [Fact]
    public void ShapeRoundsAndEightLevelsCaughtByShrinkingEndInStarsView()
    {
        Load("cap8game1");
        for (int level = 1; level <= 8; level++)
        {
            // level % 3 == 1 holds for levels 1, 4 and 7.
            if (level % 3 == 1)
            {
                string shape = AwaitPrompt(Shapes);
                if (level == 1) Click(Showing(Choices, shape, wrong: true));
                Click(Showing(Choices, shape));
                Wait(0.9f);
                Assert.Equal(shape, Shown(Find("character")));
            }
            if (level == 1)
            {
                // Seven taps leave a scale of 0.65 and a star still showing, and the reload sets
                // the scale back to 1.
                Assert.Equal(0.65f, Tap(7), 3);
                Wait(1.5f);
                Assert.NotNull(GameObject.Find("star"));
                Click("reloadBtn");
                Assert.Equal(1f, Find("obstacle_shape").transform.localScale.x);
            }
            // The expected scales match a shrink of 0.05 per tap from 1: eight taps give 0.6, just
            // as seven give 0.65.
            Assert.Equal(0.6f, Tap(8), 3);
            Wait(1.2f);
            Assert.Null(GameObject.Find("star"));
            // Every level before the eighth must leave its numbered starSlot showing full.
            if (level < 8) Assert.Equal("full", Shown(Find("starSlot" + level)));
            Wait(0.9f);
        }
        EndsInStarsView(1);
    }
}
