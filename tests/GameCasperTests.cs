/*
 * Drives cap4game1, where a spoken product must be clicked among eight items. The tests check what
 * the casper figure shows after right and wrong clicks, and where a right item ends up. A second
 * test checks that a repeated wrong click counts once and that an item already taken gives no
 * response.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameCasperTests : Play
{
    static readonly string[] Products = { "apple", "banana", "bread", "butter", "cheese", "carrot", "cookie", "egg", "juice", "milk", "pear", "tomato" };
    static readonly string[] Items = Enumerable.Range(1, 8).Select(i => "item" + i).ToArray();

    /// <summary>
    /// Gives the name of what the casper object currently shows; the tests expect sad, normal and
    /// happy.
    /// </summary>
    static string Casper => Shown(Find("casper"));
    /// <summary>
    /// Counts every heard text that begins with bad, so any variant of the bad sound is included.
    /// </summary>
    static int BadHeard(string text) => Heard(text).Count(h => h.StartsWith("bad"));

    [Fact]
    public void FiveProductsTakenToTheBasketEndInStarsView()
    {
        Load("cap4game1");
        var basket = Find("basket").transform.position;
        for (int q = 0; q < 5; q++)
        {
            string asked = AwaitPrompt(Products);
            if (q == 0)
            {
                Click(Showing(Items, asked, wrong: true));
                Assert.Equal("sad", Casper);
                // A wrong click shows sad, and one second later the figure is back to normal.
                Wait(1);
                Assert.Equal("normal", Casper);
            }
            var item = Showing(Items, asked);
            Click(item);
            Assert.Equal("happy", Casper);
            Wait(1.05f);
            // After 1.05 seconds a right item sits exactly at the basket's position.
            Assert.Equal(basket, item.transform.position);
        }
        EndsInStarsView(1);
    }

    [Fact]
    public void WrongItemCountsOnceAndABasketItemCannotBeClicked()
    {
        Load("cap4game1");
        string asked = AwaitPrompt(Products);
        var wrong = Showing(Items, asked, wrong: true);
        Click(wrong);
        Click(wrong);
        Assert.Equal(1, BadHeard(Out));
        var taken = Showing(Items, asked);
        Click(taken);
        AwaitPrompt(Products);
        int mark = Mark;
        // The item taken in the first question is clicked again after the next prompt, and nothing
        // new may be heard.
        Click(taken);
        Assert.Empty(Heard(Since(mark)));
    }
}
