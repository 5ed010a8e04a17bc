/*
 * Each frame restores the Awake rotation and x, y position, keeps the current z, and undoes the
 * parent's x scale.
 */
using UnityEngine;
public class XXLockFightCamera : MonoBehaviour
{
    Vector3 vPos = Vector3.zero; Quaternion qDir = Quaternion.identity;
    void Awake() { vPos = transform.position; qDir = transform.rotation; }
    void Update() { transform.rotation = qDir; vPos.z = transform.position.z; transform.position = vPos; transform.localScale = Vector3.one * 1f / transform.parent.localScale.x; }
}
