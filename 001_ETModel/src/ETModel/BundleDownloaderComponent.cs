using System.Collections.Generic;
using System.Threading.Tasks;

namespace ETModel
{
    /// <summary>
    /// Works out which bundles differ from the patch server's and downloads them into
    /// PathHelper.AppHotfixResPath. Without hot update there is nothing to fetch.
    /// </summary>
    public class BundleDownloaderComponent : Component
    {
        public Queue<string> bundles;
        public string downloadingBundle;

        /// <summary>
        /// Bytes to fetch.
        /// </summary>
        public long TotalSize;

        /// <summary>
        /// 0 to 100.
        /// </summary>
        public int Progress { get; private set; }

        public Task StartAsync()
        {
            this.TotalSize = 0;
            return Task.CompletedTask;
        }

        public Task UpdateAsync()
        {
            this.Progress = 100;
            return Task.CompletedTask;
        }
    }
}
