/*
 * Tests the hot-update start-up path against a local patch server started per test on a free
 * loopback port. The constructor prepares the persistent folder, serves stubs/PatchServer/www,
 * points PathHelper.PatchServerUrl at it and turns Define.IsHotUpdate on. Dispose quits the host,
 * closes the server and resets these statics along with XXGameVersion, so later test classes see
 * the defaults again. Tests drive the loading UI through Loading paths, pressing buttons and
 * reading texts, and wait on frames with RunUntil from StartTests.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using ETModel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.StartTests;

namespace Tests
{
    /// <summary>
    /// The hot-update path (Define.IsHotUpdate) against the patch server stand-in, started here.
    /// </summary>
    public class HotUpdateTests : IDisposable
    {
        private readonly string persistent = Path.Combine(Path.GetTempPath(), "etmodel-hot-" + Guid.NewGuid().ToString("N"));
        private readonly string root = Start.Program.FindRoot();
        /// <summary>
        /// Starts as the shipped www folder. It changes once ServeManifest moves serving to a
        /// folder under persistent.
        /// </summary>
        private string www;
        private readonly int port;
        private HttpListener server;

        public HotUpdateTests()
        {
            Start.Program.Setup(this.root, this.persistent);
            this.www = Path.Combine(this.root, "stubs", "PatchServer", "www");
            // A listener on port 0 gets a free port from the system. It is stopped so the patch
            // server can bind that port, and every server restart reuses it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            this.port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            this.server = PatchServer.Program.Start(this.port, this.www);
            PathHelper.PatchServerUrl = $"http://127.0.0.1:{this.port}";
            Define.IsHotUpdate = true;
        }

        public void Dispose()
        {
            Host.Quit();
            this.server.Close();
            Define.IsHotUpdate = false;
            PathHelper.PatchServerUrl = "http://127.0.0.1:8088";
            XXGameVersion.GameVersion = "Beta1.0.2";
            XXGameVersion.IpAddress = string.Empty;
            if (Directory.Exists(this.persistent))
            {
                Directory.Delete(this.persistent, true);
            }
        }

        private static void Await(Task task)
        {
            // Steps frames until the task ends, then GetResult rethrows any failure.
            RunUntil(() => task.IsCompleted, 600, 10);
            task.GetAwaiter().GetResult();
        }

        private static string Shown(string path)
        {
            return Loading(path).GetComponent<Text>().text;
        }

        private static void Press(string path)
        {
            Loading(path).GetComponent<Button>().onClick.Invoke();
        }

        /// <summary>
        /// The chain run offline to the hand-over, then hot update on: the scene drains awaits.
        /// </summary>
        private static void Started()
        {
            // Hot update is off while the scene is built, so the chain reaches the hand-over
            // without using the patch server. It is turned back on for the test body.
            Define.IsHotUpdate = false;
            Start.Program.BuildScene();
            RunUntil(() => Game.Hotfix.Update != null);
            Define.IsHotUpdate = true;
        }

        /// <summary>
        /// A patch server folder with the version list, the notice and this manifest.
        /// </summary>
        private void ServeManifest(string manifest)
        {
            string folder = Path.Combine(this.persistent, "www");
            // Only the first call copies the version list and notice and restarts the server on
            // the new folder. Later calls only rewrite the manifest.
            if (this.www != folder)
            {
                Directory.CreateDirectory(folder);
                foreach (string name in new[] { VersionConfig.VersionListName, VersionConfig.AnnouncementConfig })
                {
                    File.Copy(Path.Combine(this.www, name), Path.Combine(folder, name));
                }
                this.www = folder;
                this.server.Close();
                this.server = PatchServer.Program.Start(this.port, folder);
            }
            File.WriteAllText(Path.Combine(folder, VersionConfig.BundleManifestName), manifest);
        }

        [Fact]
        public void TheVersionListAndNoticeComeFromThePatchServerAndItsListClosesAnOldVersion()
        {
            // A version older than the open listed one makes the loading box show VersionNew, with
            // no downloader created.
            XXGameVersion.GameVersion = "Beta1.0.1";
            Start.Program.BuildScene();
            RunUntil(() => Loading("Msg")?.activeSelf == true, 600, 10);

            Assert.Equal(XXLoadingText.VersionNew, Shown("Msg/TextContent"));
            Assert.False(VersionList.Instance.CurVersionData.OpenState);
            Assert.True(VersionList.Instance.GetData("Beta1.0.2").OpenState);
            Assert.Equal("Login screen updated.", GameNoticeConfig.Instance.GetData(2).NoticeContent);
            Assert.Null(Game.Scene.GetComponent<BundleDownloaderComponent>());
        }

        [Fact]
        public void TheSizeDialogsClickDownloadsTheChangedBundlesThenTheCodeIsLoadedFromThem()
        {
            Start.Program.BuildScene();
            RunUntil(() => Loading("UpdateTips")?.activeSelf == true, 600, 10);
            BundleDownloaderComponent downloader = Game.Scene.GetComponent<BundleDownloaderComponent>();
            Assert.Equal(new[] { "code.unity3d", "login.unity3d" }, downloader.bundles);
            // The expected total is the size of the files in the server's code.unity3d folder plus
            // 16, with up to 1024 bytes of slack.
            long files = Directory.GetFiles(Path.Combine(this.www, "code.unity3d")).Sum(file => new FileInfo(file).Length) + 16;
            Assert.InRange(downloader.TotalSize, files, files + 1024);
            Assert.EndsWith("MB", Shown("UpdateTips/TextSize"));
            // No code is loaded until the size dialog is confirmed.
            Assert.Null(Game.Hotfix.Update);

            Press("UpdateTips");
            RunUntil(() => Game.Hotfix.Update != null, 600, 10);

            Assert.NotNull(Game.Hotfix.Update);
            Assert.Equal(100, downloader.Progress);
            Assert.Equal("100%", Shown("TextProcess"));
            Assert.Empty(downloader.bundles);
            Assert.True(File.Exists(Path.Combine(PathHelper.AppHotfixResPath, "code.unity3d")));
            Assert.True(File.Exists(Path.Combine(PathHelper.AppHotfixResPath, "login.unity3d")));
            // A second comparison after the download finds nothing left to fetch.
            Await(downloader.StartAsync());
            Assert.Equal(0, downloader.TotalSize);
        }

        [Fact]
        public void ResourcesLoadTheDownloadedBundleBeforeTheShippedOne()
        {
            Started();
            ResourcesComponent resources = ResourcesComponent.Instance;
            string downloaded = Path.Combine(PathHelper.AppHotfixResPath, "login.unity3d");
            Directory.CreateDirectory(PathHelper.AppHotfixResPath);
            // The server's login folder is zipped into the hot-fix resource path. The patched
            // title then shows that this downloaded copy is loaded ahead of the shipped one.
            ZipFile.CreateFromDirectory(Path.Combine(this.www, "login.unity3d"), downloaded);

            resources.LoadBundle("Login");
            Assert.True(resources.HasAsset("ui_share", "ui_share_frame"));
            Assert.Equal("Log in (patched)", resources.GetString("login", "title"));
            Assert.Equal(16, resources.GetBytes("Login", "Title").Length);
            Assert.IsType<Texture2D>(resources.GetAsset("login", "bg"));
            Assert.Equal(2, resources.GetAsset("login").Count);
            resources.UnloadBundle("login");
            Assert.Null(resources.GetAsset("login"));

            // With the downloaded file gone, loading falls back to the shipped bundle. Two loads
            // at once, differing only in case, must log no error, and the bundle then takes two
            // unloads.
            File.Delete(downloaded);
            StringWriter log = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(log);
            try
            {
                Await(Task.WhenAll(resources.LoadBundleAsync("login"), resources.LoadBundleAsync("Login")));
                Host.RunFrames(5, 1f / 30f);
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Equal("Log in", resources.GetString("login", "title"));
            Assert.DoesNotContain("[Error]", log.ToString());
            resources.UnloadBundle("login");
            Assert.True(resources.HasAsset("login", "title"));
            resources.UnloadBundle("login");

            // A bundle that is not there fails each load, the second too.
            for (int i = 0; i < 2; i++)
            {
                Task missing = resources.LoadBundleHotUpdateAsync("missing");
                Host.RunFrames(3, 1f / 30f);
                Assert.True(missing.IsFaulted);
            }

            // Two loads at once share one bundle and hold two references.
            Await(Task.WhenAll(resources.LoadBundleHotUpdateAsync("login"), resources.LoadBundleHotUpdateAsync("Login")));
            resources.UnloadBundle("login");
            Assert.True(resources.HasAsset("login", "title"));
            resources.UnloadBundle("login");
            Assert.False(resources.HasAsset("login", "title"));
            Await(resources.LoadBundleHotUpdateAsync("login"));
            Assert.True(resources.HasAsset("login", "title"));
        }

        [Fact]
        public void GetServerIPReadsTheAddressFromTheHttpUrlAndKeepsItOnFailure()
        {
            Started();
            HttpDownloader downloader = Game.Scene.GetComponent<HttpDownloader>();
            // The body of ServerIP.txt becomes XXGameVersion.IpAddress. A failing request on
            // Missing.txt leaves the earlier value in place.
            GlobalConfigComponent.Instance.GlobalProto.HttpUrl = PathHelper.PatchServerUrl + "/ServerIP.txt";
            downloader.GetServerIP();
            Assert.Equal("127.0.0.1:10002", XXGameVersion.IpAddress);

            GlobalConfigComponent.Instance.GlobalProto.HttpUrl = PathHelper.PatchServerUrl + "/Missing.txt";
            downloader.GetServerIP();
            Assert.Equal("127.0.0.1:10002", XXGameVersion.IpAddress);
        }

        [Fact]
        public void TheRetryBoxAfterAServerThatDoesNotAnswerOrABrokenDownloadSucceedsOnceTheServerIsBack()
        {
            // With the server closed, the chain ends at the Msg box showing LoadingFail.
            this.server.Close();
            Start.Program.BuildScene();
            RunUntil(() => Loading("Msg")?.activeSelf == true, 600, 20);
            Assert.Equal(XXLoadingText.LoadingFail, Shown("Msg/TextContent"));

            this.server = PatchServer.Program.Start(this.port, this.www);
            Press("Msg/BtnOK");
            RunUntil(() => Loading("UpdateTips")?.activeSelf == true, 600, 10);
            // Closing the server between the size dialog and the press breaks the download. That
            // also ends at LoadingFail, with no code loaded.
            this.server.Close();
            Press("UpdateTips");
            RunUntil(() => Loading("Msg")?.activeSelf == true, 600, 20);
            Assert.Equal(XXLoadingText.LoadingFail, Shown("Msg/TextContent"));
            Assert.Null(Game.Hotfix.Update);

            this.server = PatchServer.Program.Start(this.port, this.www);
            Press("Msg/BtnOK");
            RunUntil(() => Loading("UpdateTips")?.activeSelf == true, 600, 10);
            Press("UpdateTips");
            RunUntil(() => Game.Hotfix.Update != null, 600, 10);
            Assert.NotNull(Game.Hotfix.Update);
        }

        [Fact]
        public void TheManifestComparisonQueuesWhatTheClientLacksOrHasWithAnotherMd5()
        {
            Started();
            BundleDownloaderComponent downloader = ComponentFactory.Create<BundleDownloaderComponent>();
            Await(downloader.StartAsync());
            // The first comparison, against the shipped server's manifest, queues both bundles.
            Assert.Equal(new[] { "code.unity3d", "login.unity3d" }, downloader.bundles);

            // The last downloaded manifest stands for the client's once it exists.
            ServeManifest("a.unity3d 100 m1\nb.unity3d 200 m2\r\nc.unity3d 300 m3\n");
            Directory.CreateDirectory(PathHelper.AppHotfixResPath);
            // The server has a, b and c. The client has a with the same md5, b with an old md5,
            // and d, which the server lacks. So b and c are queued, 200 + 300 gives 500, and d is
            // ignored.
            File.WriteAllText(Path.Combine(PathHelper.AppHotfixResPath, VersionConfig.BundleManifestName), "a.unity3d 100 m1\nb.unity3d 200 old\nd.unity3d 5 m4\n");
            Await(downloader.StartAsync());
            Assert.Equal(new[] { "b.unity3d", "c.unity3d" }, downloader.bundles);
            Assert.Equal(500, downloader.TotalSize);
            Assert.Equal(0, downloader.Progress);

            // With hot update off, StartAsync and UpdateAsync leave nothing queued, a total of 0
            // and progress at 100.
            Define.IsHotUpdate = false;
            Await(downloader.StartAsync());
            Await(downloader.UpdateAsync());
            Assert.Empty(downloader.bundles);
            Assert.Equal(0, downloader.TotalSize);
            Assert.Equal(100, downloader.Progress);
        }

        [Fact]
        public void TheSizeTextIsInMbWithTwoDecimalsAboveTenKbElseInKb()
        {
            // 10241 bytes is above 10240 and shows as 0.01MB. Exactly 10240 stays in KB as
            // 10.00KB, and 5242880 shows as 5.00MB.
            var cases = new[] { (10241L, "0.01MB"), (10240L, "10.00KB"), (5242880L, "5.00MB"), (8192L, "8.00KB") };
            foreach ((long size, string text) in cases)
            {
                ServeManifest($"a.unity3d {size} m1\n");
                // The scene is built only for the first case. Later cases restart the loading
                // component so it fetches the new manifest.
                if (UILoadingComponent.Instance == null)
                {
                    Start.Program.BuildScene();
                }
                else
                {
                    UILoadingComponent.Instance.StartAsync();
                }
                // The wait also checks the size text's ending, so the previous case's dialog
                // cannot satisfy it.
                RunUntil(() => Loading("UpdateTips")?.activeSelf == true && Shown("UpdateTips/TextSize").EndsWith(text), 600, 10);
                Assert.Equal(XXLoadingText.ResourcesSize + text, Shown("UpdateTips/TextSize"));
            }
        }
    }
}
