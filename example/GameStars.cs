/*
 * Builds StarCatcher. It creates a choose-shape screen with three choices and eight levels, each
 * holding a tappable obstacle, a star below it and a falling character that can take any shape. It
 * also adds a top row of eight star slots, a fader, an effect and clips. mainCharacter is filled
 * by finding each level's character by name, so the child must keep that name.
 */
using System.Linq;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        static readonly string[] Shapes = { "Circles", "Squares", "Triangles" };

        /// <summary>
        /// Every shape frame gets a solid box collider.
        /// </summary>
        static ObjectSequence ShapeSequence(string name, GameObject parent, float x, float y)
        {
            var shape = Seq(name, parent, x, y, Shapes);
            foreach (var child in shape.children) Collider<BoxCollider2D>(child, false);
            return shape;
        }

        static void StarCatcher()
        {
            var game = Add<global::StarCatcher>("SCRIPT");
            game.chooseShapeLvl = Obj("chooseShapeLvl");
            game.shapesToChoose = Enumerable.Range(0, 3).Select(i => Seq("choice" + (i + 1), game.chooseShapeLvl, -4 + 4 * i, 0, Shapes).gameObject).ToArray();
            // The levels start inactive. Level i puts its obstacle at y 1 - i % 3, so the levels
            // cycle through 1, 0 and -1.
            game.lvls = Enumerable.Range(0, 8).Select(i =>
            {
                var level = Obj("level" + (i + 1), null, 0, 0, false);
                float y = 1 - i % 3;
                // The obstacle's box is 4 by 1, spanning x -2 to 2.
                Add<ScaleClick>("obstacle_shape", level, 0, y).gameObject.AddComponent<BoxCollider2D>().size = new Vector2(4, 1);
                // The character rests on the obstacle's end and falls onto the star once taps have
                // shrunk the obstacle below 0.625.
                Collider<BoxCollider2D>(Add<StarCollider>("star", level, 1.75f, y - 3).gameObject);
                // The character's dynamic body lets it fall under gravity.
                ShapeSequence("character", level, 1.75f, y + 1.5f).gameObject.AddComponent<Rigidbody2D>();
                return level;
            }).ToArray();
            // Find gets the child named character from each level, in level order.
            game.mainCharacter = game.lvls.Select(l => l.transform.Find("character").gameObject).ToArray();
            // The eight slots sit from x -7 to 7 at y 4.5, each showing empty or full.
            game.stars = Enumerable.Range(0, 8).Select(i => Seq("starSlot" + (i + 1), null, -7 + 2 * i, 4.5f, new[] { "empty", "full" }).gameObject).ToArray();
            game.reloadBtn = Obj("reloadBtn", null, 8, -4);
            game.effect = EffectPrefab<ParticleSystemCleaner>("effect").gameObject;
            game.screenFader = Add<SpriteRenderer>("screenFader");
            // Black with zero alpha, so the fader starts invisible.
            game.screenFader.color = new Color(0, 0, 0, 0);
            game.shapesS = Clips(1, Shapes);
            game.goodS = Clips(1, "good1", "good2", "good3");
            game.badS = Clips(1, "bad1", "bad2", "bad3");
            game.bg = Clip("bg", 60);
            game.goodFX = Clip("star_caught");
            game.soundReplayBtn = Obj("soundReplayBtn", null, 8, 4);
        }
    }
}
