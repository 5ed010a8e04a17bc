/*
 * Keeps pools of inactive effect and model GameObjects, keyed by name, so they can be reused
 * instead of reloaded. It also tracks which bundles are being preloaded or have finished, and
 * holds UI and shadow references that Awake looks up once. The framework builds the component
 * through CacheComponentAwakeSystem, which sets the static Instance. Effect.Dispose pushes objects
 * into the pools through that Instance, and Clear or Dispose destroys everything and unloads the
 * bundles. XXAtlas is a separate lazy singleton that resolves sprite names to sprites loaded from
 * SpriteAtlas bundles, with fallback sprites taken from the scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.U2D;
namespace ETModel
{
    /// <summary>
    /// The framework runs this when a CacheComponent is created, and it forwards to the instance
    /// Awake so the static Instance is set before other code uses it.
    /// </summary>
    [ObjectSystem]
    public class CacheComponentAwakeSystem : AwakeSystem<CacheComponent>
    {
        public override void Awake(CacheComponent self)
        {
            self.Awake();
        }
    }

    public class CacheComponent : Component
    {
        /// <summary>
        /// Set in Awake and reset to null in Dispose; it stays null between those calls.
        /// </summary>
        public static CacheComponent Instance { get; private set; }
        bool bClear;
        /// <summary>
        /// Names whose load has finished; together with loading__, these stop Preloading from
        /// loading the same name twice.
        /// </summary>
        private List<string> listPreloading = new List<string>();
        /// <summary>
        /// Names whose load is awaited right now; Preloading moves each name from here into
        /// listPreloading once its load completes.
        /// </summary>
        private HashSet<string> loading__ = new HashSet<string>();

        /// <summary>
        /// Each name maps to a stack, so the object returned last is the first one reused.
        /// </summary>
        private Dictionary<string, Stack<GameObject>> dict_effect_cache__ = new Dictionary<string, Stack<GameObject>>();    //特效
        private Dictionary<string, Stack<GameObject>> dict_model_cache__ = new Dictionary<string, Stack<GameObject>>();    //角色模型

        /// <summary>
        /// These UI references are filled in Awake, which needs "Global/UI" and
        /// "Global/Camera/UICamera" to exist in the scene when it runs.
        /// </summary>
        public Transform UIRoot;
        public Transform UICanvas;
        public Camera UICamera;

        public GameObject GoShadow;

        public void Awake()
        {
            Instance = this;
            UIRoot = GameObject.Find("Global/UI").transform;
            UICanvas = UIRoot.Find("Canvas");
            UICamera = GameObject.Find("Global/Camera/UICamera").GetComponent<Camera>();
            // Loaded from a Resources folder; the result is null if that path does not hold a
            // GameObject.
            GoShadow = Resources.Load("UI/PointShadow") as GameObject;
        }

        public bool IsPreloading(string effectname)
        {
            return loading__.Contains(effectname);
        }

        /// <summary>
        /// async void, so callers cannot await it. IsPreloading is true while a name's load is
        /// running; the name is recorded in listPreloading once it has finished.
        /// </summary>
        public async void Preloading(List<string> listEffect)
        {
            foreach (var bundleName in listEffect)
            {
                // Skipping names that are done or still loading means a list such as [a, b, a]
                // loads "a" only once, because the first "a" is already in listPreloading by the
                // time the second is reached.
                if(listPreloading.Contains(bundleName) || loading__.Contains(bundleName))
                {
                    continue;
                }

                loading__.Add(bundleName);
                // Each load is awaited before the next one starts, so the bundles load one after
                // another in list order.
                await ETModel.Game.Scene.GetComponent<ResourcesLoaderComponent>().LoadAsync(bundleName);
                // If Clear runs while this await is pending, the name is still recorded as
                // preloaded once the load finishes.
                loading__.Remove(bundleName);
                listPreloading.Add(bundleName);
            }
        }
   
        /// <summary>
        /// The effect is deactivated, detached from its parent and moved to y = -200, so it is
        /// hidden and is not destroyed along with its former parent.
        /// </summary>
        public void AddEffect(string modelName, GameObject effect)
        {
            effect.gameObject.SetActive(false);
            effect.transform.SetParent(null);
            effect.transform.position = Vector3.down * 200;

            if (dict_effect_cache__.ContainsKey(modelName))
            {
                dict_effect_cache__[modelName].Push(effect);
            }
            else
            {
                // The first object stored under a name creates its stack, with room for 32 objects
                // before it has to grow.
                Stack<GameObject> stack = new Stack<GameObject>(32);
                stack.Push(effect);
                dict_effect_cache__.Add(modelName, stack);
            }
        }
        /// <summary>
        /// Returns null when the pool for this name is missing or empty, and the caller must then
        /// create a new object. A pooled object comes back inactive and at the parking position.
        /// </summary>
        public GameObject GetEffect(string modelName)
        {
            if (dict_effect_cache__.ContainsKey(modelName) && dict_effect_cache__[modelName].Count != 0)
            {
                return dict_effect_cache__[modelName].Pop();
            }

            return null;
        }

        public void AddModel(string modelName, GameObject go)
        {
            // Models stay active: the whole hierarchy is moved to the "Invisiable" layer instead,
            // and the caller must set the layer back after taking the model out.
            XXCommonFunction.SetLayer(go.transform, LayerMask.NameToLayer("Invisiable"));
            if (dict_model_cache__.ContainsKey(modelName))
            {
                dict_model_cache__[modelName].Push(go);
            }
            else
            {
                // Holds up to 64 objects before it has to grow.
                Stack<GameObject> stack = new Stack<GameObject>(64);
                stack.Push(go);
                dict_model_cache__.Add(modelName, stack);
            }
        }
        public GameObject GetModel(string modelName)
        {
            if (dict_model_cache__.ContainsKey(modelName) && dict_model_cache__[modelName].Count != 0)
            {
                return dict_model_cache__[modelName].Pop();
            }

            return null;
        }

        /// <summary>
        /// Destroys every pooled object and calls UnloadBundle with the pool's name once for each
        /// object destroyed. For example, three pooled "fx_hit" objects lead to three
        /// UnloadBundle("fx_hit") calls. The preload tracking is emptied too, so later Preloading
        /// calls load those names again.
        /// </summary>
        public void Clear()
        {
            bClear = true;
            listPreloading.Clear();
            loading__.Clear();

            foreach (var stack in dict_effect_cache__)
            {
                // Empty stacks are skipped because the do-while pops before it checks the count,
                // and Stack.Pop throws on an empty stack.
                if (stack.Value.Count == 0) { continue; }
                do
                {
                    GameObject.DestroyObject(stack.Value.Pop());
                    ResourcesComponent.Instance.UnloadBundle(stack.Key);
                } while (stack.Value.Count > 0);
            }
            // The dictionaries are cleared only after the loops, because changing a Dictionary
            // during foreach throws.
            dict_effect_cache__.Clear();

            foreach (var stack in dict_model_cache__)
            {
                if (stack.Value.Count == 0) { continue; }
                do
                {
                    GameObject.DestroyObject(stack.Value.Pop());
                    ResourcesComponent.Instance.UnloadBundle(stack.Key);
                } while (stack.Value.Count > 0);
            }
            dict_model_cache__.Clear();
        }

        public override void Dispose()
        {
            // After this, Instance is null, so code that reaches the pools through
            // CacheComponent.Instance must not run until a new component exists.
            base.Dispose();
            Clear();

            GoShadow = null;
            UIRoot = null;
            Instance = null;
        }
    }

    /// <summary>
    /// A lazily created singleton that maps sprite names to sprites across every atlas it has
    /// loaded. Clear unloads everything and drops the instance, so the next Instance call builds a
    /// fresh one.
    /// </summary>
    public class XXAtlas
    {
        #region 单利唯一接口
        /// <summary>
        /// 实例
        /// </summary>
        private static XXAtlas instance__ = null;
        /// <summary>
        /// 实例
        /// </summary>
        public static XXAtlas Instance
        {
            get
            {
                if (instance__ == null)
                {
                    instance__ = new XXAtlas();
                }

                return instance__;
            }
        }
        #endregion

        /// <summary>
        /// Keys for the fallback sprites. The same names are used to fetch their textures from the
        /// ReferenceCollector on "Global".
        /// </summary>
        public const string Unknown = "img_wenhao_tongyong";
        public const string UnknownBG = "ui_ty_tud_BAI";

        /// <summary>
        /// The atlas loaded most recently; each load overwrites it.
        /// </summary>
        private SpriteAtlas spriteAtlas;



        /// <summary>
        /// A single flat map for all atlases, so a sprite name that appears in two atlases resolves
        /// to the one registered first.
        /// </summary>
        private Dictionary<string, Sprite> dict_sprite = new Dictionary<string, Sprite>();
        /// <summary>
        /// Atlas bundles loaded so far. Each one is loaded at most once here and unloaded once in
        /// Clear.
        /// </summary>
        private List<string> listAtlasName = new List<string>();

        /// <summary>
        /// These scratch fields are reused by GetSprite and PreloadingAtlas and hold no state
        /// between calls.
        /// </summary>
        private string atlasName = string.Empty;
        private string spriteName = string.Empty;
        private string tempName = string.Empty;

        /// <summary>
        /// Builds the fallback sprites from full-size textures with a centred pivot. If "Global" is
        /// not found or a texture is missing, that fallback is not added.
        /// </summary>
        private XXAtlas()
        {
            Texture2D texture = null;
            GameObject go = GameObject.Find("Global");
            if (go != null)
            {
                ReferenceCollector rc = go.GetComponent<ReferenceCollector>();
                texture = rc.Get<Texture2D>(Unknown);
                if (texture != null)
                {
                    dict_sprite.Add(Unknown, Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)));
                }
                

                texture = rc.Get<Texture2D>(UnknownBG);
                if (texture != null)
                {
                    dict_sprite.Add(UnknownBG, Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)));
                }
            }
        }

        /// <summary>
        /// Does nothing for an invalid or already loaded atlas name. Otherwise it loads the bundle
        /// and reads the SpriteAtlas asset that has the same name as the bundle.
        /// </summary>
        public void PreloadingAtlas(string atlasName)
        {
            if (atlasName.IsInvalid() || listAtlasName.Contains(atlasName))
            {
                return;
            }

            ResourcesComponent.Instance.LoadBundle(atlasName);
            listAtlasName.Add(atlasName);
            spriteAtlas = (SpriteAtlas)ResourcesComponent.Instance.GetAsset(atlasName, atlasName);
            Sprite[] sprites = new Sprite[spriteAtlas.spriteCount];
            spriteAtlas.GetSprites(sprites);

            for (int i = 0; i < sprites.Length; i++)
            {
                // SpriteAtlas.GetSprites returns clones whose names end in "(Clone)", so the
                // suffix is removed to get back the name callers ask for.
                tempName = sprites[i].name.Replace("(Clone)", string.Empty);
                if (!dict_sprite.ContainsKey(tempName))
                {
                    dict_sprite.Add(tempName, sprites[i]);
                }
                else
                {
                    // When a name is duplicated, the first sprite is kept and the clash is only
                    // logged.
                    Log.Error($"{tempName} is repeat!");
                }
            }
        }

        /// <summary>
        /// Accepts "sprite" or "atlas,sprite". A bare name is found only if its atlas has already
        /// been loaded. Any other number of comma-separated parts falls through to the Unknown
        /// sprite.
        /// </summary>
        public Sprite GetSprite(string name = Unknown)
        {
            if (name.IsInvalid())
            {
                return dict_sprite[Unknown];
            }

            string[] arrName = name.Split(',');
            if (arrName.Length == 1)
            {
                spriteName = arrName[0];
                if (dict_sprite.ContainsKey(spriteName))
                {
                    return dict_sprite[spriteName];
                }
            }
            else if (arrName.Length == 2)
            {
                spriteName = arrName[1];
                if (dict_sprite.ContainsKey(spriteName))
                {
                    return dict_sprite[spriteName];
                }

                atlasName = arrName[0];
                if (listAtlasName.Contains(atlasName))
                {
                    Log.Error($"Atlas {atlasName} not include {spriteName} !");
                    return dict_sprite[Unknown];
                }

                ResourcesComponent.Instance.LoadBundle(atlasName);
                listAtlasName.Add(atlasName);
                spriteAtlas = (SpriteAtlas)ResourcesComponent.Instance.GetAsset(atlasName, atlasName);
                Sprite[] sprites = new Sprite[spriteAtlas.spriteCount];
                spriteAtlas.GetSprites(sprites);

                for (int i = 0; i < sprites.Length; i++)
                {
                    tempName = sprites[i].name.Replace("(Clone)", string.Empty);
                    // Unlike PreloadingAtlas, a duplicate name here is skipped without being
                    // logged.
                    if (!dict_sprite.ContainsKey(tempName))
                    {
                        dict_sprite.Add(tempName, sprites[i]);
                    }
                }
                
                if (dict_sprite.ContainsKey(spriteName))
                {
                    return dict_sprite[spriteName];
                }
            }

            return dict_sprite[Unknown];
        }

        /// <summary>
        /// Destroys every registered sprite, the fallbacks included, and unloads each loaded atlas
        /// bundle once.
        /// </summary>
        public void Clear()
        {
            foreach (var key in dict_sprite.Keys.ToArray())
            {
                GameObject.Destroy(dict_sprite[key]);
            }
            dict_sprite.Clear();

            atlasName = string.Empty;
            spriteName = string.Empty;

            spriteAtlas = null;

            foreach (var name in listAtlasName)
            {
                ResourcesComponent.Instance.UnloadBundle(name);
            }
            listAtlasName.Clear();

            // Clearing the singleton field makes the next Instance call run the constructor again,
            // which rebuilds the fallback sprites.
            instance__ = null;
        }
    }
}
