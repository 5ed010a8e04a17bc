/*
 * Keeps loaded asset bundles and an in-memory index of their assets. The index is keyed by the
 * lower-cased bundle file name, then by the lower-cased asset name. Each load method looks in the
 * hotfix resource directory first and falls back to the app resource directory. It puts every
 * asset of a non-scene bundle into the index and records an ABInfo; a later load of the same name
 * only raises its count, and UnloadBundle lowers it. The async loaders share one pending task per
 * name, so concurrent requests wait for one load. The non-hotfix loaders first load the shared UI
 * bundle once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;

namespace ETModel
{
    [ObjectSystem]
    public class ResourcesComponentAwakeSystem: AwakeSystem<ResourcesComponent>
    {
        public override void Awake(ResourcesComponent self)
        {
            self.Awake();
        }
    }

    public class ResourcesComponent: Component
    {
        /// <summary>
        /// This bundle is loaded by load_share and kept in ui_share, not in bundles, so
        /// UnloadBundle never releases it; Dispose does.
        /// </summary>
        private const string SHARE_NAME = "ui_share.unity3d";
        /// <summary>
        /// Maps a bundle file name such as "login.unity3d" to an asset name and then to the object.
        /// AddResource lower-cases both keys, so every lookup here is case-insensitive.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, UnityEngine.Object>> resourceCache = new Dictionary<string, Dictionary<string, UnityEngine.Object>>();
        /// <summary>
        /// Set in Awake and cleared in Dispose, so it refers to the component that awoke most
        /// recently.
        /// </summary>
        public static ResourcesComponent Instance { get; private set; }
        /// <summary>
        /// Holds bundles loaded by the four load methods, keyed by the lower-cased name with the
        /// .unity3d suffix. An existing key is what turns a later load into a count increment.
        /// </summary>
        private readonly Dictionary<string, ABInfo> bundles = new Dictionary<string, ABInfo>();

        /// <summary>
        /// Holds bundles loaded with unload false, keyed by the lower-cased name without the
        /// suffix, which is the form UnloadBundle takes. ClearCache walks this map.
        /// </summary>
        private readonly Dictionary<string, ABInfo> CachedBundles = new Dictionary<string, ABInfo>();

        /// <summary>
        /// Holds one completion source for each bundle name whose async load is in progress. The
        /// entry is removed when the load fails or finishes.
        /// </summary>
        private readonly Dictionary<string, TaskCompletionSource<bool>> asyncTasks = new Dictionary<string, TaskCompletionSource<bool>>();

        private ABInfo ui_share;

        public void Awake()
        {
            Instance = this;
        }

        // 通过Ab包加载资源
        private void load_share()
        {
            // Runs at most once until Dispose resets ui_share; later calls return immediately.
            if (ui_share != null)
            {
                return;
            }

            string abPath = Path.Combine(PathHelper.AppHotfixResPath, SHARE_NAME);
            AssetBundle assetBundle = null;

            if (File.Exists(abPath))
            {
                assetBundle = AssetBundle.LoadFromFile(abPath);
            }
            else
            {
                abPath = Path.Combine(PathHelper.AppResPath, SHARE_NAME);
                assetBundle = AssetBundle.LoadFromFile(abPath);
            }
            
            // A bundle that cannot be found or opened becomes an exception here, and ui_share
            // stays null, so the next call tries again.
            if (assetBundle == null)
            {
                throw new Exception($"assets bundle not found: {SHARE_NAME}");
            }
            // A scene bundle has no assets that can be loaded this way, so only the bundle itself
            // is recorded.
            if (!assetBundle.isStreamedSceneAssetBundle)
            {
                UnityEngine.Object[] assets = assetBundle.LoadAllAssets();

                foreach (UnityEngine.Object asset in assets)
                {
                    this.AddResource(SHARE_NAME, asset.name, asset);
                }
            }

            // Created with a count of 1, but the count is never used because the record is not in
            // bundles.
            this.ui_share = ComponentFactory.Create<ABInfo, string, AssetBundle>(SHARE_NAME, assetBundle);
        }

        public override void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }

            base.Dispose();


            // Every tracked bundle is unloaded here, whatever its count, and passing true destroys
            // the objects loaded from it as well.
            foreach (KeyValuePair<string, ABInfo> keyValuePair in this.bundles)
            {
                keyValuePair.Value?.AssetBundle?.Unload(true);
            }

            this.ui_share?.Dispose();
            this.ui_share = null;

            this.bundles.Clear();
            this.resourceCache.Clear();
            Instance = null;
        }

        // 通过Ab包加载资源
        public UnityEngine.Object GetAsset(string bundleName, string prefab)
        {
            // Example: GetAsset("Login", "BG") looks up bundle "login.unity3d" and asset "bg". A
            // missing bundle or asset throws instead of returning null.
            bundleName = $"{bundleName}.unity3d".ToLower();
            if (!this.resourceCache.TryGetValue(bundleName, out Dictionary<string, UnityEngine.Object> dict))
            {
                throw new Exception($"not found asset: {bundleName}/{prefab}");
            }

            UnityEngine.Object resource = null;
            if (!dict.TryGetValue(prefab.ToLower(), out resource))
            {
                throw new Exception($"not found asset: {bundleName}/{prefab}");
            }
            
            return resource;
        }

        /// <summary>
        /// Uses the same name normalisation as GetAsset but returns false where GetAsset would
        /// throw.
        /// </summary>
        public bool HasAsset(string bundleName, string prefab)
        {
            bundleName = $"{bundleName}.unity3d".ToLower();
            if (!this.resourceCache.TryGetValue(bundleName, out Dictionary<string, UnityEngine.Object> dict))
            {
                return false;
            }

            UnityEngine.Object resource = null;
            if (!dict.TryGetValue(prefab.ToLower(), out resource))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the cache's own inner dictionary, so changes a caller makes to it change the
        /// index. Returns null when the bundle is not loaded.
        /// </summary>
        public Dictionary<string,UnityEngine.Object> GetAsset(string bundleName)
        {
            bundleName = $"{bundleName}.unity3d".ToLower();
            if (!this.resourceCache.TryGetValue(bundleName, out Dictionary<string, UnityEngine.Object> dict))
            {
                return null;
            }
            
            return dict;
        }

        /// <summary>
        /// Does the same lookup as GetAsset, then requires the object to be a TextAsset; any other
        /// type throws with its own message.
        /// </summary>
        public byte[] GetBytes(string bundleName, string name)
        {
            bundleName = $"{bundleName}.unity3d".ToLower();
            if (!this.resourceCache.TryGetValue(bundleName, out Dictionary<string, UnityEngine.Object> dict))
            {
                throw new Exception($"not found asset: {bundleName}/{name}");
            }

            UnityEngine.Object resource = null;
            if (!dict.TryGetValue(name.ToLower(), out resource))
            {
                throw new Exception($"not found asset: {bundleName}/{name}");
            }
            
            TextAsset textAsset = resource as TextAsset;
            if (textAsset == null)
            {
                throw new Exception($"not found TextAsset: {bundleName}/{name}");
            }

            return textAsset.bytes;
        }

        /// <summary>
        /// Same as GetBytes, but returns the TextAsset's text.
        /// </summary>
        public string GetString(string bundleName, string name)
        {
            bundleName = $"{bundleName}.unity3d".ToLower();
            if (!this.resourceCache.TryGetValue(bundleName, out Dictionary<string, UnityEngine.Object> dict))
            {
                throw new Exception($"not found asset: {bundleName}/{name}");
            }

            UnityEngine.Object resource = null;
            if (!dict.TryGetValue(name.ToLower(), out resource))
            {
                throw new Exception($"not found asset: {bundleName}/{name}");
            }

            TextAsset textAsset = resource as TextAsset;
            if (textAsset == null)
            {
                throw new Exception($"not found TextAsset: {bundleName}/{name}");
            }

            return textAsset.text;
        }

        public void UnloadBundle(string assetBundleName)
        {
            // Takes the name without suffix, as the load methods do. Example: "Login" becomes the
            // stored key "login.unity3d". Names that are not loaded are ignored.
            assetBundleName = assetBundleName.ToLower();

            assetBundleName = assetBundleName + ".unity3d";
            if (!this.bundles.TryGetValue(assetBundleName, out ABInfo abInfo))
            {
                return;
            }
            
            // Example: a bundle loaded twice has a count of 2; the first call leaves 1 and
            // returns, and the second reaches 0 and releases it. A bundle loaded with unload false
            // starts at 2, so a single call does not release it.
            --abInfo.RefCount;
            if (abInfo.RefCount > 0)
            {
                return;
            }

            // The bundle's index entries are removed before Dispose destroys its objects, so later
            // lookups fail instead of returning destroyed objects.
            this.bundles.Remove(assetBundleName);
            if (this.resourceCache.TryGetValue(assetBundleName, out var cache))
            {
                cache.Clear();
                this.resourceCache.Remove(assetBundleName);
            }

            // 卸载ab包就不要在unity里面再缓存了
            // 如果ab中的资源被其他ab引用，那么只ab不会真正卸载，需要把依赖ab全部unload才行
            abInfo?.Dispose();
        }

        /// <summary>
        /// Creates the inner dictionary on first use. Asset names that differ only in case collide,
        /// and the later one overwrites the earlier.
        /// </summary>
        public void AddResource(string bundleName, string assetName, UnityEngine.Object resource)
        {
            bundleName = bundleName.ToLower();
            assetName = assetName.ToLower();
            
            if (!this.resourceCache.TryGetValue(bundleName, out var dict))
            {
                dict = new Dictionary<string, UnityEngine.Object>();
                this.resourceCache[bundleName] = dict;
            }

            dict[assetName] = resource;
        }
        
        /// <summary>
        /// 热更专用调用
        /// </summary>
        public void LoadBundleHotUpdate(string assetBundleName, bool unload = true)
        {
            // cacheKey keeps the suffix-free lower-cased name so that ClearCache can pass it
            // straight to UnloadBundle.
            string cacheKey = assetBundleName.ToLower();
            assetBundleName = $"{assetBundleName}.unity3d".ToLower();
            // If the bundle is already loaded, only the count rises, and this call's unload flag
            // is ignored.
            if (this.bundles.TryGetValue(assetBundleName, out ABInfo abInfo))
            {
                abInfo.RefCount++;
                return;
            }
            
            string abPath = Path.Combine(PathHelper.AppHotfixResPath, assetBundleName);

            AssetBundle assetBundle = null;
            
            // 当开启了热更新功能并且已经进行热更新后，该路径AB包不存在
            if (File.Exists(abPath))
            {
                assetBundle = AssetBundle.LoadFromFile(abPath);
            }
            // 第二次进游戏还是需要加载主Ab包
            else
            {
                abPath = Path.Combine(PathHelper.AppResPath, assetBundleName);
                assetBundle = AssetBundle.LoadFromFile(abPath);
            }

            // Nothing has been registered at this point, so a later call tries the load again.
            if (assetBundle == null)
            {
                throw new Exception($"assets bundle not found: {assetBundleName}");
            }

            if (!assetBundle.isStreamedSceneAssetBundle)
            {
                UnityEngine.Object[] assets = assetBundle.LoadAllAssets();

                foreach (UnityEngine.Object asset in assets)
                {
                    this.AddResource(assetBundleName, asset.name, asset);
                }
            }

            // With unload false the record starts at a count of 2 and is also listed in
            // CachedBundles, which is the only way a bundle gets into that map.
            abInfo = ComponentFactory.Create<ABInfo, string, AssetBundle, bool>(assetBundleName, assetBundle, unload);

            this.bundles[assetBundleName] = abInfo;

            if (!unload)
            {
                this.CachedBundles[cacheKey] = abInfo;
            }
        }
        
        /// <summary>
        /// 切换背景资源专用
        /// </summary>
        public void LoadBundle(string assetBundleName)
        {
            // The shared UI bundle is loaded before any bundle that comes through this path.
            load_share();
            
            assetBundleName = $"{assetBundleName}.unity3d".ToLower();
            if (this.bundles.TryGetValue(assetBundleName, out ABInfo abInfo))
            {
                abInfo.RefCount++;
                return;
            }

            string abPath = Path.Combine(PathHelper.AppHotfixResPath, assetBundleName);

            AssetBundle assetBundle = null;
            
            // 当开启了热更新功能并且已经进行热更新后，该路径AB包不存在
            if (File.Exists(abPath))
            {
                assetBundle = AssetBundle.LoadFromFile(abPath);
            }
            // 第二次进游戏还是需要加载主Ab包
            else
            {
                abPath = Path.Combine(PathHelper.AppResPath, assetBundleName);
                assetBundle = AssetBundle.LoadFromFile(abPath);
            }
            
            if (assetBundle == null)
            {
                throw new Exception($"assets bundle not found: {assetBundleName}");
            }

            if (!assetBundle.isStreamedSceneAssetBundle)
            {
                UnityEngine.Object[] assets = assetBundle.LoadAllAssets();

                foreach (UnityEngine.Object asset in assets)
                {
                    this.AddResource(assetBundleName, asset.name, asset);
                }
            }

            // The count is always 1 here, and this path never adds to CachedBundles.
            this.bundles[assetBundleName] = ComponentFactory.Create<ABInfo, string, AssetBundle>(assetBundleName, assetBundle);
        }

        //===========================================================异步===========================================================
        
        /// <summary>
        /// 异步加载AB包
        /// 热更新专用
        /// </summary>
        public async Task LoadBundleHotUpdateAsync(string assetBundleName, bool unload = true)
        {
            string cacheKey = assetBundleName.ToLower();
            assetBundleName = $"{assetBundleName}.unity3d".ToLower();
            if (this.bundles.TryGetValue(assetBundleName, out ABInfo abInfo))
            {
                abInfo.RefCount++;
                return;
            }

            string abPath = Path.Combine(PathHelper.AppHotfixResPath, assetBundleName);
            // The directory is chosen here from the file check; the load itself then reports a
            // missing file as a null bundle.
            if (!File.Exists(abPath))
            {
                // 第二次进游戏还是需要加载主Ab包
                abPath = Path.Combine(PathHelper.AppResPath, assetBundleName);
            }

            AssetBundle assetBundle = null;

            // The first caller for a name creates the shared task and does the load; later callers
            // reach the else branch and wait on that task.
            if (!this.asyncTasks.TryGetValue(assetBundleName, out TaskCompletionSource<bool> tcs))
            {
                tcs = new TaskCompletionSource<bool>();
                this.asyncTasks[assetBundleName] = tcs;

                // 使用资源加载系统
                AssetsBundleLoaderAsync requestAsync = ComponentFactory.Create<AssetsBundleLoaderAsync>();
                // Completes only through the loader's per-frame update, so this call spans at
                // least one frame.
                assetBundle = await requestAsync.LoadAsync(abPath);
                requestAsync.Dispose();
                if (assetBundle == null)
                {
                    // The waiting callers fail too, and a later call loads again.
                    Exception e = new Exception($"assets bundle not found: {assetBundleName}");
                    this.asyncTasks.Remove(assetBundleName);
                    tcs.SetException(e);
                    throw e;
                }

                AssetsLoaderAsync assetsLoaderAsync = ComponentFactory.Create<AssetsLoaderAsync, AssetBundle>(assetBundle);
                UnityEngine.Object[] assets = await assetsLoaderAsync.LoadAllAssetsAsync();
                assetsLoaderAsync.Dispose();

                foreach (UnityEngine.Object asset in assets)
                {
                    this.AddResource(assetBundleName, asset.name, asset);
                }

                // From here to SetResult there is no await, so no other caller can run while the
                // name is in neither asyncTasks nor bundles.
                this.asyncTasks.Remove(assetBundleName);
            }
            else
            {
                // Waiters resume only after SetResult, which follows registration, or the await
                // rethrows the first caller's exception if the load failed.
                await tcs.Task;
            }

            // A waiter that resumes always finds the entry here and only adds one reference.
            if (this.bundles.TryGetValue(assetBundleName, out abInfo))
            {
                abInfo.RefCount++;
                return;
            }

            // For a waiter, assetBundle is still null, but the lookup above has already returned.
            abInfo = ComponentFactory.Create<ABInfo, string, AssetBundle, bool>(assetBundleName, assetBundle, unload);

            this.bundles[assetBundleName] = abInfo;
            
            if (!unload)
            {
                this.CachedBundles[cacheKey] = abInfo;
            }
            // Completed once the bundle is registered: the waiting callers only add a reference.
            tcs.SetResult(true);
        }
        
        /// <summary>
        /// 异步加载AB包
        /// 除了热更新其它情况的加载方式
        /// </summary>
        public async Task LoadBundleAsync(string assetBundleName)
        {
            load_share();
            
            assetBundleName = $"{assetBundleName}.unity3d".ToLower();
            // An already loaded bundle only has its count raised.
            if (this.bundles.TryGetValue(assetBundleName, out ABInfo abInfo))
            {
                abInfo.RefCount++;
                return;
            }

            string abPath = Path.Combine(PathHelper.AppHotfixResPath, assetBundleName);
            if (!File.Exists(abPath))
            {
                // 第二次进游戏还是需要加载主Ab包
                abPath = Path.Combine(PathHelper.AppResPath, assetBundleName);
            }

            AssetBundle assetBundle = null;

            // A load of this name already under way is awaited, and its bundle gets one more
            // reference.
            if (this.asyncTasks.TryGetValue(assetBundleName, out TaskCompletionSource<bool> tcs))
            {
                await tcs.Task;
                // Using the indexer here depends on the loading caller storing the entry before it
                // calls SetResult; if the load failed, the await above throws first.
                this.bundles[assetBundleName].RefCount++;
                return;
            }
            tcs = new TaskCompletionSource<bool>();
            this.asyncTasks[assetBundleName] = tcs;

            // 使用资源加载系统
            AssetsBundleLoaderAsync requestAsync = ComponentFactory.Create<AssetsBundleLoaderAsync>();
            // A missing file gives a null bundle, which is handled just below.
            assetBundle = await requestAsync.LoadAsync(abPath);
            requestAsync.Dispose();
            if (assetBundle == null)
            {
                Exception e = new Exception($"assets bundle not found: {assetBundleName}");
                this.asyncTasks.Remove(assetBundleName);
                // Fails every waiter too, and removing the entry lets a later call start a fresh
                // load.
                tcs.SetException(e);
                throw e;
            }

            AssetsLoaderAsync assetsLoaderAsync = ComponentFactory.Create<AssetsLoaderAsync, AssetBundle>(assetBundle);
            UnityEngine.Object[] assets = await assetsLoaderAsync.LoadAllAssetsAsync();
            assetsLoaderAsync.Dispose();

            foreach (UnityEngine.Object asset in assets)
            {
                this.AddResource(assetBundleName, asset.name, asset);
            }

            // The count starts at 1, and this path never adds to CachedBundles.
            abInfo = ComponentFactory.Create<ABInfo, string, AssetBundle>(assetBundleName, assetBundle);
            this.bundles[assetBundleName] = abInfo;
            this.asyncTasks.Remove(assetBundleName);
            // Resumes the waiters, and each one adds one reference.
            tcs.SetResult(true);
        }

        /// <summary>
        /// 清空缓存，比如Login界面的背景图就只用一次，第二次进来得重新加载
        /// </summary>
        public void ClearCache()
        {
            // Each cached name gets one UnloadBundle call, which lowers its count by one. The
            // bundle is released only if that brings the count to zero, and names no longer loaded
            // are skipped.
            foreach (var valuePair in this.CachedBundles)
            {
                this.UnloadBundle(valuePair.Key);
            }
            
            // The map is cleared only after the loop, because removing entries during the foreach
            // would break the enumeration.
            this.CachedBundles.Clear();
        }
    }
}
