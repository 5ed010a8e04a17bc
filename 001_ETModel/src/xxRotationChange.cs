using UnityEngine;

public class xxRotationChange : MonoBehaviour
{
    public float XRotation = 0;
    public float YRotation = 0;
    public float ZRotation = 0;

    public bool Pause = false;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Pause) return;
        // Degrees per second on each axis, in self space, which is Transform.Rotate's default.
        // Pause stops it.
        gameObject.transform.Rotate(XRotation * Time.deltaTime, YRotation * Time.deltaTime, ZRotation * Time.deltaTime);
    }
}
