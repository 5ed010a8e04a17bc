// Stand-in for the Unity engine (see README.md): KeyCode, the keyboard and mouse keys (Unity's values).
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Clear = 12,
        Space = 32,
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        F = 102,
        G = 103,
        L = 108,
        M = 109,
        N = 110,
        P = 112,
        R = 114,
        S = 115,
        T = 116,
        W = 119,
    }
}
