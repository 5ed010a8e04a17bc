// Stand-in for the SoundManager sound library (see README.md): a named playlist of songs and how to walk it.
using System.Collections.Generic;
using UnityEngine;

public class SoundConnection
{
    public string level;
    public SoundManager.PlayMethod playMethod;
    public List<AudioClip> soundsToPlay;

    public SoundConnection(string level, SoundManager.PlayMethod playMethod, params AudioClip[] audioList)
    {
        this.level = level;
        this.playMethod = playMethod;
        this.soundsToPlay = new List<AudioClip>(audioList ?? new AudioClip[0]);
    }
}
