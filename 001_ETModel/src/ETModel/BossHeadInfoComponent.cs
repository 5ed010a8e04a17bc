/*
 * BossHeadInfoComponent is a head display for a fight unit that adds a TP bar and a monster-type
 * badge to the fight base. It sets strABName before calling base.Init, then binds its own widgets
 * from the collector that the base provides. The badge starts hidden and is shown, with its atlas
 * sprite at native size, only for Elite and Boss actor types. UpdateTp redraws the bar against
 * TargetUnit.MaxTp.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ETModel
{
    public class BossHeadInfoComponent : FightHeadInfoComponent
    {
        private const string AB_NAME = "UIFightBossHeadInfo";

        /// <summary>
        /// 怪物类型
        /// </summary>
        private Image imageMonster;

        /// <summary>
        /// BOSS增幅条
        /// </summary>
        private BufferSlider sliderTp;

        public override void Init(Unit unit, int depth, Camera camera, float offset)
        {
            strABName = AB_NAME;
            base.Init(unit, depth, camera, offset);

            sliderTp = collerctor.Get<GameObject>("SliderTp").GetComponent<BufferSlider>();
            // The initial fill passes false as the third argument, while later TP changes pass
            // true.
            sliderTp.SetValue(TargetUnit.MaxTp, TargetUnit.Tp, false);

            imageMonster = collerctor.Get<GameObject>("ImageMonster").GetComponent<Image>();
            imageMonster.enabled = false;

            // Any other actor type keeps the badge disabled.
            switch (TargetUnit.ActorType)
            {
                case E_MonsterType.Elite:
                    imageMonster.enabled = true;
                    imageMonster.sprite = XXAtlas.Instance.GetSprite("EnumIcon,ui_pve_jy");
                    imageMonster.SetNativeSize();
                    break;
                case E_MonsterType.Boss:
                    imageMonster.enabled = true;
                    imageMonster.sprite = XXAtlas.Instance.GetSprite("EnumIcon,ui_pve_boss");
                    imageMonster.SetNativeSize();
                    break;
            }
        }

        public override void UpdateTp(int tp)
        {
            // TP updates that arrive after disposal are dropped, because sliderTp is null by then.
            if (IsDisposed) { return; }
            sliderTp.SetValue(TargetUnit.MaxTp, tp, true);
        }

        public override void Dispose()
        {
            base.Dispose();
            imageMonster = null;
            sliderTp = null;
        }
    }
}
