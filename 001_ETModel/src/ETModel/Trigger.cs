/*
 * Drives a neutral trigger unit that can start hidden. The update system forwards each frame to
 * Trigger.Update, which reports a hidden trigger's id and position to XXHotfixInfo every half
 * second. Dispose unregisters a hidden trigger before the base teardown.
 */
using System;
using UnityEngine;

namespace ETModel
{
	[ObjectSystem]
	public class TriggerUpdateSystem : UpdateSystem<Trigger>
	{
		public override void Update(Trigger self)
		{
			self.Update();
		}
	}

	public sealed class Trigger : Unit
	{
		/// <summary>
		/// Read during Init, so it must be set before Init to skip the shadow and keep the model
		/// hidden.
		/// </summary>
		public bool IsHide = false;
		public bool CollisionStop = false;
		float timer = 0;

		public Trigger()
		{
		}

		public override async void Init(UnitCreateInfo createInfo)
		{
			base.Init(createInfo);
			UnitType = E_UnitType.Trigger;
			Group = E_GroupType.Neutral;
			timer = 0;
			IsMoving = false;
			// For the main player's own trigger, the shadow and Show steps run only after the
			// effect load completes, and the collider ends up off.
			if (createInfo.Owner == XXHotfixInfo.Instance.MainPlayerId)
			{
				await EffectFactory.Create(this, "vfx_sys_04", -1f, 0, GetDummyNode(E_DummyType.Head));
				ColliderEnabled = false;
			}

			if (!IsHide)
				CreateShadow();
			Show = !IsHide;
		}

		public override void Update()
		{
			if (!IsHide)
				return;

			if (MainPlayer.Instance == null)
				return;

			// Uses unscaled time so pausing or slowing game time does not delay reports; timer
			// starts at 0, so the first Update reports at once.
			timer -= UnityEngine.Time.unscaledDeltaTime;
			if (timer <= 0)
			{
				XXHotfixInfo.Instance.UpdateHideChest(Id, Position);
				timer = 0.5f;
			}
		}

		public override void Dispose()
		{
			if (IsDisposed)
				return;

			if (IsHide)
			{
				XXHotfixInfo.Instance.RemoveChest(Id);
				IsHide = false;
			}
			base.Dispose();
		}
	}
}
