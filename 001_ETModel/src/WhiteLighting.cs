/*
 * Flashes the renderers by driving their materials' _AddColor in unscaled time: each flash lasts
 * ChangeTime, ramping black to white in the first half and back in the second. Change starts a run
 * of Count flashes or adds one to a running one, up to MaxCount. Cancel stops the run and writes
 * back the colour read from the first material at its start.
 */
using UnityEngine;

/// <summary>
/// 闪光
/// </summary>

public class WhiteLighting : MonoBehaviour
{
    public Renderer[] Renders;
    public float ChangeTime = 0.12f;
    public int Count = 1;
    public int MaxCount = 5;

    float fElpase__ = 0.0f;
    int nCurrent__ = 0;
    int nMaxCount__ = 1;

    Color initColor = Color.white;
    bool bStarted__ { get { return enabled; } set { enabled = value; } }
    public void Change()
    {
        if (bStarted__)
        {
            nMaxCount__++;
            if (nMaxCount__ > MaxCount)
            {
                nMaxCount__ = MaxCount;
            }
            return;
        }
        initColor = Renders[0].materials[0].GetColor("_AddColor");
        fElpase__ = 0.0f;
        // Count 2 with ChangeTime 0.12 gives two flashes lasting 0.24 seconds.
        nMaxCount__ = Count;
        nCurrent__ = 1;
        bStarted__ = true;
    }
    public void Cancel()
    {
        if (bStarted__)
        {
            foreach (Renderer render in Renders)
            {
                render.material.SetColor("_AddColor", initColor);
            }
        }
        bStarted__ = false;
    }

    void Start()
    {
        if (Count < 1)
        {
            Count = 1;
        }
        // enabled is the running flag, so Update does nothing until Change is called; a Change
        // made before Start keeps its flash.
        bStarted__ = nCurrent__ > 0;
    }
    // Update is called once per frame
    void Update()
    {
        if (!bStarted__)
        {
            return;
        }
        fElpase__ += Time.unscaledDeltaTime;
        if (fElpase__ >= ChangeTime)
        {
            fElpase__ = 0;
            nCurrent__++;
            // nCurrent__ starts at 1, so the run ends after nMaxCount__ periods. On that frame
            // fElpase__ is 0, so black is written last.
            if (nCurrent__ > nMaxCount__)
            {
                bStarted__ = false;
            }
        }
        if (fElpase__ < ChangeTime / 2)
        {
            // At fElpase__ 0.03 of 0.12, a is 0.5, which is mid-grey on the way up.
            float a = (fElpase__ * 2) / ChangeTime;
            foreach (Renderer render in Renders)
            {
                render.material.SetColor("_AddColor", Color.Lerp(Color.black, Color.white, a));
            }
        }
        else
        {
            float a = (fElpase__ * 2 - ChangeTime) / ChangeTime;
            foreach (Renderer render in Renders)
            {
                render.material.SetColor("_AddColor", Color.Lerp(Color.white, Color.black, a));
            }
        }
    }
}
