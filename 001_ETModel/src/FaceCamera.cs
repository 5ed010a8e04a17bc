using UnityEngine;

public class FaceCamera : MonoBehaviour
{
    public Camera Ca;

    // Use this for initialization
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {
        // Forward points along the direction from the camera to this object. Ca must be assigned.
        transform.rotation = Quaternion.LookRotation(transform.position - Ca.transform.position);
    }
}
