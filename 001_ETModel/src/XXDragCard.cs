/*
 * Tracks a press on a UI element and reports it through delegates. OnPointerDown sets bDown and
 * starts the long-press timer, and exits and re-entries toggle bExit. The press ends on pointer up
 * or on a left-button release seen in Update. ActionExit and ActionUp receive bExit, so they tell
 * whether the pointer was outside the element, and ActionDrag fires only while pressed and
 * outside.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class XXDragCard : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IPointerEnterHandler
{
	/// <summary>
	/// 长按时间
	/// </summary>
	const float durationThreshold = 0.2f;
	/// <summary>
	/// 按下事件
	/// </summary>
	public Action ActionDown = null;
	/// <summary>
	/// 拖拽事件
	/// </summary>
	public Action ActionDrag = null;
	/// <summary>
	/// 脱离事件
	/// </summary>
	public Action<bool> ActionExit = null;
	/// <summary>
	/// 抬起事件
	/// </summary>
	public Action<bool> ActionUp = null;
	/// <summary>
	/// 长按事件
	/// return: start stop
	/// </summary>
	public Action<bool> ActionLongPress = null;

	bool bDown = false;//按下
	bool bExit = false;//脱离
	bool isPointerDown = false;  // Whether the pointer is down
	bool bLongPress = false;  // Whether the long press has been triggered
	float timePressStarted;  // Time the pointer went down

	public void OnDrag(PointerEventData eventData)
	{
		if (!bDown || !bExit) return ;
		if (null == ActionDrag) return ;
		ActionDrag();
	}
	public void OnPointerDown(PointerEventData eventData)
	{
		startLongPress();

		bDown = true;
		bExit = false;
		if (ActionDown == null) return ;
		ActionDown();
	}
	public void OnPointerEnter(PointerEventData eventData)
	{
		if (!bDown) return ;
		// Re-entry is ignored while the joystick is shown, so bExit stays true.
		if (null != Joystick.Instance && Joystick.Instance.Visible) return ;
		bExit = false;

		if (ActionExit != null){
			ActionExit(bExit);
		}

		// Re-entering with the left button still held reports a fresh ActionDown.
		if(eventData.currentInputModule.input.GetMouseButton(0))
		{
			//关闭控制反转，按键按下进入，再次生效
			if (ActionDown != null) {
				ActionDown();
			}
		}
	}
	public void OnPointerExit(PointerEventData eventData)
	{
		cancelLongPress();
		
		if (!bDown) return ;
		bExit = true;
		if (ActionExit == null) return ;
		ActionExit(bExit);
	}
	public void OnPointerUp(PointerEventData eventData)
	{
		cancelLongPress();
		
		// OnPointerUp and Update both end the press, but whichever runs first clears bDown, so
		// ActionUp fires once per press.
		if (!bDown) return ;
		
        if (ActionUp != null) {
			ActionUp(bExit);
		}
		bExit = false;
		bDown = false;
	}
	void startLongPress()
	{
		bLongPress = false;

		isPointerDown = true;
		timePressStarted = Time.time;
	}
	void cancelLongPress()
	{
		isPointerDown = false;
		// ActionLongPress(false) is sent only if ActionLongPress(true) was sent for this press.
		if (bLongPress)
		{
			bLongPress = false;
			if (ActionLongPress != null) {
				ActionLongPress(bLongPress);
			}
		}
	}
	void Update()
	{
		if (isPointerDown && !bLongPress)
		{
			// Pressed at time 1.0, an Update at 1.25 sees 0.25 > 0.2 and starts the long press
			// once.
			if (Time.time - timePressStarted > durationThreshold)
			{
				bLongPress = true;
				if (ActionLongPress != null) {
					ActionLongPress (bLongPress);
				}
			}
		}

		if (!bDown) return ;
        //关闭控制反转，修改为检测按键抬起
        if (Input.GetMouseButtonUp(0))
        {
			if (ActionUp != null) {
				ActionUp(bExit);
			}
			bExit = false;
			bDown = false;
        }
	}
}
