/*
 * Plays an entry animation for the children of a horizontal row inside a ScrollRect. Each child
 * slides in from distance units back along the chosen direction while its CanvasGroup fades from 0
 * to 1. Items play one at a time until outIndex is reached, and then the rest are shown at once.
 * The layout group, size fitter and scroll rect are turned off while items are placed by hand and
 * turned on again at the end. The first OnGUI call collects the children, and each later OnEnable
 * restarts from the first one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HorizontalLayoutItemEffect : MonoBehaviour
{
    /// <summary>
    /// Chooses the direction the items move in as they slide toward their place.
    /// </summary>
    public enum E_effectMoveType
    {
        ToBottom = 0,
        ToLeft = 1,
        ToRight = 2,

    }

    public E_effectMoveType effectMoveType;

    private CanvasGroup canvasGroup;

    private HorizontalLayoutGroup HLG;
    private ContentSizeFitter CSF;
    private ScrollRect SR;
    /// <summary>
    /// Remaining travel of the item in flight; it counts down by speed times deltaTime each frame.
    /// </summary>
    private float currentToEndDistance;
    private int currentIndex;
    private bool IsInit;
    private Transform currentTrans;
    /// <summary>
    /// Count of items animated individually; after that the remaining items appear together.
    /// </summary>
    private int outIndex;
    private List<Transform> listTrans = new List<Transform>();

    public float distance = 30f;
    private Vector3 endPos = Vector3.zero;
    private Vector3 direction = Vector3.down;
    public float speed = 100f;

    private bool IsFirst = true;

    void Awake()
    {
        IsInit = false;

        HLG = GetComponent<HorizontalLayoutGroup>();
        if (null == HLG)
        {
            Debug.LogError("This gameObject not include component HorizontalLayoutGroup!");
        }

        CSF = GetComponent<ContentSizeFitter>();
        if (null == CSF)
        {
            Debug.LogError("This gameObject not include component ContentSizeFitter!");
        }

        // The search includes this object itself, and only the first ScrollRect found is used.
        ScrollRect[] srs = GetComponentsInParent<ScrollRect>();
        foreach (var v in srs)
        {
            SR = v;
            break;
        }

        if (null == SR)
        {
            Debug.LogError("This gameObject not include component ScrollRect!");
        }
    }

    /// <summary>
    /// The switch resets direction from effectMoveType, and SetStartTransPos hides every item but
    /// the first. On the first enable the list is empty, so only the OnGUI pass sets the items up.
    /// </summary>
    void OnEnable()
    {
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
        if (null == HLG || null == CSF) { return; }

        if (IsFirst)
        {
            if (IsInit)
            {
                if (null == currentTrans || listTrans.Count == 0) { return; }

                // After outIndex items have played, the rest are shown at once with full alpha and
                // layout and scrolling are turned back on.
                if (currentIndex >= outIndex || currentIndex >= listTrans.Count)
                {
                    currentTrans.localPosition = endPos;

                    for (int i = currentIndex; i < listTrans.Count; i++)
                    {
                        currentTrans = listTrans[i];
                        canvasGroup = currentTrans.GetComponent<CanvasGroup>();
                        canvasGroup.alpha = 1;
                        currentTrans.gameObject.SetActive(true);
                    }

                    IsFirst = false;

                    CSF.enabled = true;
                    HLG.enabled = true;
                    SR.enabled = true;
                    return;
                }

                // On arrival the item is snapped to endPos at full alpha, and the next one is
                // shown. The next item's present localPosition becomes its end position.
                if (currentToEndDistance <= 0)
                {
                    currentTrans.localPosition = endPos;
                    currentToEndDistance = distance;
                    canvasGroup.alpha = 1;

                    currentIndex++;
                    if (currentIndex < listTrans.Count)
                    {
                        currentTrans = listTrans[currentIndex];
                        currentTrans.gameObject.SetActive(true);
                        canvasGroup = currentTrans.GetComponent<CanvasGroup>();
                        endPos = currentTrans.localPosition;
                    }
                }

                // Example: with distance 30, direction right and 6 units left, the item is 6 units
                // left of endPos at alpha 0.8.
                if (currentIndex < listTrans.Count)
                {
                    currentToEndDistance -= Time.deltaTime * speed;
                    currentTrans.localPosition = endPos - direction * currentToEndDistance;

                    canvasGroup.alpha = 1 - currentToEndDistance / distance;
                }
            }
        }
    }

    /// <summary>
    /// IsInit stays true afterwards, so the child list is collected only once.
    /// </summary>
    void OnGUI()
    {
        if (!IsInit)
        {
            GetTransAndPos();
            SetStartTransPos();
            IsInit = true;
        }
    }

    void SetStartTransPos()
    {
        if (listTrans.Count > 0)
        {
            CSF.enabled = false;
            HLG.enabled = false;
            SR.enabled = false;

            // Example: a ScrollRect 500 wide with items 120 wide gives (int)4.17 = 4, plus 2, so 6
            // items are animated one by one.
            outIndex = ((int)((SR.transform as RectTransform).sizeDelta.x / (listTrans[0] as RectTransform).sizeDelta.x)) + 2;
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
                listTrans[i].gameObject.SetActive(false);
            }
        }
    }

    void GetTransAndPos()
    {
        listTrans.Clear();

        CSF.enabled = false;
        HLG.enabled = false;

        Transform tempT = null;
        Vector3 tempPos = Vector3.zero;

        for (int i = 0; i < transform.childCount; i++)
        {
            tempT = transform.GetChild(0);
            // Moving each visited child to the back visits every child once, in order, and leaves
            // the hierarchy as it was: A,B,C stays A,B,C, as in listTrans.
            tempT.SetAsLastSibling();

            // A hidden child is still moved to the back, which keeps its place, but it is not
            // animated.
            if (!tempT.gameObject.activeSelf)
                continue;

            tempPos = tempT.localPosition;
            listTrans.Add(tempT);

            CanvasGroup tempC = null;
            // New CanvasGroups start invisible; an existing CanvasGroup keeps its current alpha.
            if (null == tempT.gameObject.GetComponent<CanvasGroup>())
            {
                tempC = tempT.gameObject.AddComponent<CanvasGroup>();
                tempC.alpha = 0;
            }
        }

        tempT = null;
    }

    /// <summary>
    /// Leaves the item in flight at its target when the component is disabled.
    /// </summary>
    void OnDisable()
    {
        if (null == currentTrans) { return; }
        currentTrans.localPosition = endPos;
    }
}
