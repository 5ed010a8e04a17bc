/*
 * Turns pointer events on a UI element into click, long-press and long-press-end callbacks.
 * OnPointerDown records the press time. Update fires onLongPress once the press outlasts
 * durationThreshold, and longPressTriggered then stops onClick for that press.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;

public class XXPressEventTrigger : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler,IPointerClickHandler {
	public Action onLongPress;
	public Action onLongPressEnd;
	public Action onClick;
    private bool isPointerDown;
    private bool longPressTriggered;
    private float timePressStarted;
	/// <summary>
	/// Seconds a press must exceed to count as long; with 0.2, a press held for 0.25 seconds fires
	/// onLongPress.
	/// </summary>
	private float durationThreshold = 0.2f;
	void Update () {
        if (isPointerDown && !longPressTriggered)
        {
            if (Time.time - timePressStarted > durationThreshold)
            {
                longPressTriggered = true;
				if (onLongPress != null)
				{
					onLongPress();
				}
            }
        }
	}
	public void OnPointerDown(PointerEventData eventData){
		timePressStarted = Time.time;
        isPointerDown = true;
        longPressTriggered = false;
    }
	public void OnPointerUp(PointerEventData eventData){
		isPointerDown = false;
		if (onLongPressEnd != null)
		{
			onLongPressEnd();
		}
	}

	/// <summary>
	/// Leaving the element raises onLongPressEnd just as a release does, even when no long press
	/// fired.
	/// </summary>
	public void OnPointerExit(PointerEventData eventData){
		isPointerDown = false;
                    if (onLongPressEnd != null)
		{
			onLongPressEnd();
                }
            }
            public void OnPointerClick(PointerEventData eventData){
        if (!longPressTriggered)
        {
            if (onClick != null)
            {
                onClick();
            }
        }
    }
}
