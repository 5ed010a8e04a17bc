/*
 * FriendHeadInfoComponent is the teammate version of the fight head display. It adds a level label
 * and a TP bar, and an update system calls its Update every frame. While the target is dead,
 * Update counts DeathTimer down in unscaled time and hides the panel once it reaches zero. Because
 * UpdateHp sets that timer to AutoHideTime, the panel disappears about one second after HP drops
 * to zero.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ETModel
{
    /// <summary>
    /// 我的队友头顶信息更新结构体
    /// </summary>
	[ObjectSystem]
	public class FriendHeadInfoComponentUpdateSystem : UpdateSystem<FriendHeadInfoComponent>
	{
		public override void Update(FriendHeadInfoComponent self)
		{
			self.Update();
		}
	}

    public class FriendHeadInfoComponent : FightHeadInfoComponent
    {
        private const string AB_NAME = "UIFightFriendHeadInfo";

        private Text textLevel;

        private BufferSlider sliderTp;

		public override void Init(Unit unit, int depth, Camera camera, float offset)
		{
            strABName = AB_NAME;
            // The bundle name must be set before base.Init, and TargetUnit is only usable after
            // it.
            base.Init(unit, depth, camera, offset);

            sliderTp = collerctor.Get<GameObject>("SliderTp").GetComponent<BufferSlider>();
            sliderTp.SetValue(TargetUnit.MaxTp, TargetUnit.Tp, false);

            textLevel = collerctor.Get<GameObject>("TextLevel").GetComponent<Text>();
            // This routes through the override so the initial level uses the same formatting as
            // later updates.
            UpdateLevel(TargetUnit.Level);
		}

        public override void UpdateLevel(int level)
        {
            if (IsDisposed) { return; }
            textLevel.text = level.ToString();
        }

        public override void UpdateTp(int tp)
        {
            if (IsDisposed) { return; }
            sliderTp.SetValue(TargetUnit.MaxTp, tp, true);
        }

		public void Update()
		{
            // DeathTimer is counted down only while the target is dead. It keeps counting after
            // the panel is hidden, so a revived unit that UpdateHp shows again starts from a fresh
            // timer.
            if (TargetUnit.Death)
            {
                DeathTimer -= Time.unscaledDeltaTime;
                if (DeathTimer <= 0)
                {
                    Show = false;
                }
            }
		}

		public override void Dispose()
		{
            base.Dispose();
            sliderTp = null;
            textLevel = null;
		}
    }
}
