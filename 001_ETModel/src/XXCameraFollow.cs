/*
 * Snaps this object's position to the target's every frame, without smoothing, until the object is
 * destroyed.
 */
using UnityEngine;

public class XXCameraFollow : MonoBehaviour
{
    public float speed = 5.0f;

    public Transform target;

    private bool isDestroy__ = false;
    void Awake()
    {
        isDestroy__ = false;
    }

    void Update ()
    {
        if (isDestroy__ || transform == null)
        {
            return;
        }

        transform.position = target.position;
    }

    void OnDestroy()
    {
        isDestroy__ = true;
    }
}
