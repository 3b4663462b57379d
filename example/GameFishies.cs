/*
 * Builds the Fishies game. A level manager holds the path-drawing puzzles made by Puzzle, a card
 * round, the shared buttons and the clips, and a shark crosses the top of the scene. Puzzle builds
 * each path level, draws its line once and marks it as a prefab, so the manager holds templates.
 * One SeaAnimals list names the puzzle animal frames, the card frames and the animal clips, so
 * their indices match.
 */
using System.Linq;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        static readonly string[] SeaAnimals = { "fish", "turtle", "seal", "dolphin" };

        /// <summary>A drawn-path puzzle prefab: markers 1..n between start and end (a path that misses the starfish), starfish and one obstacle.</summary>
        static LineDragger Puzzle(string name, FishiesLevelManager manager, ParticleSystemCleaner badEffect, Vector2[] markers, Vector2[] starfish, Vector2 obstacle)
        {
            var level = Add<LineDragger>(name);
            // The animal starts at the path's start, (-8, 0), and can show any sea animal, each
            // frame with its own Animator.
            level.animal = Seq("animal", level.gameObject, -8, 0, SeaAnimals);
            foreach (var child in level.animal.children) child.AddComponent<Animator>();
            // The animal's box is solid rather than a trigger. Its kinematic body is not moved by
            // physics forces but still lets it register contacts.
            Collider<BoxCollider2D>(level.animal.gameObject, false);
            level.animal.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
            level.creator = Add<PathCreator>("path", level.gameObject);
            level.creator.pathRenderer = level.creator.gameObject.AddComponent<LineRenderer>();
            level.creator.startObject = Obj("start", level.gameObject, -8, 0).transform;
            // The markers become the path's intermediate points in array order, so two points give
            // marker1 and marker2.
            level.creator.IntermediateObject = markers.Select((p, i) => Obj("marker" + (i + 1), level.gameObject, p.x, p.y).transform).ToArray();
            level.creator.endObject = Obj("end", level.gameObject, 8, 0).transform;
            level.starfish = starfish.Select((p, i) => Obj("starfish" + (i + 1), level.gameObject, p.x, p.y)).ToArray();
            level.obstacles = new[] { Obj("rock", level.gameObject, obstacle.x, obstacle.y) };
            // The starfish and the rock get trigger colliders.
            foreach (var g in level.starfish.Concat(level.obstacles)) Collider<BoxCollider2D>(g);
            level.badEffectprefab = badEffect;
            level.gameManager = manager;
            // The line as the editor's preview left it.
            level.creator.genPath = true;
            // genPath is on only for this one direct Update call, which builds the line from start
            // through the markers to end.
            level.creator.Update();
            level.creator.genPath = false;
            // The level is handed to the manager as a prefab template.
            return EngineHost.MarkPrefab(level);
        }

        static void Fishies()
        {
            // This scene makes its own camera and adds EDUCam to it.
            Camera().AddComponent<EDUCam>();
            var manager = Add<FishiesLevelManager>("SCRIPT");
            manager.types = new[] { FishiesLevelManager.LevelType.BOORING, FishiesLevelManager.LevelType.FUN, FishiesLevelManager.LevelType.BOORING, FishiesLevelManager.LevelType.FUN };
            var badEffect = EffectPrefab<ParticleSystemCleaner>("badEffect");
            // puzzle1 passes (-3,-2) and (3,2), with starfish at the other two corners and a rock
            // at (0,3). puzzle2 dips to (-4,-2), rises to (0,0) and dips to (4,-2), with one
            // starfish at (0,2) and a rock at (0,-2).
            manager.levels = new[]
            {
                Puzzle("puzzle1", manager, badEffect, new[] { new Vector2(-3, -2), new Vector2(3, 2) }, new[] { new Vector2(-3, 2), new Vector2(3, -2) }, new Vector2(0, 3)),
                Puzzle("puzzle2", manager, badEffect, new[] { new Vector2(-4, -2), new Vector2(0, 0), new Vector2(4, -2) }, new[] { new Vector2(0, 2) }, new Vector2(0, -2)),
            };
            manager.playButton = Obj("playButton", null, -8, -4);
            manager.restartButton = Obj("restartButton", null, -6, -4);
            manager.stopButton = Obj("stopButton", null, -4, -4);
            // The card object starts inactive. Its four cards sit at x -6 to 6, and each can show
            // any sea animal.
            var cards = Obj("cards", null, 0, 0, false);
            manager.booringLevel = cards.AddComponent<BooringLevel>();
            manager.booringLevel.cards = Enumerable.Range(0, 4).Select(i => Seq("card" + (i + 1), cards, -6 + 4 * i, 0, SeaAnimals)).ToArray();
            manager.booringLevel.replayBtn = Obj("replayBtn", cards, 8, 4);
            manager.booringLevel.gameManager = manager;
            manager.bg = Clip("bg", 60);
            manager.goodFX = Clip("good");
            manager.badFX = Clip("bad");
            // The card-round cues are 1.5 and 1 second long; the path cues below last half a
            // second.
            manager.goodFXBooringLevel = Clip("good_card", 1.5f);
            manager.badFXBooringLevel = Clip("bad_card");
            manager.goodFXLineDragger = Clip("starfish_collected", 0.5f);
            manager.badFXLineDragger = Clip("obstacle_hit", 0.5f);
            manager.animalS = Clips(1, SeaAnimals);
            // The shark starts at (-8, 4) and its end point is (8, 4), a straight line across the
            // top.
            var shark = Add<Shark>("Shark", null, -8, 4);
            shark.endPoint = new Vector3(8, 4);
        }
    }
}
