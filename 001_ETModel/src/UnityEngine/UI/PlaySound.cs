/*
 * Plays a sound effect of the chosen type on each left click, and also on each enable when
 * PlayEnable is set.
 */
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Effects/Play Sound")]
    public class PlaySound : MonoBehaviour, IPointerClickHandler
    {
        [Tooltip("启用时")]
        public bool PlayEnable = false;

        [Tooltip("音效类型")]
        public ETModel.E_SoundType soundType = ETModel.E_SoundType.Type1;

        public void OnPointerClick(PointerEventData eventData)
        {
            // Right and middle clicks are ignored.
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                PlayeSound();
            }
        }

        void OnEnable()
        {
            if (PlayEnable)
            {
                PlayeSound();
            }
        }

        private void PlayeSound()
        {
            // The clip is looked up by soundType, and nothing plays if no clip is returned.
            AudioClip audioClip = XXSoundPool.Instance.GetAudioClip(soundType);
            if (null != audioClip)
            {
                ETModel.XXSoundManager.PlaySFX(audioClip);
            }
        }
    }
}
