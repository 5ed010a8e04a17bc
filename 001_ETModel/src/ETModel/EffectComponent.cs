/*
 * Keeps track of the live Effect entities in a scene, in two registries. Effects with no expiry
 * (LifeTime -1) are keyed by name so they can be found and removed by name. All others are keyed
 * by entity Id. Removing an entry disposes the effect, and disposing the component disposes every
 * effect in both registries.
 */
using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
	/// 场景中的激活组件
	/// </summary>
	[ObjectSystem]
    public class EffectComponentSystem : AwakeSystem<EffectComponent>
    {
        public override void Awake(EffectComponent self)
        {
            self.Awake();
        }
    }
    /// <summary>
    /// 游戏内效果组件
    /// </summary>
    public class EffectComponent : Component
    {
        public static EffectComponent Instance { get; private set; }

        /// <summary>
        /// Holds only effects with LifeTime -1, at most one per name.
        /// </summary>
        private readonly Dictionary<string, Effect> DictEffect = new Dictionary<string, Effect>();
        /// <summary>
        /// Holds timed effects keyed by entity Id.
        /// </summary>
        private readonly Dictionary<long, Effect> DictLifecycleEffect = new Dictionary<long, Effect>();
        public void Awake()
        {
            Instance = this;
        }

        public override void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }
            base.Dispose();
            RemoveAll();
            Instance = null;
        }

        /// <summary>
        /// Dictionary.Add throws if the key already exists, so a second endless effect with the
        /// same name must not be added before the first is removed.
        /// </summary>
        public void Add(Effect effect)
        {
            if (effect.LifeTime == -1)
            {
                DictEffect.Add(effect.EffectName, effect);
            }
            else
            {
                DictLifecycleEffect.Add(effect.Id, effect);
            }
        }

        /// <summary>
        /// Finds only endless effects by name and returns null if there is none.
        /// </summary>
        public Effect Get(string name)
        {
            Effect effect = null;
            DictEffect.TryGetValue(name, out effect);
            return effect;
        }

        /// <summary>
        /// The entry is removed before the effect is disposed, so the registry never holds a
        /// disposed effect.
        /// </summary>
        public void Remove(string name)
        {
            Effect effect;
            if (this.DictEffect.TryGetValue(name, out effect))
            {
                DictEffect.Remove(name);
                effect?.Dispose();
            }
        }

        public void Remove(long id)
        {
            Effect effect;
            if (this.DictLifecycleEffect.TryGetValue(id, out effect))
            {
                DictLifecycleEffect.Remove(id);

                effect?.Dispose();
            }
        }

        /// <summary>
        /// Disposes every effect in both registries and then empties them.
        /// </summary>
        public void RemoveAll()
        {
            foreach (Effect effect in DictEffect.Values)
            {
                if (effect == null) { continue; }
                
                effect.Dispose();
            }
            DictEffect.Clear();

            foreach (Effect effect in DictLifecycleEffect.Values)
            {
                if (effect == null) { continue; }
                
                effect.Dispose();
            }
            DictLifecycleEffect.Clear();
        }


    }
}
