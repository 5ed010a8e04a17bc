// Stand-in for the SoundManager sound library (see README.md): music with crossfades and playlists, sound effects, volumes, mute and pause.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A singleton behaviour on the GameObject "SoundManager", made on first use. Music plays on two
/// AudioSources of that object (crossfading between them); a sound effect plays on an AudioSource of
/// the given GameObject, or of a new "SFX-clip" object at the given place. Time is kept here, frame by
/// frame: a clip ends after AudioClip.length / pitch seconds (a clip of length 0 ends on the next
/// frame), and its callback runs then. Stopped or replaced sounds run no callback.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public delegate void SongCallBack();

    public enum PlayMethod
    {
        /// <summary>The songs in order, over and over.</summary>
        ContinuousPlayThrough,
        /// <summary>The songs in order once, then the music stops.</summary>
        OncePlayThrough,
        /// <summary>The songs in a new random order on every pass, over and over.</summary>
        ShufflePlayThrough
    }

    /// <summary>
    /// One playing (or waiting) sound on one AudioSource.
    /// </summary>
    private class Sound
    {
        public AudioSource source;
        public AudioClip clip;
        public bool loop;
        public SongCallBack callBack;
        public float baseVolume = 1f;
        public float basePitch = 1f;
        public float delay;
        public bool started;
        public int startFrame;
        public float elapsed;
        public float playedTime;
        public float maxDuration;
        public float fade = 1f;
        public float fadeSpeed;
        public GameObject ownedObject;
    }

    private const float CrossDuration = 0.5f;

    private static SoundManager instance;

    private readonly System.Random random = new System.Random();
    private readonly AudioSource[] musicSources = new AudioSource[2];
    private readonly List<Sound> fadingMusic = new List<Sound>();
    private readonly List<Sound> effects = new List<Sound>();
    private Sound song;
    private SoundConnection connection;
    private List<AudioClip> connectionOrder;
    private int connectionIndex;

    private float volume = 1f;
    private float volumeMusic = 1f;
    private float volumeSFX = 1f;
    private float pitch = 1f;
    private float pitchMusic = 1f;
    private float pitchSFX = 1f;
    private bool muted;
    private bool musicMuted;
    private bool sfxMuted;
    private bool paused;

    private static SoundManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("SoundManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<SoundManager>();
            }
            return instance;
        }
    }

    public static float GetVolume()
    {
        return Instance.volume;
    }

    public static void SetVolume(float value)
    {
        Instance.volume = Mathf.Clamp01(value);
        Instance.ApplyAll();
    }

    public static float GetVolumeMusic()
    {
        return Instance.volumeMusic;
    }

    public static void SetVolumeMusic(float value)
    {
        Instance.volumeMusic = Mathf.Clamp01(value);
        Instance.ApplyAll();
    }

    /// <summary>
    /// The default level of sound effects; a PlaySFX call brings its own level, which takes its place.
    /// </summary>
    public static float GetVolumeSFX()
    {
        return Instance.volumeSFX;
    }

    public static void SetVolumeSFX(float value)
    {
        Instance.volumeSFX = Mathf.Clamp01(value);
        Instance.ApplyAll();
    }

    public static float GetPitch()
    {
        return Instance.pitch;
    }

    public static void SetPitch(float value)
    {
        Instance.pitch = value;
        Instance.ApplyAll();
    }

    public static float GetPitchMusic()
    {
        return Instance.pitchMusic;
    }

    public static void SetPitchMusic(float value)
    {
        Instance.pitchMusic = value;
        Instance.ApplyAll();
    }

    public static float GetPitchSFX()
    {
        return Instance.pitchSFX;
    }

    public static void SetPitchSFX(float value)
    {
        Instance.pitchSFX = value;
        Instance.ApplyAll();
    }

    public static bool IsMuted()
    {
        return Instance.muted;
    }

    public static void Mute(bool value)
    {
        Instance.muted = value;
        Instance.ApplyAll();
    }

    public static bool IsMusicMuted()
    {
        return Instance.musicMuted;
    }

    public static void MuteMusic(bool value)
    {
        Instance.musicMuted = value;
        Instance.ApplyAll();
    }

    public static bool IsSFXMuted()
    {
        return Instance.sfxMuted;
    }

    public static void MuteSFX(bool value)
    {
        Instance.sfxMuted = value;
        Instance.ApplyAll();
    }

    public static bool IsPaused()
    {
        return Instance.paused;
    }

    /// <summary>
    /// Pauses music and sound effects; their time stands still until UnPause.
    /// </summary>
    public static void Pause()
    {
        SoundManager sm = Instance;
        if (sm.paused)
        {
            return;
        }
        sm.paused = true;
        foreach (Sound s in sm.AllSounds())
        {
            if (s.started && s.source != null)
            {
                s.source.Pause();
            }
        }
    }

    public static void UnPause()
    {
        SoundManager sm = Instance;
        if (!sm.paused)
        {
            return;
        }
        sm.paused = false;
        foreach (Sound s in sm.AllSounds())
        {
            if (s.started && s.source != null)
            {
                s.source.UnPause();
            }
        }
    }

    public static void PauseToggle()
    {
        if (IsPaused())
        {
            UnPause();
        }
        else
        {
            Pause();
        }
    }

    /// <summary>
    /// Makes clip the current song, crossfading from the one playing. Asking for the song already
    /// playing keeps it playing and takes the new loop flag and callback. Ends any playlist.
    /// </summary>
    public static void Play(AudioClip clip, bool loop, SongCallBack runOnEndFunction)
    {
        SoundManager sm = Instance;
        sm.connection = null;
        if (sm.song != null && sm.song.clip == clip)
        {
            sm.song.loop = loop;
            sm.song.source.loop = loop;
            sm.song.callBack = runOnEndFunction;
            return;
        }
        sm.StartSong(clip, loop, runOnEndFunction, true, 0f);
    }

    /// <summary>
    /// Like Play, but cuts the current song off at once instead of crossfading.
    /// </summary>
    public static void PlayImmediately(AudioClip clip, bool loop, SongCallBack runOnEndFunction)
    {
        SoundManager sm = Instance;
        sm.connection = null;
        sm.StartSong(clip, loop, runOnEndFunction, false, 0f);
    }

    public static SoundConnection CreateSoundConnection(string level, PlayMethod method, params AudioClip[] audioList)
    {
        return new SoundConnection(level, method, audioList);
    }

    /// <summary>
    /// Plays the connection's songs one after the other as its PlayMethod says, the first after
    /// delay seconds; immediately cuts the current song off instead of crossfading.
    /// </summary>
    public static void PlayConnection(SoundConnection soundConnection, bool immediately, float delay)
    {
        SoundManager sm = Instance;
        if (soundConnection == null || soundConnection.soundsToPlay.Count == 0)
        {
            return;
        }
        sm.connection = soundConnection;
        sm.connectionOrder = sm.OrderOf(soundConnection);
        sm.connectionIndex = 0;
        sm.StartSong(sm.connectionOrder[0], false, null, !immediately, delay);
    }

    /// <summary>
    /// Plays clip on a new "SFX-clip" object at location, after delay seconds, at the given level
    /// and pitch. The object goes when the sound ends (a looping one plays until StopSFX).
    /// </summary>
    public static AudioSource PlaySFX(AudioClip clip, bool looping, float delay, float volume, float pitch, Vector3 location, SongCallBack runOnEndFunction)
    {
        if (clip == null)
        {
            return null;
        }
        SoundManager sm = Instance;
        GameObject go = new GameObject("SFX-" + clip.name);
        go.transform.position = location;
        Sound s = sm.AddEffect(go.AddComponent<AudioSource>(), clip, looping, delay, volume, pitch, 0f, runOnEndFunction);
        s.ownedObject = go;
        return s.source;
    }

    /// <summary>
    /// Plays clip on the AudioSource of gO (added if it has none), after delay seconds.
    /// </summary>
    public static AudioSource PlaySFX(GameObject gO, AudioClip clip, bool looping, float delay, float volume, float pitch, SongCallBack runOnEndFunction)
    {
        if (gO == null || clip == null)
        {
            return null;
        }
        return Instance.AddEffect(SourceOf(gO), clip, looping, delay, volume, pitch, 0f, runOnEndFunction).source;
    }

    /// <summary>
    /// Plays clip on gO's AudioSource, looping when looping is set, until maxDuration seconds have
    /// passed (0: no limit), StopSFX is called or gO is destroyed.
    /// </summary>
    public static AudioSource PlaySFXLoop(GameObject gO, AudioClip clip, bool looping, float volume, float pitch, float maxDuration, SongCallBack runOnEndFunction)
    {
        if (gO == null || clip == null)
        {
            return null;
        }
        return Instance.AddEffect(SourceOf(gO), clip, looping, 0f, volume, pitch, maxDuration, runOnEndFunction).source;
    }

    /// <summary>
    /// Stops music and sound effects at once.
    /// </summary>
    public static void Stop()
    {
        StopMusicImmediately();
        StopSFX();
    }

    /// <summary>
    /// Fades the music out; any playlist ends.
    /// </summary>
    public static void StopMusic()
    {
        SoundManager sm = Instance;
        sm.connection = null;
        if (sm.song != null)
        {
            sm.FadeOut(sm.song);
            sm.song = null;
        }
    }

    public static void StopMusicImmediately()
    {
        SoundManager sm = Instance;
        sm.connection = null;
        if (sm.song != null)
        {
            StopSource(sm.song);
            sm.song = null;
        }
        foreach (Sound s in sm.fadingMusic)
        {
            StopSource(s);
        }
        sm.fadingMusic.Clear();
    }

    public static void StopSFX()
    {
        SoundManager sm = Instance;
        List<Sound> stopped = new List<Sound>(sm.effects);
        sm.effects.Clear();
        foreach (Sound s in stopped)
        {
            StopSource(s);
            if (s.ownedObject != null)
            {
                Destroy(s.ownedObject);
            }
        }
    }

    private void Update()
    {
        if (this.paused)
        {
            return;
        }
        float dt = Time.deltaTime;

        for (int i = this.fadingMusic.Count - 1; i >= 0; --i)
        {
            Sound s = this.fadingMusic[i];
            s.fade += s.fadeSpeed * dt;
            if (s.fade <= 0f)
            {
                StopSource(s);
                this.fadingMusic.RemoveAt(i);
            }
        }

        if (this.song != null)
        {
            Sound s = this.song;
            if (s.started && s.fadeSpeed > 0f)
            {
                s.fade = Mathf.Min(1f, s.fade + s.fadeSpeed * dt);
            }
            if (this.Advance(s, dt))
            {
                this.song = null;
                this.SongEnded(s);
            }
        }

        List<Sound> ended = null;
        foreach (Sound s in this.effects)
        {
            if (s.source == null || this.Advance(s, dt))
            {
                if (ended == null)
                {
                    ended = new List<Sound>();
                }
                ended.Add(s);
            }
        }
        if (ended != null)
        {
            foreach (Sound s in ended)
            {
                this.effects.Remove(s);
            }
            foreach (Sound s in ended)
            {
                // A sound whose object was destroyed under it just goes, without a callback.
                if (s.source == null)
                {
                    continue;
                }
                StopSource(s);
                if (s.ownedObject != null)
                {
                    Destroy(s.ownedObject);
                }
                if (s.callBack != null)
                {
                    s.callBack();
                }
            }
        }

        this.ApplyAll();
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    private void StartSong(AudioClip clip, bool loop, SongCallBack callBack, bool crossfade, float delay)
    {
        Sound old = this.song;
        this.song = null;
        if (old != null)
        {
            if (crossfade)
            {
                this.FadeOut(old);
            }
            else
            {
                StopSource(old);
            }
        }
        if (clip == null)
        {
            return;
        }
        AudioSource source = this.FreeMusicSource(old == null ? null : old.source);
        Sound s = new Sound();
        s.source = source;
        s.clip = clip;
        s.loop = loop;
        s.callBack = callBack;
        s.delay = delay;
        if (old != null && crossfade)
        {
            s.fade = 0f;
            s.fadeSpeed = 1f / CrossDuration;
        }
        source.clip = clip;
        source.loop = loop;
        this.song = s;
        this.ApplyAll();
        if (delay <= 0f)
        {
            this.Begin(s);
        }
    }

    /// <summary>
    /// A music source that is not the one given (the song being replaced); a source still fading out
    /// is cut off for it.
    /// </summary>
    private AudioSource FreeMusicSource(AudioSource busy)
    {
        for (int i = 0; i < this.musicSources.Length; ++i)
        {
            if (this.musicSources[i] == null)
            {
                this.musicSources[i] = this.gameObject.AddComponent<AudioSource>();
            }
        }
        AudioSource free = this.musicSources[0] == busy ? this.musicSources[1] : this.musicSources[0];
        for (int i = this.fadingMusic.Count - 1; i >= 0; --i)
        {
            if (this.fadingMusic[i].source == free)
            {
                StopSource(this.fadingMusic[i]);
                this.fadingMusic.RemoveAt(i);
            }
        }
        return free;
    }

    private void FadeOut(Sound s)
    {
        if (!s.started)
        {
            StopSource(s);
            return;
        }
        s.fadeSpeed = -1f / CrossDuration;
        this.fadingMusic.Add(s);
    }

    /// <summary>
    /// The song ended by itself: the playlist goes on, or the callback runs.
    /// </summary>
    private void SongEnded(Sound s)
    {
        if (this.connection == null)
        {
            StopSource(s);
            if (s.callBack != null)
            {
                s.callBack();
            }
            return;
        }
        ++this.connectionIndex;
        if (this.connectionIndex >= this.connectionOrder.Count)
        {
            if (this.connection.playMethod == PlayMethod.OncePlayThrough)
            {
                this.connection = null;
                StopSource(s);
                return;
            }
            this.connectionOrder = this.OrderOf(this.connection);
            this.connectionIndex = 0;
        }
        this.song = s;
        this.StartSong(this.connectionOrder[this.connectionIndex], false, null, false, 0f);
    }

    private List<AudioClip> OrderOf(SoundConnection sc)
    {
        List<AudioClip> order = new List<AudioClip>(sc.soundsToPlay);
        if (sc.playMethod == PlayMethod.ShufflePlayThrough)
        {
            for (int i = order.Count - 1; i > 0; --i)
            {
                int j = this.random.Next(i + 1);
                AudioClip t = order[i];
                order[i] = order[j];
                order[j] = t;
            }
        }
        return order;
    }

    private Sound AddEffect(AudioSource source, AudioClip clip, bool looping, float delay, float volume, float pitch, float maxDuration, SongCallBack callBack)
    {
        // The object's source may carry an earlier effect: that one is replaced, without its callback.
        for (int i = this.effects.Count - 1; i >= 0; --i)
        {
            if (this.effects[i].source == source)
            {
                this.effects.RemoveAt(i);
            }
        }
        Sound s = new Sound();
        s.source = source;
        s.clip = clip;
        s.loop = looping;
        s.callBack = callBack;
        s.baseVolume = volume;
        s.basePitch = pitch;
        s.delay = delay;
        s.maxDuration = maxDuration;
        source.clip = clip;
        source.loop = looping;
        this.effects.Add(s);
        this.ApplyTo(s, false);
        if (delay <= 0f)
        {
            this.Begin(s);
        }
        return s;
    }

    private void Begin(Sound s)
    {
        s.started = true;
        s.startFrame = Time.frameCount;
        s.source.Play();
        if (this.paused)
        {
            s.source.Pause();
        }
    }

    /// <summary>
    /// One frame of a sound's time; true when it has ended (never in the frame it began).
    /// </summary>
    private bool Advance(Sound s, float dt)
    {
        if (!s.started)
        {
            s.delay -= dt;
            if (s.delay > 0f)
            {
                return false;
            }
            this.Begin(s);
            return false;
        }
        if (Time.frameCount <= s.startFrame)
        {
            return false;
        }
        float speed = Mathf.Abs(s.source.pitch);
        s.elapsed += dt * speed;
        s.playedTime += dt;
        if (s.maxDuration > 0f && s.playedTime >= s.maxDuration)
        {
            return true;
        }
        if (s.loop)
        {
            return false;
        }
        return s.elapsed >= s.clip.length;
    }

    private IEnumerable<Sound> AllSounds()
    {
        if (this.song != null)
        {
            yield return this.song;
        }
        foreach (Sound s in this.fadingMusic)
        {
            yield return s;
        }
        foreach (Sound s in this.effects)
        {
            yield return s;
        }
    }

    private void ApplyAll()
    {
        if (this.song != null)
        {
            this.ApplyTo(this.song, true);
        }
        foreach (Sound s in this.fadingMusic)
        {
            this.ApplyTo(s, true);
        }
        foreach (Sound s in this.effects)
        {
            this.ApplyTo(s, false);
        }
    }

    /// <summary>
    /// Music: master * music volume * fade; effects: master * the call's level. Pitch: master pitch
    /// times the music pitch, or times the call's pitch.
    /// </summary>
    private void ApplyTo(Sound s, bool isMusic)
    {
        if (s.source == null)
        {
            return;
        }
        bool silent = this.muted || (isMusic ? this.musicMuted : this.sfxMuted);
        float level = isMusic ? this.volumeMusic * Mathf.Clamp01(s.fade) : s.baseVolume;
        s.source.volume = silent ? 0f : this.volume * level;
        s.source.pitch = this.pitch * (isMusic ? this.pitchMusic : s.basePitch);
    }

    private static AudioSource SourceOf(GameObject gO)
    {
        AudioSource source = gO.GetComponent<AudioSource>();
        if (source == null)
        {
            source = gO.AddComponent<AudioSource>();
        }
        return source;
    }

    private static void StopSource(Sound s)
    {
        if (s.source != null)
        {
            s.source.Stop();
        }
    }
}
