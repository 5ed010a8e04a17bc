// Stand-in for the Unity engine (see README.md): AssetBundle, a folder "<name>.unity3d" (or a zip file of that name) holding asset files.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// LoadFromFile takes the bundle's folder (or zip file) and gives null when it is absent or
    /// already loaded (as Unity does). Assets are named after their files (without the last
    /// extension, compared without case); see AssetFiles. Each asset is made once per bundle.
    /// </summary>
    public class AssetBundle : Object
    {
        private static readonly Dictionary<string, AssetBundle> loaded__ = new Dictionary<string, AssetBundle>(StringComparer.Ordinal);

        private string path__;
        private AssetSource source__;
        private readonly Dictionary<string, Object> assets__ = new Dictionary<string, Object>();

        private AssetBundle()
        {
        }

        public bool isStreamedSceneAssetBundle
        {
            get { return false; }
        }

        public static AssetBundle LoadFromFile(string path)
        {
            return LoadFromFile(path, 0u, 0ul);
        }

        public static AssetBundle LoadFromFile(string path, uint crc, ulong offset)
        {
            string found = Locate(path);
            if (found == null)
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            string key = Path.GetFullPath(found);
            AssetBundle other;
            if (loaded__.TryGetValue(key, out other) && IsAlive(other))
            {
                Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            AssetSource source;
            try
            {
                source = AssetSource.Open(found);
            }
            catch (Exception e)
            {
                Debug.LogError("Unable to read header from archive file: " + path + " (" + e.Message + ")");
                return null;
            }
            AssetBundle bundle = new AssetBundle();
            bundle.path__ = key;
            bundle.source__ = source;
            bundle.name = Path.GetFileName(found);
            loaded__[key] = bundle;
            return bundle;
        }

        /// <summary>
        /// The bundle is opened at once; the request completes on the next frame.
        /// </summary>
        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            return LoadFromFileAsync(path, 0u, 0ul);
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path, uint crc, ulong offset)
        {
            AssetBundleCreateRequest request = new AssetBundleCreateRequest();
            request.assetBundle__ = LoadFromFile(path, crc, offset);
            request.CompleteNextFrame();
            return request;
        }

        public bool Contains(string name)
        {
            return FindEntry(name, null) != null;
        }

        public Object[] LoadAllAssets()
        {
            return LoadAllAssets(typeof(Object));
        }

        public Object[] LoadAllAssets(Type type)
        {
            List<Object> result = new List<Object>();
            foreach (string entry in Entries())
            {
                if (AssetFiles.AssetType(entry, type) != null)
                {
                    Object asset = LoadEntry(entry, type);
                    if (asset != null)
                    {
                        result.Add(asset);
                    }
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// By asset name, file name or path inside the bundle; null when there is none.
        /// </summary>
        public Object LoadAsset(string name, Type type)
        {
            string entry = FindEntry(name, type);
            return entry == null ? null : LoadEntry(entry, type);
        }

        /// <summary>
        /// The assets are loaded at once; the request completes on the next frame.
        /// </summary>
        public AssetBundleRequest LoadAllAssetsAsync()
        {
            return AssetBundleRequest.Make(LoadAllAssets());
        }

        /// <summary>
        /// Frees the bundle; with true the assets loaded from it are destroyed too (copies made
        /// with Instantiate stay).
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (Object asset in assets__.Values)
                {
                    if (IsAlive(asset))
                    {
                        Runtime.DestroyNow(asset);
                    }
                }
            }
            assets__.Clear();
            AssetBundle current;
            if (path__ != null && loaded__.TryGetValue(path__, out current) && ReferenceEquals(current, this))
            {
                loaded__.Remove(path__);
            }
            destroyed__ = true;
        }

        internal static void ForgetAll()
        {
            loaded__.Clear();
        }

        private List<string> Entries()
        {
            List<string> result = new List<string>();
            if (destroyed__ || source__ == null)
            {
                return result;
            }
            foreach (string entry in source__.Entries())
            {
                if (AssetFiles.IsAsset(entry))
                {
                    result.Add(entry);
                }
            }
            return result;
        }

        private string FindEntry(string name, Type type)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            string wanted = name.Replace('\\', '/');
            List<string> entries = Entries();
            entries.Sort((a, b) =>
            {
                int byPriority = AssetFiles.Priority(a).CompareTo(AssetFiles.Priority(b));
                return byPriority != 0 ? byPriority : string.CompareOrdinal(a, b);
            });
            foreach (string entry in entries)
            {
                if (AssetFiles.AssetType(entry, type) == null)
                {
                    continue;
                }
                if (string.Equals(entry, wanted, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(Path.GetFileName(entry), wanted, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(AssetFiles.AssetName(entry), wanted, StringComparison.OrdinalIgnoreCase)
                    || wanted.EndsWith("/" + entry, StringComparison.OrdinalIgnoreCase))
                {
                    return entry;
                }
            }
            return null;
        }

        private Object LoadEntry(string entry, Type wanted)
        {
            Type type = AssetFiles.AssetType(entry, wanted);
            string key = entry + "|" + type.FullName;
            Object cached;
            if (assets__.TryGetValue(key, out cached) && IsAlive(cached))
            {
                return cached;
            }
            return AssetFiles.Create(source__, entry, type, Resolve, asset => assets__[key] = asset, other => LoadEntry(entry, other));
        }

        /// <summary>
        /// A prefab's {"asset": name} inside a bundle: an asset of the same bundle, else a
        /// Resources path.
        /// </summary>
        private Object Resolve(string name, Type type)
        {
            Object asset = LoadAsset(name, type ?? typeof(Object));
            return asset != null ? asset : Resources.ResolveAsset(name, type);
        }

        /// <summary>
        /// The path as given, else the same name without case in its folder.
        /// </summary>
        private static string Locate(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            if (Directory.Exists(path) || File.Exists(path))
            {
                return path;
            }
            string folder = Path.GetDirectoryName(path);
            string name = Path.GetFileName(path);
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
            {
                return null;
            }
            foreach (string entry in Directory.GetFileSystemEntries(folder))
            {
                if (string.Equals(Path.GetFileName(entry), name, StringComparison.OrdinalIgnoreCase))
                {
                    return entry;
                }
            }
            return null;
        }
    }
}
