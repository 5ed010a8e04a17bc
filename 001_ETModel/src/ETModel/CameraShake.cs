/*
 * Gives the main camera a single CameraShake and runs one coroutine on it. The coroutine moves the
 * camera's local position along a sine and cosine path whose size shrinks linearly to zero, then
 * restores the rest position. A new Shake stops the running one, and the shaking flag keeps the
 * first saved origin, so an interrupted shake does not take its offset position as the new rest.
 */
using System;
using System.Collections;
using UnityEngine;

namespace ETModel
{
    /// <summary>
    /// Shakes the main camera once: it swings by up to the given distance, fading out
    /// over Duration seconds, then put back and the callback runs.
    /// </summary>
    public class CameraShake : MonoBehaviour
    {
        public const float Duration = 0.3f;

        public static bool CanShake
        {
            get { return Camera.main != null; }
        }

        public static void Shake(float distance, Action callback)
        {
            // Camera.main must not be null here; CanShake tests for that.
            GameObject go = Camera.main.gameObject;
            CameraShake shake = go.GetComponent<CameraShake>() ?? go.AddComponent<CameraShake>();
            // Stopping the old coroutine also drops its callback, which then never runs.
            shake.StopAllCoroutines();
            shake.StartCoroutine(shake.Run(distance, callback));
        }

        private Vector3 origin;
        private bool shaking;

        private IEnumerator Run(float distance, Action callback)
        {
            if (!this.shaking)
            {
                this.origin = this.transform.localPosition;
                this.shaking = true;
            }
            for (float t = 0; t < Duration; t += Time.deltaTime)
            {
                this.transform.localPosition = this.origin + new Vector3(Mathf.Sin(t * 60f), Mathf.Cos(t * 45f), 0) * distance * (1 - t / Duration);
                yield return null;
            }
            this.transform.localPosition = this.origin;
            this.shaking = false;
            callback?.Invoke();
        }
    }
}
