/*
 * Bounces the material's _RimPower between 1 and 5: each frame it moves by Change per second, and
 * it is clamped and reverses direction at each bound. It starts downward, so at Change 4 a value
 * of 3 reaches 1 after 0.5 s.
 */
using UnityEngine;

public class xxRimLightModify : MonoBehaviour
{
    Shader Shader__ = null;
    float fValue__ = 0.5f;
    float fTime__ = -1;
    public float Change = 4;
    const float MAX_POWER = 5;
    const float MIN_POWER = 1;
    const string PROPERTY_NAME = "_RimPower";
    void Start()
    {
        Shader__ = gameObject.GetComponent<Renderer>().material.shader;
    }
    // Update is called once per frame
    void Update()
    {
        float f = gameObject.GetComponent<Renderer>().material.GetFloat(PROPERTY_NAME);
        float fsub = Time.deltaTime * Change * fTime__;
        f += (fsub);
        if (f < MIN_POWER)
        {
            f = MIN_POWER;
            fTime__ = -fTime__;
        }
        else if (f > MAX_POWER)
        {
            f = MAX_POWER;
            fTime__ = -fTime__;
        }
        gameObject.GetComponent<Renderer>().material.SetFloat(PROPERTY_NAME, f);
    }
    void OnDestroy()
    {
        Shader__ = null;
    }
}
