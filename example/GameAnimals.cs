/*
 * Builds the three-round AnimalsAndRooms game. Each level gets four answer buttons, one shown
 * object per item and four frames. Round three also gets the four rooms, and the script receives
 * its effects and one clip per item. The item tables serve as frame names inside each button's
 * sequence, as shown-object names and as clip names, so a table's order ties an index to its
 * button frame, object and sound.
 */
using System.Linq;
using EduUtils.Events;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        static readonly string[] Animals = { "dog", "cat", "horse", "pig", "goat", "duck", "rabbit", "mouse", "frog", "fox", "owl" };
        static readonly string[] Pairs = { "bee", "honey", "cow", "milk", "chicken", "egg", "sheep", "wool", "squirrel", "nut", "bird", "nest" };
        static readonly string[] Rooms = { "kitchen", "bathroom", "bedroom", "livingroom" };
        /// <summary>Round 3's objects, named after their room: 6 is room 1, 2 and 5 room 2, 0 and 3 room 3, the rest room 4.</summary>
        static readonly string[] Furniture = { "bedroom_bed", "livingroom_sofa", "bathroom_bathtub", "bedroom_wardrobe", "livingroom_tv", "bathroom_toilet", "kitchen_stove", "livingroom_armchair" };

        /// <summary>
        /// Row places count objects 4 units apart starting at x -6; with a count of 4 they sit at
        /// -6, -2, 2 and 6.
        /// </summary>
        static GameObject[] Row(string prefix, GameObject parent, int count, float y, bool active = true) =>
            Enumerable.Range(0, count).Select(i => Obj(prefix + (i + 1), parent, -6 + 4 * i, y, active)).ToArray();

        static void AnimalsAndRooms()
        {
            var game = Add<global::AnimalsAndRooms>("SCRIPT");
            game.levels = new[] { Obj("lvl1"), Obj("lvl2"), Obj("lvl3") };
            // Each of the four buttons is an ObjectSequence with one child per item, so any item
            // can appear on any button.
            GameObject[] Buttons(GameObject level, string[] items) =>
                Enumerable.Range(0, 4).Select(i => Seq("btn" + (i + 1), level, -6 + 4 * i, -3, items).gameObject).ToArray();
            // Shown objects spread over 14 units from x -7. With the 11 animals, item i is at -7 +
            // 14i/11, so the last is at about 5.7.
            GameObject[] Shown(GameObject level, string[] items) =>
                items.Select((n, i) => Obj("shown_" + n, level, -7 + 14f * i / items.Length, 2)).ToArray();
            game.lvl1Btns = Buttons(game.levels[0], Animals);
            game.lvl2Btns = Buttons(game.levels[1], Pairs);
            game.lvl3Btns = Buttons(game.levels[2], Furniture);
            game.lvl1Obj = Shown(game.levels[0], Animals);
            game.lvl2Obj = Shown(game.levels[1], Pairs);
            game.lvl3Obj = Shown(game.levels[2], Furniture);
            // The rooms sit 4 units apart at y 0 under level 3, in the order of Rooms.
            game.lvl3Rooms = Rooms.Select((n, i) => Obj(n, game.levels[2], -6 + 4 * i, 0)).ToArray();
            game.lvl1Cadru = Row("frame", game.levels[0], 4, -3);
            game.lvl2Cadru = Row("frame", game.levels[1], 4, -3);
            game.lvl3Cadru = Row("frame", game.levels[2], 4, -3);
            game.soundReplayBtn = Obj("soundReplayBtn", null, 8, 4);
            game.screenFade = Add<SpriteRenderer>("screenFade");
            // Black with zero alpha, so the fade starts invisible.
            game.screenFade.color = new Color(0, 0, 0, 0);
            game.clickEffect = EffectPrefab<ParticleSystemCleaner>("clickEffect").gameObject;
            game.animalEffect = EffectPrefab<ParticleSystemCleaner>("animalEffect").gameObject;
            // The background clip runs 60 seconds; the good and bad cues use the one-second
            // default.
            game.bg = Clip("bg", 60);
            game.goodFX = Clip("good");
            game.badFX = Clip("bad");
            // The three clip arrays follow the item tables' order, so the clip for an item has the
            // same index as its frame.
            game.lvl1S = Clips(1, Animals);
            game.lvl2S = Clips(1, Pairs);
            game.lvl3S = Clips(1, Furniture);
        }
    }
}
