using System;
using System.IO;
using UnityEngine;

namespace ETModel
{
    /// <summary>
    /// The hot-update code: loaded from the code bundle into an ILRuntime AppDomain, entered at
    /// ETHotfix.Init.Start. The delegates are set by the hot-update code.
    /// </summary>
    public sealed class Hotfix
    {
        private ILRuntime.Runtime.Enviorment.AppDomain appDomain;

        public Action Update;
        public Action OnApplicationQuit;
        public Action<bool> OnApplicationFocus;
        public Action<bool> OnApplicationPause;

        public void LoadHotfixAssembly()
        {
            ResourcesComponent.Instance.LoadBundleHotUpdate("code");
            byte[] dll = ((TextAsset)ResourcesComponent.Instance.GetAsset("code", "Hotfix.dll")).bytes;
            byte[] pdb = ((TextAsset)ResourcesComponent.Instance.GetAsset("code", "Hotfix.pdb")).bytes;
            this.appDomain = new ILRuntime.Runtime.Enviorment.AppDomain();
            this.appDomain.LoadAssembly(new MemoryStream(dll), new MemoryStream(pdb), null);
            ILRuntime.Runtime.Generated.CLRBindings.Initialize(this.appDomain);
            Log.Debug("hot-update code loaded from code.unity3d, CLR bindings registered");
        }

        public void GotoHotfix()
        {
            this.appDomain.Invoke("ETHotfix.Init", "Start", null);
        }
    }
}
