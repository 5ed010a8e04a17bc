using System.Threading.Tasks;

namespace ETModel
{
    /// <summary>
    /// Loads bundles ahead of use, through ResourcesComponent.
    /// </summary>
    public class ResourcesLoaderComponent : Component
    {
        public async Task LoadAsync(string bundleName)
        {
            await ResourcesComponent.Instance.LoadBundleHotUpdateAsync(bundleName);
        }
    }
}
