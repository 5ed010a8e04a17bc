/*
 * FightActorUpdateSystem forwards the framework's per-frame update to each FightActor's own Update
 * method.
 */
using UnityEngine;

namespace ETModel
{
    /// <summary>
    /// 集体更新结构
    /// </summary>
    [ObjectSystem]
    public class FightActorUpdateSystem : UpdateSystem<FightActor>
    {
        public override void Update(FightActor self)
        {
            self.Update();
        }
    }
}
