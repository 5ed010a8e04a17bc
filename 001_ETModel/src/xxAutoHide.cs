/*
 * Deactivates its object DelayTime seconds after each enable; every enable restarts the countdown.
 */
using UnityEngine;

public class xxAutoHide : MonoBehaviour
{
    /// <summary>
    /// 延时
    /// </summary>
    public float DelayTime = 3.0f;
    float timer = 0;

    void OnEnable()
    {
        timer = DelayTime;
    }
    void OnDisable()
    {
        timer = 0;
    }
    void Update()
    {
        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            gameObject.SetActive(false);
        }
    }
}
