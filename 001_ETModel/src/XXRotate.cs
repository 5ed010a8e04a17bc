/*
 * Adds Rotate × 10 × deltaTime degrees to the local or world Euler angles each frame, as SpaceType
 * picks; Rotate (0, 9, 0) turns 90 degrees per second.
 */
using UnityEngine;

public class XXRotate : MonoBehaviour
{
    public Vector3 Rotate = Vector3.zero;
    public Space SpaceType = Space.Self;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        Quaternion q = Quaternion.identity;
        if (SpaceType == Space.Self)
        {
            q.eulerAngles = transform.localRotation.eulerAngles + Rotate * Time.deltaTime * 10;
            transform.localRotation = q;
        }
        else
        {
            q.eulerAngles = transform.rotation.eulerAngles + Rotate * Time.deltaTime * 10;
            transform.rotation = q;
        }
    }
}
