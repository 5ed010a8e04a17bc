/*
 * Turns a horizontal ScrollRect into a snapping carousel, where each child of content is an item
 * and one item at a time is the selected one. Init has to run after Awake, because it needs the
 * root width. Init sizes content, works out the content x for each index, stores the children in
 * index order, and then SetPos starts a snap that Update drives for autoSetPosTime seconds. While
 * the user drags, content is clamped to the first dragCount slots and currentIndex follows the
 * nearest slot. Every content move refreshes autoIndex and item scale and depth, and releasing the
 * drag snaps to autoIndex.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScaleScrollView : ScrollRect
{

    public delegate void IntCallBack(int n);
    public delegate void VoidCallBack();
    public IntCallBack OnIndexChanged;
    public VoidCallBack OnDragLeft;
    public VoidCallBack OnDragRight;
    public VoidCallBack OnDragMiddle;
    public VoidCallBack CantDrag;

    /// <summary>
    /// Pairs a child with its index in content, so the index survives when itemList is sorted by
    /// scale.
    /// </summary>
    private struct Item
    {
        public Item(int index, RectTransform rect)
        {
            Index = index;
            Rect = rect;
        }

        public int Index;
        public RectTransform Rect;

    }

    /// <summary>
    /// Orders items by ascending localScale.x, so the smallest come first and SortDepth gives them
    /// the lowest sibling indices, drawing them behind larger ones.
    /// </summary>
    class CompareDepthMethod : IComparer<Item>
    {
        public int Compare(Item left, Item right)
        {
            if (left.Rect.localScale.x > right.Rect.localScale.x)
                return 1;
            else if (left.Rect.localScale.x < right.Rect.localScale.x)
                return -1;
            else
                return 0;
        }
    }

    bool isInited = false;
    /// <summary>
    /// Content anchoredPosition.x that centres each index, decreasing by one item step per index.
    /// </summary>
    List<float> contentPosList;
    RectTransform rootRect;
    List<Item> itemList;
    List<RectTransform> items;
    float halfWidth = 0f;
    float spacing = 0f;
    float itemLength = 0f;
    int itemCount = 0;
    int dragCount = 0;
    int currentIndex = 0;
    int autoIndex = 0;
    /// <summary>
    /// With the defaults (xMin 1, xMax 1.25, scaleClamp 2) the centred item gets scale 1.25, the
    /// next one 1.125, and any item two or more steps away gets 1.0.
    /// </summary>
    float xMinScale = 1f;
    float xMaxScale = 0f;
    float yMinScale = 1f;
    float yMaxScale = 0f;
    float scaleClamp = 2f;
    float autoSetPosTime = 0.2f;
    float currentIndexInterval = 10f;
    bool autoSetPos = false;
    bool reject = false;
    float timer = 0f;
    float speed = 0f;
    bool isScale = true;

    /// <summary>
    /// s is spacing, l is item width, c is the item count and dc is how many leading items can be
    /// dragged to. r hides items at minimum scale, and xMax and yMax are the centre-item scales.
    /// The method needs at least c children under content.
    /// </summary>
    public void Init(float s, float l, int c, int dc, bool r, int index = 0,bool scaled = true, float xMax = 1.25f , float yMax = 1.25f)
    {
        // While a snap is running, Init is ignored completely, including its index.
        if (autoSetPos)
            return;

        spacing = s;
        itemLength = l;
        itemCount = c;
        // Clamping to at least 1 keeps contentPosList[dragCount - 1] a valid index, provided
        // itemCount is at least 1.
        dragCount = dc < 1 ? 1 : dc;
        xMaxScale = xMax;
        yMaxScale = yMax;
        reject = r;
        halfWidth = rootRect.sizeDelta.x / 2;
        horizontal = true;
        vertical = false;
        inertia = false;
        isScale = scaled;
        InitContent();
        InitContentPosList();
        InitItemList();
        SetPos(index);
        isInited = true;
    }

    /// <summary> 放缩滚动图位置 </summary>
    public void SetPos(int index)
    {
        currentIndex = index;
        SetLimitStatus();
        autoIndex = index;
        StartAutoSetPos();
        if (isScale)
        {
            SetItemScale();
            SortDepth();
        }
        else
        {
            for (int i = 0; i < itemCount; i++)
            {
                items[i].gameObject.SetActive(true);
            }
        }
    }

    #region Unity Event
    protected override void Awake()
    {
        base.Awake();
        GetReference();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // OnDisable removes the listener, so it is added again on every enable.
        RegistEvent();
    }

    protected void Update()
    {
        if (isInited && autoSetPos)
        {
            AutoSetPos();
        }
    }

    /// <summary>
    /// Init must be called again after re-enabling, because drag, move and snap handling all check
    /// isInited. A snap still running stops, and Init starts a new one.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();
        EventCancel();
        isInited = false;
        autoSetPos = false;
    }

    public override void OnDrag(PointerEventData eventData)
    {
        if (!isInited)
            return;
        // The base class moves content first; the clamp and the index check then act on that new
        // position.
        base.OnDrag(eventData);
        LimitMoveArea();
        DragSetIndex();
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        if (!isInited)
            return;
        base.OnEndDrag(eventData);
        // Snaps to autoIndex, which onValueChanged kept pointing at the slot nearest to where the
        // drag stopped.
        StartAutoSetPos();
    }
    #endregion

    void GetReference()
    {
        rootRect = GetComponent<RectTransform>();
    }

    void RegistEvent()
    {
        onValueChanged.AddListener((Vector2 pos) =>
        {
            OnContentMoving(pos);
        });
    }

    void EventCancel()
    {
        // This removes every runtime listener on onValueChanged, including any that outside code
        // added.
        onValueChanged.RemoveAllListeners();
    }

    void OnContentMoving(Vector2 pos)
    {
        if (!isInited)
            return;
        AutoSetIndex();
        if (isScale)
        {
            SetItemScale();
            SortDepth();
        }
        else
        {
            for (int i = 0; i < itemCount; i++)
            {
                items[i].gameObject.SetActive(true);
            }
        }
    }

    void InitContent()
    {
        float contentWidth = 0f;
        if (itemCount >= 1)
            contentWidth = itemLength * itemCount + spacing * (itemCount - 1);
        content.sizeDelta = new Vector2(contentWidth, content.sizeDelta.y);
    }

    void InitContentPosList()
    {
        contentPosList = new List<float>();
        float posX = 0;
        for (int i = 0; i < itemCount; i++)
        {
            // Example: root width 600, width 200, spacing 20 gives positions 300, 80 and -140.
            posX = halfWidth - i * (itemLength + spacing);
            contentPosList.Add(posX);
        }
    }

    void InitItemList()
    {
        // On a re-Init SortDepth has reordered the siblings: the items go back to index order.
        for (int i = 0; items != null && i < items.Count; i++)
            items[i].SetSiblingIndex(i);
        itemList = new List<Item>();
        items = new List<RectTransform>();
        for (int i = 0; i < itemCount; i++)
        {
            itemList.Add(new Item(i, content.GetChild(i).GetComponent<RectTransform>()));
            items.Add(content.GetChild(i).GetComponent<RectTransform>());
        }
    }

    void LimitMoveArea()
    {
        if (content == null)
            return;
        // The list decreases, so content x is kept between contentPosList[dragCount - 1] and
        // contentPosList[0]. Items past dragCount can't be dragged to.
        if (content.anchoredPosition.x > contentPosList[0])
            content.anchoredPosition = new Vector2(contentPosList[0], content.anchoredPosition.y);
        else if (content.anchoredPosition.x < contentPosList[dragCount - 1])
            content.anchoredPosition = new Vector2(contentPosList[dragCount - 1], content.anchoredPosition.y);
    }

    void AutoSetIndex()
    {
        for (int i = 0; i < itemCount; i++)
        {
            // Each slot owns a window half a step wide on each side. With step 220 and slot 80
            // that is [-30, 190). Positions outside every window leave autoIndex unchanged.
            if (content.anchoredPosition.x < contentPosList[i] + (itemLength + spacing) / 2)
            {
                if (content.anchoredPosition.x >= contentPosList[i] - (itemLength + spacing) / 2)
                {
                    if (i != autoIndex)
                    {
                        autoIndex = i;
                    }
                    break;
                }
            }
        }
    }

    void DragSetIndex()
    {
        for (int i = 0; i < itemCount; i++)
        {
            // currentIndex changes only within ±currentIndexInterval (10) of a slot, so the
            // callback fires as an item is nearly centred.
            if (content.anchoredPosition.x < contentPosList[i] + currentIndexInterval)
            {
                if (content.anchoredPosition.x >= contentPosList[i] - currentIndexInterval)
                {
                    if (i != currentIndex)
                    {
                        currentIndex = i;
                        OnIndexChanged?.Invoke(currentIndex);
                        SetLimitStatus();
                    }
                    break;
                }
            }
        }
    }

    void StartAutoSetPos()
    {
        timer = 0;
        // Constant speed that covers the remaining distance in autoSetPosTime. Example: from 50 to
        // 80 in 0.2 s gives 150 units per second.
        speed = (contentPosList[autoIndex] - content.anchoredPosition.x) / autoSetPosTime;
        autoSetPos = true;
    }

    void AutoSetPos()
    {
        timer += Time.deltaTime;
        if (timer <= autoSetPosTime)
        {
            content.anchoredPosition += new Vector2(Time.deltaTime * speed, 0);
            return;
        }
        else
        {
            // After the time is up, content is set exactly to the slot, which removes the
            // overshoot or shortfall left by the frame-sized steps.
            content.anchoredPosition = new Vector2(contentPosList[autoIndex], content.anchoredPosition.y);
            if (autoIndex != currentIndex)
            {
                currentIndex = autoIndex;
                OnIndexChanged?.Invoke(currentIndex);
                SetLimitStatus();
            }
            autoSetPos = false;
        }
    }

    void SetItemScale()
    {
        float maxScaleX = (xMaxScale - xMinScale) / 2;
        float maxScaleY = (yMaxScale - yMinScale) / 2;
        float currentScaleX = 0;
        float currentScaleY = 0;
        float distance = 0;
        float distanceClamp = 0;
        for (int i = 0; i < itemCount; i++)
        {
            // This reduces to |content x - contentPosList[i]|, the distance of item i from its own
            // centred position, whatever currentIndex is.
            distance = Mathf.Abs(content.anchoredPosition.x + (i - currentIndex) * (itemLength + spacing) - contentPosList[currentIndex]);
            // Distance in item steps, capped at scaleClamp. Example: 330 units with step 220 gives
            // 1.5, so the x scale is 1.25 - 1.5 * 0.125 = 1.0625.
            distanceClamp = Mathf.Clamp(distance / (itemLength + spacing), 0, scaleClamp);
            currentScaleX = xMaxScale - distanceClamp * maxScaleX;
            currentScaleY = yMaxScale - distanceClamp * maxScaleY;
            items[i].localScale = new Vector3(currentScaleX, currentScaleY, 1);
            // With reject set, items within 0.01 of the minimum scale are deactivated. Items near
            // the centre are activated again.
            if (reject && currentScaleX < xMaxScale - scaleClamp * maxScaleX + 0.01f)
                items[i].gameObject.SetActive(false);
            else
                items[i].gameObject.SetActive(true);
        }
    }

    void SortDepth()
    {
        // The sort is kept in itemList, so each call starts from the last depth order.
        itemList.Sort(new CompareDepthMethod());
        for (int i = 0; i < itemList.Count; i++)
        {
            items[itemList[i].Index].SetSiblingIndex(i);
        }
    }

    /// <summary>
    /// dragCount 1 takes priority. Otherwise the callback depends on whether currentIndex is the
    /// first draggable index, the last one, or between them.
    /// </summary>
    void SetLimitStatus()
    {
        if (dragCount == 1)
        {
            if (CantDrag == null)
                return;
            CantDrag();
        }
        else if (currentIndex == 0)
        {
            if (OnDragLeft == null)
                return;
            OnDragLeft();
        }
        else if (currentIndex == dragCount - 1)
        {
            if (OnDragRight == null)
                return;
            OnDragRight();
        }
        else
        {
            if (OnDragMiddle == null)
                return;
            OnDragMiddle();
        }
    }
}
