/*
 * Drives the native draw hooks from Unity's frame loop: Update opens each frame's scene, an
 * endless coroutine closes it after rendering, and destruction flags the manager to add this
 * component again.
 */
namespace DalvaVik
{
    using UnityEngine;
    using System.Collections;

    internal class NativeRender : MonoBehaviour
    {
        /// <summary>
        /// Must be assigned right after AddComponent, because every callback below dereferences it.
        /// </summary>
        internal NativeScreenTrackManager NativeScreenTrackManager;

        private void Start()
        {
            StartCoroutine(ExecuteEnd());
        }

        void Update()
        {
            NativeScreenTrackManager.BeginDrawScene();
        }

        void OnDestroy()
        {
            NativeScreenTrackManager.ServiceDeleted = true;
        }

        IEnumerator ExecuteEnd()
        {
            while (true)
            {
                yield return new WaitForEndOfFrame();

                NativeScreenTrackManager.EndDrawScene();
            }
        }
    }
}
