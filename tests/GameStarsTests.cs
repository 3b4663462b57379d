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
    public void ShapeRoundsAndEightLevelsEndInStarsView()
    {
        Load("cap8game1");
        for (int level = 1; level <= 8; level++)
        {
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
                Assert.Equal(0.1f, Tap(20), 2);
                Click("reloadBtn");
                Assert.Equal(1f, Find("obstacle_shape").transform.localScale.x);
            }
            Assert.Equal(0.95f, Tap(1), 3);
            var character = Find("character");
            EngineHost.Touch(character.GetComponent<EduUtils.Visual.ObjectSequence>().CurrentChild, Find("star"));
            if (level < 8) Assert.Equal("full", Shown(Find("starSlot" + level)));
            Wait(0.9f);
        }
        EndsInStarsView(1);
    }
}
