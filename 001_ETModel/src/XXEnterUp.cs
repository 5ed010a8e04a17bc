/*
 * Reports pointer entry and exit only while the left mouse button is held, and reports any
 * left-button release through Update.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class XXEnterUp : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler
{
	public Action ActionEnter = null;
	public Action ActionExit = null;
	public Action ActionUp = null;

	bool bEnter = false;

	public void OnPointerEnter(PointerEventData eventData)
	{
		if(eventData.currentInputModule.input.GetMouseButton(0))
		{
            bEnter = true;
			if (ActionEnter == null) return ;
			ActionEnter();
		}
	}
	public void OnPointerExit(PointerEventData eventData)
	{
		if(eventData.currentInputModule.input.GetMouseButton(0))
		{
            bEnter = false;
			if (ActionExit == null) return ;
			ActionExit();
		}
	}
	public void OnPointerUp(PointerEventData eventData)
	{
		// The release itself fires ActionUp once, in Update.
		if(bEnter)
		{
			bEnter = false;
		}
	}
	void Update()
	{
		// This fires on every left-button release in the frame, wherever the pointer is, even if
		// it never entered this element.
		if(Input.GetMouseButtonUp(0))
		{
			bEnter = false;
			if (ActionUp == null) return ;
			ActionUp();
		}
	}
}
