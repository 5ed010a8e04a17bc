/*
 * Turns a UnityWebRequest GET into an awaitable Task. It keeps the request so the response can
 * still be read after the await, until Dispose frees it.
 */
using System;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace ETModel
{
    /// <summary>
    /// Awaits a GET through UnityWebRequest. A network or HTTP error throws.
    /// </summary>
    public class UnityWebRequestAsync : IDisposable
    {
        public UnityWebRequest Request;

        public Task DownloadAsync(string url)
        {
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
            this.Request = UnityWebRequest.Get(url);
            // The callback settles the task once the request finishes, failing it with the URL and
            // the error text.
            this.Request.SendWebRequest().completed += operation =>
            {
                if (this.Request.isNetworkError || this.Request.isHttpError)
                {
                    tcs.SetException(new Exception($"request error: {url} {this.Request.error}"));
                    return;
                }
                tcs.SetResult(true);
            };
            return tcs.Task;
        }

        public void Dispose()
        {
            this.Request?.Dispose();
            this.Request = null;
        }
    }
}
