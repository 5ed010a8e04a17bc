// Stand-in for the Unity engine (see README.md): Host, the host's side (not a Unity API): paths, screen, frames, input, quit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// What the player loop and the devices do in Unity, the host does here: it sets the folders
    /// and the screen, runs frames with a given delta time, feeds input and quits.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// Run once per frame after OnGUI, before the WaitForEndOfFrame coroutines (the UI rebuild
        /// goes here).
        /// </summary>
        internal static readonly List<Action> EndOfFrameHooks = new List<Action>();

        private static readonly List<string> playedClips__ = new List<string>();

        internal static string ResourcesPath;

        /// <summary>
        /// The event ids sent with GL.IssuePluginEvent, in order.
        /// </summary>
        public static IReadOnlyList<int> PluginEvents
        {
            get { return GL.pluginEvents__; }
        }

        /// <summary>
        /// Set by Application.Quit.
        /// </summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>
        /// The names of the clips AudioSources were asked to play, in order.
        /// </summary>
        public static IReadOnlyList<string> PlayedClips
        {
            get { return playedClips__; }
        }

        /// <summary>
        /// Destroys the scene (OnDisable/OnDestroy are sent), forgets loaded assets and bundles,
        /// coroutines, pending operations and input, sets time back to 0 and the screen, player and
        /// quality settings back to their defaults, and drops the PlayerPrefs cache (the file
        /// stays). The paths stay.
        /// </summary>
        public static void Reset()
        {
            Runtime.Clear();
            AsyncOperation.ClearPending();
            AssetBundle.ForgetAll();
            Resources.ClearCache();
            PlayerPrefs.ClearCache();
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            Application.Reset();
            QualitySettings.Reset();
            SystemInfo.supportsGyroscope__ = false;
            AudioSource.Reset();
            playedClips__.Clear();
            GL.pluginEvents__.Clear();
            GUILayout.clicks__.Clear();
            AndroidJavaObject.Reset();
            QuitRequested = false;
        }

        /// <summary>
        /// Application.dataPath, streamingAssetsPath and persistentDataPath, and the folder that
        /// Resources.Load reads (the project's Resources folder).
        /// </summary>
        public static void SetPaths(string dataPath, string streamingAssetsPath, string persistentDataPath, string resourcesPath)
        {
            Application.SetPaths(dataPath, streamingAssetsPath, persistentDataPath);
            ResourcesPath = resourcesPath;
            Resources.ClearCache();
            PlayerPrefs.ClearCache();
        }

        public static void SetScreen(int width, int height)
        {
            Screen.Set(width, height);
            Canvas.UpdateRootCanvases();
        }

        /// <summary>
        /// One frame of deltaTime real seconds; see Runtime for the phases.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Runtime.Frame(Math.Max(0f, deltaTime));
        }

        public static void RunFrames(int count, float deltaTime)
        {
            for (int i = 0; i < count; i++)
            {
                Frame(deltaTime);
            }
        }

        /// <summary>
        /// Like Unity at exit: OnApplicationQuit to every behaviour on an active object, then the
        /// scene is destroyed (OnDisable, OnDestroy).
        /// </summary>
        public static void Quit()
        {
            Runtime.Broadcast("OnApplicationQuit");
            Runtime.Clear();
        }

        // ---- input ----

        /// <summary>
        /// The touches of the next frames. Touches not set again move on by themselves: Began and
        /// Moved become Stationary, Ended and Canceled go away.
        /// </summary>
        public static void SetTouches(params Touch[] touches)
        {
            Input.SetTouches(touches);
        }

        /// <summary>
        /// The mouse position (pixels, origin lower left) and the left button.
        /// </summary>
        public static void SetMouse(Vector3 position, bool down)
        {
            Input.SetMouse(position, down);
        }

        /// <summary>
        /// Holds or releases a key from the next frame on.
        /// </summary>
        public static void SetKey(KeyCode key, bool down)
        {
            Input.SetKey(key, down);
        }

        /// <summary>
        /// Whether the device has a gyroscope (SystemInfo.supportsGyroscope, false by default).
        /// </summary>
        public static void SetGyroscope(bool supported)
        {
            SystemInfo.supportsGyroscope__ = supported;
        }

        /// <summary>
        /// The rotation rate the gyroscope reports (rotationRate and rotationRateUnbiased).
        /// </summary>
        public static void SetGyroRotationRate(Vector3 rotationRate)
        {
            Input.SetGyro(rotationRate, rotationRate);
        }

        /// <summary>
        /// A left click on the UI object at the screen position (there is no screen raycast: the
        /// host names the object). It goes through the current EventSystem to the nearest
        /// IPointerClickHandler on the object or its parents; see UnityEngine.EventSystems.PointerInput.
        /// </summary>
        public static void Click(GameObject target, Vector2 position)
        {
            UnityEngine.EventSystems.PointerInput.Click(target, position);
        }

        /// <summary>
        /// A controller whose animationClips are the clips (one made in the editor in Unity).
        /// </summary>
        public static RuntimeAnimatorController CreateAnimatorController(params AnimationClip[] clips)
        {
            RuntimeAnimatorController controller = new RuntimeAnimatorController();
            controller.clips__.AddRange(clips);
            return controller;
        }

        /// <summary>
        /// A pointer event on the UI object, named by its handler method: "OnPointerDown",
        /// "OnPointerUp", "OnPointerEnter", "OnPointerExit" or "OnDrag" (see
        /// UnityEngine.EventSystems.PointerInput.Send). The mouse button is Host.SetMouse's.
        /// </summary>
        public static void Pointer(GameObject target, string handlerName, Vector2 position)
        {
            UnityEngine.EventSystems.PointerInput.Send(target, handlerName, position);
        }

        /// <summary>
        /// The labels GUILayout drew in the last frame's OnGUI pass.
        /// </summary>
        public static IReadOnlyList<string> GuiLabels
        {
            get { return GUILayout.Labels; }
        }

        /// <summary>
        /// The materials Graphics.Blit was called with in the last frame (OnRenderImage).
        /// </summary>
        public static IReadOnlyList<Material> Blits
        {
            get { return Graphics.Blits; }
        }

        /// <summary>
        /// The next GUILayout.Button with this text (in an OnGUI) returns true.
        /// </summary>
        public static void ClickGUIButton(string text)
        {
            GUILayout.clicks__.Add(text);
        }

        // ---- messages the engine does not simulate ----

        /// <summary>
        /// Calls the message on every MonoBehaviour of the object (enabled or not, as Unity does for
        /// physics messages), e.g. OnTriggerEnter(collider), OnCollisionEnter(collision).
        /// </summary>
        public static void SendMessage(GameObject target, string message, params object[] args)
        {
            foreach (Component c in target.components__.ToArray())
            {
                MonoBehaviour mono = c as MonoBehaviour;
                if ((object)mono != null && !mono.destroyed__)
                {
                    Runtime.Send(mono, message, args);
                }
            }
        }

        /// <summary>
        /// A Collision with the other object, for OnCollisionEnter/Exit (one contact point).
        /// </summary>
        public static Collision CreateCollision(GameObject other, Vector3 point, Vector3 normal)
        {
            return new Collision(other, point, normal);
        }

        internal static void RecordPlay(AudioClip clip)
        {
            if (clip != null)
            {
                playedClips__.Add(clip.name);
            }
        }
    }
}
