// Stand-in for the Unity engine (see README.md): the asset files behind Resources and AssetBundles (which file gives which asset type).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using UnityEngine.U2D;

namespace UnityEngine
{
    /// <summary>
    /// A set of asset files: a folder, or a zip archive (a bundle downloaded as one file).
    /// Entry names use '/' and are relative to the set's root.
    /// </summary>
    internal abstract class AssetSource
    {
        internal abstract List<string> Entries();

        internal abstract byte[] Read(string entry);

        internal abstract bool Exists(string entry);

        internal static AssetSource Open(string path)
        {
            if (Directory.Exists(path))
            {
                return new FolderSource(path);
            }
            if (File.Exists(path))
            {
                return new ZipSource(path);
            }
            return null;
        }
    }

    internal sealed class FolderSource : AssetSource
    {
        private readonly string root__;

        internal FolderSource(string root)
        {
            root__ = root;
        }

        internal override List<string> Entries()
        {
            List<string> result = new List<string>();
            foreach (string file in Directory.GetFiles(root__, "*", SearchOption.AllDirectories))
            {
                result.Add(Path.GetRelativePath(root__, file).Replace('\\', '/'));
            }
            result.Sort(StringComparer.Ordinal);
            return result;
        }

        internal override byte[] Read(string entry)
        {
            return File.ReadAllBytes(Path.Combine(root__, entry));
        }

        internal override bool Exists(string entry)
        {
            return File.Exists(Path.Combine(root__, entry));
        }
    }

    internal sealed class ZipSource : AssetSource
    {
        private readonly Dictionary<string, byte[]> files__ = new Dictionary<string, byte[]>();

        internal ZipSource(string path)
        {
            using (ZipArchive archive = ZipFile.OpenRead(path))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    if (entry.FullName.EndsWith("/"))
                    {
                        continue;
                    }
                    using (Stream stream = entry.Open())
                    using (MemoryStream memory = new MemoryStream())
                    {
                        stream.CopyTo(memory);
                        files__[entry.FullName.Replace('\\', '/')] = memory.ToArray();
                    }
                }
            }
        }

        internal override List<string> Entries()
        {
            List<string> result = new List<string>(files__.Keys);
            result.Sort(StringComparer.Ordinal);
            return result;
        }

        internal override byte[] Read(string entry)
        {
            return files__[entry];
        }

        internal override bool Exists(string entry)
        {
            return files__.ContainsKey(entry);
        }
    }

    /// <summary>
    /// The asset a file gives, by its extension: .prefab a GameObject (JSON prefab, see
    /// PrefabReader); .txt .xml .json .bytes (.csv .html .htm .yaml .fnt) a TextAsset; .png .jpg
    /// .jpeg .tga (.psd .bmp) a Texture2D (a Sprite when a Sprite is asked for); .mp3 .wav .ogg an
    /// AudioClip; .mat a Material; .spriteatlas a SpriteAtlas; .controller a
    /// RuntimeAnimatorController (one parameter a line, "name" for a trigger or "name:Bool",
    /// "name:Float", "name:Int"); .shader a Shader; anything else a plain Object. The asset's name
    /// is the file name without its last extension. ".size" and ".meta" files are not assets.
    /// </summary>
    internal static class AssetFiles
    {
        private static readonly string[] textExtensions__ = { ".txt", ".xml", ".json", ".bytes", ".csv", ".html", ".htm", ".yaml", ".fnt" };
        private static readonly string[] imageExtensions__ = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".bmp" };
        private static readonly string[] audioExtensions__ = { ".mp3", ".wav", ".ogg" };

        internal static bool IsAsset(string entry)
        {
            string ext = Extension(entry);
            return ext != ".size" && ext != ".meta";
        }

        internal static string AssetName(string entry)
        {
            return Path.GetFileNameWithoutExtension(entry);
        }

        internal static string Extension(string entry)
        {
            return Path.GetExtension(entry).ToLowerInvariant();
        }

        internal static Type MainType(string entry)
        {
            string ext = Extension(entry);
            if (ext == ".prefab")
            {
                return typeof(GameObject);
            }
            if (Array.IndexOf(textExtensions__, ext) >= 0)
            {
                return typeof(TextAsset);
            }
            if (Array.IndexOf(imageExtensions__, ext) >= 0)
            {
                return typeof(Texture2D);
            }
            if (Array.IndexOf(audioExtensions__, ext) >= 0)
            {
                return typeof(AudioClip);
            }
            switch (ext)
            {
                case ".mat":
                    return typeof(Material);
                case ".spriteatlas":
                    return typeof(SpriteAtlas);
                case ".controller":
                    return typeof(RuntimeAnimatorController);
                case ".shader":
                    return typeof(Shader);
            }
            return typeof(Object);
        }

        /// <summary>
        /// The type of asset the file gives when asked for the type (null when it gives none).
        /// </summary>
        internal static Type AssetType(string entry, Type wanted)
        {
            Type main = MainType(entry);
            if (wanted == null || wanted.IsAssignableFrom(main))
            {
                return main;
            }
            if (main == typeof(Texture2D) && wanted.IsAssignableFrom(typeof(Sprite)))
            {
                return typeof(Sprite);
            }
            return null;
        }

        /// <summary>
        /// Entries in priority order for a name that several files share.
        /// </summary>
        internal static int Priority(string entry)
        {
            Type main = MainType(entry);
            if (main == typeof(GameObject))
            {
                return 0;
            }
            if (main == typeof(TextAsset))
            {
                return 1;
            }
            if (main == typeof(Texture2D))
            {
                return 2;
            }
            if (main == typeof(AudioClip))
            {
                return 3;
            }
            return 4;
        }

        /// <summary>
        /// Makes the asset of the given type (from AssetType). Prefab references to other assets
        /// go through resolve; register is called with the new asset (a prefab's root before its
        /// fields are set, so that references back to it find it). A Sprite is made over the
        /// file's Texture2D, which loadAs gives.
        /// </summary>
        internal static Object Create(AssetSource source, string entry, Type type, Func<string, Type, Object> resolve, Action<Object> register, Func<Type, Object> loadAs)
        {
            string assetName = AssetName(entry);
            byte[] bytes = source.Read(entry);
            Object asset;
            if (type == typeof(GameObject))
            {
                return PrefabReader.Read(bytes, assetName, resolve, register);
            }
            if (type == typeof(TextAsset))
            {
                asset = new TextAsset(bytes);
            }
            else if (type == typeof(Texture2D))
            {
                int width;
                int height;
                ImageSize(source, entry, bytes, out width, out height);
                asset = new Texture2D(width, height);
            }
            else if (type == typeof(Sprite))
            {
                Texture2D texture = (Texture2D)loadAs(typeof(Texture2D));
                asset = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            }
            else if (type == typeof(AudioClip))
            {
                AudioClip clip = new AudioClip();
                ReadWav(bytes, clip);
                asset = clip;
            }
            else if (type == typeof(Material))
            {
                asset = new Material(Shader.Find("Standard"));
            }
            else if (type == typeof(SpriteAtlas))
            {
                asset = ReadAtlas(bytes, assetName);
            }
            else if (type == typeof(RuntimeAnimatorController))
            {
                asset = RuntimeAnimatorController.Read(Encoding.UTF8.GetString(bytes));
            }
            else if (type == typeof(Shader))
            {
                return Shader.Find(assetName);
            }
            else
            {
                asset = new Object();
            }
            asset.name = assetName;
            register(asset);
            return asset;
        }

        private static void ImageSize(AssetSource source, string entry, byte[] bytes, out int width, out int height)
        {
            width = 64;
            height = 64;
            if (bytes.Length >= 24 && bytes[0] == 0x89 && bytes[1] == (byte)'P' && bytes[2] == (byte)'N' && bytes[3] == (byte)'G')
            {
                width = (bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19];
                height = (bytes[20] << 24) | (bytes[21] << 16) | (bytes[22] << 8) | bytes[23];
                return;
            }
            if (source.Exists(entry + ".size"))
            {
                string[] parts = Encoding.UTF8.GetString(source.Read(entry + ".size")).Split(new[] { ' ', '\t', 'x', ',', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                int w;
                int h;
                if (parts.Length >= 2 && int.TryParse(parts[0], out w) && int.TryParse(parts[1], out h))
                {
                    width = w;
                    height = h;
                }
            }
        }

        /// <summary>
        /// The length of a PCM WAV file ("RIFF" header with "fmt " and "data" chunks).
        /// </summary>
        private static void ReadWav(byte[] bytes, AudioClip clip)
        {
            if (bytes.Length < 12 || Encoding.ASCII.GetString(bytes, 0, 4) != "RIFF" || Encoding.ASCII.GetString(bytes, 8, 4) != "WAVE")
            {
                return;
            }
            int byteRate = 0;
            int pos = 12;
            while (pos + 8 <= bytes.Length)
            {
                string id = Encoding.ASCII.GetString(bytes, pos, 4);
                int size = BitConverter.ToInt32(bytes, pos + 4);
                if (id == "fmt " && pos + 20 <= bytes.Length)
                {
                    clip.channels__ = BitConverter.ToInt16(bytes, pos + 10);
                    clip.frequency__ = BitConverter.ToInt32(bytes, pos + 12);
                    byteRate = BitConverter.ToInt32(bytes, pos + 16);
                }
                else if (id == "data" && byteRate > 0)
                {
                    clip.length__ = (float)size / byteRate;
                    return;
                }
                pos += 8 + Math.Max(0, size);
            }
        }

        private static SpriteAtlas ReadAtlas(byte[] bytes, string atlasName)
        {
            SpriteAtlas atlas = new SpriteAtlas();
            Texture2D texture = new Texture2D(1024, 1024);
            texture.name = atlasName;
            foreach (string line in Encoding.UTF8.GetString(bytes).Split('\n'))
            {
                string[] parts = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0)
                {
                    continue;
                }
                int w = 64;
                int h = 64;
                if (parts.Length >= 3)
                {
                    int.TryParse(parts[1], out w);
                    int.TryParse(parts[2], out h);
                }
                Sprite sprite = Sprite.Create(texture, new Rect(0f, 0f, w, h), new Vector2(0.5f, 0.5f));
                sprite.name = parts[0];
                atlas.Add(sprite);
            }
            return atlas;
        }
    }
}
