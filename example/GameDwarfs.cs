/*
 * Builds the dwarf colouring game. Seven dwarfs stand in a row, each with tintable shirt, pants
 * and shoes, eyes, and a particle effect that waits to be played. The script receives the eight
 * preset colours and one list of voice clips, whose names come partly from those colours.
 */
using System.Linq;
using EduUtils.Events;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Each preset is an RGB triple plus a colour word, which also names that colour's voice
        /// clip.
        /// </summary>
        public static readonly DwarfGame.DwarfColor[] DwarfColors =
        {
            new DwarfGame.DwarfColor(1, 0, 0, "rot"), new DwarfGame.DwarfColor(0, 1, 0, "grün"), new DwarfGame.DwarfColor(0, 0, 1, "blau"),
            new DwarfGame.DwarfColor(1, 1, 0, "gelb"), new DwarfGame.DwarfColor(1, 0.5f, 0, "orange"), new DwarfGame.DwarfColor(0.5f, 0, 0.5f, "lila"),
            new DwarfGame.DwarfColor(1, 0.6f, 0.8f, "rosa"), new DwarfGame.DwarfColor(0.5f, 0.25f, 0, "braun"),
        };

        static void Dwarfs()
        {
            var game = Add<DwarfGame>("SCRIPT");
            game.dwarfs = Enumerable.Range(0, 7).Select(i =>
            {
                // The dwarfs stand 2 units apart from x -6 to 6 on y 0.
                var dwarf = Add<Dwarf>("dwarf" + (i + 1), null, -6 + 2 * i, 0);
                dwarf.shirt = Add<_2dxFX_ColorRGB>("shirt", dwarf.gameObject, 0, 0.5f);
                dwarf.pants = Add<_2dxFX_ColorRGB>("pants", dwarf.gameObject, 0, -0.5f);
                dwarf.shoes = Add<_2dxFX_ColorRGB>("shoes", dwarf.gameObject, 0, -1);
                // The effect does not play on awake. Its ParticleSystemEvent sits on the effect's
                // own object, one unit long.
                dwarf.goodEffect = Effect("goodEffect", dwarf.gameObject, 1, false).gameObject.AddComponent<ParticleSystemEvent>();
                dwarf.eyes = Obj("eyes", dwarf.gameObject, 0, 1);
                return dwarf;
            }).ToArray();
            game.predefColors = DwarfColors;
            // allS holds six fixed words and then the eight colour names, 14 half-second clips in
            // all. A colour's clip is at 6 plus its DwarfColors index, so blau is at 8.
            game.allS = Clips(0.5f, new[] { "das", "die", "und", "SHIRT", "PANTS", "SHOES" }.Concat(DwarfColors.Select(c => c.name)).ToArray());
            game.replayBtn = Obj("replayBtn", null, 8, 4);
            game.bg = Clip("bg", 60);
            game.goodFX = Clip("good");
            game.badFX = Clip("bad");
        }
    }
}
