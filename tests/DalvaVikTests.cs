/*
 * Tests the DalvaVik profiling library as started through DalvaVikStarter.Get, driven frame by
 * frame through the Host. Each test resets the host and points all four paths at a fresh temporary
 * folder. It also sets a 1280x720 screen and clears the tool window's private _analysingStopped
 * flag so the GUI buttons respond again. Dispose quits the host, clears Profiler.Recorded and
 * deletes the folder. State is checked through managed fields, through the text returned by the
 * native WelvanoState export, and through files under CoreUtils.FinalDataPath that Data reads
 * back.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using DalvaVik;
using DalvaVikExample;
using LuaHook;
using UnityEngine;
using WelvanoCallBack;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The profiling library, started by DalvaVikStarter as examples/DalvaVik starts it.
    /// </summary>
    public class DalvaVikTests : IDisposable
    {
        private readonly string persistent = Path.Combine(Path.GetTempPath(), "dalvavik-tests-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The native library's state export. Native reads the returned pointer as an ANSI string.
        /// </summary>
        [DllImport("welvano")]
        private static extern IntPtr WelvanoState();

        public DalvaVikTests()
        {
            Host.Reset();
            Host.SetPaths(this.persistent, this.persistent, this.persistent, this.persistent);
            Host.SetScreen(1280, 720);
            // The tool window hides for good after its first button: each test starts with it shown.
            typeof(AutoSamplingTool).GetField("_analysingStopped", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
            DalvaVikStarter.Get();
        }

        public void Dispose()
        {
            Host.Quit();
            Profiler.Recorded.Clear();
            // Unlike the other test classes, the delete is not guarded by an existence check.
            Directory.Delete(this.persistent, true);
        }

        private static string Native()
        {
            return Marshal.PtrToStringAnsi(WelvanoState());
        }

        private static string Data(string name)
        {
            return File.ReadAllText(Path.Combine(CoreUtils.FinalDataPath, name));
        }

        [Fact]
        public void ToolWindowStartAutoLetsTheSamplerChoose()
        {
            Assert.True(AutoSamplingTool.Enabled);
            // Start-up leaves _useGot set and records the constructing thread as _mainThreadId.
            Assert.True(Profiler._useGot);
            Assert.Equal(Environment.CurrentManagedThreadId, Profiler._mainThreadId);

            // The label, newline included, must match the button text exactly. One frame then lets
            // the click take effect.
            Host.ClickGUIButton("Start\nAuto");
            Host.Frame(0.03f);
            Assert.Equal("ast:auto", AutoSamplingTool.SampleMode);
            Assert.Contains("auto=1 mode=3 unmasked=131072", Native());
            Assert.True(Profiler._record);
            Assert.NotNull(Profiler._inst);
            // While recording is on, Sample returns true for id 12.
            Assert.True(Profiler.Sample(12));

            // The window is gone: a later click does nothing.
            Host.ClickGUIButton("Stop\nAll");
            Host.Frame(0.03f);
            Assert.Equal("ast:auto", AutoSamplingTool.SampleMode);
        }

        [Fact]
        public void StartAllRecordsObjectsAndStopAllMasksEverySample()
        {
            Host.ClickGUIButton("Start\nAll");
            Host.Frame(0.03f);
            Assert.Equal("ast:all", AutoSamplingTool.SampleMode);
            Assert.Contains("mode=3 unmasked=131072", Native());
            Assert.True(Profiler._enableObjSample);
            Assert.True(Profiler.Sample(4));

            // StartAuto and StopAll are called directly. StopAll comes last, so recording ends and
            // RecordId on the instance returns false.
            AutoSamplingTool.StartAuto();
            AutoSamplingTool.StopAll();
            Assert.Equal("ast:none", AutoSamplingTool.SampleMode);
            Assert.Contains("mode=0", Native());
            Assert.False(Profiler._record);
            Assert.False(Profiler._inst.RecordId(4));
            // Only id 4, sampled under Start All, is in Profiler.Recorded.
            Assert.Equal(new[] { 4 }, Profiler.Recorded);
        }

        [Fact]
        public void SampleStateDumpsAndLoadsTheMasks()
        {
            AutoSamplingTool.StopAll();
            // When no profiler instance exists, a sampler is made through AutoSamplingTool's
            // non-public constructor.
            IUWASample sampler = Profiler._inst ?? (IUWASample)Activator.CreateInstance(typeof(AutoSamplingTool), true);
            sampler.RecordId(2);
            string path = Path.Combine(this.persistent, "state.txt");
            AutoSamplingTool.DumpSampleState(path);
            Assert.True(File.ReadAllLines(path).Length >= 3);
            // After StopAll, the dump has at least three lines and every one of them reads 1,0.
            Assert.All(File.ReadAllLines(path), line => Assert.Equal("1,0", line));

            // The lines map to ids by position, and the unparsable third line still takes its
            // slot. So 0,5 sets id 0, 1,0 sets id 1, and 0,1 sets id 3, which RecordId then
            // reports as true, false and true.
            File.WriteAllText(path, "0,5\n1,0\nbad\n0,1\n");
            AutoSamplingTool.LoadSampleState(path);
            Assert.True(sampler.RecordId(0));
            Assert.False(sampler.RecordId(1));
            Assert.True(sampler.RecordId(3));
            AutoSamplingTool.DumpSampleState(path);
            // Dumping again writes the loaded values back unchanged, and the 0,1 entry stays at
            // index 3.
            Assert.Equal(new[] { "0,5", "1,0" }, File.ReadAllLines(path).Take(2));
            Assert.Equal("0,1", File.ReadAllLines(path)[3]);
        }

        [Fact]
        public void ScreenTrackerShootsThroughNativeRender()
        {
            // After two frames the NativeRender component is destroyed. Within the next 29 frames
            // the tracker has added it back.
            Host.RunFrames(2, 0.03f);
            GameObject service = DalvaVikStarter.Get().gameObject;
            UnityEngine.Object.Destroy(service.GetComponent<NativeRender>());
            Host.RunFrames(29, 0.03f);
            Assert.NotNull(service.GetComponent<NativeRender>());

            // A scene change destroys the service: the next Get() goes on tracking.
            UnityEngine.Object.Destroy(service);
            Host.Frame(0.03f);
            // Get after the service object is destroyed returns a new object, and tracking
            // continues on it.
            GameObject next = DalvaVikStarter.Get().gameObject;
            int events = Host.PluginEvents.Count;
            Host.RunFrames(5, 0.03f);
            Assert.NotNull(next.GetComponent<NativeRender>());
            Assert.True(Host.PluginEvents.Count > events);
            // gl.log holds one line per frame: 2 + 29 + 1 + 5 = 37 frames, so 37 newline-ended
            // lines.
            Assert.Equal(37, Data("gl.log").Split('\n').Length - 1);
            Host.Quit();
            // After Quit, track.screen lists shots at frames 0 and 30, each with its frame number
            // and a path.
            Assert.Equal("0,/0\n30,/30\n", Data("track.screen"));
            Assert.StartsWith("P2\n1280 720", Data("30.pgm"));
            Assert.Equal(new[] { 110, 111, 112 }, Host.PluginEvents.Take(3));
            Assert.Contains("event_ids=110", Native());

            NativeScreenTrackManager screen = new NativeScreenTrackManager();
            screen.Shot("a/first.png");
            screen.Shot("second.png");
            Assert.True(File.Exists(Path.Combine(CoreUtils.FinalDataPath, "first.pgm")));
            // Shot writes a .pgm named after the file name without its folder or extension. The
            // second shot, made straight after, writes nothing.
            Assert.False(File.Exists(Path.Combine(CoreUtils.FinalDataPath, "second.pgm")));
        }

        [Fact]
        public void GlTraceCapturesAFrameMarkerPerFrame()
        {
            Host.RunFrames(3, 0.03f);
            // Each frame writes one marker line, numbered from 0.
            Assert.Equal("D/libEGL: WelvanoFrame:0\nD/libEGL: WelvanoFrame:1\nD/libEGL: WelvanoFrame:2\n", Data("gl.log"));
        }

        [Fact]
        public void HardwareTrackerWritesCountersPerFrame()
        {
            // The tracker config sets hardwareMask to 1 and flushInterval to 2. Restarting through
            // Quit and Get makes the tracker read it.
            File.WriteAllText(CoreUtils.GetConfigPath("tracker"), "hardwareMask = 1\nflushInterval=2\n");
            Host.Quit();
            DalvaVikStarter.Get();
            Host.RunFrames(4, 0.03f);
            // Four frames give four rows before Stop.
            Assert.Equal(4, Data("hd_frameinfo.txt").Split('\n').Length - 1);
            Assert.Equal("1,cpu_ms\n2,rss_kb\n", Data("hd_idmap.txt"));
            DalvaVikStarter.Get().Stop();
            string[] rows = Data("hd_frameinfo.txt").Trim().Split('\n');
            // Each row begins with its frame number and has exactly two comma-separated fields.
            Assert.Equal(new[] { "0", "1", "2", "3" }, rows.Select(r => r.Split(',')[0]));
            Assert.All(rows, r => Assert.Equal(2, r.Split(',').Length));
        }

        [Fact]
        public void UiRebuildTagsAreCountedPerFrame()
        {
            Assert.True(CbLogger.Enabled);
            // The comma in the name becomes an underscore in ngui_id_map.txt, so the map's
            // comma-separated fields stay intact.
            GameObject panel = new GameObject("Pa,nel");
            RebuiltWidget panelMb = panel.AddComponent<RebuiltWidget>();
            GameObject widget = new GameObject("Label");
            widget.transform.SetParent(panel.transform);
            RebuiltWidget widgetMb = widget.AddComponent<RebuiltWidget>();
            // The panel and widget pair gets two F tags and one R tag. A fourth call has the panel
            // alone with no widget.
            CbLogger.Log(panelMb, widgetMb, "F");
            CbLogger.Log(panelMb, widgetMb, "F");
            CbLogger.Log(panelMb, widgetMb, "R");
            CbLogger.Log(panelMb, null, "F");
            Host.Frame(0.03f);
            Host.Frame(0.03f);
            DalvaVikStarter.Get().Stop();
            Assert.False(CbLogger.Enabled);
            Assert.Null(CbLogger.Make2TagMethod);

            string[] map = Data("ngui_id_map.txt").Trim().Split('\n');
            string panelId = map.First(l => l.EndsWith(",Root/Pa_nel")).Split(',')[0];
            string widgetId = map.First(l => l.EndsWith(",Pa_nel/Label")).Split(',')[0];
            // Each frame starts with its own #n marker. All four calls were made before the first
            // frame, so only #0 has rows and #1 has none.
            Assert.Equal(new[] { "#0", "1," + panelId + ",0,0,0", "2," + widgetId + ",0,2,1", "#1" }, Data("track.ngui").Trim().Split('\n'));
        }

        [Fact]
        public void InjectHookMarksWrappedCallsAndRunsTheOriginal()
        {
            // InjectHook scans the assembly holding GameObjectWrap. Afterwards, Find still returns
            // its own result of 2 and counts the call.
            ReflectionHook.InjectHook(typeof(GameObjectWrap).Assembly);
            Func<IntPtr, int> call = GameObjectWrap.Find;
            Assert.Equal(2, call(IntPtr.Zero));
            Assert.Equal(1, GameObjectWrap.Calls);
            Host.Frame(0.03f);
            Assert.Equal(2, call(IntPtr.Zero));
            DalvaVikStarter.Get().Stop();
            // markers.txt gets one line per wrapped call, prefixed by the frame in which the call
            // was made.
            Assert.Equal("0,GameObjectWrap_Find\n1,GameObjectWrap_Find\n", Data("markers.txt"));
        }

        [Fact]
        public void CallCountsAreWrittenPerFrame()
        {
            ReflectionHook.FuncCallback("a");
            ReflectionHook.FuncCallback("b");
            ReflectionHook.FuncCallback("a");
            Host.Frame(0.03f);
            Host.Frame(0.03f);
            // Counts are kept per frame and per name. Only frame 0 had calls, so the second frame
            // adds no lines.
            Assert.Equal("0,a,2\n0,b,1\n", Data("lua_calls.txt"));
        }
    }
}
