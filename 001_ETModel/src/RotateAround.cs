/*
 * Orbits this transform around Target about Direction at RotateSpeed degrees per second, and adds
 * a cosine bob along Direction.
 */
using UnityEngine;

public class RotateAround : MonoBehaviour
{

    public Transform Target;
    public float RotateSpeed = 50;
    public Vector3 Direction = Vector3.up;

    public float perRadian = 100f;

    float radian = 0;

    public float radius = 100;

    // Update is called once per frame
    void Update()
    {
        if (Target == null)
        {
            return;
        }

        this.transform.RotateAround(Target.position, Direction, RotateSpeed * Time.deltaTime);

        // radian grows per frame rather than per second. With the defaults, each frame moves the
        // object cos(radian) * 0.1 units along Direction.
        radian += perRadian * 0.001f;
        float bo = Mathf.Cos(radian) * radius * 0.001f;
        this.transform.localPosition += Direction * bo;
    }
}
