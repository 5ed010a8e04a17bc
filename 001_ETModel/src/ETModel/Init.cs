/*
 * Boots the client from one persistent scene object. Start sets up the screen flag, frame rate,
 * gyroscope, sound and atlas hook, and installs a single-thread synchronization context. It then
 * registers this assembly with the event system, adds the scene components in a fixed order and
 * raises LoadingBegin. After that, Unity's frame, late, fixed and application callbacks are
 * forwarded to the event system and to the hotfix layer's optional delegates.
 */
using System;
using UnityEngine;
using System.Threading;
using UnityEngine.U2D;

namespace ETModel
{
    public class Init : MonoBehaviour
    {
        /// <summary>
        /// Set once in Start: 1 when the screen is narrower than 16:9, otherwise 0.
        /// </summary>
        public static float ScreenAdjustor = 0;//设备适应器

        /// <summary>
        /// Static handler that Update feeds with unscaled frame time each frame; it is reset to
        /// null on quit.
        /// </summary>
        public static Action<float> UpdatePerFrameEvent { get; set; }

        void Start()
        {
            try
            {
                SetScreenAdjustor();

                // The frame-rate cap and the gyroscope setup run only when Define.IsLocal is
                // false.
                if (!Define.IsLocal)
                {
                    QualitySettings.vSyncCount = 0;
                    // vSyncCount must be 0 for targetFrameRate to take effect, because Unity
                    // ignores the target while vSync is on.
                    Application.targetFrameRate = 45;

                    if (SystemInfo.supportsGyroscope)
                    {
                        //暗启动陀螺仪
                        this.gameObject.AddComponent<XXGyroscope>();
                    }
                    else
                    {
                        Log.Error("设备不支持陀螺仪！");
                    }
                }

                //加载音效资源
                XXSoundPool.Instance.LoadAllSound();

                //开启后台运行
                Application.runInBackground = true;
                // 不休眠
                Screen.sleepTimeout = SleepTimeout.NeverSleep;

                //图集加载请求
                SpriteAtlasManager.atlasRequested += OnAtlasRequested;

                // Installed before the components below are added, so async continuations posted
                // to this context run on the main thread when Update pumps it.
                SynchronizationContext.SetSynchronizationContext(OneThreadSynchronizationContext.Instance);

                DontDestroyOnLoad(gameObject);

                // Registered before the AddComponent calls so that systems declared in this
                // assembly, such as the awake systems, are available when those components are
                // created.
                Game.EventSystem.Add(DLLType.Model, typeof(Init).Assembly);

                Game.Scene.AddComponent<GlobalConfigComponent>();
                Game.Scene.AddComponent<NetOuterComponent>();
                Game.Scene.AddComponent<ClientFrameComponent>();
                Game.Scene.AddComponent<UIComponent>();
                Game.Scene.AddComponent<SessionComponent>();
                Game.Scene.AddComponent<UnitComponent>();
                Game.Scene.AddComponent<CacheComponent>();
                Game.Scene.AddComponent<ResourcesComponent>();
                Game.Scene.AddComponent<ResourcesLoaderComponent>();

                // Raised only after every component above has been added.
                Game.EventSystem.Run("LoadingBegin");
            }
            catch (Exception e)
            {
                // A failure skips all later steps; it is logged and not rethrown.
                Log.Error(e);
            }
        }
        /// <summary>
        /// 设置安卓全屏适应
        /// </summary>
        void SetScreenAdjustor()
        {
            float max = 16.0f / 9.0f;//屏幕最大比例16：9
            // Example: 1024x768 gives 1.33, which is below 1.78, so the flag is 1. 1920x1080 gives
            // exactly the same float as 16/9, so the flag is 0. 2340x1080 gives 2.17, so the flag
            // is 0.
            float cur = (float)Screen.width / Screen.height;
            if (cur < max)
            {
                ScreenAdjustor = 1;
            }
            else
            {
                ScreenAdjustor = 0;
            }
        }

        void Update()
        {
            // The context is pumped first, so continuations queued since the last frame run before
            // the hotfix and event-system updates.
            OneThreadSynchronizationContext.Instance.Update();
            // Unscaled time is not affected by Time.timeScale.
            UpdatePerFrameEvent?.Invoke(Time.unscaledDeltaTime);
            Game.Hotfix.Update?.Invoke();
            Game.EventSystem.Update();
        }

        private void OnDestroy()
        {
            //图集加载请求
            SpriteAtlasManager.atlasRequested -= OnAtlasRequested;
        }

        void LateUpdate()
        {
            Game.EventSystem.LateUpdate();
        }

        void FixedUpdate()
        {
            Game.EventSystem.FixedUpdate();
        }

        void OnApplicationQuit()
        {
            XXAtlas.Instance.Clear();

            // The hotfix quit handler runs before Game.Close tears the game down.
            Game.Hotfix.OnApplicationQuit?.Invoke();
            Game.Close();
            // The static handler is cleared so no subscriber stays attached after shutdown.
            UpdatePerFrameEvent = null;
        }

        void OnApplicationFocus(bool hasFocus)
        {
            Game.Hotfix.OnApplicationFocus?.Invoke(hasFocus);
        }

        void OnApplicationPause(bool pauseStatus)
        {
            Game.Hotfix.OnApplicationPause?.Invoke(pauseStatus);
        }

        private void OnAtlasRequested(string tag, Action<SpriteAtlas> action)
        {
        }
    }
}
