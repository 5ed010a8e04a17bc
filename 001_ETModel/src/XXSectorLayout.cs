/*
 * Fans the active children of this object over an arc, spacing them evenly in angle and width and
 * rotating each to its angle, then invokes SortCallback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class XXSectorLayout : MonoBehaviour
{
    public float TotalAngle = 60f;
    public float TotalWidth = 1000f;

    private int count;
    private float spaceAngle;
    private float spaceWidth;

    public Action SortCallback;

    private List<RectTransform> listChild = new List<RectTransform>();

    public void Sort()
    {
        listChild.Clear();
        Transform trfChild = null;
        for (int i = 0; i < transform.childCount; i++)
        {
            trfChild = transform.GetChild(i);
            if (!trfChild.gameObject.activeSelf)  continue;
            listChild.Add(trfChild.GetComponent<RectTransform>());
        }

        count = listChild.Count;
        // Dividing by count + 1 leaves a gap at both ends; with 60 degrees and 3 children,
        // spaceAngle is 15.
        spaceAngle = TotalAngle / (count + 1);
        spaceWidth = TotalWidth / (count + 1);

        float angle;
        float m;
        for (int i = 0; i < count; i++)
        {
            // m is the child's offset from the centre index: for 3 children it is 1, 0 and -1,
            // giving angles 15, 0 and -15.
            m = (count - 1) * 0.5f - i;
            angle = spaceAngle * m;

            // The centre child sits at the origin unrotated, and skipping it also avoids dividing
            // by sin(0).
            if (angle == 0)
            {
                listChild[i].anchoredPosition = Vector2.zero;
                listChild[i].eulerAngles = Vector3.zero;
                continue;
            }

            listChild[i].anchoredPosition = new Vector2(
                -(spaceWidth * m),
                -(spaceWidth * m)
                / Mathf.Sin(angle * Mathf.Deg2Rad) + 1 / Mathf.Tan(angle * Mathf.Deg2Rad) * (spaceWidth * m));
            listChild[i].eulerAngles = new Vector3(0, 0, angle);
        }

        if (SortCallback == null) return;
        SortCallback();
    }
}
