/*
 * Moves an object straight between two local positions while scaling it uniformly between two
 * sizes, optionally after a delay, all in unscaled time. Move writes the start state and enables
 * the component only if there is something to do. Update then accelerates the movement, scales
 * linearly over zoomTime, and turns the component off when both are done, hiding the object if
 * autoHide is set. With enabelPlay set, each enable replays the inspector values.
 */
using UnityEngine;
/// <summary>
/// 移动和缩放
/// </summary>
public class XXMoveAndScale : MonoBehaviour
{
    /// <summary>
    /// 启动播放
    /// </summary>
    public bool enabelPlay = true;
    /// <summary>
    /// 自动隐藏
    /// </summary>
    public bool autoHide = true;
    /// <summary>
    /// 开始位置
    /// </summary>
    public Vector3 startPos = Vector3.zero;
    /// <summary>
    /// 延时
    /// </summary>
    public float delayTime;
    /// <summary>
    /// 停止位置
    /// </summary>
    public Vector3 endPos = Vector3.zero;
    /// <summary>
    /// 起始大小
    /// </summary>
    public float startSize = 1.0f;
    /// <summary>
    /// 结束大小
    /// </summary>
    public float endSize = 0.1f;
    /// <summary>
    /// 缩放时间
    /// </summary>
    public float zoomTime = 0.5f;
    /// <summary>
    /// initSpeed is the starting speed; Rate scales how fast speed grows each frame.
    /// </summary>
    public float initSpeed = 0.1f;
    public float Rate = 0.1f;
    private Vector3 moveDir = Vector3.zero;
    private bool bMove = false;
    private float fMove = 0.0f;

    private Vector3 newPos = Vector3.zero;
    private Vector3 newdir = Vector3.zero;

    private bool bZoom = false;
    private float fSize = 0.0f;
    private float newSize = 1;
    private float delay;
    private float speed;

    // Use this for initialization
    void Awake()
    {

    }
    /// <summary>
    /// Disabling hides the object only when autoHide is set; every other call leaves it active.
    /// </summary>
    void setEnabel(bool enabel)
    {
        this.enabled = enabel;
        if (!enabel && autoHide)
        {
            gameObject.SetActive(false);
        }
        else {
            gameObject.SetActive(true);
        }
    }
    void OnEnable()
    {
        if (enabelPlay)
        {
            Move(startPos, endPos, startSize, endSize, initSpeed, delayTime);
        }
    }
    public void Move()
    {
        Move(startPos, endPos, startSize, endSize, initSpeed, delayTime);
    }
    public void Move(Vector3 start, Vector3 end)
    {
        Move(start, end, startSize, endSize, initSpeed, delayTime);
    }
    public void Move(Vector3 start, Vector3 end, float starts, float ends)
    {
        Move(start, end, starts, ends, initSpeed, delayTime);
    }
    public void Move(Vector3 start, Vector3 end, float startsize, float endsize, float speed, float delay)
    {
        // Stops any run in progress before the new start state is written.
        setEnabel(false);
        this.delay = delay;
        this.speed = speed;
        startPos = start;
        endPos = end;
        transform.localPosition = startPos;

        fMove = Vector3.Distance(endPos, startPos);
        // Moves shorter than 0.01, and size changes below 0.01, are skipped. With neither left,
        // the component stays off, and the object stays hidden if autoHide is set.
        bMove = fMove >= 0.01f;
        moveDir = (endPos - startPos).normalized;
        newPos = startPos;

        startSize = startsize;
        endSize = endsize;
        transform.localScale = Vector3.one * startSize;

        fSize = endSize - startSize;
        bZoom = Mathf.Abs(fSize) >= 0.01f;
        newSize = startSize;



        if (bMove || bZoom)
        {
            // The OnEnable that this sends must not call Move again.
            bool play = enabelPlay;
            enabelPlay = false;
            setEnabel(true);
            enabelPlay = play;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (delay > 0)
        {
            delay -= Time.unscaledDeltaTime;
            return;
        }
        if (bMove)
        {
            // Speed grows by ((dt − 1)³ + 1) × Rate each frame: at dt 0.0167 that is about 0.049 ×
            // Rate, so Rate 0.1 adds about 0.005 per frame.
            speed += (Mathf.Pow(Time.unscaledDeltaTime - 1, 3) + 1) * Rate;
            newPos = transform.localPosition + moveDir * speed * Time.unscaledDeltaTime;
            newdir = (endPos - newPos).normalized;
            // Once a step passes endPos, the direction to it flips, so the vectors differ and the
            // object snaps to endPos.
            if (Vector3Equal(newdir, moveDir))
            {
                transform.localPosition = newPos;
            }
            else
            {
                transform.localPosition = endPos;
                bMove = false;
            }
        }
        if (bZoom)
        {
            // Size changes linearly: going from 1 to 0.1 over 0.5 s changes it by −1.8 per second.
            newSize = newSize + (fSize / zoomTime) * Time.unscaledDeltaTime;
            // The product turns negative only after newSize passes endSize, whichever way the size
            // runs.
            if ((endSize - newSize) * (fSize) < 0)
            {
                transform.localScale = Vector3.one * endSize;
                bZoom = false;
            }
            else
            {
                transform.localScale = Vector3.one * newSize;
            }
        }
        if (!bZoom && !bMove)
        {
            setEnabel(false);
        }
    }

    bool Vector3Equal( Vector3 a,  Vector3 b, bool ignoreY = false)
    {
        // Components within 0.0001 of each other count as equal; ignoreY skips the y comparison.
        if (Mathf.Abs(a.x - b.x) >= 0.0001f || Mathf.Abs(a.z - b.z) >= 0.0001f || (!ignoreY && Mathf.Abs(a.y - b.y) >= 0.0001f))
        {
            return false;
        }
        return true;
    }
}
