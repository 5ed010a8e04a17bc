// Stand-in for the Unity engine (see README.md): Input (keys, mouse buttons, touches, gyroscope) as the host feeds them.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    /// <summary>
    /// Holds only fingerId, position, deltaPosition and phase; Unity's Touch also carries
    /// deltaTime, tapCount, pressure and radius.
    /// </summary>
    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public Vector2 deltaPosition { get; set; }

        public TouchPhase phase { get; set; }
    }

    /// <summary>
    /// The device's gyroscope; the rates come from Host.SetGyroscope.
    /// </summary>
    public sealed class Gyroscope
    {
        /// <summary>
        /// The rotation rate is stored, but unlike Unity's Gyroscope there is no public
        /// rotationRate getter; attitude, gravity and userAcceleration are absent too.
        /// </summary>
        internal Vector3 rotationRate__;
        internal Vector3 rotationRateUnbiased__;

        internal Gyroscope()
        {
        }

        /// <summary>
        /// enabled and updateInterval are only kept here; setting them starts or paces nothing,
        /// whereas in Unity they switch the sensor on and set its sample interval.
        /// </summary>
        public bool enabled { get; set; }

        public float updateInterval { get; set; }

        public Vector3 rotationRateUnbiased
        {
            get { return rotationRateUnbiased__; }
        }
    }

    /// <summary>
    /// A frame sees the state the host set before it (Host.SetKey, SetMouse,
    /// SetTouches). GetKeyDown (and the mouse ones) compare with the previous frame. Touches
    /// the host did not set again move on by themselves: Began and Moved become Stationary, Ended
    /// and Canceled go away.
    /// </summary>
    public sealed class Input
    {
        private static readonly HashSet<KeyCode> keysHost__ = new HashSet<KeyCode>();
        private static HashSet<KeyCode> keysFrame__ = new HashSet<KeyCode>();
        private static HashSet<KeyCode> keysPrevious__ = new HashSet<KeyCode>();
        private static bool mouseHost__;
        private static bool mouseFrame__;
        private static bool mousePrevious__;
        private static Touch[] touchesHost__ = new Touch[0];
        private static Touch[] touchesFrame__ = new Touch[0];
        private static bool touchesSet__;
        private static readonly Gyroscope gyro__ = new Gyroscope();

        public static bool GetKey(KeyCode key)
        {
            return keysFrame__.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysFrame__.Contains(key) && !keysPrevious__.Contains(key);
        }

        /// <summary>
        /// Only the left button (0) is fed by the host.
        /// </summary>
        public static bool GetMouseButton(int button)
        {
            return button == 0 && mouseFrame__;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && !mouseFrame__ && mousePrevious__;
        }

        public static int touchCount
        {
            get { return touchesFrame__.Length; }
        }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touchesFrame__.Length)
            {
                throw new UnityException("Index out of bounds.");
            }
            return touchesFrame__[index];
        }

        public static Gyroscope gyro
        {
            get { return gyro__; }
        }

        // ---- host side ----

        internal static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                keysHost__.Add(key);
            }
            else
            {
                keysHost__.Remove(key);
            }
        }

        /// <summary>
        /// The position is dropped; this Input has no mousePosition, which Unity's Input reports.
        /// </summary>
        internal static void SetMouse(Vector3 position, bool down)
        {
            mouseHost__ = down;
        }

        internal static void SetTouches(Touch[] touches)
        {
            touchesHost__ = touches == null ? new Touch[0] : (Touch[])touches.Clone();
            touchesSet__ = true;
        }

        internal static void SetGyro(Vector3 rotationRate, Vector3 rotationRateUnbiased)
        {
            gyro__.rotationRate__ = rotationRate;
            gyro__.rotationRateUnbiased__ = rotationRateUnbiased;
        }

        internal static void BeginFrame()
        {
            keysPrevious__ = keysFrame__;
            keysFrame__ = new HashSet<KeyCode>(keysHost__);
            mousePrevious__ = mouseFrame__;
            mouseFrame__ = mouseHost__;
            if (!touchesSet__)
            {
                List<Touch> next = new List<Touch>();
                foreach (Touch touch in touchesHost__)
                {
                    if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                    {
                        continue;
                    }
                    Touch moved = touch;
                    moved.phase = TouchPhase.Stationary;
                    moved.deltaPosition = Vector2.zero;
                    next.Add(moved);
                }
                touchesHost__ = next.ToArray();
            }
            touchesSet__ = false;
            touchesFrame__ = (Touch[])touchesHost__.Clone();
        }

        internal static void Reset()
        {
            keysHost__.Clear();
            keysFrame__ = new HashSet<KeyCode>();
            keysPrevious__ = new HashSet<KeyCode>();
            mouseHost__ = false;
            mouseFrame__ = false;
            mousePrevious__ = false;
            touchesHost__ = new Touch[0];
            touchesFrame__ = new Touch[0];
            touchesSet__ = false;
            gyro__.enabled = false;
            gyro__.updateInterval = 0f;
            gyro__.rotationRate__ = Vector3.zero;
            gyro__.rotationRateUnbiased__ = Vector3.zero;
        }
    }
}
