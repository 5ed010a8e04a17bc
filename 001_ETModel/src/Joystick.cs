/*
 * Turns the first touch, or the W, A, S and D keys, into a virtual stick drawn on a UI canvas.
 * Update reads input each frame and routes it through OnDown, OnDrag and OnUp. These share the
 * press point, the Up/Drag state and the drag source, so touch and keyboard never drive one drag
 * together. OnDown places the stick at the press, OnDrag moves the thumb within Radius and reports
 * a heading through OnMove, and OnUp recentres, hides and raises OnMoveEnd.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class Joystick : MonoBehaviour
{
    enum eDragType
    {
        Invalid = -1,
        Mouse,
        Keyboard,
    }

    enum eState
    {
        Up,
        Drag
    }

    private Vector2 thumbPosition__ = Vector2.zero;
    /// <summary>
    /// Fixed screen point used as the press position for keyboard drags; held keys offset it by
    /// Radius pixels.
    /// </summary>
    private Vector2 oldScreenPos__ = new Vector2(200f, 200f);

    public Image ImageBg;
    public Image ImageThumb;
    public Image ImageDir;
    public float Radius;

    private bool activated__;
    private Canvas canvas__;
    private RectTransform rtCanvas__;
    private Camera uiCamera__;
    /// <summary>
    /// Press point in canvas-local coordinates; OnDrag measures the thumb offset from it.
    /// </summary>
    private Vector2 mouseDownPos__ = Vector3.zero;
    private eState state__ = eState.Up;
    /// <summary>
    /// Records which input started the current drag, so Update skips the other source until OnUp
    /// resets it to Invalid.
    /// </summary>
    private eDragType dragType__ = eDragType.Invalid;
    private int uiLayer;
    private int invisiableLayer;

    /// <summary>
    /// Degrees added to every heading passed to OnMove; it is not serialized, so it stays 45 unless
    /// code sets it.
    /// </summary>
    [NonSerialized] 
    public float IntialRotation = 45f;
    private Touch curTouch;

    public System.Action<float> OnMove;
    public System.Action OnMoveEnd;


    public static Joystick Instance { get; set; }

    /// <summary>
    /// Visibility is the layer of ImageBg's parent: the UI layer reads as shown and any other layer
    /// as hidden; hiding moves it to the Invisiable layer.
    /// </summary>
    public bool Visible
    {
        get
        {
            return ImageBg.transform.parent.gameObject.layer == uiLayer;
        }
        set
        {
            if (value)
            {
                ImageBg.transform.parent.gameObject.layer = uiLayer;
            }
            else
            {
                ImageBg.transform.parent.gameObject.layer = invisiableLayer;
            }
        }
    }

    public bool Activated
    {
        get
        {
            return activated__;
        }
        // Setting true only stores the flag; setting false also ends any drag, which raises
        // OnMoveEnd, and hides the stick.
        set
        {
            activated__ = value;
            if (!activated__)
            {
                OnUp();
                Visible = false;
            }
        }
    }

    private void Awake()
    {
        Instance = this;
        uiLayer = LayerMask.NameToLayer("UI");
        invisiableLayer = LayerMask.NameToLayer("Invisiable");

        if (ImageBg == null || ImageThumb == null || ImageDir == null)
        {
            Debug.LogError("Joystick awake is error!");
            gameObject.SetActive(false);
            return;
        }

        // A zero Radius defaults to half the smaller background side, e.g. 200 by 160 gives 80.
        if (Radius == 0)
        {
            Radius = Mathf.Min(ImageBg.rectTransform.sizeDelta.x,
                ImageBg.rectTransform.sizeDelta.y) * 0.5f;
        }

        canvas__= transform.parent.GetComponentInParent<Canvas>();
        rtCanvas__= canvas__.transform as RectTransform;
        uiCamera__=canvas__.worldCamera;
        if (uiCamera__==null)
        {
            Debug.LogError("Joystick Canvas Camera is null!");
        }
               
        // Through the setter, true leaves the current layer, and so visibility, unchanged.
        Activated = true;
    }

    private void Update()
    {
        if (canvas__ == null || !Activated)
        {
            return;
        }

        if (uiCamera__==null)
        {
            return;
        }

        // Only the first touch is read, and this block is skipped while a keyboard drag is
        // running.
        if (dragType__ != eDragType.Keyboard && Input.touchCount > 0)
        {
            curTouch = Input.GetTouch(0);
            if (curTouch.phase == TouchPhase.Began)
            {
                // Touches on UI elements do not start the joystick
                if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(curTouch.fingerId))
                {
                    OnDown(curTouch.position);
                    // OnDown can reject the press, so the source is tagged only when a drag
                    // actually began.
                    if (state__ == eState.Drag)
                    {
                        dragType__ = eDragType.Mouse;
                    }
                }
            }

            if (state__ == eState.Drag)
            {
                if (curTouch.phase == TouchPhase.Moved || curTouch.phase == TouchPhase.Stationary)
                {
                    OnDrag(curTouch.position);
                }
                else if (curTouch.phase == TouchPhase.Canceled || curTouch.phase == TouchPhase.Ended)
                {
                    OnUp();
                }
            }

        }

        if(dragType__!=eDragType.Mouse)
        {
            if (state__ == eState.Up)
            {
                if (Input.GetKeyDown(KeyCode.A) ||
                    Input.GetKeyDown(KeyCode.D) ||
                    Input.GetKeyDown(KeyCode.W) ||
                    Input.GetKeyDown(KeyCode.S))
                {
                    // Keyboard drags start only if the fixed point passes OnDown's lower-left
                    // test.
                    OnDown(oldScreenPos__);
                    if (state__ == eState.Drag)
                    {
                        dragType__ = eDragType.Keyboard;
                    }
                }
            }
            else
            {
                if (!Input.GetKey(KeyCode.A) &&
                    !Input.GetKey(KeyCode.D) &&
                    !Input.GetKey(KeyCode.W) &&
                    !Input.GetKey(KeyCode.S))
                {
                    OnUp();
                    return;
                }

                if (Input.GetKey(KeyCode.A) ||
                    Input.GetKey(KeyCode.D) ||
                    Input.GetKey(KeyCode.W) ||
                    Input.GetKey(KeyCode.S))
                {
                    // Each held key shifts the point by Radius; opposite keys cancel, and a
                    // diagonal shifts both axes by Radius, which OnDrag may then clamp.
                    Vector2 finalScreenPos = oldScreenPos__;
                    if(Input.GetKey(KeyCode.A))
                    {
                        finalScreenPos.x -= Radius;
                    }
                    if (Input.GetKey(KeyCode.D))
                    {
                        finalScreenPos.x += Radius;
                    }
                    if (Input.GetKey(KeyCode.W))
                    {
                        finalScreenPos.y += Radius;
                    }
                    if (Input.GetKey(KeyCode.S))
                    {
                        finalScreenPos.y -= Radius;
                    }
                    OnDrag(finalScreenPos);
                }
            }
        }

        
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    public void OnDown(Vector3 mousePos)
    {
        // A second press during a drag is ignored.
        if (state__ != eState.Up) { return; }

        RectTransformUtility.ScreenPointToLocalPointInRectangle(rtCanvas__,
            mousePos,
            uiCamera__,
            out mouseDownPos__);

        // Only in the lower-left part of the canvas
        if (mouseDownPos__.x <=0f && mouseDownPos__.y <= 0f)
        {
            state__ = eState.Drag;
            // The stick moves to the press point, with canvas-local coordinates used as its local
            // position.
            transform.localPosition = mouseDownPos__;
            Visible = true;
        }
    }

    public void OnDrag(Vector3 mousePos)
    {
        if (state__ != eState.Drag) { return; }

        Vector2 pos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rtCanvas__,
            mousePos,
            uiCamera__,
            out pos);

        // A pointer exactly at the press point recentres the thumb and fires no OnMove.
        if (pos.Equals(mouseDownPos__))
        {
            ImageDir.transform.localRotation = Quaternion.identity;
            ImageThumb.rectTransform.anchoredPosition = Vector2.zero;
        }
        else
        {
            thumbPosition__ = pos - mouseDownPos__;
            // Offsets are floored to whole units, e.g. (3.7, -2.2) becomes (3, -3).
            thumbPosition__.x = Mathf.FloorToInt(thumbPosition__.x);
            thumbPosition__.y = Mathf.FloorToInt(thumbPosition__.y);

            if (thumbPosition__.magnitude > Radius)
            {
                // Longer offsets keep their direction at length Radius: (300, 400) with Radius 100
                // becomes (60, 80).
                thumbPosition__ = thumbPosition__.normalized * Radius;
            }

            ImageThumb.rectTransform.anchoredPosition = thumbPosition__;

            // Atan2 with x first gives degrees clockwise from straight up: right is 90, down is
            // 180 and left is -90.
            float angle = Mathf.Atan2(thumbPosition__.x, thumbPosition__.y) * Mathf.Rad2Deg;

            // thumb is off center
            if (thumbPosition__ != Vector2.zero)
            {
                // Vector3.back negates the angle, so the arrow turns clockwise to match.
                ImageDir.transform.localRotation = Quaternion.Euler(Vector3.back * angle);
            }
            // thumb is at center
            else
            {
                ImageDir.transform.localRotation = Quaternion.identity;
            }

            if (OnMove != null)
            {
                // With the default IntialRotation of 45, a thumb pushed right reports 135.
                OnMove(angle + IntialRotation);
            }
        }
    }

    public void OnUp()
    {
        // Only a running drag is ended, so OnMoveEnd fires once per drag.
        if (state__ != eState.Drag) { return; }

        state__ = eState.Up;
        dragType__ = eDragType.Invalid;
        thumbPosition__ = Vector2.zero;
        ImageThumb.rectTransform.anchoredPosition = Vector2.zero;
        Visible = false;

        if (OnMoveEnd!=null)
        {
            OnMoveEnd();
        }
    }
}
