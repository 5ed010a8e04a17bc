/*
 * Counts time until life seconds have passed, then destroys its GameObject and calls the OnVanish
 * handler once.
 */
using UnityEngine;

    public class MagicEffcetLife : MonoBehaviour
    {
        public int life = 3;
        private float time = 0;
        /// <summary>
        /// Set on destruction so that the remaining Updates before Unity removes the object neither
        /// destroy it again nor call the handler again.
        /// </summary>
        private bool bDestroy__ = false;

        private event OnVanish OnVanishEvent__;
        public OnVanish OnVanishEvent
        {
            // Assignment replaces any handler already set rather than adding another one.
            set { OnVanishEvent__ = value; }
            get { return OnVanishEvent__; }
        }

        void Update()
        {
            if (bDestroy__)
            {
                return; }
            time += Time.deltaTime;
            if (time >= life)
            {
                time = 0;
                Object.Destroy(gameObject); bDestroy__ = true;

                if (OnVanishEvent__ != null)
                {
                    OnVanishEvent__.Invoke();
                }
            }
        }

        public delegate void OnVanish();
    }
