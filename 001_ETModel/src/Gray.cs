/*
 * Switches every Image, RawImage and Text under this object between a normal material and a gray
 * material, both loaded from Resources. The components are gathered once, in Awake or on the first
 * SetGray, whichever runs first. Children added after that are not affected.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gray : MonoBehaviour
{
    private bool bInit = false;

    [Tooltip("是否包含未激活的，false为不包含")]
    public bool IncludeInactive = true;

    const string normalPath = "Materials/UIGrayScale";
    const string grayPath = "Materials/UIGrayScale_G";

    Image[] images;
    RawImage[] rawImages;
    Text[] texts;

    Material normalMaterial;
    Material grayMaterial;

    public void SetGray(bool isGray)
    {       
        if (!bInit)
        {
            Init();
        }

        if (null != images && images.Length > 0)
        {
            foreach (var v in images)
            {
                v.material = isGray ? grayMaterial : normalMaterial;
            }
        }

        if (null != rawImages && rawImages.Length > 0)
        {
            foreach (var v in rawImages)
            {
                v.material = isGray ? grayMaterial : normalMaterial;
            }
        }

        if (null != texts && texts.Length > 0)
        {
            foreach (var v in texts)
            {
                v.material = isGray ? grayMaterial : normalMaterial;
            }
        }
    }

    void Awake()
    {
        if (!bInit)
        {
            Init();
        }
    }

    void Init()
    {
        // IncludeInactive is read only here, so changing it later has no effect on which children
        // were gathered.
        images = gameObject.GetComponentsInChildren<Image>(IncludeInactive);
        rawImages = gameObject.GetComponentsInChildren<RawImage>(IncludeInactive);
        texts = gameObject.GetComponentsInChildren<Text>(IncludeInactive);

        // If the asset is missing, the as-cast yields null, and SetGray assigns that null.
        normalMaterial = Resources.Load(normalPath, typeof(Material)) as Material;
        grayMaterial = Resources.Load(grayPath, typeof(Material)) as Material;

        bInit = true;
    }
}
