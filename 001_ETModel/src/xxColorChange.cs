/*
 * Plays a list of colour steps on the renderer's material colour. Each step fades from the colour
 * found at its start to Next over Time seconds, or only to Next's alpha when AlphaOnly is set,
 * then holds for Wait seconds. After the last step it stops, or starts over when Loop is set, and
 * Pause freezes it in place. SetColor and SetAlpha write the colour directly.
 */
using UnityEngine;
using System;

/// <summary>
/// 颜色变化控制，主要应用于各种控件的颜色渐变
/// </summary>

public class xxColorChange : MonoBehaviour
{
    /// <summary>
    /// 颜色变化构造，主要保存一次变化从当前颜色到目的颜色所需的时间时间，目标颜色，和等待时间，如果AlphaOnly为true，则以Alpha做变化。
    /// </summary>
    [Serializable]
    public class ColorControl
    {
        [SerializeField]
        public bool AlphaOnly = false;
        [SerializeField]
        public float Time = 0;
        [SerializeField]
        public float Wait = 0;
        [SerializeField]
        public Color Next = Color.white;
    }
    /// <summary>
    /// 颜色变化控制数组
    /// </summary>
    [SerializeField]
    public ColorControl[] ColorControls = null;
    /// <summary>
    /// 循环
    /// </summary>
    public bool Loop = false;
    /// <summary>
    /// 暂停
    /// </summary>
    public bool Pause = false;
    
    int nIndex__ = 0;
    float fTime__ = 0.0f;
    float fPass__ = 0.0f;
    float fWait__ = 0.0f;
    bool bRun__ = true;

    Color cNextColor__ = Color.white;
    Color cCurrent__ = Color.white;
    // Use this for initialization
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {
        if (Pause) return;
        if (ColorControls == null || !bRun__) return;
        // A step loads only when the previous fade ended exactly (fPass__ equal to fTime__) and
        // its wait has drained to exactly 0. Both start at 0, so step 0 loads on the first frame.
        if (fPass__ == fTime__ && fWait__ == 0.0f && nIndex__ < ColorControls.Length)
        {
            ColorControl temp = ColorControls[nIndex__++];
            fTime__ = temp.Time;
            fWait__ = temp.Wait;
            cCurrent__ = GetComponent<Renderer>().material.color;
            fPass__ = 0.0f;
            if (!temp.AlphaOnly)
            {
                cNextColor__ = temp.Next;
            }
            else
            {
                // Only alpha changes here; the step keeps the current red, green and blue.
                cNextColor__ = new Color(cCurrent__.r, cCurrent__.g, cCurrent__.b, temp.Next.a);
            }
        }
        if (fPass__ < fTime__)
        {
            fPass__ += Time.deltaTime;
            float p = fPass__ / fTime__;
            // Clamping keeps the equality test above true: at Time 1, a frame that brings fPass__
            // to 1.02 still ends exactly on Next.
            if (p > 1.0f)
            {
                fPass__ = fTime__;
                p = 1;
            }
            GetComponent<Renderer>().material.color = Color.Lerp(cCurrent__, cNextColor__, p);
        }
        else
        {
            if (fWait__ > 0.0f)
            {
                fWait__ -= Time.deltaTime;
                // Clamped to exactly 0 for the same equality test.
                if (fWait__ < 0.0f) fWait__ = 0.0f;
            }
            // Looping resets only the index, so step 0 then fades from whatever colour the last
            // step left.
            if (fWait__ == 0.0f && nIndex__ == ColorControls.Length)
            {
                if (!Loop)
                {
                    bRun__ = false;
                }
                else
                {
                    nIndex__ = 0;
                }
            }
        }
    }


    /// <summary>
    /// 设置颜色
    /// </summary>
    /// <param name="c"></param>
    public void SetColor(Color c)
    {
        GetComponent<Renderer>().material.color = c;
    }

    /// <summary>
    /// 设置透明度
    /// </summary>
    /// <param name="a"></param>
    public void SetAlpha(float a)
    {
        GetComponent<Renderer>().material.color = new Color(GetComponent<Renderer>().material.color.r, GetComponent<Renderer>().material.color.g,
            GetComponent<Renderer>().material.color.b, a);
    }
}
