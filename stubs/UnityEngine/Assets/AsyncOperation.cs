// Stand-in for the Unity engine (see README.md): AsyncOperation and the AssetBundle requests, completed by a later Host.Frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Completes at the start of a frame (before Start and Update): isDone becomes true, then the
    /// completed event runs on the main thread. A handler added after completion runs at once.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        private static readonly List<AsyncOperation> pending__ = new List<AsyncOperation>();

        private bool isDone__;
        private int readyFrame__;
        private Action<AsyncOperation> completed__;

        public bool isDone
        {
            get { return isDone__; }
        }

        public float progress
        {
            get { return isDone__ ? 1f : Progress(); }
        }

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone__)
                {
                    value(this);
                }
                else
                {
                    completed__ += value;
                }
            }
            remove
            {
                completed__ -= value;
            }
        }

        internal virtual float Progress()
        {
            return 0f;
        }

        internal virtual bool ReadyToComplete()
        {
            return Time.frameCount >= readyFrame__;
        }

        internal virtual void OnComplete()
        {
        }

        internal void CompleteNextFrame()
        {
            readyFrame__ = Time.frameCount + 1;
            pending__.Add(this);
        }

        private void Complete()
        {
            OnComplete();
            isDone__ = true;
            Action<AsyncOperation> handlers = completed__;
            completed__ = null;
            if (handlers == null)
            {
                return;
            }
            foreach (Action<AsyncOperation> handler in handlers.GetInvocationList())
            {
                try
                {
                    handler(this);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal static void UpdatePending()
        {
            foreach (AsyncOperation operation in pending__.ToArray())
            {
                if (operation.ReadyToComplete())
                {
                    pending__.Remove(operation);
                    operation.Complete();
                }
            }
        }

        internal static void ClearPending()
        {
            pending__.Clear();
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle assetBundle__;

        internal AssetBundleCreateRequest()
        {
        }

        /// <summary>
        /// Null until done, and when the bundle could not be loaded.
        /// </summary>
        public AssetBundle assetBundle
        {
            get { return isDone ? assetBundle__ : null; }
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        private Object[] allAssets__;

        internal AssetBundleRequest()
        {
        }

        internal static AssetBundleRequest Make(Object[] assets)
        {
            AssetBundleRequest request = new AssetBundleRequest();
            request.allAssets__ = assets;
            request.CompleteNextFrame();
            return request;
        }

        public Object[] allAssets
        {
            get { return isDone ? allAssets__ : new Object[0]; }
        }
    }
}
