/*
 * A lazily created singleton that loads button sound clips from Resources, one per E_SoundType
 * value, and serves them by type.
 */
using System.Collections.Generic;
using UnityEngine;
using ETModel;

public class XXSoundPool
{
    static XXSoundPool instance;
    Dictionary<E_SoundType, AudioClip> dictClip = new Dictionary<E_SoundType, AudioClip>();


    XXSoundPool() { }
    public static XXSoundPool Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new XXSoundPool();
            }
            return instance;
        }
    }

    public void LoadAllSound()
    {
        // Cleared first so a reload cannot hit a duplicate key in Add.
        dictClip.Clear();
        AudioClip audio = null;
        foreach (E_SoundType type in System.Enum.GetValues(typeof(E_SoundType)))
        {
            // The path uses the enum's number padded to two digits, so 3 gives
            // "MP3/audio_button_03"; types without a clip are skipped and later return null.
            audio = UnityEngine.Resources.Load("MP3/audio_button_" + string.Format("{0:D2}", (int)type)) as AudioClip;
            if (audio != null)
            {
                dictClip.Add(type, audio);
            }
        }
    }

    public AudioClip GetAudioClip(E_SoundType type)
    {
        if (dictClip.ContainsKey(type))
        {
            return dictClip[type];
        }
        return null;
    }
}
