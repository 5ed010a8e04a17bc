/*
 * Fetches startup data over HTTP and hands it to global holders. The two async methods build a URL
 * from the patch server address and a config file name, await the download, read the body as text,
 * release the request and pass the text to the matching singleton's Fill. GetServerIP instead
 * blocks on a plain GET and stores the whole response body as the server address. LoadConfig
 * builds both config objects from local files instead of the network.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using UnityEngine.UI;
using System.Threading.Tasks;
using UnityEngine;

namespace ETModel
{
    /// <summary>
    /// HTTP异步下载类
    /// </summary>
    public class HttpDownloader : Component
    {
        public async Task GetVsitionList()
        {
            UnityWebRequestAsync request = new UnityWebRequestAsync();
            string url = PathHelper.PatchServerUrl + "/" + VersionConfig.VersionListName;
            Log.Debug("VersionList: " + url);
            await request.DownloadAsync(url);
            string text = request.Request.downloadHandler.text;
            // The body is read into a string before Dispose, because the download handler belongs
            // to the request that is being released.
            request.Dispose();
            
            VersionList.Instance.Fill(text);
        }
        
        public async Task GetGameNotice()
        {
            UnityWebRequestAsync request = new UnityWebRequestAsync();
            string url = PathHelper.PatchServerUrl + "/" + VersionConfig.AnnouncementConfig;
            Log.Debug("GameNoticeConfig: " + url);
            await request.DownloadAsync(url);
            string text = request.Request.downloadHandler.text;
            request.Dispose();

            GameNoticeConfig.Instance.Fill(text);
        }
        

        public void GetServerIP()
        {

            try
            {
                string url = GlobalConfigComponent.Instance.GlobalProto.HttpUrl;
                Log.Debug(url);

                // 连接获取服务器IP
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                httpWebRequest.Method = "GET";

                using (WebResponse webResponse = httpWebRequest.GetResponse())
                {
                    StreamReader reader = new StreamReader(webResponse.GetResponseStream());

                    // The entire response body, untrimmed, becomes the address; on any exception
                    // only an error is logged and the previous value stays.
                    XXGameVersion.IpAddress = reader.ReadToEnd();

                    Log.Debug(XXGameVersion.IpAddress);
                }
            }
            catch (Exception e)
            {
                Log.Error(e.ToString());
            }
        }

		/// <summary>
		/// 加载小的配置文件读取到这里.
		/// </summary>
		public void LoadConfig()
		{
			// The new objects are not kept here; whatever their constructors record is the only
			// lasting effect.
			new VersionList(PathHelper.LocalConfig + "VersionListConfig.xml");
			new GameNoticeConfig(PathHelper.LocalConfig + "GameNoticeConfig.xml", 0);
		}

        public override void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }
            base.Dispose();
        }
    }
}
