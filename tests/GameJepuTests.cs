using System.Linq;
using UnityEngine;
using Xunit;

public class GameJepuTests : Play
{
    static readonly string[] Items = { "apple", "ball", "boat", "car", "cat", "dog", "drum", "fish", "hat", "kite", "lamp", "moon", "sun", "tree" };
    static Transform Runner => Find("jepu").transform;

    static void RunTo(float x)
    {
        for (int i = 0; i < 2000 && Runner.position.x < x; i++) EngineHost.Frame();
    }

    int Jumps => Out.Split('\n').Count(l => l == "jump");

    void Fall()
    {
        Runner.position = new Vector3(Runner.position.x, -4);
        Wait(0.6f);
        Assert.InRange(Runner.position.x, 55, 55.5f);
        Assert.Equal(-3.17f, Runner.position.y);
    }

    [Fact]
    public void RunnerAnswersEveryEggAndRunsOutToStarsView()
    {
        Load("cap6game1");
        Wait(1);
        Assert.InRange(Runner.position.x, 3.5f, 4.5f);
        Assert.Equal(Runner.position.x / 264.4f * 100, Find("bar").GetComponent<EduUtils.Visual.ScalingBar>().precentage, 2);
        Click("jepu");
        Click("jepu");
        Assert.Equal(1, Jumps);
        EngineHost.Touch(Find("feet"), Find("ground1"));
        Click("jepu");
        Assert.Equal(2, Jumps);
        float[] eggs = { 30, 70, 110, 150, 190, 230 };
        for (int i = 0; i < 6; i++)
        {
            RunTo(eggs[i] - 1);
            EngineHost.Touch(Find("jepu"), Find("Eggs" + i));
            string asked = AwaitPrompt(Items);
            var choices = Enumerable.Range(1, 3).Select(c => $"answers{i}/choice{c}").ToArray();
            Assert.All(choices, c => Assert.Equal(1, Find(c).transform.localScale.x));
            if (i == 0) Click(Showing(choices, asked, wrong: true));
            Click(Showing(choices, asked));
            float stoppedAt = Runner.position.x;
            Wait(0.9f);
            Assert.Equal(stoppedAt, Runner.position.x);
            Wait(0.3f);
            Assert.True(Runner.position.x > stoppedAt);
            if (i == 0)
            {
                RunTo(44);
                EngineHost.Touch(Find("jepu"), Find("sunike1"));
                Assert.Null(GameObject.Find("sunike1"));
                Assert.NotNull(GameObject.Find("poof(Clone)"));
            }
            if (i == 1)
            {
                Fall();
                RunTo(80);
                Fall();
            }
        }
        RunTo(264.5f);
        Wait(2.5f);
        EndsInStarsView(2);
    }
}
