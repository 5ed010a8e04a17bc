/*
 * An enemy unit that, after base setup, is placed on the Monster layer with a head display
 * following the main camera and a shadow.
 */
using UnityEngine;

namespace ETModel
{
    public sealed class Monster : Unit
    {
        /// <summary>
        /// 头像参数
        /// </summary>
        public string HeadIcon = string.Empty;
        public string HeadIconBg = string.Empty;
        public E_MonsterType MonsterType { get; set; }

        public override void Init(UnitCreateInfo createInfo)
        {
            base.Init(createInfo);
            this.UnitType = E_UnitType.Monster;
            this.Group = E_GroupType.Enemy;
            XXCommonFunction.SetLayer(this.Body.transform, LayerMask.NameToLayer("Monster"));
            headInfo = this.AddComponent<MainHeadInfoComponent>();
            headInfo.Init(this, -1000, Camera.main, 0f);
            CreateShadow();
        }
        public override void Dispose()
        {
            // Repeated calls return early.
            if (this.IsDisposed)
            {
                return;
            }
            base.Dispose();
        }
    }
}
