// Stand-in for the Unity engine (see README.md): UnityWebRequest (namespace UnityEngine.Networking), real HTTP through HttpClient, and file:// reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public abstract class DownloadHandler : IDisposable
    {
        internal byte[] data__;

        public bool isDone { get; internal set; }

        public byte[] data
        {
            get { return data__; }
        }

        /// <summary>
        /// The data as UTF-8 (a byte order mark is dropped).
        /// </summary>
        public string text
        {
            get
            {
                if (data__ == null)
                {
                    return null;
                }
                int skip = data__.Length >= 3 && data__[0] == 0xEF && data__[1] == 0xBB && data__[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data__, skip, data__.Length - skip);
            }
        }

        /// <summary>
        /// Dispose does nothing in this stub because the data is a plain managed array, whereas
        /// Unity's DownloadHandler.Dispose releases the handler's native memory.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation()
        {
        }

        public UnityWebRequest webRequest { get; internal set; }

        internal override float Progress()
        {
            return webRequest.downloadProgress;
        }

        internal override bool ReadyToComplete()
        {
            return base.ReadyToComplete() && webRequest.TaskDone();
        }

        internal override void OnComplete()
        {
            webRequest.Finish();
        }
    }

    /// <summary>
    /// SendWebRequest runs the request on a worker thread; the results (isDone, error,
    /// responseCode, downloadHandler) appear on the main thread in the first Host.Frame after it
    /// finished, then the operation's completed event runs. A file:// URL reads the file. A
    /// failed connection (or a missing file) is a network error "Cannot connect to destination
    /// host"; a status of 400 or more is an HTTP error "HTTP/1.1 404 Not Found".
    /// </summary>
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";

        /// <summary>
        /// Redirects are followed up to HttpClientHandler's default limit of 50, and this stub has
        /// no redirectLimit, while Unity's UnityWebRequest stops after its redirectLimit, which
        /// defaults to 32.
        /// </summary>
        private static readonly HttpClient client__ = new HttpClient(new HttpClientHandler { AllowAutoRedirect = true }) { Timeout = Timeout.InfiniteTimeSpan };

        private readonly Dictionary<string, string> requestHeaders__ = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private Task<Result> task__;
        private CancellationTokenSource cancel__;
        private UnityWebRequestAsyncOperation operation__;
        private long downloaded__;
        private long expected__;
        private volatile bool aborted__;

        private sealed class Result
        {
            public byte[] Data;
            public long Code;
            public string Error;
            public bool NetworkError;
            public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        public UnityWebRequest()
        {
            method = kHttpVerbGET;
        }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Get(string uri)
        {
            UnityWebRequest request = new UnityWebRequest(uri, kHttpVerbGET);
            request.downloadHandler = new DownloadHandlerBuffer();
            return request;
        }

        public string url { get; set; }

        public string method { get; set; }

        public DownloadHandler downloadHandler { get; set; }

        public bool disposeDownloadHandlerOnDispose { get; set; } = true;

        /// <summary>
        /// Seconds; 0 waits for ever.
        /// </summary>
        public int timeout { get; set; }

        public bool isDone { get; private set; }

        public bool isNetworkError { get; private set; }

        public bool isHttpError { get; private set; }

        public string error { get; private set; }

        public long responseCode { get; private set; }

        public ulong downloadedBytes
        {
            get { return (ulong)Interlocked.Read(ref downloaded__); }
        }

        public float downloadProgress
        {
            get
            {
                if (isDone)
                {
                    return 1f;
                }
                long expected = Interlocked.Read(ref expected__);
                return expected > 0 ? Math.Min(1f, (float)Interlocked.Read(ref downloaded__) / expected) : 0f;
            }
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation__ != null)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent; its field cannot be altered");
            }
            operation__ = new UnityWebRequestAsyncOperation();
            operation__.webRequest = this;
            cancel__ = new CancellationTokenSource();
            if (timeout > 0)
            {
                cancel__.CancelAfter(TimeSpan.FromSeconds(timeout));
            }
            string requestUrl = url;
            string requestMethod = method ?? kHttpVerbGET;
            Dictionary<string, string> headers = new Dictionary<string, string>(requestHeaders__);
            CancellationToken token = cancel__.Token;
            task__ = Task.Run(() => Run(requestUrl, requestMethod, headers, token));
            operation__.CompleteNextFrame();
            return operation__;
        }

        public void Abort()
        {
            if (cancel__ != null && !isDone)
            {
                aborted__ = true;
                cancel__.Cancel();
            }
        }

        public void Dispose()
        {
            Abort();
            if (disposeDownloadHandlerOnDispose && downloadHandler != null)
            {
                downloadHandler.Dispose();
            }
        }

        internal bool TaskDone()
        {
            return task__ != null && task__.IsCompleted;
        }

        internal void Finish()
        {
            Result result = task__.IsCompletedSuccessfully ? task__.Result : new Result { Error = "Request aborted", NetworkError = true };
            responseCode = result.Code;
            error = result.Error;
            isNetworkError = result.NetworkError;
            isHttpError = !result.NetworkError && result.Code >= 400;
            if (downloadHandler != null)
            {
                downloadHandler.data__ = result.Data ?? new byte[0];
                downloadHandler.isDone = true;
            }
            isDone = true;
        }

        private async Task<Result> Run(string requestUrl, string requestMethod, Dictionary<string, string> headers, CancellationToken token)
        {
            Result result = new Result();
            try
            {
                Uri uri = new Uri(requestUrl);
                if (uri.IsFile)
                {
                    string path = uri.LocalPath;
                    if (!File.Exists(path))
                    {
                        result.NetworkError = true;
                        result.Error = "Cannot connect to destination host";
                        return result;
                    }
                    result.Data = File.ReadAllBytes(path);
                    result.Code = 200;
                    Interlocked.Exchange(ref downloaded__, result.Data.LongLength);
                    return result;
                }
                using (HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(requestMethod), uri))
                {
                    foreach (KeyValuePair<string, string> header in headers)
                    {
                        message.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                    using (HttpResponseMessage response = await client__.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false))
                    {
                        result.Code = (long)response.StatusCode;
                        foreach (KeyValuePair<string, IEnumerable<string>> header in response.Headers)
                        {
                            result.Headers[header.Key] = string.Join(", ", header.Value);
                        }
                        foreach (KeyValuePair<string, IEnumerable<string>> header in response.Content.Headers)
                        {
                            result.Headers[header.Key] = string.Join(", ", header.Value);
                        }
                        Interlocked.Exchange(ref expected__, response.Content.Headers.ContentLength ?? 0);
                        using (Stream stream = await response.Content.ReadAsStreamAsync(token).ConfigureAwait(false))
                        using (MemoryStream memory = new MemoryStream())
                        {
                            byte[] buffer = new byte[81920];
                            int read;
                            while ((read = await stream.ReadAsync(buffer, 0, buffer.Length, token).ConfigureAwait(false)) > 0)
                            {
                                memory.Write(buffer, 0, read);
                                Interlocked.Add(ref downloaded__, read);
                            }
                            result.Data = memory.ToArray();
                        }
                        if (result.Code >= 400)
                        {
                            result.Error = "HTTP/1.1 " + result.Code + " " + response.ReasonPhrase;
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                result.NetworkError = true;
                result.Error = aborted__ ? "Request aborted" : "Request timeout";
            }
            catch (Exception)
            {
                // Every other failure, a host name that does not resolve included, becomes "Cannot
                // connect to destination host" here, whereas Unity reports a failed name lookup as
                // "Cannot resolve destination host".
                result.NetworkError = true;
                result.Error = "Cannot connect to destination host";
            }
            return result;
        }
    }
}
