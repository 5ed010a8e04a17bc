/*
 * Counts LeftTime down each frame, then destroys the object immediately at zero.
 */
using UnityEngine;

public class xxAutoDestroy : MonoBehaviour
{
    public float LeftTime;
    void Update()
    {
        LeftTime -= Time.deltaTime;
        if (LeftTime <= 0)
        {
            DestroyImmediate(gameObject);
        }
    }
 
}
