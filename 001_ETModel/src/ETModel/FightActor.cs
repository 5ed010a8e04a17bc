/*
 * A battle unit that takes its group and head display from creation info. Each frame, while alive
 * and unpaused, it accrues TP, counts down its immortal and frozen timers, applies knockback and
 * steps toward its next position. Immortal and frozen both tint every material's _AddColor and
 * save what they replace (colour, plus scale or animator speed). That saved state is restored when
 * the effect ends, whether from Update, on death or in Dispose. Starting either effect cancels the
 * white flash, and PlayWhiteLighting is skipped while either runs. All timers use unscaled time,
 * so Time.timeScale does not slow them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ETModel
{
    public sealed class FightActor: Unit
    {
        /// <summary>
        /// Sorting depth handed to the head display in Init; Dispose puts it back to 1000.
        /// </summary>
        public int Depth = 1000;
        /// <summary>
        /// 头像参数
        /// </summary>
        public string HeadIcon { get; set; } = "-1";
        public string HeadIconBg { get; set; } = "-1";
        /// <summary>
        /// Camera handed to the head display in Init, so it must be assigned before Init; Dispose
        /// clears it.
        /// </summary>
        public Camera FightCamera;
        /// <summary>
        /// tp每秒增加值
        /// </summary>
        public int TPGrowth { get; set; } = 1;

        /// <summary>
        /// Holds the value already shifted by OffestPos and clamped.
        /// </summary>
        private int pos = 0;
        public int Pos
        {
            get { return pos; }
            // The setter adds OffestPos, then clamps to 0..BattleGridMaxNum-1. On a grid of 6 with
            // OffestPos 2, setting 5 gives 7, stored as 5. Setting -4 gives -2, stored as 0. The
            // getter returns the shifted value, so writing Pos = Pos shifts it again.
            set
            {
                pos = value + OffestPos;
                if (pos < 0)
                {
                    pos = 0;
                }
                else if (pos >= GlobalConfig.BattleGridMaxNum)
                {
                    pos = GlobalConfig.BattleGridMaxNum - 1;
                }
            }
        }
        /// <summary>
        /// Read only when Pos is assigned, so set it first; changing it later does not move a
        /// stored Pos.
        /// </summary>
        public int OffestPos{ get; set; }
        public int Index { get; set; }
        public E_MonsterType ActorType { get; set; }
        public bool IsBoss
        {
            get { return this.ActorType == E_MonsterType.Boss; }
        }
        public bool IsSummon
        {
            get { return this.ActorType == E_MonsterType.Summon; }
        }
        /// <summary>
        /// 是否参加战斗计数
        /// </summary>
        public bool OpenStatistics
        {
            // Only non-summon friends and enemies count; neutral units never do.
            get { return this.ActorType != E_MonsterType.Summon && (this.Group == E_GroupType.Friend || this.Group == E_GroupType.Enemy); }
        }
        /// <summary>
        /// 当前TP值
        /// </summary>
        public int Tp { get; set; }
        public int MaxTp { get; set; }
        /// <summary>
        /// 最大护盾值
        /// </summary>
        public int MaxShield { get; set; }
        /// <summary>
        /// 当前护盾值
        /// </summary>
        public int Shield { get; set; }
        /// <summary>
        /// Facing taken from the creation direction: knockback pushes against it and Stop turns
        /// back to it.
        /// </summary>
        private Vector3 initDir = Vector3.right;
        /// <summary>
        /// Scratch vectors reused by the per-frame movement step.
        /// </summary>
        private Vector3 newpos = Vector3.zero;
        private Vector3 newdir = Vector3.zero;
        public WhiteLighting WhiteLighting { get; set; }

        /// <summary>
        /// Base setup runs first because MaxShield copies MaxHp and the body and renderers are used
        /// below.
        /// </summary>
        public override void Init(UnitCreateInfo createInfo)
        {
            base.Init(createInfo);
            Shield = 0;
            this.MaxShield = MaxHp;
            this.UnitType = E_UnitType.FightActor;
            initDir = createInfo.Dir.normalized;

            // Camp -1 makes the unit neutral, with no head display. A camp equal to the main player
            // id makes it a friend; any other camp makes it an enemy. ActorType must be set before
            // Init, because it picks the boss or plain enemy head info.
            if (createInfo.Camp == -1)
            {
                this.Group = E_GroupType.Neutral;
            }
            else if (createInfo.Camp == XXHotfixInfo.Instance.MainPlayerId)
            {
                this.Group = E_GroupType.Friend;
                headInfo = this.AddComponent<FriendHeadInfoComponent>();
            }
            else
            {
                this.Group = E_GroupType.Enemy;
                if (this.ActorType == E_MonsterType.Boss || this.ActorType == E_MonsterType.Elite)
                {
                    headInfo = this.AddComponent<BossHeadInfoComponent>();
                }
                else
                {
                    headInfo = this.AddComponent<EnemyHeadInfoComponent>();
                }
            }
            XXCommonFunction.SetLayer(this.Body.transform, LayerMask.NameToLayer("FightActor"));
            // Neutral units get no head display, hence the null-conditional here and in the
            // Update* methods.
            headInfo?.Init(this, Depth, FightCamera, createInfo.HeightOffest);

            // Reuses a WhiteLighting already on the body instead of adding a second one.
            WhiteLighting = Body.GetComponent<WhiteLighting>();
            if (WhiteLighting == null)
            {
                WhiteLighting = Body.AddComponent<WhiteLighting>();
            }
            WhiteLighting.Renders = ModelRenderer;
            CreateShadow();
            // Clears leftover fractional TP so it does not carry into this setup.
            tpTemp = 0f;
        }
        public void UpdateBuff(Dictionary<int,BuffInfo> dictBuff)
        {
            headInfo?.UpdateBuffs(dictBuff);
        }
        public void UpdateShield(int shield)
        {
            this.Shield = shield;
            headInfo?.UpdateShield(shield);
        }
        public void UpdateTp(int tp)
        {
            this.Tp = tp;
            headInfo?.UpdateTp(tp);
        }
        public void AddBuffTag(string tagIcon)
        {
            headInfo?.AddBuffTag(tagIcon);
        }

        /// <summary>
        /// Fractional TP carried between frames until a whole point builds up.
        /// </summary>
        private float tpTemp = 0f;
        private int addTemp = 0;

        private float fRepelTime = 0f;      //击退时间
        /// <summary>
        /// Knockback speed in units per second, set by Repel.
        /// </summary>
        private float fRepelSpeed = 0f;
        /// <summary>
        /// Remaining immortal seconds; above zero means the effect is active.
        /// </summary>
        private float fImmortalTime = 0f;
        public override void Update()
        {
            // A dead unit ends any running effect so its scale, colour and animator speed are
            // restored, and does nothing else.
            if (this.Death)
            {
                if(fImmortalTime > 0f)
                {
                    EndImmortal();
                }
                if( fFrozenTime > 0f)
                {
                    EndFrozen();
                }
                return;
            }
            if (XXHotfixInfo.Instance.IsPause)
            {
                return;
            }
            // Every unit accrues TP except enemies of plain Monster type.
            if (!this.IsEnemy || this.ActorType != E_MonsterType.Monster)
            {
                if (this.Tp < this.MaxTp)
                {
                    // Growth is per second. At TPGrowth 2 with 0.02 s frames, tpTemp grows 0.04
                    // per frame and reaches 1 around the 25th frame, adding 1 point and keeping
                    // the remainder. A long frame can add several points at once: 2.4 adds 2 and
                    // keeps 0.4.
                    tpTemp += this.TPGrowth * Time.unscaledDeltaTime;
                    if (tpTemp >= 1f)
                    {
                        addTemp = Mathf.FloorToInt(tpTemp);
                        this.UpdateTp(this.Tp + addTemp);
                        tpTemp -= addTemp;
                    }
                }
            }
            // Expiry is handled here so tint and scale are restored as soon as the time runs out.
            if (fImmortalTime > 0f)
            {
                fImmortalTime -= Time.unscaledDeltaTime;
                if (fImmortalTime <= 0f)
                {
                    EndImmortal();
                }
            }
            if (fFrozenTime > 0f)
            {
                fFrozenTime -= Time.unscaledDeltaTime;
                if (fFrozenTime <= 0f)
                {
                    EndFrozen();
                }
            }
            if (fRepelTime > 0f)
            {
                fRepelTime -= Time.unscaledDeltaTime;
                // Knockback pushes along -initDir, backwards from the unit's facing.
                this.Position -= (initDir * fRepelSpeed * Time.unscaledDeltaTime);
                // Travelling along -initDir, the target lies ahead until the unit passes it. Once
                // the direction to the target lines up with initDir, the unit has overshot and is
                // put back on the target, with no OnMove call that frame.
                if(XXDataConvert.Equal((vRepelTarget - Position).normalized,initDir,false))
                {
                    Position = vRepelTarget;
                }
                else if (OnMove != null)//客户端移动位置
                {
                    OnMove(this.Id, this.Position, initDir);
                }
            }
            // Normal movement waits while knockback or freezing is running.
            if (fRepelTime <= 0f && fFrozenTime <= 0f && this.IsMoving)
            {
                // Steps one frame along nextDir. If the direction from the new spot to nextPos no
                // longer matches nextDir, the step would pass nextPos, so the unit lands on it and
                // stops.
                newpos = this.Position + nextDir * Speed * Time.unscaledDeltaTime;
                newdir = (nextPos - newpos).normalized;
                if (XXDataConvert.Equal(newdir, nextDir, false))
                {
                    this.Position = newpos;
                }
                else
                {
                    this.Position = nextPos;
                    Stop();
                }
                
                if (OnMove != null)//客户端移动位置
                {
                    OnMove(this.Id, this.Position, this.Dir);
                }
            }
        }
        /// <summary>
        /// After the base stop, turns back to the initial facing unless the last movement direction
        /// already matches it.
        /// </summary>
        public override void Stop()
        {
            base.Stop();
            if(nextDir != initDir)
            {
                LookAt(initDir);
            }
        }
        /// <summary>
        /// Latest knockback destination; each Repel call replaces it.
        /// </summary>
        private Vector3 vRepelTarget = Vector3.zero;
        /// <summary>
        /// Stacked knockbacks add their durations. Speed is distance over the total remaining time
        /// and is kept only if higher than that of the knockbacks still running. For example, 2 units
        /// over 0.5 s gives speed 4. A second hit with 0.3 s left adds 0.5 s, so 3 units over 0.8 s
        /// gives 3.75, and 4 is kept. The latest target always replaces the earlier one.
        /// </summary>
        public void Repel(float t,float distance,Vector3 des)
        {
            if(fRepelTime > 0f)
            {
                fRepelTime += t;
            }
            else
            {
                fRepelTime = t;
                // A fresh knockback resets the speed so it is not compared with one that has
                // already finished.
                fRepelSpeed = 0f;
            }
            float speed = distance / fRepelTime;
            if(speed > fRepelSpeed)
            {
                fRepelSpeed = speed;
            }
            vRepelTarget = des;
        }

        /// <summary>
        /// Scale before immortality began, restored by EndImmortal.
        /// </summary>
        private Vector3 oldSize = Vector3.one;
        private Color immortalOldColor = Color.white;
        /// <summary>
        /// Colour saved by Frozen. If freezing starts during immortality, this is the immortal
        /// tint, so ending the freeze first goes back to that tint.
        /// </summary>
        private Color frozenOldColor = Color.white;
        /// <summary>
        /// 开启免疫
        /// </summary>
        public void Immortal(float time,float size,string strColor)
        {
            CancelWhiteLighting();
            // Only the first of overlapping calls saves scale and colour, so later calls do not
            // save values that are already scaled and tinted.
            if (fImmortalTime <= 0f)
            {
                fImmortalTime = 0f;
                oldSize = Scale;
                // The saved colour comes from the first material of the first renderer and is
                // later written back to every material.
                immortalOldColor = ModelRenderer[0].materials[0].GetColor("_AddColor");
            }
            fImmortalTime += time;
            // Scaling always starts from the saved scale: calls with size 2 then 1.5 leave the
            // unit at 1.5 times its size, not 3.
            Scale = oldSize * size;
            Color c = XXDataConvert.ToColor(strColor,Color.white);
            foreach (Renderer r in ModelRenderer)
            {
                foreach (Material m in r.materials)
                {
                    m.SetColor("_AddColor", c);
                }
            }
        }
        /// <summary>
        /// 取消免疫
        /// </summary>
        public void EndImmortal()
        {
            fImmortalTime = 0f;
            Scale = oldSize;
            foreach (Renderer r in ModelRenderer)
            {
                foreach (Material m in r.materials)
                {
                    m.SetColor("_AddColor", immortalOldColor);
                }
            }
        }

        private float fOldAnimSpeed = 1f;           //动画播放速度
        /// <summary>
        /// Freezing stacks like immortality: durations add, while animator speed and colour are
        /// saved only when no freeze is running.
        /// </summary>
        public void Frozen(float t,string strColor)
        {
            CancelWhiteLighting();
            if (fFrozenTime <= 0f)
            {
                fFrozenTime = 0f;
                // With no animator the saved speed is 0, which EndFrozen never applies because it
                // checks for an animator too.
                fOldAnimSpeed = (animator == null ? 0f : animator.speed);
                frozenOldColor = ModelRenderer[0].materials[0].GetColor("_AddColor");
            }
            fFrozenTime += t;
            if (animator != null)
            {
                animator.speed = 0f;
            }
            if (IsMoving)
            {
                // Current movement stops, and Update holds off new steps until the freeze ends.
                Stop();
            }
            Color c = XXDataConvert.ToColor(strColor,Color.white);
            foreach (Renderer r in ModelRenderer)
            {
                foreach (Material m in r.materials)
                {
                    m.SetColor("_AddColor", c);
                }
            }
        }
        public void EndFrozen()
        {
            fFrozenTime = 0f;
            if (animator != null)
            {
                animator.speed = fOldAnimSpeed;
            }
            foreach (Renderer r in ModelRenderer)
            {
                foreach (Material m in r.materials)
                {
                    m.SetColor("_AddColor", frozenOldColor);
                }
            }
        }

        public void PlayWhiteLighting()
        {
            // The flash is skipped while either tint is active.
            if (fFrozenTime <= 0f && fImmortalTime <= 0f)
            {
                WhiteLighting?.Change();
            }
        }
        public void CancelWhiteLighting()
        {
            WhiteLighting?.Cancel();
        }

        /// <summary>
        /// Repeated calls return early. Running effects are ended before the base teardown, leaving
        /// the body with its saved scale, colour and animator speed. The fields set here then go
        /// back to their defaults.
        /// </summary>
        public override void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }
            fRepelTime = 0f;
            if (fImmortalTime > 0f)
            {
                EndImmortal();
            }
            fImmortalTime = 0f;
            if(fFrozenTime > 0f)
            {
                EndFrozen();
            }
            fFrozenTime = 0f;
            Depth = 1000;
            FightCamera = null;
            pos = 0;
            Index = 0;
            WhiteLighting = null;
            base.Dispose();
        }
    }
}
