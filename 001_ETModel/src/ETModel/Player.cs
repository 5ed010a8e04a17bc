/*
 * Another player's unit: its group comes from team ids, and Update moves it toward a target point
 * that itself advances along nextDir.
 */
using UnityEngine;

namespace ETModel
{
    [ObjectSystemAttribute]
    public class PlayerUpdateSystem : UpdateSystem<Player> { public override void Update(Player self) { self.Update(); } }
    public sealed class Player : Unit
    {
        public override void Init(UnitCreateInfo createInfo)
        {
            base.Init(createInfo);
            this.UnitType = E_UnitType.Player;
            long mainPlayerTeamID = XXHotfixInfo.Instance.MainPlayerTeamId;
            // When the main player has no team (-1), every other player is an enemy.
            if (mainPlayerTeamID != -1)
            {
                if (createInfo.TeamId != mainPlayerTeamID)
                {
                    this.Group = E_GroupType.Enemy;
                }
                else
                {
                    this.Group = E_GroupType.Friend;
                }
            }
            else
            {
                this.Group = E_GroupType.Enemy;
            }
            XXCommonFunction.SetLayer(this.Body.transform, LayerMask.NameToLayer("Player"));
            headInfo = this.AddComponent<MainHeadInfoComponent>();
            headInfo.Init(this, -1000, Camera.main,0f);
            headInfo.SetNameColor(Color.white);
            CreateShadow();
        }

        public override void Update()
        {
            if (this.IsMoving)
            {
                // nextPos moves along nextDir at Speed and Position chases it at the same speed,
                // so when nextPos lies ahead along nextDir the gap between them stays the same
                // size.
                this.nextPos = this.nextPos + this.nextDir * this.Speed * Time.unscaledDeltaTime;
                this.Position += (this.nextPos - this.Position).normalized * this.Speed * Time.unscaledDeltaTime;
                
                if(OnMove != null)//客户端移动位置
                {
                    OnMove(this.Id,this.Position,this.Dir);
                }
            }
        }
        public override void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }
            base.Dispose();
        }
    }
}
