// Stand-in for the patch server (see README.md): a static file server over the folder www on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace PatchServer
{
    /// <summary>
    /// Serves the files of a folder over HTTP. A folder "name.unity3d" is a bundle: it is served
    /// as a zip file (stored entries, fixed dates, so the same files give the same bytes). When
    /// the folder has no file "BundleManifest.txt", that name is answered with the manifest of
    /// its bundles, one line each: "name size md5" (size of the zip, md5 of the bundle's files).
    /// Anything else is 404.
    /// </summary>
    public static class Program
    {
        public const string ManifestName = "BundleManifest.txt";

        /// <summary>
        /// Arguments: the port (8088 by default), and the folder (www beside this project).
        /// </summary>
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8088;
            string www = args.Length > 1 ? Path.GetFullPath(args[1]) : FindWww();
            Start(port, www);
            Console.WriteLine($"patch server: {www} on http://127.0.0.1:{port}/ (Ctrl+C stops it)");
            Thread.Sleep(Timeout.Infinite);
        }

        public static HttpListener Start(int port, string www)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            new Thread(() => Serve(listener, www)) { IsBackground = true }.Start();
            return listener;
        }

        private static void Serve(HttpListener listener, string www)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string name = Uri.UnescapeDataString(context.Request.Url.AbsolutePath.TrimStart('/'));
                byte[] body = Answer(www, name);
                context.Response.StatusCode = body == null ? 404 : 200;
                Console.WriteLine($"patch server: GET /{name} {context.Response.StatusCode} {body?.Length ?? 0} bytes");
                try
                {
                    if (body != null)
                    {
                        context.Response.ContentLength64 = body.Length;
                        context.Response.OutputStream.Write(body, 0, body.Length);
                    }
                    context.Response.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        private static byte[] Answer(string www, string name)
        {
            string path = Path.GetFullPath(Path.Combine(www, name));
            if (name.Length == 0 || !path.StartsWith(Path.GetFullPath(www)))
            {
                return null;
            }
            if (File.Exists(path))
            {
                return File.ReadAllBytes(path);
            }
            if (Directory.Exists(path) && path.EndsWith(".unity3d"))
            {
                return Zip(path);
            }
            if (name != ManifestName)
            {
                return null;
            }
            StringBuilder manifest = new StringBuilder();
            List<string> bundles = new List<string>(Directory.GetDirectories(www, "*.unity3d"));
            bundles.Sort(StringComparer.Ordinal);
            foreach (string bundle in bundles)
            {
                manifest.Append($"{Path.GetFileName(bundle)} {Zip(bundle).Length} {Md5(bundle)}\n");
            }
            return Encoding.UTF8.GetBytes(manifest.ToString());
        }

        private static List<string> Files(string folder)
        {
            List<string> files = new List<string>();
            foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
            {
                files.Add(Path.GetRelativePath(folder, file).Replace('\\', '/'));
            }
            files.Sort(StringComparer.Ordinal);
            return files;
        }

        private static byte[] Zip(string folder)
        {
            using (MemoryStream memory = new MemoryStream())
            {
                using (ZipArchive zip = new ZipArchive(memory, ZipArchiveMode.Create, true))
                {
                    foreach (string file in Files(folder))
                    {
                        ZipArchiveEntry entry = zip.CreateEntry(file, CompressionLevel.NoCompression);
                        entry.LastWriteTime = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);
                        using (Stream stream = entry.Open())
                        {
                            byte[] bytes = File.ReadAllBytes(Path.Combine(folder, file));
                            stream.Write(bytes, 0, bytes.Length);
                        }
                    }
                }
                return memory.ToArray();
            }
        }

        /// <summary>
        /// The md5 of each file's path and bytes, in order.
        /// </summary>
        private static string Md5(string folder)
        {
            using (MemoryStream all = new MemoryStream())
            {
                foreach (string file in Files(folder))
                {
                    byte[] name = Encoding.UTF8.GetBytes(file + "\n");
                    all.Write(name, 0, name.Length);
                    byte[] bytes = File.ReadAllBytes(Path.Combine(folder, file));
                    all.Write(bytes, 0, bytes.Length);
                }
                return Convert.ToHexString(MD5.HashData(all.ToArray())).ToLowerInvariant();
            }
        }

        private static string FindWww()
        {
            string dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "www")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            return Path.Combine(dir, "www");
        }
    }
}
