/*
 * Turns the first touch into at most one swipe. Began records the start point, and while the
 * finger moves or rests, drag fires once the point is 100 units away, then clears bDown until the
 * next touch begins.
 */
using UnityEngine;
using System;

/// <summary>
/// for csharp
/// </summary>
public class XXDragUI : MonoBehaviour
{
    public static Action<bool> ActionHorizontalDrag { get; set; }
    public static Action<bool> ActionVerticalDrag { get; set; }

    public static XXDragUI Instance { get; private set; }
    /// <summary>
    /// Assigning also drops any touch in progress.
    /// </summary>
    public bool Enable
    {
        set
        {
            bDown = false;
            this.enabled = value;
        }
    }

    const float Distance = 100.0f;

    bool bDown = false;
	Touch curTouch = new Touch();
	Vector3 vPos = Vector3.zero;

	void Awake()
    {
        Instance = this;
    }
	void Update()
    {
		if (Input.touchCount <= 0) return;

		var touch = Input.GetTouch(0);
		if( touch.phase == TouchPhase.Began )
		{
			bDown = true;
            vPos = touch.position;
			return ;
		}
		if( bDown )
		{
			if( touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary )
			{
				drag(touch.position);
			}
			else if( touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				bDown = false;
			}
		}
	}
	void drag(Vector3 pos)
	{
		if( bDown == false ) return ;
		if( Vector3.Distance( vPos, pos ) < Distance ) return ;
		bDown = false;

		// The larger axis wins: going from (0,0) to (-120,30) covers about 124 units and is
		// horizontal, reported as true for leftward; vertical true means upward.
		if( Mathf.Abs(pos.x - vPos.x) >= Mathf.Abs(pos.y - vPos.y) )
		{
			if( null != ActionHorizontalDrag )
			{
				ActionHorizontalDrag( pos.x < vPos.x ? true : false );
			}
		}
		else
		{
			if( null != ActionVerticalDrag )
			{
				ActionVerticalDrag( vPos.y < pos.y ? true : false );
			}
		}
    }
	void OnDestroy()
	{
		ActionHorizontalDrag = null;
		ActionVerticalDrag = null;
	}
}
