/*
 * A thin wrapper over a list of SoundClips. getList returns the live list field itself, while
 * ToArray returns a new array.
 */
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Sound;
public class SoundClipList
{
    public List<SoundClip> sounds;

    public int Count
    {
        get
        {
            return this.sounds.Count;
        }
    }

    public SoundClipList()
    {
        this.sounds = new List<SoundClip>();
    }

    public SoundClip[] ToArray()
    {
        return this.sounds.ToArray();
    }




    public void Add(SoundClip clip)
    {
        this.sounds.Add(clip);
    }

    public List<SoundClip> getList()
    {
        return this.sounds;
    }

}
