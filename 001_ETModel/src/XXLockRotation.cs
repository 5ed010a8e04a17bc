/*
 * Each frame restores the rotation from Awake and cancels the parent's x scale, using 1 when there
 * is no parent.
 */
using UnityEngine;

public class XXLockRotation : MonoBehaviour
{
	private Quaternion init_rotation = Quaternion.identity;
	void Awake ()
	{
        init_rotation = transform.rotation;
	}
	void Update ()
	{
		transform.rotation = init_rotation;
        transform.localScale = Vector3.one * 1f / (transform.parent != null ? transform.parent.localScale.x : 1f);
    }
}
