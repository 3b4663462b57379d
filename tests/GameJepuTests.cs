/*
 * Plays cap6game1, a run where the jepu runner is stepped frame by frame. The runner jumps on a
 * click or the space key and stops at six eggs, each of which asks a question with three choices.
 * The single test checks the runner's position, the progress bar, the jump count and the objects
 * in the scene along the way, and it ends in the stars view.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameJepuTests : Play
{
    static readonly string[] Items = { "apple", "ball", "boat", "car", "cat", "dog", "drum", "fish", "hat", "kite", "lamp", "moon", "sun", "tree" };
    /// <summary>
    /// The runner's height on the ground; after a landing, y is compared with it to three decimals.
    /// </summary>
    const float Ground = -3.208706f;
    static Transform Runner => Find("jepu").transform;

    static void RunTo(float x)
    {
        // Steps frames until the runner passes x, with a cap of 2000 frames so that a runner that
        // never gets there cannot hang the test.
        for (int i = 0; i < 2000 && Runner.position.x < x; i++) EngineHost.Frame();
    }

    static void JumpAt(float x)
    {
        RunTo(x);
        EngineHost.PressKey(KeyCode.Space);
    }

    /// <summary>
    /// Counts the output lines that are exactly jump.
    /// </summary>
    int Jumps => Out.Split('\n').Count(l => l == "jump");

    [Fact]
    public void RunnerJumpsGapsAnswersEveryEggAndRunsOutToStarsView()
    {
        Load("cap6game1");
        Wait(1);
        Assert.InRange(Runner.position.x, 3.5f, 4.5f);
        // The bar's percentage must match x as a share of 264.4, to two decimals; for example, x 4
        // gives about 1.51.
        Assert.Equal(Runner.position.x / 264.4f * 100, Find("bar").GetComponent<EduUtils.Visual.ScalingBar>().precentage, 2);
        RunTo(18.5f);
        Click("jepu");
        Wait(0.5f);
        Assert.True(Runner.position.y > -2);
        // A second click while the runner is in the air adds no jump, so only one is counted.
        Click("jepu");
        Wait(1);
        Assert.Equal(1, Jumps);
        Assert.Equal(Ground, Runner.position.y, 3);
        Assert.True(Runner.position.x > 23);
        float[] eggs = { 30, 70, 110, 150, 190, 230 };
        for (int i = 0; i < 6; i++)
        {
            RunTo(eggs[i] - 2);
            string asked = AwaitPrompt(Items);
            // After the prompt, the runner stands within 0.1 of the point one unit before the egg.
            Assert.InRange(Runner.position.x, eggs[i] - 1.1f, eggs[i] - 0.9f);
            var choices = Enumerable.Range(1, 3).Select(c => $"answers{i}/choice{c}").ToArray();
            Assert.All(choices, c => Assert.Equal(1, Find(c).transform.localScale.x));
            if (i == 0) Click(Showing(choices, asked, wrong: true));
            Click(Showing(choices, asked));
            float stoppedAt = Runner.position.x;
            Wait(0.9f);
            // After a right answer the runner stays still for 0.9 seconds and is moving again by
            // 1.2 seconds.
            Assert.Equal(stoppedAt, Runner.position.x);
            Wait(0.3f);
            Assert.True(Runner.position.x > stoppedAt);
            if (i == 0)
            {
                RunTo(47);
                Assert.Null(GameObject.Find("sunike1"));
                Assert.NotNull(GameObject.Find("poof(Clone)"));
            }
            if (i == 1)
            {
                RunTo(91);
                Wait(0.8f);
                // Without a jump, the runner ends on the ground between 55 and 56.5, not at 91.
                Assert.InRange(Runner.position.x, 55, 56.5f);
                Assert.Equal(Ground, Runner.position.y, 3);
                JumpAt(88.5f);
            }
            if (i == 2)
            {
                JumpAt(127.5f);
                RunTo(133);
                Assert.NotNull(GameObject.Find("sunike2"));
            }
            if (i == 3) JumpAt(168.5f);
            if (i == 5) JumpAt(243.5f);
        }
        RunTo(264.5f);
        Wait(2.5f);
        // Five jumps are expected: the clicked one and those at 88.5, 127.5, 168.5 and 243.5.
        Assert.Equal(5, Jumps);
        EndsInStarsView(2);
    }
}
