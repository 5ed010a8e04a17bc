/*
 * Runs a splash sequence: each sprite in uiTextures is shown on the Logo image, faded in, held,
 * faded out, then replaced after changeTime seconds. After the last sprite it enables the parent
 * Init component and destroys its own GameObject. The joystick is switched off at Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ETModel;
/// <summary>
/// 界面渐变
/// </summary>
public class XXGradual : MonoBehaviour
{
    /// <summary>
    /// 出现渐变的速度
    /// </summary>
    public float speedAlpha = 1f;
    /// <summary>
    /// 出现渐变的时间
    /// </summary>
    public float changeTime = 3.3f;
    /// <summary>
    /// 结尾等待的时间
    /// </summary>
    public float waitTime = 1f;

    private Image logo;

    public List<MonoBehaviour> showMono = new List<MonoBehaviour>();

    /// <summary>
    /// 开始透明度
    /// </summary>
    public float startAlpha;

    private float startTime;

    /// <summary>
    /// 渐变（alpha值）
    /// </summary>
    private float alpha;

    /// <summary>
    /// 速度(初始|1.快速出现，2.稍许等待，3.消失)
    /// </summary>
    private float speed;

    /// <summary>
    /// 停顿等待时间
    /// </summary>
    private float wait;

    public Sprite[] uiTextures;

    private int index;

    Init initComponent = null;

    void Start()
    {
        Joystick.Instance.Activated = false;
        //结束变渐变
        logo = transform.Find("Logo").GetComponent<Image>();

        initComponent = GetComponentInParent<Init>();

        Init();
    }

    

    // Update is called once per frame
    void Update()
    {
        startTime += Time.deltaTime;


        // During a hold, frames return before alpha changes.
        if (startTime < wait)
        {
            return;
        }

        //出现渐变
        alpha += Time.deltaTime * speed;

        if (alpha >= 1)
        {
            // Once the logo is fully visible, the fade reverses after a pause of waitTime seconds.
            // With speedAlpha 1, startAlpha 0 and waitTime 1, it is visible at about 1 s, held
            // until 2 s, transparent near 3 s and swapped at changeTime 3.3 s.
            speed = -speedAlpha;
            wait = startTime + waitTime;
        }

        logo.color = new Color(logo.color.r, logo.color.g, logo.color.b, alpha);

        if (startTime >= changeTime)
        {
            index += 1;
            if (index <= uiTextures.Length-1)
            {
                Init();
            }
            else
            {
                initComponent.enabled = true;

                StartCoroutine(delay_do());
                
            }
        }
    }

    public void Init()
    {
        // Resets all per-sprite timing; index must lie within uiTextures.
        logo.sprite = uiTextures[index];

        logo.color = new Color(logo.color.r, logo.color.g, logo.color.b, startAlpha);
        startTime = 0f;
        alpha = startAlpha;
        speed = speedAlpha;
        wait = 0f;
    }

    IEnumerator delay_do()
    {
        // Yielding an int resumes on the next frame, so the object is destroyed one frame later.
        yield return 2;

        Destroy(this.gameObject);
    }
    private void OnDestroy()
    {
        logo.material.mainTexture = null;
    }
}
