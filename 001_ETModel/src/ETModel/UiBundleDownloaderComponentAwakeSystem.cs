/*
 * Gives a new BundleDownloaderComponent an empty string queue and an empty downloadingBundle name.
 */
using System.Collections.Generic;

namespace ETModel
{
    [ObjectSystem]
    public class UiBundleDownloaderComponentAwakeSystem : AwakeSystem<BundleDownloaderComponent>
    {
        public override void Awake(BundleDownloaderComponent self)
        {
            self.bundles = new Queue<string>();
            self.downloadingBundle = string.Empty;
        }
    }
}
