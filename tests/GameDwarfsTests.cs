/*
 * Tests cap5game1, where a spoken question names one or more pairs of colour and garment, and the
 * one figure of seven that wears all of them must be clicked. Question rebuilds the pairs from the
 * words heard. Wears compares a garment's colour effect with the named colour. Wearer picks the
 * single matching figure, which both tests then click.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class GameDwarfsTests : Play
{
    static readonly string[] Garments = { "SHIRT", "PANTS", "SHOES" };
    static GameObject[] Dwarfs => Enumerable.Range(1, 7).Select(i => Find("dwarf" + i)).ToArray();

    /// <summary>The whole question once spoken: each (colour, garment) it names.</summary>
    List<(string colour, string garment)> Question()
    {
        AwaitPrompt(new[] { "das", "die" }, 4.1f);
        var heard = Heard(Out);
        int start = heard.Length - 1;
        while (heard[start] != "das" && heard[start] != "die" || heard[start - 1] == "und") start--;
        var asked = heard.Skip(start).ToList();
        // Each garment word is paired with the word just before it, which is taken as its colour.
        return Enumerable.Range(1, asked.Count - 1).Where(i => Garments.Contains(asked[i])).Select(i => (asked[i - 1], asked[i])).ToList();
    }

    /// <summary>Whether the figure wears the colour: what the garment's colour effect shows.</summary>
    static bool Wears(GameObject dwarf, (string colour, string garment) asked)
    {
        var seen = dwarf.transform.Find(asked.garment.ToLower()).GetComponent<_2dxFX_ColorRGB>();
        var named = Scenes.DwarfColors.First(c => c.name == asked.colour);
        // The effect's red, green and blue must equal the named colour's values exactly; alpha is
        // not compared.
        return (seen._ColorR, seen._ColorG, seen._ColorB) == (named.red, named.green, named.blue);
    }

    /// <summary>
    /// Single throws unless exactly one figure wears every asked pair, so an ambiguous or unmatched
    /// question fails the test.
    /// </summary>
    static GameObject Wearer(List<(string, string)> asked) => Dwarfs.Single(d => asked.All(a => Wears(d, a)));

    [Fact]
    public void TwoRoundsOfGarmentQuestionsEndInStarsView()
    {
        Load("cap5game1");
        for (int round = 1; round <= 2; round++)
            for (int q = 0; q < 7; q++)
            {
                var asked = Question();
                // Round one asks one pair per question and round two asks two.
                Assert.Equal(round, asked.Count);
                var dwarf = Wearer(asked);
                if (round == 2 && q == 0) Click(Dwarfs.First(d => d != dwarf));
                Click(dwarf);
                // The right figure's eyes object must be active straight after the click.
                Assert.True(dwarf.transform.Find("eyes").gameObject.activeSelf);
                Wait(1.05f);
            }
        EndsInStarsView(1);
    }

    [Fact]
    public void WrongFigureCountsOnceFoundFigureNotAtAllAndReplaySpeaksAgain()
    {
        Load("cap5game1");
        var asked = Question();
        var found = Wearer(asked);
        Click(found);
        Wait(1.05f);
        asked = Question();
        // The wrong figure must differ both from this question's wearer and from the figure
        // already found.
        var wrong = Dwarfs.First(d => d != Wearer(asked) && d != found);
        int mark = Mark;
        Click(wrong);
        Click(wrong);
        Click(found);
        // Two wrong clicks plus a click on the figure already found yield a single bad and nothing
        // else.
        Assert.Equal(new[] { "bad" }, Heard(Since(mark)));
        Click("replayBtn");
        Wait(2);
        // Skip(2) passes the bad and the replay's first word, so the replay's next two words must
        // be the first pair's colour and garment.
        Assert.Equal(new[] { asked[0].colour, asked[0].garment }, Heard(Since(mark)).Skip(2).Take(2));
    }
}
