/*
 * Loads every asset of a bundle that is already open. Awake stores the bundle. LoadAllAssetsAsync
 * starts Unity's request and awaits a task that the per-frame update completes once the request is
 * done. It then returns the request's asset array.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Networking;
using Object = UnityEngine.Object;

namespace ETModel
{
    [ObjectSystem]
    public class AssetsLoaderAsyncAwakeSystem: AwakeSystem<AssetsLoaderAsync, AssetBundle>
    {
        public override void Awake(AssetsLoaderAsync self, AssetBundle a)
        {
            self.Awake(a);
        }
    }

    [ObjectSystem]
    public class AssetsLoaderAsyncUpdateSystem : UpdateSystem<AssetsLoaderAsync>
    {
        public override void Update(AssetsLoaderAsync self)
        {
            self.Update();
        }
    }


    public class AssetsLoaderAsync: Component
    {
        private AssetBundle assetBundle;
        private AssetBundleRequest request;
        private TaskCompletionSource<bool> tcs;

        public void Awake(AssetBundle ab)
        {
            assetBundle = ab;
        }
        
        public void Update()
        {
            // request is read without a null check, so LoadAllAssetsAsync has to be called before
            // the first update reaches this component; ResourcesComponent calls it right after
            // creation.
            if (!this.request.isDone)
            {
                return;
            }

            this.tcs.SetResult(true);
        }

        public override void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }

            base.Dispose();

            this.assetBundle = null;
            this.request = null;
        }

        public async Task<Object[]> LoadAllAssetsAsync()
        {
            await this.InnerLoadAllAssetsAsync();
            // Read only after the await, so allAssets is taken from a finished request.
            return this.request.allAssets;
        }

        private Task<bool> InnerLoadAllAssetsAsync()
        {
            this.tcs = new TaskCompletionSource<bool>();
            this.request = this.assetBundle.LoadAllAssetsAsync();
            return this.tcs.Task;
        }
    }
}
