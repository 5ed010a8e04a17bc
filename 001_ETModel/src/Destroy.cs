/*
 * Destroys its own game object lifetime seconds after Awake.
 */
using UnityEngine;

public class Destroy : MonoBehaviour
{
    public float lifetime = 2f;

    void Awake()
    {
        Destroy(gameObject, lifetime);
    }
}
