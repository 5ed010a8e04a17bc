/*
 * Applies alpha and uniform scale to a set of Images, and an active flag to a set of GameObjects.
 * The Final fields hold the target values. Each frame, Update compares them with the last applied
 * values and calls the matching setter only when they differ. Setting a property directly applies
 * at once, but the next Update puts the Final value back if the two differ.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameObjectRef : MonoBehaviour
{
    public Image[] Images;
    public GameObject[] GameObjects;

    private float fAlpha__ = 1f;
    private float fScale__ = 1f;
    private bool  bActive__ = true;

    public float FinalAlpha = 1f;
    public float FinalScale = 1f;
    public bool  FinalActive = true;

    public float ImagesAlpha
    {
        set
        {
            fAlpha__ = value;
            if (Images != null)
            {
                foreach (Image image in Images)
                {
                    // Changes only the alpha channel; each image keeps its own RGB.
                    image.color = new Color(image.color.r, image.color.g, image.color.b, fAlpha__);
                }
            }
        }
        get
        {
            return fAlpha__;
        }
    }

    public float ImagesScale
    {
        set
        {
            fScale__ = value;
            if (Images != null)
            {
                foreach (Image image in Images)
                {
                    // Scale is the same on all three axes: 0.5 gives (0.5, 0.5, 0.5).
                    image.rectTransform.localScale = Vector3.one * fScale__;
                }
            }
        }
        get
        {
            return fScale__;
        }
    }

    public bool GameobjectsActive
    {
        set
        {
            bActive__ = value;
            if (GameObjects != null)
            {
                foreach (GameObject go in GameObjects)
                {
                    go.SetActive(bActive__);
                }
            }
        }
        get
        {
            return bActive__;
        }
    }




    // Update is called once per frame
    void Update()
    {
        if (bActive__ != FinalActive)
        {
            GameobjectsActive = FinalActive;
        }
        if (fAlpha__ != FinalAlpha)
        {
            ImagesAlpha = FinalAlpha;
        }
        if (fScale__ != FinalScale)
        {
            ImagesScale = FinalScale;
        }
    }
}
