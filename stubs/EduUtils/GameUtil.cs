// Working replacement for the maker's EduUtils library, written from its callers in src/:
// Randomizer pools and rules (EduUtils.GameUtil).
using System;
using System.Collections.Generic;
using System.Linq;

namespace EduUtils.GameUtil
{
    /// <summary>
    /// The pool of a randomizer: draws without repeats from min..max inclusive, refilled when a draw
    /// finds it empty (if autoRefill); a draw that may repeat takes from the whole range.
    /// </summary>
    public class RandomizerRule
    {
        internal static readonly Random rng = new Random();
        internal int min, max;
        internal bool autoRefill;
        protected readonly List<int> pool = new List<int>();
        protected int last;

        internal void Init(int min, int max, bool autoRefill)
        {
            this.min = min;
            this.max = max;
            this.autoRefill = autoRefill;
            Refill();
        }

        void Refill()
        {
            pool.Clear();
            pool.AddRange(Enumerable.Range(min, max - min + 1));
        }

        internal virtual int Draw(bool allowRepeat)
        {
            if (allowRepeat) return last = rng.Next(min, max + 1);
            if (pool.Count == 0)
            {
                if (!autoRefill) throw new InvalidOperationException($"No numbers left in {min}..{max}");
                Refill();
            }
            int i = rng.Next(pool.Count);
            last = pool[i];
            pool.RemoveAt(i);
            return last;
        }

        public int getLastBlock() => last;
        public int getNumbersLeft() => pool.Count;
        public bool hasNumbersLeft() => pool.Count > 0;
    }

    public static class RandomizerRules
    {
        /// <summary>Draws from the whole range, never the same value twice in a row.</summary>
        public class SemiRandom : RandomizerRule
        {
            bool drawn;
            internal override int Draw(bool allowRepeat)
            {
                int value;
                do value = rng.Next(min, max + 1);
                while (drawn && value == last && max > min);
                drawn = true;
                return last = value;
            }
        }
    }

    public class Randomizer
    {
        public RandomizerRule randomRule;

        public Randomizer(int min, int max, bool autoRefill = true) : this(new RandomizerRule(), min, max, autoRefill) { }

        Randomizer(RandomizerRule rule, int min, int max, bool autoRefill)
        {
            randomRule = rule;
            rule.Init(min, max, autoRefill);
        }

        public static Randomizer CreateRandomizer<T>(int min, int max) where T : RandomizerRule, new() => new Randomizer(new T(), min, max, true);

        public int getRandom(bool allowRepeat = false) => randomRule.Draw(allowRepeat);
    }
}
