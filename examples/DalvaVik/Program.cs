/*
 * Drives the profiler from start to end in a hosted Unity world. It points every application path
 * at one folder, creates the starter and runs frames. It presses the tool window's first button
 * and calls the other two handlers directly, hooks a Lua-style wrapper method, and reports sixty
 * frames of panel and widget rebuilds. It then quits and lists the data files with their sizes.
 * Log appends the native library's state string to each line.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using DalvaVik;
using LuaHook;
using UnityEngine;

namespace DalvaVikExample
{
    /// <summary>
    /// A Lua-style wrapper type, as a Lua binding generates them.
    /// </summary>
    public static class GameObjectWrap
    {
        /// <summary>
        /// Counts runs of Find's own body, so the output after hooking shows whether the original
        /// still ran.
        /// </summary>
        public static int Calls;

        public static void Register(IntPtr L)
        {
        }

        /// <summary>
        /// Not inlined, so callers really call Find and a patch on it takes effect.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Find(IntPtr L)
        {
            Calls++;
            return 2;
        }
    }

    /// <summary>
    /// Starts the profiling library as a game would, runs frames, presses the tool window's
    /// buttons and quits. Output goes to run/dalvavik/welvano.
    /// </summary>
    public static class Program
    {
        [DllImport("welvano")]
        private static extern IntPtr WelvanoState();

        private static void Log(string text)
        {
            // PtrToStringAnsi reads the native string; a null pointer gives null, which prints as
            // nothing.
            Console.WriteLine(text + "   [native: " + Marshal.PtrToStringAnsi(WelvanoState()) + "]");
        }

        public static int Main(string[] args)
        {
            // The first argument replaces run/dalvavik; a relative folder is resolved against the
            // current directory.
            string persistent = Path.GetFullPath(args.Length > 0 ? args[0] : "run/dalvavik");
            Host.Reset();
            Host.SetPaths(persistent, persistent, persistent, persistent);
            Host.SetScreen(1280, 720);

            DalvaVikStarter.Get();
            Log("started: " + CoreUtils.FinalDataPath);
            Host.RunFrames(2, 1f / 30f);

            // Matched against the button's caption, line break included.
            Host.ClickGUIButton("Start\nAuto");
            Host.Frame(1f / 30f);
            Log("Start Auto pressed: " + AutoSamplingTool.SampleMode);
            Console.WriteLine("samples kept: " + WelvanoCallBack.Profiler.Sample(7) + ", " + WelvanoCallBack.Profiler.Sample(9));

            // The window hides after its first button: the other two run their handlers.
            AutoSamplingTool.StartAll();
            Log("Start All: " + AutoSamplingTool.SampleMode);
            AutoSamplingTool.StopAll();
            Log("Stop All: " + AutoSamplingTool.SampleMode + ", sample kept: " + WelvanoCallBack.Profiler.Sample(7));

            ReflectionHook.InjectHook(typeof(GameObjectWrap).Assembly);
            Func<IntPtr, int> find = GameObjectWrap.Find;
            // Calling through a delegate goes through Find as patched; the line prints its result
            // next to Calls.
            Console.WriteLine("hooked Find returned " + find(IntPtr.Zero) + ", original ran " + GameObjectWrap.Calls + " time(s)");
            ReflectionHook.FuncCallback("GameObjectWrap_Find");

            GameObject panel = new GameObject("Panel");
            GameObject widget = new GameObject("Label");
            widget.transform.SetParent(panel.transform);
            MonoBehaviour panelMb = panel.AddComponent<RebuiltWidget>();
            MonoBehaviour widgetMb = widget.AddComponent<RebuiltWidget>();
            for (int i = 0; i < 60; i++)
            {
                // Every third iteration passes "R" and the rest pass "F": of i = 0..59, 20 give
                // "R" and 40 give "F", one frame each.
                WelvanoCallBack.CbLogger.Log(panelMb, widgetMb, i % 3 == 0 ? "R" : "F");
                Host.Frame(1f / 30f);
            }

            Host.Quit();
            Log("quit at frame " + CoreUtils.frameId + ", plugin events " + Host.PluginEvents.Count);
            foreach (string file in Directory.GetFiles(CoreUtils.FinalDataPath))
            {
                Console.WriteLine("  " + Path.GetFileName(file) + ": " + new FileInfo(file).Length + " bytes");
            }
            return 0;
        }
    }

    /// <summary>
    /// A UI panel or widget of the game, whose rebuilds are counted.
    /// </summary>
    public class RebuiltWidget : MonoBehaviour
    {
    }
}
