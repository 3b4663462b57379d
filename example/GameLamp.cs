/*
 * Builds the two-level MagicLamp game with ten item slots per level in a five-by-two grid.
 * Level-one slots can show three objects or six rocks; level-two slots show three other objects,
 * each frame carrying a colour component. It also adds smoke, a circle prefab, the bag, the
 * monkey's face, two buttons, two effects and clips for numbers, colours and objects.
 */
using System.Linq;
using EduUtils.Events;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        static readonly string[] LampObjects = { "cup", "key", "ring" };
        static readonly string[] LampObjects2 = { "vase", "crown", "bell" };
        /// <summary>The names of MagicLamp's colours, in the order of its allColors.</summary>
        public static readonly string[] LampColours = { "plain", "brown", "red", "pink", "yellow", "blue", "green" };

        static void MagicLamp()
        {
            var game = Add<global::MagicLamp>("SCRIPT");
            game.levels = new[] { Obj("lvl1"), Obj("lvl2") };
            // Slot i sits at x -8 + 2(i % 5) and y 1 - 2(i / 5), so slot 7 is at (-4, -1).
            GameObject Item(int level, int i, string[] frames) => Seq("item" + (i + 1), game.levels[level], -8 + 2 * (i % 5), 1 - 2 * (i / 5), frames).gameObject;
            var rocks = Enumerable.Range(1, 6).Select(r => "rock" + r);
            // Every level-one slot has the frames cup, key, ring and then rock1 to rock6, nine in
            // all.
            game.lvl1Objects = Enumerable.Range(0, 10).Select(i => Item(0, i, LampObjects.Concat(rocks).ToArray())).ToArray();
            game.lvl2Objects = Enumerable.Range(0, 10).Select(i =>
            {
                var item = Item(1, i, LampObjects2);
                // Each frame of a level-two slot gets a _2dxFX_Color component.
                foreach (Transform child in item.transform) child.gameObject.AddComponent<_2dxFX_Color>();
                return item;
            }).ToArray();
            game.smoke = Obj("smoke", null, 0, 3);
            // The circle is handed over as a prefab template.
            game.circle = EngineHost.MarkPrefab(Obj("circle"));
            game.clickEffect = EffectPrefab<ParticleSystemCleaner>("clickEffect").gameObject;
            game.starsEffect = EffectPrefab<ParticleSystemCleaner>("starsEffect").gameObject;
            game.bagPos = Obj("bag", null, 7, -3);
            game.monkeyHead = Seq("monkeyHead", null, -7, -3, new[] { "neutral", "happy", "sad" }).gameObject;
            game.checkBtn = Obj("checkBtn", null, 4, -4);
            game.soundReplayBtn = Obj("soundReplayBtn", null, 8, 4);
            // The number clips run from 2 to 10, so the clip for count n is at index n - 2.
            game.nrS = Clips(1, Enumerable.Range(2, 9).Select(n => n.ToString()).ToArray());
            game.colorS = Clips(1, LampColours);
            // There are four level-one clips: the three objects and a single rock clip for the six
            // rock frames.
            game.lvl1S = Clips(1, LampObjects.Append("rock").ToArray());
            game.lvl2S = Clips(1, LampObjects2);
            game.bg = Clip("bg", 60);
            game.goodFX = Clip("good");
            game.badFX = Clip("bad");
            game.clickFX = Clip("click", 0.2f);
        }
    }
}
