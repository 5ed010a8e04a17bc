/*
 * Records local and world position and rotation in Start and, every frame, writes back those whose
 * Lock flag is set. Local position is written before world position and world rotation before
 * local rotation, so with both flags of a pair set the later write decides the result.
 */
using UnityEngine;

public class xxTransformLock : MonoBehaviour {
    public bool LockPosistion;
    public bool LockLocalPosition;
    public bool LockRotation;
    public bool LockLocalRotation;

    Vector3 vLocal__ = Vector3.zero;
    Vector3 vGlobal__ = Vector3.zero;
    Quaternion qLocal__ = Quaternion.identity;
    Quaternion qGlobal__ = Quaternion.identity;
    void Start()
    {
        vLocal__ = gameObject.transform.localPosition;
        vGlobal__ = gameObject.transform.position;
        qLocal__ = gameObject.transform.localRotation;
        qGlobal__ = gameObject.transform.rotation;
    }

    // Update is called once per frame
    void Update()
    {
        if (LockLocalPosition)
        {
            gameObject.transform.localPosition = vLocal__;
        }
        if (LockPosistion)
        {
            gameObject.transform.position = vGlobal__;
        }
        if (LockRotation)
        {
            gameObject.transform.rotation = qGlobal__;
        }
        if (LockLocalRotation)
        {
            gameObject.transform.localRotation = qLocal__;
        }
    }

}
