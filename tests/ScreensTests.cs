/*
 * Tests the stars and tutorial screens through the Play harness. Each test sets static game state
 * (StarCounter answers or ActionList.currentChapterIndex), loads a scene and advances engine time.
 * It then checks the captured ♪ clips, printed lines, object scales, particle state and which
 * scene is current.
 */
using System.Collections.Generic;
using System.Linq;
using EduUtils.Interface.InterfacePlayList;
using UnityEngine;
using Xunit;

public class ScreensTests : Play
{
    /// <summary>
    /// Marks the output before loading so only this load's clips count, then takes the last
    /// "stars…" clip, which comes after the single "star" clips.
    /// </summary>
    string StarsHeardFor(int total, int wrong)
    {
        StarCounter.setAnswers(total, wrong);
        int mark = Mark;
        Load("StarsView");
        Wait(2.5f);
        return Heard(Since(mark)).Last(h => h.StartsWith("stars"));
    }

    [Fact]
    public void StarsViewGrowsTheStarsOfTheScoreThenReturns()
    {
        StarCounter.setAnswers(8, 3);
        Assert.Contains("went wrong: 3 times", Out);
        int mark = Mark;
        Load("StarsView");
        Wait(2);
        // 8 answers with 3 wrong give two stars: star1 and star2 grow to scale 1 and star3 stays
        // at 0.
        Assert.Equal(new[] { 1f, 1f, 0f }, new[] { "star1", "star2", "star3" }.Select(s => Find(s).transform.localScale.x));
        Assert.Equal(new[] { "star", "star", "stars2" }, Heard(Since(mark)));
        Wait(3);
        Assert.Equal("Interface_Capitol", EngineHost.Scene);

        StarCounter.setAnswers(8, 8);
        mark = Mark;
        Load("StarsView");
        // With no stars the view is still shown at 4.4 s and has returned by 4.6 s.
        Wait(4.4f);
        Assert.Equal(new[] { "stars0" }, Heard(Since(mark)));
        Assert.Equal("StarsView", EngineHost.Scene);
        Wait(0.2f);
        Assert.Equal("Interface_Capitol", EngineHost.Scene);
    }

    [Fact]
    public void ScoreBandsGiveZeroToThreeStarsAndNoTotalKeepsTheCount()
    {
        Assert.Equal("stars0", StarsHeardFor(4, 4));
        Assert.Equal("stars1", StarsHeardFor(4, 3));
        Assert.Equal("stars2", StarsHeardFor(4, 2));
        Assert.Equal("stars3", StarsHeardFor(4, 1));
        // A total of zero still yields three stars.
        Assert.Equal("stars3", StarsHeardFor(0, 0));
    }

    [Fact]
    public void TutorialShowsTheChapterAndAnyClickOpensItsGameOnce()
    {
        ActionList.currentChapterIndex = 2;
        int mark = Mark;
        Load("Tutorials");
        // Chapter index 2 shows image3 and plays tutorial3, so names are one higher than the
        // index.
        Assert.Equal(new[] { "image3" }, Enumerable.Range(1, 8).Select(i => "image" + i).Where(n => GameObject.Find(n) != null));
        Assert.Equal(new[] { "tutorial3" }, Heard(Since(mark)));
        var button = Find("continueButton");
        // Two presses before any time passes must still open cap3game1 only once.
        EngineHost.Press(button);
        EngineHost.Press(button);
        Wait(0.1f);
        Assert.Equal(1, Count(Out, "scene cap3game1"));
    }

    [Fact]
    public void CloseButtonBringsTheChapterInterface()
    {
        Load("Tutorials");
        Click("closeBtn");
        Assert.Equal("Interface_Capitol", EngineHost.Scene);
    }

    [Fact]
    public void RandomEffectKeepsOneEffectPlayingAndChangesIt()
    {
        var seen = new HashSet<string>();
        // Stops after up to six loads or as soon as two different effects are seen.
        for (int load = 0; load < 6 && seen.Count < 2; load++)
        {
            Load("StarsView");
            for (int i = 0; i < 3; i++)
            {
                Wait(1);
                var playing = new[] { "effect1", "effect2", "effect3" }.Where(n => Find(n).GetComponent<ParticleSystem>().isPlaying).ToArray();
                Assert.Single(playing);
                seen.Add(playing[0]);
            }
        }
        Assert.True(seen.Count > 1);
    }
}
