/*
 * Holds one loaded asset bundle with its name, a reference count and an unload flag. The two awake
 * systems fill it when ComponentFactory creates it: the plain form sets the count to 1, and the
 * flag form sets 1 when unload is true or 2 when it is false. Dispose releases the bundle and
 * resets the fields.
 */
using UnityEngine;

namespace ETModel
{
    [ObjectSystem]
    public class ABInfoAwakeSystem1: AwakeSystem<ABInfo, string, AssetBundle>
    {
        public override void Awake(ABInfo self, string abName, AssetBundle a)
        {
            self.AssetBundle = a;
            self.Name = abName;
            self.RefCount = 1;
            self.Unload = false;
        }
    }

    [ObjectSystem]
    public class ABInfoAwakeSystem2: AwakeSystem<ABInfo, string, AssetBundle, bool>
    {
        public override void Awake(ABInfo self, string abName, AssetBundle a, bool unload)
        {
            self.AssetBundle = a;
            self.Name = abName;
            self.RefCount = unload? 1 : 2;		// 设置为2是保证不会被计数清0而从内存中释放掉
            self.Unload = unload;
        }
    }

    public class ABInfo : Component
    {
        public AssetBundle AssetBundle;

        public string Name { get; set; }

        public int RefCount { get; set; }

        public bool Unload { get; set; }

        public override void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }

            if (this.AssetBundle != null)
            {
                // Passing true also destroys every object already loaded from the bundle,
                // including those still held in ResourcesComponent's asset index.
                this.AssetBundle.Unload(true);
                this.AssetBundle = null;
            }

            this.RefCount = 0;
            this.Name = string.Empty;

            base.Dispose();
        }
    }
}
