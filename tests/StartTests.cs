/*
 * Runs the program's start-up chain under xUnit and checks where it ends. Each test calls Setup
 * with the found root and a fresh temp folder, builds the scene, and steps Host frames until the
 * hot-update code sets Game.Hotfix.Update or a message box appears on the loading screen. Scene,
 * Host, PlayerPrefs and flags such as Define.IsHotUpdate are static and shared, so parallel test
 * runs are switched off for the assembly. Dispose puts back every static the tests change before
 * the next test runs.
 */
using System;
using System.IO;
using System.Linq;
using ETModel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The start-up chain through Init, joined as examples/Start joins it.
    /// </summary>
    public class StartTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own persistent folder
        /// and never sees files another test left behind.
        /// </summary>
        private readonly string persistent = Path.Combine(Path.GetTempPath(), "etmodel-tests-" + Guid.NewGuid().ToString("N"));
        private readonly string root = Start.Program.FindRoot();

        public StartTests()
        {
            Start.Program.Setup(this.root, this.persistent);
        }

        public void Dispose()
        {
            // Quit tears down the scene the test built. The flags below undo the overrides made by
            // the version and retry tests, and "Beta1.0.2" is the value the first test expects to
            // find saved.
            Host.Quit();
            Define.IsHotUpdate = false;
            XXGameVersion.GameVersion = "Beta1.0.2";
            // The folder only exists if the chain wrote something to it.
            if (Directory.Exists(this.persistent))
            {
                Directory.Delete(this.persistent, true);
            }
        }

        /// <summary>
        /// Web requests complete in real time, so frames go on for at least that many seconds.
        /// </summary>
        internal static void RunUntil(Func<bool> done, int maxFrames = 600, double seconds = 0)
        {
            // The loop stops as soon as done() holds. Otherwise it runs at least maxFrames frames
            // and keeps going while less than `seconds` of wall time has passed. With the defaults
            // it simply caps at 600 frames. With 600 and 20, it keeps stepping for about 20 real
            // seconds even after the 600 frames are used up.
            System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
            for (int i = 0; !done() && (i < maxFrames || watch.Elapsed.TotalSeconds < seconds); i++)
            {
                // Every frame advances game time by 1/30 s, however long the frame really took.
                Host.Frame(1f / 30f);
                // The sleep lets real time pass between frames, so requests running outside the
                // frame loop can finish.
                System.Threading.Thread.Sleep(2);
            }
        }

        /// <summary>
        /// A child of the loading screen, active or not.
        /// </summary>
        internal static GameObject Loading(string path)
        {
            // Either lookup can miss, and then the result is null. Callers therefore compare
            // activeSelf with true rather than reading it directly.
            return GameObject.Find("Global/UI/UILoading(Clone)")?.transform.Find(path)?.gameObject;
        }

        [Fact]
        public void InitRunsTheChainToTheHotUpdateCode()
        {
            Init init = Start.Program.BuildScene();
            // One frame in, Init is disabled while the chain runs; it is enabled again once the
            // chain is done.
            Host.Frame(1f / 30f);
            Assert.False(init.enabled);

            // A non-null Game.Hotfix.Update marks the hand-over to the hot-update code, the last
            // step of the chain.
            RunUntil(() => Game.Hotfix.Update != null);

            Assert.True(init.enabled);
            Assert.NotNull(Game.Scene.GetComponent<ResourcesComponent>());
            Assert.NotNull(Game.Scene.GetComponent<OpcodeTypeComponent>());
            Assert.NotNull(Game.Scene.GetComponent<MessageDispatherComponent>());
            // These checks show that the version list, the notice config and the saved version
            // were loaded, and that the update tips stayed hidden.
            Assert.True(VersionList.Instance.CurVersionData.OpenState);
            Assert.Equal("Welcome.", GameNoticeConfig.Instance.GetData(1).NoticeContent);
            Assert.Equal("Beta1.0.2", PlayerPrefs.GetString("GameVersion"));
            Assert.False(Loading("UpdateTips").activeSelf);
            Assert.NotNull(Game.Hotfix.OnApplicationQuit);
            Assert.NotNull(GlobalConfigComponent.Instance.GlobalProto.HttpUrl);

            // After quitting, the scene is either disposed or stripped of its components, and the
            // per-frame event is cleared.
            Host.Quit();
            Assert.True(Game.Scene.IsDisposed || Game.Scene.GetComponent<ResourcesComponent>() == null);
            Assert.Null(Init.UpdatePerFrameEvent);
        }

        [Fact]
        public void AVersionWithoutAnOpenEntryShowsTheNewVersionBoxWhoseButtonsQuit()
        {
            // The check at 91 shows that this version makes the chain stop at the new-version
            // message.
            XXGameVersion.GameVersion = "Old0.0.1";
            Start.Program.BuildScene();
            RunUntil(() => Loading("Msg")?.activeSelf == true);

            Assert.Equal(XXLoadingText.VersionNew, Loading("Msg/TextContent").GetComponent<Text>().text);
            // The chain stopped before it reached the hot-update code.
            Assert.Null(Game.Hotfix.Update);
            Loading("Msg/BtnCancel").GetComponent<Button>().onClick.Invoke();
            Assert.True(Host.QuitRequested);
        }

        [Fact]
        public void AFailureInTheChainShowsTheRetryBoxWhoseOkRunsItAgain()
        {
            // The hot-update mode asks a patch server that does not answer.
            Define.IsHotUpdate = true;
            PathHelper.PatchServerUrl = "http://127.0.0.1:9";
            Start.Program.BuildScene();
            // The request to the silent server needs real time to fail, so frames keep running for
            // up to 20 seconds.
            RunUntil(() => Loading("Msg")?.activeSelf == true, 600, 20);
            Assert.Equal(XXLoadingText.LoadingFail, Loading("Msg/TextContent").GetComponent<Text>().text);

            // Hot-update mode is switched off before OK, so the rerun takes the path that
            // succeeds, and a set Update proves that OK started the chain again.
            Define.IsHotUpdate = false;
            Loading("Msg/BtnOK").GetComponent<Button>().onClick.Invoke();
            RunUntil(() => Game.Hotfix.Update != null);
            Assert.NotNull(Game.Hotfix.Update);
        }

        [Fact]
        public void TheTypeWriterKeepsTextGivenBeforeStart()
        {
            GameObject go = new GameObject("Hint");
            Text text = go.AddComponent<Text>();
            TextTypeWriter writer = go.AddComponent<TextTypeWriter>();
            writer.Count = 3;
            writer.Speed = 0.1f;
            // UpdateText is called before any frame has run, so the component's Start has not run
            // yet. The text shows at once without its last Count (3) characters.
            writer.UpdateText("Loading...");
            Assert.Equal("Loading", text.text);

            // Twenty frames are about 0.67 s of game time; the full text must appear within them.
            RunUntil(() => text.text == "Loading...", 20);
            Assert.Equal("Loading...", text.text);
        }
    }
}
