/*
 * Builds the Casper shop game. It creates eight item slots in a four-by-two grid, each an
 * ObjectSequence over Products with a SpriteRenderer on every product. It also adds a product text
 * sequence, Casper's three moods, the basket target and the clips. The order of Products links
 * each slot frame, each text frame and each itemsS clip.
 */
using System.Linq;
using EduUtils.Events;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        static readonly string[] Products = { "apple", "banana", "bread", "butter", "cheese", "carrot", "cookie", "egg", "juice", "milk", "pear", "tomato" };

        static void Casper()
        {
            var game = Add<CasperTheShopliftingGhost>("SCRIPT");
            game.items = Enumerable.Range(0, 8).Select(i =>
            {
                // Slot i is in column i % 4 (x -6, -2, 2, 6) and row i / 4 (y 3, then 1); for
                // example, slot 5 is at (-2, 1).
                var item = Seq("item" + (i + 1), null, -6 + 4 * (i % 4), 3 - 2 * (i / 4), Products);
                foreach (var product in item.children) product.AddComponent<SpriteRenderer>();
                return item;
            }).ToArray();
            game.text = Seq("text", null, 0, -2, Products);
            game.casper = Seq("casper", null, -6, -3, new[] { "normal", "happy", "sad" });
            // Only the basket's position is kept, which is the world point (6, -3) because the
            // basket has no parent.
            game.targetPosition = Obj("basket", null, 6, -3).transform.position;
            game.goodEffectPrefab = EffectPrefab<ParticleSystemCleaner>("goodEffect");
            game.replaySoundBtn = Obj("replaySoundBtn", null, 8, 4);
            game.bg = Clip("bg", 60);
            game.itemsS = Clips(1, Products);
            game.goodS = Clips(1, "good1", "good2", "good3");
            game.badS = Clips(1, "bad1", "bad2", "bad3");
        }
    }
}
