/*
 * Builds the BooringPuzzle game. A level manager gets one easy and one hard level, each made by
 * PuzzleLevel. Each level has three frames of ten flower and ten balloon slots, four puzzle
 * pieces, a replay button and its own voice clips. Both levels start inactive. The manager also
 * gets one shared effect that waits to be played, plus background music.
 */
using System.Collections.Generic;
using System.Linq;
using EduUtils.Events;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        static readonly string[] BalloonColours = { "white", "red", "blue", "green", "yellow", "orange", "purple" };

        static BooringPuzzleLevel PuzzleLevel(string name, int difficulty, IEnumerable<string> voices)
        {
            var level = Add<BooringPuzzleLevel>(name);
            level.difficulty = difficulty;
            level.frames = Enumerable.Range(0, 3).Select(f =>
            {
                // The frames sit at x -5, 0 and 5.
                var frame = Add<PuzzleFrame>("frame" + (f + 1), level.gameObject, -5 + 5 * f, 0);
                // There are ten slots in two rows of five, slot i at x i % 5 - 2 and y i / 5, so
                // slot 7 is at (0, 1). All slots share the name flower, and the balloon slots use
                // the same spots.
                frame.flowers = Enumerable.Range(0, 10).Select(i => Seq("flower", frame.gameObject, i % 5 - 2, i / 5, new[] { "red_flower", "yellow_flower", "white_flower" })).ToArray();
                frame.baloons = Enumerable.Range(0, 10).Select(i => Seq("balloon", frame.gameObject, i % 5 - 2, i / 5, BalloonColours.Select(c => c + "_balloon"))).ToArray();
                // The highlight starts hidden.
                frame.backgroundSprites = new[] { Obj("background", frame.gameObject), Obj("highlight", frame.gameObject, 0, 0, false) };
                return frame;
            }).ToArray();
            level.puzzleFrame = Obj("puzzleFrame", level.gameObject, 0, 3);
            // The four pieces sit at x -6 to 6 and local y 3 inside the puzzle frame, which is
            // itself at y 3, so they are at y 6 in the level.
            level.puzzlePieces = Row("piece", level.puzzleFrame, 4, 3);
            level.replayBtn = Obj("replayBtn", level.gameObject, 8, 4);
            level.donePuzzleFX = Clip("puzzle_done");
            level.badFX = Clip("bad");
            level.allS = Clips(1, voices.ToArray());
            // Each level starts hidden.
            level.gameObject.SetActive(false);
            return level;
        }

        static void BooringPuzzle()
        {
            var manager = Add<BooringPuzzleLevelManager>("SCRIPT");
            // The easy voices are 1_flower to 10_flower.
            manager.easyLevels = new[] { PuzzleLevel("easy", 0, Enumerable.Range(1, 10).Select(n => n + "_flower")) };
            var colours = BalloonColours.Skip(1);
            // The hard voices are the numbers 2 to 10, then the six colours after white as
            // colour_balloon, then 1_balloon_colour: 9 + 6 + 6 = 21 clips.
            manager.hardLevels = new[] { PuzzleLevel("hard", 1, Enumerable.Range(2, 9).Select(n => n.ToString())
                .Concat(colours.Select(c => c + "_balloon")).Concat(colours.Select(c => "1_balloon_" + c))) };
            var effect = Effect("goodEffect", null, 1, false);
            manager.goodEffect = effect.gameObject.AddComponent<ParticleSystemEvent>();
            manager.bg = Clip("bg", 60);
        }
    }
}
