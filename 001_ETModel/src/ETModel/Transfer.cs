/*
 * Sets up a neutral unit on the "Trigger" layer after base initialization. Dispose returns early
 * once the unit is already disposed.
 */
using UnityEngine;

namespace ETModel
{
	public sealed class Transfer : Unit
	{
		public override void Init(UnitCreateInfo createInfo)
		{
			base.Init(createInfo);
			UnitType = E_UnitType.Transfer;
			Group = E_GroupType.Neutral;
			XXCommonFunction.SetLayer(Body.transform, LayerMask.NameToLayer("Trigger"));
		}

		public override void Dispose()
		{
			if (IsDisposed)
			{
				return;
			}
			base.Dispose();
		}
	}
}
