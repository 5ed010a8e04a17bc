// Stand-in for the Unity engine (see README.md): KeyCode, the keyboard and mouse keys (Unity's values).
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Clear = 12,
        Space = 32,
        A = 97,
        D = 100,
        L = 108,
        R = 114,
        S = 115,
        T = 116,
        W = 119,
    }
}
