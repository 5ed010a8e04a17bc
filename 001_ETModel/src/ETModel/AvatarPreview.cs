/*
 * AvatarPreview is the character preview on the inventory screen, a unit whose per-frame Update is
 * driven by the update system declared above. Init fixes its unit type, group, HP and speed, moves
 * its body onto the Avatar layer and can add a shadow. Update then moves it toward nextPos in
 * unscaled time, so the preview still moves while Time.timeScale is zero. It snaps onto the target
 * and stops as soon as a step would carry it past the target.
 */
using UnityEngine;

namespace ETModel
{
	[ObjectSystem]
	public class AvatarPreviewUpdateSystem : UpdateSystem<AvatarPreview>
	{
		public override void Update(AvatarPreview self)
		{
			self.Update();
		}
	}

	/// <summary>
	/// 背包界面角色预览
	/// </summary>
	public sealed class AvatarPreview : Unit
	{
        #region 更新中对象

        /// <summary>
        /// 更新中对象
        /// </summary>
        private Vector3 newpos = Vector3.zero;

        /// <summary>
        /// 更新中对象
        /// </summary>
        private Vector3 newdir = Vector3.zero;

        #endregion 更新中对象

        #region 生命周期

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Init(string model, string name, int level, int star, int templateId, Vector3 pos, Vector3 dir, bool isReady, bool shadow = false)
        {
            // base.Init runs first because the lines below read Body and overwrite the attributes
            // the base sets up.
            base.Init(model, name, level, star, templateId, pos, dir, isReady, shadow);

            UnitType = E_UnitType.Avatar;
            Group = E_GroupType.Neutral;
            Hp = 1;
            Speed = 5;

            XXCommonFunction.SetLayer(Body.transform, LayerMask.NameToLayer("Avatar"));

            if (shadow)
            {
                CreateShadow();
            }
        }

        /// <summary>
        /// 更新
        /// </summary>
        public override void Update()
        {
            if (IsMoving && !Death)
            {
                // The candidate step is Speed * unscaled delta along nextDir, and the direction
                // from that point back to nextPos is then compared with nextDir. For example, with
                // Speed 5 and a 0.02 s frame the step is 0.1. If nextPos is 0.05 ahead, the new
                // direction points backwards, so the comparison fails and the unit is placed
                // exactly on nextPos and stopped.
                newpos = Position + nextDir * Speed * Time.unscaledDeltaTime;
                newdir = (nextPos - newpos).normalized;
                if (XXDataConvert.Equal(newdir, nextDir, false))
                {
                    Position = newpos;
                }
                else
                {
                    Position = nextPos;
                    Stop();
                }
            }
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public override void Dispose()
        {
            // Repeated Dispose calls return early so the base cleanup runs only once.
            if (IsDisposed)
            {
                return;
            }

            base.Dispose();
        }

        #endregion 生命周期
    }
}
