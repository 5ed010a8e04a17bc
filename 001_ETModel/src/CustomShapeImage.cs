/*
 * An Image whose raycast hits skip pixels with alpha below 0.5, set once in Start.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class CustomShapeImage : Image
{

    private float threshold = 0.5f;

    protected override void Start()
    {
        base.Start();
        alphaHitTestMinimumThreshold = threshold;
    }


}
