/*
 * Replaces EventTrigger's entry list with one public delegate per EventSystem callback, and each
 * override calls its delegate if set and otherwise does nothing. Get finds or adds the component,
 * so repeated calls on one object share one instance, and assigning a delegate with = replaces
 * whatever handler was set earlier.
 */
using UnityEngine.EventSystems;
using UnityEngine;


public class XXEventTrigger : EventTrigger
{
	/// <summary>
	/// 开始拖拽
	/// </summary>
	public PointerDelegate onBeginDrag;
	/// <summary>
	/// 拖拽
	/// </summary>
	public PointerDelegate onDrag;
	public PointerDelegate onDrop;
	/// <summary>
	/// 结束拖拽
	/// </summary>
	public PointerDelegate onEndDrag;
	public PointerDelegate onInitializePotentialDrag;
	/// <summary>
	/// onClick is driven by OnPointerClick, and onDown and onUp by OnPointerDown and OnPointerUp.
	/// </summary>
	public PointerDelegate onClick;
	public PointerDelegate onDown;
	public PointerDelegate onEnter;
	public PointerDelegate onExit;
	public PointerDelegate onUp;
	public PointerDelegate onScroll;
	/// <summary>
	/// onMove receives navigation axis data, while the BasetDelegate fields receive plain selection
	/// and submit events.
	/// </summary>
	public AxisDelegate onMove;
	public BasetDelegate onCancel;
	public BasetDelegate onDeselect;
	public BasetDelegate onSelect;
	public BasetDelegate onSubmit;
	public BasetDelegate onUpdateSelected;
	
	/// <summary>
	/// Reuses an existing component before adding one, so this method never gives a GameObject a
	/// second one.
	/// </summary>
	public static XXEventTrigger Get(GameObject go)
	{
        XXEventTrigger trigger = go.GetComponent<XXEventTrigger>();
		if (trigger == null)
			trigger = go.AddComponent<XXEventTrigger>();
		return trigger;
	}
	
	/// <summary>
	/// Same as the GameObject overload; the component is added to the transform's GameObject.
	/// </summary>
	public static XXEventTrigger Get(Transform transform)
	{
        XXEventTrigger trigger = transform.GetComponent<XXEventTrigger>();
		if (trigger == null)
            trigger = transform.gameObject.AddComponent<XXEventTrigger>();
		return trigger;
	}

	/// <summary>
	/// None of these overrides call the base EventTrigger methods, so entries in the inherited
	/// triggers list are not run for these events.
	/// </summary>
	public override void OnBeginDrag(PointerEventData eventData)
	{
		if (onBeginDrag == null) return ;
		onBeginDrag(eventData);
	}
	public override void OnCancel(BaseEventData eventData)
	{
		if (onCancel == null) return;
		onCancel(eventData);
	}
	public override void OnDeselect(BaseEventData eventData)
	{
		if (onDeselect == null) return ;
		onDeselect(eventData);
	}
	public override void OnDrag(PointerEventData eventData)
	{
		if (onDrag == null) return ;
		onDrag(eventData);
	}
	public override void OnDrop(PointerEventData eventData)
	{
		if (onDrop == null) return ;
		onDrop(eventData);
	}
	public override void OnEndDrag(PointerEventData eventData)
	{
		if (onEndDrag == null) return ;
		onEndDrag(eventData);
	}
	public override void OnInitializePotentialDrag(PointerEventData eventData)
	{
		if (onInitializePotentialDrag == null) return;
		onInitializePotentialDrag(eventData);
	}
	/// <summary>
	/// The only handler written with an inverted null test; it behaves like the rest.
	/// </summary>
	public override void OnMove(AxisEventData eventData)
	{
		if (onMove != null) onMove(eventData);
	}
	public override void OnPointerClick(PointerEventData eventData)
	{
		if (onClick == null) return ;
		onClick(eventData);
	}
	public override void OnPointerDown(PointerEventData eventData)
	{
		if (onDown == null) return ;
		onDown(eventData);
	}
	public override void OnPointerEnter(PointerEventData eventData)
	{
		if (onEnter == null) return ;
		onEnter(eventData);
	}
	public override void OnPointerExit(PointerEventData eventData)
	{
		if (onExit == null) return ;
		onExit(eventData);
	}
	public override void OnPointerUp(PointerEventData eventData)
	{
		if (onUp == null) return ;
		onUp(eventData);
	}
	public override void OnScroll(PointerEventData eventData)
	{
		if (onScroll == null) return ;
		onScroll(eventData);
	}
	public override void OnSelect(BaseEventData eventData)
	{
		if (onSelect == null) return ;
		onSelect(eventData);
	}
	public override void OnSubmit(BaseEventData eventData)
	{
		if (onSubmit == null) return ;
		onSubmit(eventData);
	}
	public override void OnUpdateSelected(BaseEventData eventData)
	{
		if (onUpdateSelected == null) return;
		onUpdateSelected(eventData);
	}

	/// <summary>
	/// Nested delegate types for the three event data classes the EventSystem passes.
	/// </summary>
	public delegate void PointerDelegate(PointerEventData eventData);
	public delegate void BasetDelegate(BaseEventData eventData);
	public delegate void AxisDelegate(AxisEventData eventData);
}
