// Stand-in for the Unity engine (see README.md): Resources, loading assets from the project's Resources folder (the folder given to Host.SetPaths).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Load("UI/PointShadow") reads the file UI/PointShadow.&lt;ext&gt; under the resources folder
    /// (names compared without case); see AssetFiles for what each extension gives. A loaded
    /// asset is cached: the same path gives the same object (a prefab is a template outside the
    /// scene). Null when nothing fits.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> cache__ = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string root = Host.ResourcesPath;
            if (string.IsNullOrEmpty(root) || string.IsNullOrEmpty(path) || !Directory.Exists(root))
            {
                return null;
            }
            string folder = root;
            string[] parts = path.Replace('\\', '/').Split('/');
            for (int i = 0; i < parts.Length - 1; i++)
            {
                if (parts[i].Length == 0)
                {
                    continue;
                }
                folder = FindEntry(Directory.GetDirectories(folder), parts[i]);
                if (folder == null)
                {
                    return null;
                }
            }
            string name = parts[parts.Length - 1];
            List<string> candidates = new List<string>();
            foreach (string file in Directory.GetFiles(folder))
            {
                string fileName = Path.GetFileName(file);
                if (AssetFiles.IsAsset(fileName) && string.Equals(AssetFiles.AssetName(fileName), name, StringComparison.OrdinalIgnoreCase))
                {
                    candidates.Add(fileName);
                }
            }
            candidates.Sort((a, b) =>
            {
                int byPriority = AssetFiles.Priority(a).CompareTo(AssetFiles.Priority(b));
                return byPriority != 0 ? byPriority : string.CompareOrdinal(a, b);
            });
            foreach (string fileName in candidates)
            {
                if (AssetFiles.AssetType(fileName, systemTypeInstance) != null)
                {
                    return LoadFile(folder, fileName, systemTypeInstance);
                }
            }
            return null;
        }

        /// <summary>
        /// The cached asset of the file for the type, made on first use.
        /// </summary>
        private static Object LoadFile(string folder, string fileName, Type wanted)
        {
            Type type = AssetFiles.AssetType(fileName, wanted);
            string key = Path.Combine(folder, fileName) + "|" + type.FullName;
            Object cached;
            if (cache__.TryGetValue(key, out cached) && Object.IsAlive(cached))
            {
                return cached;
            }
            return AssetFiles.Create(new FolderSource(folder), fileName, type, ResolveAsset, asset => cache__[key] = asset,
                other => LoadFile(folder, fileName, other));
        }

        internal static Object ResolveAsset(string path, Type type)
        {
            return Load(path, type ?? typeof(Object));
        }

        internal static void ClearCache()
        {
            cache__.Clear();
        }

        private static string FindEntry(string[] entries, string name)
        {
            foreach (string entry in entries)
            {
                if (Path.GetFileName(entry) == name)
                {
                    return entry;
                }
            }
            foreach (string entry in entries)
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
