/*
 * A neutral unit with a selection effect beneath it, a head hint and a cycling set of animations.
 * Update polls the main player's distance and raises ActionMainPlayerNearNpc when being inside or
 * outside NpcRadius disagrees with ShowSelectEffect. The event repeats until ShowSelectEffect is
 * changed to match.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ETModel
{
    [ObjectSystemAttribute]
    public class NpcUpdateSystem : UpdateSystem<Npc> { public override void Update(Npc self) { self.Update(); } }
    public sealed class Npc : Unit
    {
        ///// <summary>
        ///// 头像参数
        ///// </summary>
        public string HeadIcon = string.Empty;
        private const string NpcSeclectEffect = "vfx_jxyp01";
        private bool showEffect = false;
        public bool ShowSelectEffect
        {
            get { return showEffect; }
            set
            {
                // Until the effect component exists, the setter does nothing and the flag stays
                // false.
                if (this.effectComponent != null)
                {
                    showEffect = value;
                    this.effectComponent.Get(NpcSeclectEffect).EffectModel.transform.parent.gameObject.SetActive(value);
                }
            }
        }

        /// <summary>
        /// 是否局部阻挡
        /// </summary>
        public bool CollisionStop;
        /// <summary>
        /// 触发距离
        /// </summary>
        public int NpcRadius;

        private float timer = 0f;
        public List<string> animName = new List<string>();
        private int playAnimIndex = 0;
        private float animTimer = 0f;
        public float animTime;

        public System.Action<Unit,bool> ActionMainPlayerNearNpc = null;
        /// <summary>
        /// Being async void, Init returns to its caller at the first await, so the selection effect
        /// and shadow are added later and cannot be awaited.
        /// </summary>
        public override async void Init(UnitCreateInfo createInfo)
        {
            base.Init(createInfo);
            this.UnitType = E_UnitType.NPC;
            this.Group = E_GroupType.Neutral;
            this.IsMoving = false;
            XXCommonFunction.SetLayer(this.Body.transform, LayerMask.NameToLayer("Npc"));

            this.headInfo = this.AddComponent<NPCHeadInfoComponent>();
            this.headInfo.Init(this, -1000, Camera.main, 0f);

            await EffectFactory.Create(this, NpcSeclectEffect, -1, 0, this.GetDummyNode(E_DummyType.Under));
            // Hides the effect just created.
            this.ShowSelectEffect = false;

            this.CreateShadow();
        }
        public void SetHint(int count)
        {
            if (this.headInfo != null)
            {
                this.headInfo.ShowHint(count);
            }
        }
        public override void Update()
        {
            if (MainPlayer.Instance == null)
            {
                return;
            }
            // Out of range, the timer is not refilled, so the check runs every frame; in range,
            // the next check comes after 0.5 s.
            timer -= Time.unscaledDeltaTime;
            animTimer += Time.unscaledDeltaTime;
            if(timer <= 0f)
            {
                if (Vector3.Distance(this.Position, MainPlayer.Instance.Position) > this.NpcRadius)
                {
                    if (this.ShowSelectEffect)
                    {
                        ActionMainPlayerNearNpc?.Invoke(this, false);
                    }
                }
                else
                {
                    if (this.ShowSelectEffect == false)
                    {
                        ActionMainPlayerNearNpc?.Invoke(this, true);
                    }
                    timer = 0.5f;
                }
            }
            // Every animTime seconds the next name plays, starting from the second: with three
            // names the order is 1, 2, 0, 1 and so on. animTimer keeps growing while the list is
            // empty.
            if (this.animName.Count > 0 && this.animTimer >= this.animTime)
            {
                this.animTimer = 0f;
                this.playAnimIndex++;
                if (this.playAnimIndex >= this.animName.Count)
                {
                    this.playAnimIndex = 0;
                }
                this.Play(this.animName[this.playAnimIndex]);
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
