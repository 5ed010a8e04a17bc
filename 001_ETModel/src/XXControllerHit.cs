/*
 * Forwards Unity trigger and collision enter/exit messages on this object to assignable delegates;
 * a null delegate turns the message into a no-op.
 */
using System;
using UnityEngine;

/// <summary>
/// For csharp
/// </summary>
public class XXControllerHit : MonoBehaviour
{
	//trigger 事件
    public Action<GameObject> ActionTriggerEnter = null;
    public Action<GameObject> ActionTriggerExit = null;
	//碰撞事件
	public Action<Collision> ActionCollision = null;
	public Action<Collision> ActionCollisionExit = null;

	/// <summary>
	/// Trigger handlers pass only the other collider's GameObject, while collision handlers pass
	/// the whole Collision.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if (ActionTriggerEnter == null) return ;
		ActionTriggerEnter(other.gameObject);
	}
	void OnTriggerExit(Collider other)
	{
		if (ActionTriggerExit == null) return ;
		ActionTriggerExit(other.gameObject);
	}
	void OnCollisionEnter(Collision collision)
	{
		if (ActionCollision == null) return ;
		ActionCollision(collision);
	}
	void OnCollisionExit(Collision collision)
	{
		if (ActionCollisionExit == null) return ;
		ActionCollisionExit(collision);
	}
}
