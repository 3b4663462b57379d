/*
 * Unit tests that run without loading a scene. They cover the action name parser, the virtual book
 * metadata generator, key handling in the secondary storage, and the colour extension that also
 * reaches inactive children.
 */
using System;
using System.IO;
using EduUtils.Interface.CapitolInterface;
using EduUtils.Interface.InterfacePlayList;
using EduUtils.Interface.VirtualRevista.Areas.Internal;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PartsTests
{
    [Fact]
    public void ParserMakesLessonsOfMoviePartsAndGamesOfTheRest()
    {
        var parser = new InterfaceActionNameParser();
        // A MOVIE action with the PART subtype named x_part3 becomes lesson 3. MOVIE without PART
        // becomes a game, and so does GAME even with PART. NONE gives null, and a name whose last
        // part is not a number, such as x_part3_b, throws FormatException.
        var lesson = parser.parse(new InterfaceAction(ActionType.MOVIE, ActionSubType.PART, "x_part3"));
        Assert.Equal((CapElementType.LESSON, 3), (lesson.type, lesson.number));
        Assert.Equal(CapElementType.GAME, parser.parse(new InterfaceAction(ActionType.MOVIE, ActionSubType.NONE, "x_part3")).type);
        Assert.Equal(CapElementType.GAME, parser.parse(new InterfaceAction(ActionType.GAME, ActionSubType.PART, "a_part2_part7")).type);
        Assert.Null(parser.parse(new InterfaceAction(ActionType.NONE, ActionSubType.PART, "x_part3")));
        Assert.Throws<FormatException>(() => parser.parse(new InterfaceAction(ActionType.GAME, ActionSubType.PART, "x_part3_b")));
    }

    [Fact]
    public void MetadataNamesThePageAndTheIndexFromOne()
    {
        var generator = ScriptableObject.CreateInstance<VirtualBookMetadataGenerator>();
        // The left side uses the page number as given and the right side adds one, while the index
        // counts from one: page 12, index 0 on the left gives 12_1, and page 12, index 2 on the
        // right gives 13_3.
        Assert.Equal("12_1", generator.Generate(new DrawnArea(PageSide.LEFT), 12, 0));
        Assert.Equal("13_3", generator.Generate(new DrawnArea(PageSide.RIGHT), 12, 2));
    }

    [Fact]
    public void StorageKeepsValuesUnderNormalisedKeys()
    {
        // Keys are trimmed and spaces become underscores, so my key and " my_key " name the same
        // entry; a slash in a key throws FormatException.
        AndroidSecondaryStorage.SetKey("my key", "wert ü");
        Assert.Equal("wert ü", AndroidSecondaryStorage.GetKey(" my_key ", "none"));
        Assert.True(AndroidSecondaryStorage.Exists("my_key"));
        Assert.False(AndroidSecondaryStorage.Exists("never_set_key"));
        Assert.Throws<FormatException>(() => AndroidSecondaryStorage.SetKey("a/b", "x"));
        // When a key's file in the persistent data path does not hold Base64 text, GetKey returns
        // the given default.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "broken_key"), "not base64!");
        Assert.Equal("none", AndroidSecondaryStorage.GetKey("broken_key", "none"));
    }

    [Fact]
    public void ColourReachesTheRendererAndItsInactiveChildren()
    {
        var parent = new GameObject("parent");
        var child = new GameObject("child");
        child.transform.SetParent(parent.transform);
        // The child is inactive before the call, and its renderer still receives the colour.
        child.SetActive(false);
        var renderer = parent.AddComponent<SpriteRenderer>();
        var childRenderer = child.AddComponent<SpriteRenderer>();
        var red = new Color(1, 0, 0, 1);
        renderer.SetColorWithChildren(red);
        Assert.Equal(red, renderer.color);
        Assert.Equal(red, childRenderer.color);
    }
}
