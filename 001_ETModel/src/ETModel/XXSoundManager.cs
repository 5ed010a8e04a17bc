/*
 * Gives a static front over SoundManager for volume, pitch, mute, pause and playback, and keeps
 * those settings across sessions in one PlayerPrefs string. Most properties pass straight through
 * to SoundManager; VolumeVoice alone is held here and mirrored into XXHotfixInfo. Init restores
 * the seven saved values, or defaults, and SaveInfo writes them back in the same order. The
 * clip-name overloads load the asset bundle named after the clip and then fetch the asset of the
 * same name before playing.
 */
using System.Globalization;
using UnityEngine;

namespace ETModel
{
	public class XXSoundManager
	{
		public static bool PlayingSkillVoice { get; set; }

		public static float Volume
		{
			get
			{
				return SoundManager.GetVolume();
			}
			set
			{
				SoundManager.SetVolume(value);
			}
		}
		public static float VolumeMusic
		{
			get
			{
				return SoundManager.GetVolumeMusic();
			}
			set
			{
				SoundManager.SetVolumeMusic(value);
			}
		}
		public static float VolumeSFX
		{
			get
			{
				return SoundManager.GetVolumeSFX();
			}
			set
			{
				SoundManager.SetVolumeSFX(value);
			}
		}
		public static float VolumeVoice
		{
			get
			{
				return volumeVoice__;
			}
			set
			{
				// Voice volume is not handed to SoundManager; it is kept here and copied to
				// XXHotfixInfo.Instance.Volume.
				volumeVoice__ = value;
				XXHotfixInfo.Instance.Volume = value;
			}
		}

		public static float Pitch
		{
			get
			{
				return SoundManager.GetPitch();
			}
			set
			{
				SoundManager.SetPitch(value);
			}
		}
		public static float PitchSFX
		{
			get
			{
				return SoundManager.GetPitchSFX();
			}
			set
			{
				SoundManager.SetPitchSFX(value);
			}
		}
		public static float PitchMusic
		{
			get
			{
				return SoundManager.GetPitchMusic();
			}
			set
			{
				SoundManager.SetPitchMusic(value);
			}
		}
		public static bool Mute
		{
			get
			{
				return SoundManager.IsMuted();
			}
			set
			{
				SoundManager.Mute(value);
			}
		}
		public static bool MuteMusic
		{
			get
			{
				return SoundManager.IsMusicMuted();
			}
			set
			{
				SoundManager.MuteMusic(value);
			}
		}
		public static bool MuteSFX
		{
			get
			{
				return SoundManager.IsSFXMuted();
			}
			set
			{
				SoundManager.MuteSFX(value);
			}
		}

		public static void Init()
		{
			// PlayingSkillVoice is reset on every Init.
			PlayingSkillVoice = false;

			string soundInfo = PlayerPrefs.GetString(Sound_Manager, string.Empty);
			if (soundInfo != string.Empty)
			{
				// The saved string must yield exactly seven numbers in SaveInfo's order; any other
				// count, or no saved string, falls through to the defaults below. For example,
				// "1,0.5,1,1,0,1,0" gives SFX volume 0.5 with only SFX muted.
				var infoSound = XXBaseFunction.ParseSingle(soundInfo);
				if (infoSound.Count == 7)
				{
					VolumeMusic = infoSound[0];
					VolumeSFX = infoSound[1];
					Volume = infoSound[2];
					VolumeVoice = infoSound[3];

					// 背景音乐静音
					MuteMusic = infoSound[4] == 1 ? true : false;
					// 音效静音
					MuteSFX = infoSound[5] == 1 ? true : false;
					// 所有声音静音
					Mute = infoSound[6] == 1 ? true : false;
					return;
				}
			}

			// Defaults: every volume at 1 and nothing muted.
			VolumeMusic = 1;
			VolumeSFX = 1;
			Volume = 1;
			VolumeVoice = 1;
			MuteMusic = false;
			MuteSFX = false;
			Mute = false;
		}

		public static void SaveInfo()
		{
			// The trailing comma of the first part joins the two halves into one seven-field list.
			// Invariant numbers, as Init reads them: a decimal comma would add fields.
			string soundInfo = string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3},",
				VolumeMusic,
				VolumeSFX,
				Volume,
				VolumeVoice)
			+ string.Format("{0},{1},{2}",
				MuteMusic ? 1 : 0,
				MuteSFX ? 1 : 0,
				Mute ? 1 : 0
				);

			// Stored under the Sound_Manager key that Init reads.
			PlayerPrefs.SetString(Sound_Manager, soundInfo);
		}

		public static void Play(AudioClip clip, bool loop = false, SoundManager.SongCallBack callBack = null)
		{
			// A null clip still runs the callback, so code chained on playback end continues.
			if (clip == null)
			{
				if (callBack != null)
				{
					callBack();
				}
				return;
			}

			SoundManager.Play(clip, loop, callBack);
		}

		public static void Play(string clipName, bool loop = false, SoundManager.SongCallBack callBack = null)
		{
			// An invalid name is treated like a missing clip: nothing plays and the callback runs
			// at once.
			if (XXDataConvert.IsInvalid(clipName))
			{
				if (callBack != null)
				{
					callBack();
				}
				return;
			}

            // The clip is loaded from the bundle of the same name and then looked up; if the asset
            // is not an AudioClip, the callback runs immediately instead.
            ResourcesComponent.Instance.LoadBundleHotUpdate(clipName, true);
            AudioClip clip = (ResourcesComponent.Instance.GetAsset(clipName, clipName) as AudioClip);
			if (clip != null)
			{
				SoundManager.Play(clip, loop, callBack);
            }
            else
            {
				if (callBack != null)
				{
					callBack();
				}
			}
		}

		/// <summary>
		/// 播放声音（直接播放，不播放之前声音）
		/// </summary>
		/// <param name="clip"></param>
		/// <param name="loop"></param>
		/// <param name="callBack"></param>
		public static void PlayImmediately(AudioClip clip, bool loop = false, SoundManager.SongCallBack callBack = null)
		{
			if (clip == null)
			{
				if (callBack != null)
				{
					callBack();
				}
				return;
			}

			SoundManager.PlayImmediately(clip, loop, callBack);
		}

		/// <summary>
		/// 播放串联歌曲
		/// </summary>
		/// <param name="name"></param>
		/// <param name="playMethod"></param>
		/// <param name="audioList"></param>
		public static void PlayConnection(string name, SoundManager.PlayMethod playMethod, params AudioClip[] audioList)
		{
			// A null or empty list creates and plays nothing.
			if (audioList == null || audioList.Length == 0)
			{
				return;
			}

			SoundConnection soundConnection = SoundManager.CreateSoundConnection(name, playMethod, audioList);
			SoundManager.PlayConnection(soundConnection, false, 0);
		}

		/// <summary>
		/// 直接播放音效
		/// </summary>
		/// <param name="clip">Clip.</param>
		/// <param name="looping">If set to <c>true</c> looping.</param>
		/// <param name="delay">Delay.</param>
		/// <param name="runOnEndFunction">Run on end function.</param>
		public static void PlaySFX(AudioClip clip, bool looping = false, float delay = 0, SoundManager.SongCallBack runOnEndFunction = null)
		{
			// Zero or negative SFX volume, or a null clip, returns without playing and without
			// invoking runOnEndFunction; the current SFX volume and pitch are passed on each call.
			if (VolumeSFX <= 0 || clip == null)
			{
				return;
			}

			SoundManager.PlaySFX(clip, looping, delay, VolumeSFX, PitchSFX, default(Vector3), runOnEndFunction);
		}

		public static void PlaySFX(string clipName, bool looping = false, float delay = 0, SoundManager.SongCallBack runOnEndFunction = null)
		{
			// Unlike zero volume or an invalid name, which return silently, a name whose asset is
			// missing still runs runOnEndFunction.
			if (VolumeSFX <= 0 || XXDataConvert.IsInvalid(clipName))
			{
				return;
			}
            
            ResourcesComponent.Instance.LoadBundleHotUpdate(clipName, false);
            AudioClip clip = (ResourcesComponent.Instance.GetAsset(clipName, clipName) as AudioClip);
			if (clip != null)
			{
                SoundManager.PlaySFX(clip, looping, delay, VolumeSFX, PitchSFX, default(Vector3), runOnEndFunction);
        	}
			else
			{
				if (runOnEndFunction != null)
				{
					runOnEndFunction();
				}
			}
		}

		/// <summary>
		/// 直接播放音效
		/// </summary>
		public static void PlaySFX(GameObject gO, AudioClip clip, bool looping = false, float delay = 0, SoundManager.SongCallBack runOnEndFunction = null)
		{
			if (VolumeSFX <= 0 || clip == null)
			{
				return;
			}

			// Plays on the given GameObject with the current SFX volume and pitch.
			SoundManager.PlaySFX(gO,clip, looping, delay, VolumeSFX, PitchSFX, runOnEndFunction);


		}

		/// <summary>
		/// 进场景播放音效
		/// </summary>
		/// <param name="maxDuration">Max duration.</param>
		public static void PlaySFXLoop(GameObject gO, AudioClip clip, float maxDuration = 0, SoundManager.SongCallBack runOnEndFunction = null)
		{
			if (VolumeSFX <= 0 || clip == null)
			{
				return;
			}

            // Looping is always on here; maxDuration is passed through unchanged.
            SoundManager.PlaySFXLoop(gO, clip, true, VolumeSFX, PitchSFX, maxDuration, runOnEndFunction);
		}

		/// <summary>
		/// 停止所有
		/// </summary>
		public static void Stop()
		{
			SoundManager.Stop();
		}

		/// <summary>
		/// 停止音乐
		/// </summary>
		public static void StopMusic()
		{
			SoundManager.StopMusic();
		}

		/// <summary>
		/// 立刻停止音乐（无淡入淡出）
		/// </summary>
		public static void StopMusicImmediately()
		{
			SoundManager.StopMusicImmediately();
		}


		/// <summary>
		/// 停止音效
		/// </summary>
		public static void StopSFX()
		{
			SoundManager.StopSFX();
		}

		/// <summary>
		/// 暂停
		/// </summary> 
		public static bool Pause
		{
			get
			{
				return SoundManager.IsPaused();
			}
			set
			{
				// True pauses and false resumes; the getter reads SoundManager's paused state.
				if (value)
				{
					SoundManager.Pause();
				}
				else
				{
					SoundManager.UnPause();
				}
			}
		}

		/// <summary>
		/// 暂停开关
		/// </summary>
		public static void PauseToggle()
		{
			SoundManager.PauseToggle();
		}

		/// <summary>
		/// Voice volume starts at 1 until Init or the setter changes it.
		/// </summary>
		private static float volumeVoice__ = 1;
		/// <summary>
		/// PlayerPrefs key for the saved sound settings string.
		/// </summary>
		public const string Sound_Manager = "Sound_Manager";
	}

}
