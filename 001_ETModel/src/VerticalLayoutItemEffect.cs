/*
 * Plays an entry animation for the children of a vertical layout inside a scroll view: active
 * children slide in one after another, each moving distance units along the chosen direction while
 * fading from transparent to opaque. Children are collected on the first OnGUI call, and Update
 * animates them while layout, size fitting and scrolling are switched off. Those come back on once
 * the items that fit the scroll view, plus two, are done. Each later enable replays the animation
 * with the same children.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Timers;
using System.Collections.Generic;

public class VerticalLayoutItemEffect : MonoBehaviour
{

    /// <summary>
    /// Direction of travel: an item starts distance units on the opposite side of its resting place
    /// and moves along this direction, so ToBottom slides it down from above.
    /// </summary>
    public enum E_effectMoveType
    {
        ToBottom,
        ToLeft,
        ToRight
    }
    public E_effectMoveType effectMoveType;

    /// <summary>
    /// Length of each item's slide in local units, and also the divisor for its fade.
    /// </summary>
    public float distance = 30;
    /// <summary>
    /// Resting local position of the item being animated, read from its position as last laid out
    /// before it moves.
    /// </summary>
    private Vector3 endPos = Vector3.zero;
    private Vector3 direction = Vector3.down;
    public float speed = 100;
    private bool IsFirst = true;
    private CanvasGroup canvasGroup = null;
    private VerticalLayoutGroup VLG = null;
    private ContentSizeFitter CSF = null;
    private ScrollRect SR = null;
    /// <summary>
    /// How far the current item still has to travel; it counts down from distance to 0 or below.
    /// </summary>
    private float currentToEndDistance = 0;
    private int currentIndex = 0;
    private bool IsInit = false;
    private List<Transform> listTrans = new List<Transform>();
    private Transform currentTrans = null;
    /// <summary>
    /// Number of items animated one by one, set in SetStartTransPos from the scroll view and item
    /// heights.
    /// </summary>
    private int outIndex = 0;

    void Awake()
    {
        IsInit = false;
        VLG = GetComponent<VerticalLayoutGroup>();
        if (VLG == null)
        {
            Debug.LogError("This gameObject not include component VerticalLayoutGroup!");
        }
        CSF = GetComponent<ContentSizeFitter>();
        if (CSF == null)
        {
            Debug.LogError("This gameObject not include component ContentSizeFitter!");
        }
        // Only the first ScrollRect that GetComponentsInParent returns is used.
        ScrollRect[] tempSRs = this.GetComponentsInParent<ScrollRect>();
        for (int i = 0; i < tempSRs.Length; i++)
        {
            SR = tempSRs[i];
            break;
        }
        if (SR == null)
        {
            Debug.LogError("This gameObject not include component ScrollRect!");
        }
    }

    void OnEnable()
    {
        // On the very first enable listTrans is still empty, so SetStartTransPos does nothing here
        // and OnGUI does the setup; later enables reuse the list and replay from item 0.
        IsFirst = true;
        currentIndex = 0;
        currentToEndDistance = distance;
        switch (effectMoveType)
        {
            case E_effectMoveType.ToBottom:
                direction = Vector3.down;
                break;
            case E_effectMoveType.ToLeft:
                direction = Vector3.left;
                break;
            case E_effectMoveType.ToRight:
                direction = Vector3.right;
                break;
            default:
                break;
        }
        SetStartTransPos();
    }

    void Update()
    {
        if (VLG == null || CSF == null)
        {
            return;
        }
        // IsInit stays false until OnGUI has collected the children, so no item moves before then.
        if (IsFirst && IsInit)
        {
            if (currentTrans == null || listTrans.Count == 0)
            {
                return;
            }
            // Once outIndex items or the whole list are done, the rest are shown at once without
            // animation and layout and scrolling are switched back on.
            if (currentIndex >= outIndex || currentIndex >= listTrans.Count)
            {
                //对剩余子节点设为完成
                currentTrans.localPosition = endPos;
                for (int i = currentIndex; i < listTrans.Count; i++)
                {
                    currentTrans = listTrans[i];
                    canvasGroup = currentTrans.GetComponent<CanvasGroup>();
                    canvasGroup.alpha = 1;
                    currentTrans.gameObject.SetActive(true);
                }
                IsFirst = false;
                /*父节点滑动开启*/
                CSF.enabled = true;
                VLG.enabled = true;
                SR.enabled = true;
                return;
            }
            // The current item has arrived. It is snapped to its rest, made opaque, and the next
            // item is shown and its rest position recorded.
            if (currentToEndDistance <= 0)
            {
                currentTrans.localPosition = endPos;
                currentToEndDistance = distance;
                canvasGroup.alpha = 1;
                ++currentIndex;
                if (currentIndex < listTrans.Count)
                {
                    currentTrans = listTrans[currentIndex];
                    currentTrans.gameObject.SetActive(true);
                    canvasGroup = currentTrans.GetComponent<CanvasGroup>();
                    // VLG is off, so this is where the layout last put the item, and that becomes
                    // its target.
                    endPos = currentTrans.localPosition;
                }
            }
            if (currentIndex < listTrans.Count)
            {
                currentToEndDistance -= Time.deltaTime * speed;
                // With distance 30 and 15 left, ToBottom gives endPos + (0, 15, 0) and alpha 0.5.
                currentTrans.localPosition = endPos - direction * currentToEndDistance;
                canvasGroup.alpha = 1 - (currentToEndDistance / distance);
            }
        }
    }

    void OnGUI()
    {
        // Collection runs only once. IsInit then stays true across disable and enable, so the same
        // list is reused.
        if (!IsInit)
        {
            GetTransAndPos();
            SetStartTransPos();
            IsInit = true;
        }
    }

    /// <summary>
    /// 开始设置子节点的透明度
    /// </summary>
    private void SetStartTransPos()
    {
        // Layout and scrolling are switched off so they do not override the animated positions.
        // Both come back when the reveal ends.
        if (listTrans.Count > 0)
        {
            CSF.enabled = false;
            VLG.enabled = false;
            SR.enabled = false;
            RectTransform SRViewport = SR.viewport;
            // Scroll view height 650 over item height 100 truncates to 6, plus 2, so 8 items
            // animate. The first item's height is used for all of them.
            outIndex = (int)((SR.transform as RectTransform).sizeDelta.y / (listTrans[0] as RectTransform).sizeDelta.y) + 2;
        }
        for (int i = 0; i < listTrans.Count; i++)
        {
            if (i == 0)
            {
                currentTrans = listTrans[0];
                currentTrans.gameObject.SetActive(true);
                endPos = currentTrans.localPosition;
                canvasGroup = currentTrans.GetComponent<CanvasGroup>();
            }
            else
            {
                // Hidden items are shown one at a time by Update, or all at once when the reveal
                // ends.
                listTrans[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 获得子节点Trans，并且初始化子节点的透明度为0
    /// </summary>
    private void GetTransAndPos()
    {
        listTrans.Clear();
        CSF.enabled = false;
        VLG.enabled = false;
        Transform child = null;
        Vector3 tempEndPos = Vector3.zero;
        for (int i = 0; i < transform.childCount; i++)
        {
            child = transform.GetChild(0);
            // GetChild(0) is always the next unvisited child, so every original child is visited
            // once, in order. Sibling order ends up as it was.
            child.SetAsLastSibling();
            // Inactive children are left out of the list and are neither animated nor shown.
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            tempEndPos = child.localPosition;
            listTrans.Add(child);
            CanvasGroup cg = null;
            // Every listed child ends up with a CanvasGroup, which Update relies on. Only newly
            // added ones start at alpha 0, and existing ones keep their alpha until their turn.
            if (child.gameObject.GetComponent<CanvasGroup>() == null)
            {
                cg = child.gameObject.AddComponent<CanvasGroup>();
                cg.alpha = 0;
            }
        }
        child = null;
    }

    void OnDisable()
    {
        // An item stopped mid-slide is put back at its rest, so a replay reads the right endPos
        // from it.
        if (currentTrans == null)
        {
            return;
        }
        //设置最后节点
        currentTrans.localPosition = endPos;
    }
}
