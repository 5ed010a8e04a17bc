/*
 * EnemyHeadInfoComponent is an enemy head display that differs from the fight base only in its
 * prefab name. It sets strABName before base.Init, and its Dispose adds nothing to the base
 * cleanup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ETModel
{
    public class EnemyHeadInfoComponent : FightHeadInfoComponent
    {
        private const string AB_NAME = "UIFightEnemyHeadInfo";

        public override void Init(Unit unit, int depth, Camera camera, float offset)
        {
            strABName = AB_NAME;
            base.Init(unit, depth, camera, offset);
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
