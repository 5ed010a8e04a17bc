/*
 * Compares the patch server's bundle manifest with the local one, and downloads the bundles that
 * are new or changed into the hotfix folder. StartAsync must run first: it resets the counters,
 * fetches the server manifest and fills the queue and TotalSize. UpdateAsync then works through
 * the queue one bundle at a time and saves the server manifest last. Progress reads downloadedSize
 * and the live webRequest, so it can be polled while UpdateAsync is awaiting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace ETModel
{
    /// <summary>
    /// Works out which bundles differ from the patch server's and downloads them into
    /// PathHelper.AppHotfixResPath. Without hot update there is nothing to fetch.
    /// </summary>
    public class BundleDownloaderComponent : Component
    {
        /// <summary>
        /// The queue must exist before StartAsync runs, because StartAsync only clears it.
        /// </summary>
        public Queue<string> bundles;
        public string downloadingBundle;

        /// <summary>
        /// Bytes to fetch.
        /// </summary>
        public long TotalSize;

        private long downloadedSize;
        private bool updated;
        private string serverManifest;
        private UnityWebRequestAsync webRequest;

        /// <summary>
        /// 0 to 100: the bytes of the finished bundles and of the one being fetched, of TotalSize.
        /// </summary>
        public int Progress
        {
            get
            {
                if (this.TotalSize == 0)
                {
                    // With nothing to fetch, progress goes from 0 straight to 100 once UpdateAsync
                    // finishes.
                    return this.updated ? 100 : 0;
                }
                // Example: with TotalSize 2000, 500 bytes done and 300 bytes of the current
                // request, the result is 800 * 100 / 2000 = 40. Min caps the result at 100 because
                // the manifest sizes can differ from the bytes actually received.
                long bytes = this.downloadedSize + (long)(this.webRequest?.Request?.downloadedBytes ?? 0);
                return (int)Math.Min(100, bytes * 100 / this.TotalSize);
            }
        }

        /// <summary>
        /// Queues each bundle of the server's manifest that the client's manifest (the last one
        /// downloaded, else the one shipped) lacks or lists with another md5.
        /// </summary>
        public async Task StartAsync()
        {
            this.bundles.Clear();
            this.TotalSize = 0;
            this.downloadedSize = 0;
            this.updated = false;
            this.serverManifest = null;
            if (!Define.IsHotUpdate)
            {
                return;
            }

            using (UnityWebRequestAsync request = new UnityWebRequestAsync())
            {
                await request.DownloadAsync(PathHelper.PatchServerUrl + "/" + VersionConfig.BundleManifestName);
                this.serverManifest = request.Request.downloadHandler.text;
            }
            string path = Path.Combine(PathHelper.AppHotfixResPath, VersionConfig.BundleManifestName);
            if (!File.Exists(path))
            {
                path = Path.Combine(PathHelper.AppResPath, VersionConfig.BundleManifestName);
            }
            // If neither manifest file exists, the client dictionary is empty and every server
            // bundle is queued.
            Dictionary<string, string[]> client = ReadManifest(File.Exists(path) ? File.ReadAllText(path) : string.Empty);
            foreach (string[] bundle in ReadManifest(this.serverManifest).Values)
            {
                // A bundle is fetched when the client lacks its name or lists another md5 in the
                // third field.
                if (!client.TryGetValue(bundle[0], out string[] own) || own[2] != bundle[2])
                {
                    this.bundles.Enqueue(bundle[0]);
                    this.TotalSize += long.Parse(bundle[1]);
                }
            }
            Log.Debug($"bundles to fetch ({this.TotalSize} bytes): {string.Join(", ", this.bundles)}");
        }

        /// <summary>
        /// Downloads the queue; once all are in, the server's manifest becomes the client's.
        /// </summary>
        public async Task UpdateAsync()
        {
            if (this.serverManifest != null)
            {
                Directory.CreateDirectory(PathHelper.AppHotfixResPath);
            }
            while (this.bundles.Count > 0)
            {
                // Peek rather than Dequeue keeps the bundle at the head until its file is written,
                // so a failed download leaves it queued.
                this.downloadingBundle = this.bundles.Peek();
                using (this.webRequest = new UnityWebRequestAsync())
                {
                    await this.webRequest.DownloadAsync(PathHelper.PatchServerUrl + "/" + this.downloadingBundle);
                    byte[] data = this.webRequest.Request.downloadHandler.data;
                    File.WriteAllBytes(Path.Combine(PathHelper.AppHotfixResPath, this.downloadingBundle), data);
                    this.downloadedSize += data.Length;
                    Log.Debug($"bundle downloaded: {this.downloadingBundle} ({data.Length} bytes)");
                }
                // Set to null so that Progress stops reading the disposed request once its bytes
                // are in downloadedSize.
                this.webRequest = null;
                this.bundles.Dequeue();
            }
            this.downloadingBundle = string.Empty;
            // The manifest is written only after every bundle is in, so the next StartAsync
            // comparison queues again anything left undone.
            if (this.serverManifest != null)
            {
                File.WriteAllText(Path.Combine(PathHelper.AppHotfixResPath, VersionConfig.BundleManifestName), this.serverManifest);
            }
            this.updated = true;
        }

        private static Dictionary<string, string[]> ReadManifest(string text)
        {
            Dictionary<string, string[]> bundles = new Dictionary<string, string[]>();
            foreach (string line in text.Split('\n'))
            {
                // A line without exactly three fields, such as a blank line, is ignored, and a
                // repeated name keeps its last line.
                string[] fields = line.Split(new[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length == 3)
                {
                    bundles[fields[0]] = fields;
                }
            }
            return bundles;
        }
    }
}
