/*
 * Camera image effect that blits each frame through a material to fade in or to cover the view
 * with a colour. FadeIn ramps FadeInMat's _Fade from 0 to 1 over FadeInTime. FadeColor does the
 * same on FadeColorMat, with a chosen _Color, over FadeColorTime. ColorForever holds the colour at
 * _Fade 1 until ForceEnd. Awake publishes Instance and deactivates the object, and each start call
 * activates it again so Update and OnRenderImage run. Finishing a fade deactivates it, resets both
 * materials and runs the callback. Starting a new fade replaces the current mode and callbacks.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class SceneFade : MonoBehaviour
{
    public enum eSceneFadeMode
    {
        Invalid,
        FadeIn,
        FadeColor,
        ColorForever,   //保持某种颜色， 直到显式的调用ForceEnd
    }

	static public SceneFade Instance
    {
        get; private set;
    }
    void Awake()
    {
        // Instance refers to the last SceneFade that ran Awake, and OnDestroy clears it.
        Instance = this;
        this.gameObject.SetActive(false);
    }

    public Material FadeInMat;
    public Material FadeColorMat;

    eSceneFadeMode fadeMode__ = eSceneFadeMode.Invalid;
    float fFadeIn__ = 0;
    public float FadeInTime = 1f;
    float fFadeOut__ = 1f;
    float fFadeColor__ = 0;
    public float FadeColorTime = 1.5f;

    System.Action FadeInEnd;
    System.Action FadeOutEnd;
    System.Action FadeColorEnd;

    public bool Working()
    {


        return fadeMode__ != eSceneFadeMode.Invalid;
    }

    public void FadeIn(System.Action callback)
    {
		fFadeIn__ = 0f;
        this.gameObject.SetActive(true);
        fadeMode__ = eSceneFadeMode.FadeIn;
        FadeInEnd = callback;
        FadeOutEnd = null;
        FadeColorEnd = null;
    }

    public void FadeColor( Color color ,System.Action callback)
    {
        FadeColorMat.SetColor("_Color", color );
        fFadeColor__ = 0f;
        this.gameObject.SetActive(true);
        fadeMode__ = eSceneFadeMode.FadeColor;
        FadeInEnd = null;
        FadeOutEnd = null;
        FadeColorEnd = callback;
    }

    public void ColorForever(Color color)
    {
        FadeColorMat.SetColor("_Color", color);
        FadeColorMat.SetFloat("_Fade", 1f );
        this.gameObject.SetActive(true);
        // No timer or callback: Update ignores this mode, so the colour stays until ForceEnd or
        // another start call.
        fadeMode__ = eSceneFadeMode.ColorForever;
    }

    //强制结束
    public void ForceEnd()
    {
        this.gameObject.SetActive(false);
        fadeMode__ = eSceneFadeMode.Invalid;

        FadeInEnd = null;
        FadeOutEnd = null;
        FadeColorEnd = null;

        FadeColorMat.SetFloat("_Fade", 0);
        FadeInMat.SetFloat("_Fade", 0);
    }

    /// <summary>
    /// The mode and the materials are cleared before callbacks run, so Working() is already false
    /// inside them, and a fade or colour that a callback starts is kept. Only the callbacks set
    /// before the call run.
    /// </summary>
    void end()
    {
        this.gameObject.SetActive(false);
        fadeMode__ = eSceneFadeMode.Invalid;
        FadeColorMat.SetFloat("_Fade", 0);
        FadeInMat.SetFloat("_Fade", 0);
        System.Action fadeOutEnd = FadeOutEnd, fadeColorEnd = FadeColorEnd;
        if (FadeInEnd != null)
        {
            FadeInEnd();
        }

        if (fadeOutEnd != null)
        {
            fadeOutEnd();
        }

        if (fadeColorEnd != null)
        {
            fadeColorEnd();
        }
    }

	void Update() 
	{
        if (fadeMode__ == eSceneFadeMode.FadeIn)
        {
			// Example: FadeInTime 1 at 0.02 s per frame takes 50 frames. A FadeInTime of 0 gives
			// an infinite step, so the fade ends on the first frame.
			float fStep = (1f/FadeInTime)*Time.deltaTime;
			fFadeIn__ = fFadeIn__+fStep;
            if (fFadeIn__ > 1f)
            {
                fFadeIn__ = 1f;
            }
            FadeInMat.SetFloat("_Fade", fFadeIn__);
            // The clamp above guarantees that the final frame renders at exactly _Fade 1 before
            // end() resets it.
            if (fFadeIn__ >= 1f)
            {
                end();
            }
        }
        else if (fadeMode__ == eSceneFadeMode.FadeColor)
        {
            float fStep = (1f / FadeColorTime) * Time.deltaTime;
            fFadeColor__ = fFadeColor__ + fStep;
            if (fFadeColor__ > 1f)
            {
                fFadeColor__ = 1f;
            }
            FadeColorMat.SetFloat("_Fade", fFadeColor__);
            if (fFadeColor__ >= 1f)
            {
                end();
            }
        }
    }
	
	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		if (fadeMode__ == eSceneFadeMode.FadeIn)
		{
			Graphics.Blit(source, destination, FadeInMat);
		}
        else if (fadeMode__ == eSceneFadeMode.FadeColor)
        {
            Graphics.Blit(source, destination, FadeColorMat);
        }
        else if (fadeMode__ == eSceneFadeMode.ColorForever)
        {
            Graphics.Blit(source, destination, FadeColorMat);
        }
    }
    void OnDestroy()
    {
        Instance = null;
    }
}
