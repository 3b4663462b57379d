/*
 * Builds the Jepu runner. It creates a jumping character with a body collider and a feet box, five
 * ground boxes with gaps, six egg gates with three answer choices each, three spikes, five flags
 * and a progress bar. The camera starts at x 4. The eggs, the spikes and the feet each hold a
 * reference back to the JepuRuning script.
 */
using System.Linq;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        static readonly string[] JepuItems = { "apple", "ball", "boat", "car", "cat", "dog", "drum", "fish", "hat", "kite", "lamp", "moon", "sun", "tree" };
        static readonly string[] EggColours = { "red", "blue", "green", "yellow", "orange", "purple", "pink", "white" };

        static void Jepu()
        {
            var game = Add<JepuRuning>("SCRIPT");
            Camera(4, 0);
            // The body gets a dynamic Rigidbody2D, so gravity acts on it; jumpForce is set to 300.
            game.jepu = Add<Animator>("jepu", null, 0, -3.17f);
            game.jepu.gameObject.AddComponent<Rigidbody2D>();
            game.jumpForce = 300;
            Obj("jepu_body", game.jepu.gameObject).AddComponent<PolygonCollider2D>();
            // The feet are a solid box half a unit below the character's centre, linked to the
            // game through reference.
            var feet = Add<JumpDetect>("feet", game.jepu.gameObject, 0, -0.5f);
            feet.reference = game;
            Collider<BoxCollider2D>(feet.gameObject, false);
            game.groundHolder = Obj("groundHolder");
            // The feet stand on the ground's top at y -3.21, where the final run puts the runner;
            // gaps of 3 units between the boxes.
            float[] edges = { -5, 20, 23, 90, 93, 170, 173, 245, 248, 290 };
            // Ground i spans edges[2i] to edges[2i+1] and is centred at their midpoint with that
            // width. For example, ground1 runs from -5 to 20 (centre 7.5, width 25) and ground5
            // from 248 to 290 (centre 269, width 42).
            for (int i = 0; i < 5; i++)
                Collider<BoxCollider2D>(Obj("ground" + (i + 1), game.groundHolder, (edges[2 * i] + edges[2 * i + 1]) / 2, -4.708706f), false).size = new Vector2(edges[2 * i + 1] - edges[2 * i], 1);
            float[] eggX = { 30, 70, 110, 150, 190, 230 };
            game.eggs = eggX.Select((x, i) =>
            {
                // Each egg can show any of the eight colours and has a 1-by-8 trigger box.
                var egg = Seq("Eggs" + i, null, x, -2, EggColours.Select(c => "egg_" + c));
                Collider<BoxCollider2D>(egg.gameObject).size = new Vector2(1, 8);
                egg.gameObject.AddComponent<JepuCollAndAnim>().mainReference = game;
                return egg.gameObject;
            }).ToArray();
            // Each egg gets one answers group at the egg's x and y 1. A group has three choices at
            // x offsets -2, 0 and 2, each able to show any item. groups[k] becomes ansGrk.
            var groups = eggX.Select((x, i) => Obj("answers" + i, null, x, 1)).Select(g => Enumerable.Range(1, 3).Select(c => Seq("choice" + c, g, 2 * c - 4, 0, JepuItems).gameObject).ToArray()).ToArray();
            (game.ansGr0, game.ansGr1, game.ansGr2, game.ansGr3, game.ansGr4, game.ansGr5) = (groups[0], groups[1], groups[2], groups[3], groups[4], groups[5]);
            // The spikes stand at x 45, 130 and 215, one between each pair of neighbouring eggs,
            // as triggers tied to the game.
            foreach (var (x, i) in new[] { 45, 130, 215 }.Select((x, i) => (x, i)))
            {
                var spike = Add<JepuCollAndAnim>("sunike" + (i + 1), null, x, -3.708706f);
                spike.mainReference = game;
                Collider<BoxCollider2D>(spike.gameObject);
            }
            // The flags stand at x 0, 55, 105, 160 and 210.
            game.flags = new[] { 0, 55, 105, 160, 210 }.Select((x, i) => Obj("flag" + (i + 1), null, x, -3)).ToArray();
            game.bar = Add<ScalingBar>("bar", null, 0, 4.5f);
            game.poofEffect = EffectPrefab<ParticleSystemCleaner>("poof").gameObject;
            game.goodEffect = EffectPrefab<ParticleSystemCleaner>("goodEffect").gameObject;
            game.soundReplay = Obj("soundReplay", null, 8, 4);
            game.bg = Clip("bg", 60);
            game.jumpFX = Clip("jump", 0.3f);
            game.fallFX = Clip("fall", 0.5f);
            game.hitFX = Clip("hit", 0.3f);
            game.goodS = Clips(1, "good1", "good2", "good3");
            game.badS = Clips(1, "bad1", "bad2", "bad3");
            game.itemS = Clips(1, JepuItems);
        }
    }
}
