using UnityEngine;
using System.Collections.Generic;

public class XXScreenHint : MonoBehaviour
{
    public bool HDR;
    Rect pingRect;
    GameObject uiRoot;
    private int  index;
	GUIStyle style = GUIStyle.none;
	List<string> list = new List<string>();
    private bool bUnit = true;
    private bool bHeadInfo = true;
    private bool bUI = true;

    void Awake()
    {
        uiRoot = GameObject.Find("Global/UI");
        style.normal.textColor = Color.red;
        style.fontSize = 45;
        pingRect = new Rect(5f, 2f, 300, 100f);
        frames = 0;
    }

    void OnGUI()
    {
        // Ping comes from PingComponent. Fps updates once per second.
        GUILayout.Label(string.Format("PING:{0:N1}ms FPS:{1:N1}",ETModel.PingComponent.Ping,fps), style);
    }

    // feel free to adjust this interval
    const float updateInterval = 1f;
    // seconds accumulated since the last update
    float currentTime;
    // frames rendered since the last update
    int frames; 
    // actual calculated FPS
    float fps;

    void Update()
    {
        frames++;
        // Unscaled time keeps counting when Time.timeScale is 0.
        currentTime += Time.unscaledDeltaTime;
        if (currentTime >= updateInterval)
        {
            // Frames counted over at least one second, so fps is a whole number and stays 0 until
            // the first second passes.
            fps = frames;
            // reset vars
            currentTime = 0;
            frames = 0;
        }
    }
}
