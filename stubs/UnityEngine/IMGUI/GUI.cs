// Stand-in for the Unity engine (see README.md): GUI, the immediate-mode GUI. Nothing is drawn: a window runs its function at once.
namespace UnityEngine
{
    public class GUI
    {
        public delegate void WindowFunction(int id);

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            func(id);
            return clientRect;
        }

        public static void DragWindow()
        {
        }
    }
}
