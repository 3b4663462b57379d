/*
 * Tests the Interface_Capitol scene: the chosen chapter surviving a reload, the indicator, the
 * page area's reports on hover, click and leave, a single UGS init report, and the teachers' wand
 * button. The wand test runs in a separate example process that reads its commands from standard
 * input.
 */
using System.Diagnostics;
using System.IO;
using EduUtils.Interface.InterfacePlayList;
using UnityEngine;
using Xunit;

public class InterfaceTests : Play
{
    [Fact]
    public void ChosenChapterOutlivesARestartAndLeadsToItsGame()
    {
        Load("Interface_Capitol");
        Click("chapter2");
        // The static index is reset before the reload, so the assertion shows that the reload
        // restores chapter2 as index 1 rather than the field simply keeping its value.
        ActionList.currentChapterIndex = 0;
        Load("Interface_Capitol");
        Assert.Equal(1, ActionList.currentChapterIndex);
        Click("gameBtn");
        // The game button leads to the Tutorials scene first, and continue then opens the
        // chapter's game, cap2game1.
        Assert.Equal("Tutorials", EngineHost.Scene);
        Click("continueButton");
        Assert.Equal("cap2game1", EngineHost.Scene);
    }

    [Fact]
    public void IndicatorShowsOnceTheSceneHasLoaded()
    {
        Load("Interface_Capitol");
        Assert.NotNull(GameObject.Find("germanIndicator/indicator"));
    }

    [Fact]
    public void PageAreaReportsHoverClickAndExitUnlessCaptureIsOff()
    {
        Load("Interface_Capitol");
        var area = Find("rightArea2");
        var renderer = area.GetComponent<SpriteRenderer>();
        EngineHost.Hover(area);
        Assert.Contains("area over: 13_2", Out);
        // Hovering sets the area's alpha to 0.25, and leaving sets it back to 0.
        Assert.Equal(0.25f, renderer.color.a);
        EngineHost.Leave();
        Assert.Contains("area left", Out);
        Assert.Equal(0f, renderer.color.a);
        Click(area);
        Assert.Contains("area clicked: 13_2", Out);

        // With CaptureEvents off, hover, click and leave print nothing and leave the alpha at 0.
        area.GetComponent<ClickablePageArea>().CaptureEvents = false;
        int mark = Mark;
        EngineHost.Hover(area);
        Click(area);
        EngineHost.Leave();
        Assert.Equal("", Since(mark));
        Assert.Equal(0f, renderer.color.a);
    }

    [Fact]
    public void UgsInitReportsTrueExactlyOnce()
    {
        int mark = Mark;
        Load("Interface_Capitol");
        Wait(1);
        // Only output after the mark taken before loading is counted, so a report from an earlier
        // test is excluded.
        Assert.Equal(1, Count(Since(mark), "UGS init complete: True"));
    }

    [Fact]
    public void TeachersWandOpensTheTeachersFolderInExplorer()
    {
        // The example executable is looked up next to the test assembly and run in the temp
        // folder.
        var start = new ProcessStartInfo(Path.Combine(System.AppContext.BaseDirectory, "example"))
        {
            WorkingDirectory = Path.GetTempPath(),
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        using var example = Process.Start(start);
        example.StandardInput.Write("click teachersWandBtn\nwait 1\nquit\n");
        example.StandardInput.Close();
        string printed = example.StandardOutput.ReadToEnd();
        // The output is read to its end before waiting for exit, so the process cannot stall on a
        // full output pipe.
        example.WaitForExit();
        Assert.Contains("explorer: ../Zauberstab des Lehrers", printed);
        Assert.Contains("placeholder", printed);
    }
}
