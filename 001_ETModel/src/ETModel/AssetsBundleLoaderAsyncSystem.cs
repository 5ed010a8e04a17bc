/*
 * Wraps Unity's asynchronous load of a bundle from a file in a Task. LoadAsync starts the request
 * and returns a pending task. The update system then polls the component every frame and completes
 * the task with the loaded bundle once the request reports done. Frame updates must therefore keep
 * running, or the returned task never finishes.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Networking;

namespace ETModel
{
    [ObjectSystem]
    public class AssetsBundleLoaderAsyncSystem: UpdateSystem<AssetsBundleLoaderAsync>
    {
        public override void Update(AssetsBundleLoaderAsync self)
        {
            self.Update();
        }
    }

    public class AssetsBundleLoaderAsync : Component
    {
        private AssetBundleCreateRequest request;
        private TaskCompletionSource<AssetBundle> tcs;

        public float Progress
        {
            get
            {
                if (this.request == null)
                {
                    return 0;
                }

                if (this.request.isDone)
                {
                    return 100f;
                }

                return this.request.progress;
            }
        }

        public bool isDone
        {
            get
            {
                if (this.request==null)
                {
                    return false;
                }

                return this.request.isDone;
            }
        }

        public void Update()
        {
            if (this.request == null)
            {
                return;
            }

            if (!this.request.isDone)
            {
                return;
            }

            // assetBundle is null when the file could not be opened, and the callers in
            // ResourcesComponent test the result for null rather than expecting an exception.
            this.tcs.SetResult(this.request.assetBundle);
        }

        public override void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }

            base.Dispose();

            this.request = null;
        }

        public Task<AssetBundle> LoadAsync(string path)
        {
            // Each call replaces the previous request and task, so one instance serves one load at
            // a time.
            this.tcs = new TaskCompletionSource<AssetBundle>();
            this.request = AssetBundle.LoadFromFileAsync(path);
            return this.tcs.Task;
        }
    }
}
