/*
 * Every intervarlBetweenEffects seconds, stops all the assigned particle systems and plays one of
 * them, chosen by a Randomizer.
 */
using UnityEngine;

using EduUtils.GameUtil;

public class RandomEffect : MonoBehaviour
{
    public float intervarlBetweenEffects = 1;
    public ParticleSystem[] effects;

    float lastEffect;
    Randomizer effectRandom;
	void Awake()
    {
        foreach (ParticleSystem effect in effects)
        {
            effect.Stop();
        }
        // Update subtracts one from each draw before indexing effects, so draws are used as
        // 1-based positions up to effects.Length.
        effectRandom = new Randomizer(1, effects.Length, false);
        lastEffect = Time.time;
    }
    void Update()
    {
        // The comparison is strict, so a switch happens only once more than the interval has
        // passed since the last one.
        if (lastEffect + intervarlBetweenEffects < Time.time)
        {
            foreach (ParticleSystem effect in effects)
            {
                effect.Stop();
            }
            lastEffect = Time.time;
            effects[effectRandom.getRandom(true)-1].Play();
        }
    }
}
