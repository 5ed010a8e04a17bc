/*
 * Spawns visual effects either on a unit or at a world position, registers each one in an
 * EffectComponent and returns its id. Each overload follows the same path: it may return an
 * existing effect, or it takes a new id, gets a model through load_effect, wraps it in an Effect
 * with that id, places it, calls Init and adds it to the component. Unit effects go into the
 * unit's own component, and world effects go into one on the scene that is added on first use.
 * With a lifetime of -1, an effect of the same name already in that component is returned by id
 * instead of spawning another.
 */
using System.Threading.Tasks;
using UnityEngine;

namespace ETModel
{
    public static class EffectFactory
    {
        /// <summary>
        /// Shared counter for effect ids. It is pre-incremented, so ids start at 1 and -1 can
        /// signal a skipped effect.
        /// </summary>
        public static long Id = 0;

        public static async Task<long> Create(Unit self, string effectname, float lifetime, float delaytime, Transform parent, float scalezoom = 1f, float shake = 0f)
        {
           // Without a position or rotation, an effect with a parent sits exactly at the parent's
           // origin, while one without a parent takes the unit's position and rotation.
           return  await Create(self, effectname, lifetime, delaytime, parent, Vector3.zero, Vector3.zero, scalezoom,shake);
        }

        public static async Task<long> Create(Unit self, string effectname, float lifetime, float delaytime, Transform parent, Vector3 pos, Vector3 rotation, float scalezoom, float shake)
        {
            EffectComponent effectComponent = self.GetComponent<EffectComponent>();
            if (lifetime == -1)
            {
                Effect eff_find = effectComponent.Get(effectname);
                if (null != eff_find)
                {
                    return eff_find.Id;
                }
            }
            // The id is taken before the load is awaited, so ids follow call order even when loads
            // finish in a different order.
            long id = ++Id;
            GameObject model = await load_effect(effectname);
            Effect effect = ComponentFactory.CreateWithId<Effect>(id);
            effect.EffectModel = model;
            // The model is deactivated before placement, so it is not shown at its prefab position
            // before it is moved.
            effect.EffectModel.SetActive(false);
            // Parenting happens first so that, with a parent, pos and rotation are local offsets
            // from it. With a null parent, the unit's world position and rotation are copied
            // instead.
            effect.EffectModel.transform.SetParent(parent);
            if (null == parent)
            {
                effect.EffectModel.transform.position = self.Position;
                effect.EffectModel.transform.rotation = self.Rotation;
            }
            else
            {
                effect.EffectModel.transform.localPosition = pos;
                effect.EffectModel.transform.localRotation = Quaternion.Euler(rotation);
            }
           
            // Scale is uniform: a scalezoom of 2 gives (2,2,2), relative to the parent when there
            // is one.
            effect.EffectModel.transform.localScale = Vector3.one * scalezoom;

            effect.Init(effectname, lifetime, delaytime,shake);
            effectComponent.Add(effect);
            return effect.Id;
        }

        public static async Task<long> Create(Unit self, Vector3 targetPos, int dummy, string effectname, float lifetime, float delaytime, float scalezoom, float shake)
        {
            // While the cache is preloading this effect name, nothing is spawned and -1 is
            // returned. The unit-parented overload above has no such check.
            if (Define.IsCacheModel && CacheComponent.Instance.IsPreloading(effectname))
            {
                return -1;
            }

            EffectComponent effectComponent = self.GetComponent<EffectComponent>();
            if (lifetime == -1)
            {
                Effect eff_find = effectComponent.Get(effectname);
                if (null != eff_find)
                {
                    return eff_find.Id;
                }
            }
            long id = ++Id;
            GameObject model = await load_effect(effectname);
            Effect effect = ComponentFactory.CreateWithId<Effect>(id);
            effect.EffectModel = model;
            effect.EffectModel.SetActive(false);
            effect.EffectModel.transform.SetParent(null);
            // The effect spawns at the world position of the chosen dummy node on the unit and has
            // no parent, so it does not follow the unit afterwards.
            effect.EffectModel.transform.position = self.GetDummyNode((E_DummyType)dummy).position;
            effect.EffectModel.transform.localRotation = Quaternion.identity;
            effect.EffectModel.transform.localScale = Vector3.one * scalezoom;
            // The target is flattened to the spawn height. A spawn at y 1.5 with a target of (10,
            // 0, 4) passes (10, 1.5, 4) to Init.
            targetPos.y = effect.EffectModel.transform.position.y;
            effect.Init(effectname, lifetime, delaytime, shake, targetPos);
            effectComponent.Add(effect);
            return effect.Id;
        }

        public static async Task<long> Create(Vector3 pos, Vector3 rotation, string effectname, float lifetime, float delaytime, float scalezoom, float shake)
        {
            if (Define.IsCacheModel && CacheComponent.Instance.IsPreloading(effectname))
            {
                return -1;
            }
            // World-position effects belong to the scene, and the component is added on first use.
            // Lifetime -1 reuses the effect of that name, as on a unit.
            EffectComponent effectComponent = Game.Scene.GetComponent<EffectComponent>();
            if (null == effectComponent)
            {
                effectComponent = Game.Scene.AddComponent<EffectComponent>();
            }
            if (lifetime == -1 && null != effectComponent.Get(effectname))
            {
                return effectComponent.Get(effectname).Id;
            }

            long id = ++Id;
            GameObject model = await load_effect(effectname);
            // This overload passes the name and lifetime to the factory as well as to Init.
            Effect effect = ComponentFactory.CreateWithId<Effect, string, float>(id, effectname, lifetime);
            effect.EffectModel = model;
            effect.EffectModel.SetActive(false);
            effect.EffectModel.transform.SetParent(null);
            // With no parent, the local position and rotation set here are world values.
            effect.EffectModel.transform.localPosition = pos;
            effect.EffectModel.transform.localRotation = Quaternion.Euler(rotation);
            effect.EffectModel.transform.localScale = Vector3.one * scalezoom;
            effect.Init(effectname, lifetime, delaytime,shake);
            effectComponent.Add(effect);
            return effect.Id;
        }

        public static async Task<long> Create(Vector3 pos, Vector3 rotation,Vector3 targetPos, string effectname, float lifetime, float delaytime, float scalezoom, float shake)
        {
            if (Define.IsCacheModel && CacheComponent.Instance.IsPreloading(effectname))
            {
                return -1;
            }
            EffectComponent effectComponent = Game.Scene.GetComponent<EffectComponent>();
            if (null == effectComponent)
            {
                effectComponent = Game.Scene.AddComponent<EffectComponent>();
            }
            if (lifetime == -1 && null != effectComponent.Get(effectname))
            {
                return effectComponent.Get(effectname).Id;
            }
            long id = ++Id;
            GameObject model = await load_effect(effectname);
            Effect effect = ComponentFactory.CreateWithId<Effect, string, float>(id, effectname, lifetime);
            effect.EffectModel = model;
            effect.EffectModel.SetActive(false);
            effect.EffectModel.transform.SetParent(null);
            effect.EffectModel.transform.localPosition = pos;
            effect.EffectModel.transform.localRotation = Quaternion.Euler(rotation);
            effect.EffectModel.transform.localScale = Vector3.one * scalezoom;
           
            // The target position is passed to Init unchanged, unlike the dummy-node overload,
            // which flattens its height.
            effect.Init(effectname, lifetime, delaytime, shake,targetPos);
            effectComponent.Add(effect);
            return effect.Id;
        }

        private static async Task<GameObject> load_effect(string effectname)
        {
            // In cache mode, a cached instance is used when one exists. Otherwise, or when the
            // cache returns null, the bundle named after the effect is loaded asynchronously and a
            // fresh instance of its same-named prefab is made.
            if (Define.IsCacheModel)
            {
                GameObject cached = CacheComponent.Instance.GetEffect(effectname);
                if (cached!=null)
                {
                    return cached;
                }
            }

            await ResourcesComponent.Instance.LoadBundleHotUpdateAsync(effectname, false);
            GameObject prefab = (GameObject)ResourcesComponent.Instance.GetAsset(effectname, effectname);
            return UnityEngine.Object.Instantiate(prefab);
        }
    }
}
