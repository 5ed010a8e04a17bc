/*
 * Drives per-sample CPU profiling through a native plugin and through a managed callback assembly
 * that is loaded by reflection. Setup finds the profiler type in that assembly and sets its
 * private static fields. The Start and Stop methods then pick a native profiling mode, push
 * SampleMask to native code and toggle recording. RecordId is the per-sample gate: it returns true
 * while a sample id is unmasked and, during analysis, counts calls so that samples firing too
 * often can be masked. SampleMask and SampleCount are static arrays indexed by sample id and
 * shared by every method here, and Update must run once per frame for the analysis counters to
 * advance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;

namespace DalvaVik
{
    internal class AutoSamplingTool : IUWASample
    {
        /// <summary>
        /// The single instance that StartAuto stores into the profiler's private _inst field, so
        /// the profiler type holds this object as its IUWASample.
        /// </summary>
        private static readonly AutoSamplingTool _instance = new AutoSamplingTool();

        private static Type _wrapType;
        private static FieldInfo _record;
        private static FieldInfo _inst;
        /// <summary>
        /// Becomes true only once the profiler type is found; the Start and Stop methods and the
        /// GUI check it before touching the native plugin or the reflected fields.
        /// </summary>
        private static bool _worked = false;
        private static bool _canLoad = false;

        [System.Runtime.InteropServices.DllImportAttribute("welvano", EntryPoint = "AutoProfileCPU")]
        public static extern void AutoProfileCPU(bool on);

        [System.Runtime.InteropServices.DllImportAttribute("welvano", EntryPoint = "SetSampleMask")]
        public static extern void SetSampleMask(byte[] mask, int length);

        public enum CpuProfileMode
        {
            Top3 = 0,
            AutoProfile = 1,
            DeepProfile = 2,
            None = 3
        }

        [System.Runtime.InteropServices.DllImportAttribute("welvano", EntryPoint = "WinProfileCPU")]
        public static extern void WinProfileCPU(CpuProfileMode mode);

        /// <summary>
        /// Length of SampleMask and SampleCount, so valid sample ids run from 0 to MAX_SAMPLE_ID -
        /// 1; the same length is passed to SetSampleMask.
        /// </summary>
        private const int MAX_SAMPLE_ID = 0x20000;

        /// <summary>
        /// Looks up the profiler type only on the first call, and later calls reuse the result. It
        /// writes the calling thread's managed id into _mainThreadId, so the thread that calls
        /// Setup is the one recorded as main. A load failure is logged and leaves _worked false, so
        /// Setup returns false.
        /// </summary>
        public static bool Setup()
        {
            if (null == _wrapType)
            {
                try
                {
                    var asm = Assembly.Load("WelvanoCallBack");
                    if (null != asm)
                    {
                        _wrapType = asm.GetType("WelvanoCallBack.Profiler");
                    }
                    if (null != _wrapType)
                    {
                        _inst = _wrapType.GetField("_inst", BindingFlags.Static | BindingFlags.NonPublic);
                        // _worked is set as soon as the type exists; the fields below are
                        // optional, and each is used only when it is found.
                        _worked = true;
                        var tid = _wrapType.GetField("_mainThreadId", BindingFlags.Static | BindingFlags.NonPublic);
                        if (null != tid)
                        {
                            tid.SetValue(null, Thread.CurrentThread.ManagedThreadId);
                        }
                        _record = _wrapType.GetField("_record", BindingFlags.Static | BindingFlags.NonPublic);
                        var useGot = _wrapType.GetField("_useGot", BindingFlags.Static | BindingFlags.NonPublic);
                        if (null != useGot)
                        {
                            useGot.SetValue(null, true);
                        }
                    }
                }
                catch (Exception e)
                {
                    Debug.Log(e);
                }
            }

            if (!_worked)
            {
                Debug.Log("ast does not work.");
                return false;
            }

            // Anchors the tool window to the bottom edge: it keeps the x and size of
            // CoreUtils.GroupRect and moves y so that its bottom touches Screen.height.
            _toolWindowRect = CoreUtils.GroupRect;
            _toolWindowRect = new Rect(_toolWindowRect.x, Screen.height - _toolWindowRect.height,
                _toolWindowRect.width, _toolWindowRect.height);
            _canLoad = File.Exists(CoreUtils.GetConfigPath("samplestate"));
            return _worked;
        }

        public static bool Enabled
        {
            get { return _worked; }
        }

        private enum SampleState
        {
            Waiting,
            Analyzing,
            Profiling,
        }

        /// <summary>
        /// Per-sample-id flags: 0 lets RecordId pass the sample and 1 masks it. The whole array is
        /// sent to native code by SetSampleMask.
        /// </summary>
        private static readonly byte[] SampleMask = new byte[MAX_SAMPLE_ID];
        /// <summary>
        /// Call counts per sample id, gathered only in the Analyzing state; in per-frame mode an
        /// id's count restarts on its first call in each frame.
        /// </summary>
        private static readonly uint[] SampleCount = new uint[MAX_SAMPLE_ID];

        /// <summary>
        /// Number of Update calls seen while analyzing; SweepSamples divides the counts by it to
        /// get a per-frame average.
        /// </summary>
        private static int _analyFrame = 0;
        private static bool _perFrameAnalyze = false;
        private static int _limit = 0;
        private static int _skipped = 0;

        /// <summary>
        /// Clears every mask and count and enters Analyzing with the given threshold; limit is the
        /// number of calls per frame above which a sample gets masked. A call made while already
        /// analyzing is ignored, so the counts gathered so far are kept.
        /// </summary>
        private static void StartAnalyzing(bool perframe, int limit)
        {
            if (_state == SampleState.Analyzing)
            {
                return;
            }
            for (int i = 0; i < SampleMask.Length; i++)
            {
                SampleMask[i] = 0;
                _skipped = 0;
            }
            for (int i = 0; i < SampleCount.Length; i++)
            {
                SampleCount[i] = 0;
            }
            _analyFrame = 0;
            _limit = limit;
            _perFrameAnalyze = perframe;
            _state = SampleState.Analyzing;
        }

        /// <summary>
        /// Applies the averaged-threshold pass once more, keeping the counts, and switches to
        /// Profiling with whatever mask results.
        /// </summary>
        private static void StopAnalyzing()
        {
            SweepSamples(false);
            _state = SampleState.Profiling;
        }

        /// <summary>
        /// Masks each sample whose average calls per analyzed frame exceed _limit, using integer
        /// division. For example, 350 calls over 3 frames gives 116, which is masked when _limit is
        /// 100, while 300 over 3 gives exactly 100 and stays unmasked. Nothing happens when no
        /// frame has been counted, which also avoids dividing by zero. Masks are only ever set
        /// here, never cleared.
        /// </summary>
        private static void SweepSamples(bool reset = false)
        {
            if (_analyFrame == 0)
            {
                return;
            }
            for (int i = 0; i < SampleCount.Length; i++)
            {
                if (SampleCount[i] / _analyFrame > _limit)
                {
                    SampleMask[i] = 1;
                }
            }
            if (reset)
            {
                for (int i = 0; i < SampleCount.Length; i++)
                {
                    SampleCount[i] = 0;
                }
            }
        }

        /// <summary>
        /// Clears all counts and sets every mask to one value: mask true unmasks all samples (0),
        /// and mask false masks all of them (1).
        /// </summary>
        private static void ResetAllSamples(bool mask)
        {
            for (int i = 0; i < SampleMask.Length; i++)
            {
                SampleMask[i] = (byte) (mask ? 0 : 1);
                SampleCount[i] = 0;
            }
        }

        /// <summary>
        /// With withAllSample every sample is unmasked first; otherwise the current mask is kept.
        /// </summary>
        private static void StartProfling(bool withAllSample)
        {
            if (withAllSample)
            {
                ResetAllSamples(true);
            }
            _state = SampleState.Profiling;
        }

        /// <summary>
        /// Masks every sample, returns to Waiting and lets OnGUI show the window again.
        /// </summary>
        private static void StopProfiling()
        {
            ResetAllSamples(false);
            _state = SampleState.Waiting;
            _analysingStopped = false;
        }

        private static SampleState _state = SampleState.Waiting;

        /// <summary>
        /// Sample ids already seen in the current frame during per-frame analysis; the first
        /// sighting of an id in a frame resets that id's count.
        /// </summary>
        private static HashSet<int> _triggeredSample = new HashSet<int>();
        /// <summary>
        /// Highest sample id passed to RecordId or loaded from a file, and -1 before any;
        /// DumpSampleState writes ids up to it.
        /// </summary>
        private static int maxSampleId = -1;

        /// <summary>
        /// When true, OnGUI hides the tool window; the Start and Stop actions set it.
        /// </summary>
        private static bool _analysingStopped = false;

        /// <summary>
        /// Called once per frame. In per-frame mode it clears the set of seen ids and puts
        /// _analyFrame back to zero, so SweepSamples then finds zero frames and does nothing;
        /// per-frame masking happens in RecordId instead.
        /// </summary>
        public static void Update()
        {
            if (_state == SampleState.Analyzing)
            {
                _analyFrame++;
                if (_perFrameAnalyze)
                {
                    // reset triggered samples per frame
                    _triggeredSample.Clear();
                    _analyFrame = 0;
                }
            }
        }

        /// <summary>
        /// Returns true when the sample should be recorded, that is, while its mask byte is 0. In
        /// per-frame analysis the first call for an id in a frame restarts its count, and the id is
        /// masked once the count already equals _limit. With _limit 100, the first 100 calls in a
        /// frame pass, and the 101st is masked and returns false; the id then stays masked in later
        /// frames. sampleId must lie in 0..MAX_SAMPLE_ID-1 to index the arrays.
        /// </summary>
        public bool RecordId(int sampleId)
        {
            maxSampleId = Math.Max(sampleId, maxSampleId);
            if (_state == SampleState.Analyzing)
            {
                if (_perFrameAnalyze && SampleMask[sampleId] == 0)
                {
                    // analyze per frame
                    if (!_triggeredSample.Contains(sampleId))
                    {
                        _triggeredSample.Add(sampleId);
                        SampleCount[sampleId] = 0;
                    }
                    // check if it need be masked.
                    if (SampleCount[sampleId] >= _limit)
                    {
                        SampleMask[sampleId] = 1;
                        _skipped += 1;
                    }
                }
                // Counting happens in both analysis modes and includes masked ids, so SweepSamples
                // sees raw call totals.
                SampleCount[sampleId] += 1;
            }

            return SampleMask[sampleId] == 0;
        }

        static String DebugString()
        {
            return SampleMask[50603] + "," + SampleCount[50603] + "," + _analyFrame;
        }

        /// <summary>
        /// Writes one "mask,count" line per sample id from 0 to maxSampleId, so the line index is
        /// the id; an existing file is overwritten. LoadSampleState reads this format back.
        /// </summary>
        public static void DumpSampleState(string path)
        {
            var sw = new StreamWriter(path, false);
            for (int i = 0; i <= maxSampleId; i++)
            {
                sw.WriteLine("{0},{1}", SampleMask[i], SampleCount[i]);
            }
            sw.Close();
        }
        
        /// <summary>
        /// Reads the DumpSampleState format, treating the line index as the sample id. Lines
        /// without exactly two comma-separated fields are skipped but still advance the index, so
        /// later ids stay aligned; a field that is not a number makes Parse throw. A missing file
        /// leaves the state untouched.
        /// </summary>
        public static void LoadSampleState(string path)
        {
            if (!File.Exists(path))
            {
                return;
            }
            var sr = new StreamReader(path);
            int idx = 0;
            var line = sr.ReadLine();
            while (line != null)
            {
                var arr = line.Split(',');
                if (arr.Length == 2)
                {
                    SampleMask[idx] = byte.Parse(arr[0]);
                    SampleCount[idx] = uint.Parse(arr[1]);
                    maxSampleId = Math.Max(idx, maxSampleId);
                }
                line = sr.ReadLine();
                ++idx;
            }
            sr.Close();
        }

        private static string _inputString = "100";
        private static bool _perframe = true;
        private static bool _enableUser = false;
        private static bool _enableObj = false;
        /// <summary>
        /// Text tag for the current mode: ast:null until a button is pressed, then ast:auto,
        /// ast:all or ast:none.
        /// </summary>
        public static string SampleMode = "ast:null";

        /// <summary>
        /// Draws the draggable tool window only after a successful Setup and while no Start or Stop
        /// action has hidden it. GUI.Window returns the moved rect, which is stored back so that
        /// dragging persists.
        /// </summary>
        public static void OnGUI()
        {
            if (_worked && !_analysingStopped)
            {
                _toolWindowRect = GUI.Window(102128, _toolWindowRect, DoAutoSample, "WELVANO Auto Sample");
            }
        }

        /// <summary>
        /// Unmasks every sample, turns on native AutoProfileCPU, sets WinProfileCPU to None and
        /// pushes the cleared mask to the plugin. It then turns on the profiler's _record flag and
        /// stores _instance in its _inst field; the window is hidden afterwards.
        /// </summary>
        public static void StartAuto()
        {
            if (!_worked)
            {
                return;
            }
            UnityEngine.Debug.Log("AST : Start Auto");
            SampleMode = "ast:auto";
            StartProfling(true);
            _analysingStopped = true;
            AutoProfileCPU(true);
            WinProfileCPU(CpuProfileMode.None);
            SetSampleMask(SampleMask, MAX_SAMPLE_ID);
            if (null != _record)
            {
                _record.SetValue(null, true);
            }
            if (null != _inst)
            {
                _inst.SetValue(null, _instance);
            }
        }

        /// <summary>
        /// Same as StartAuto, but without AutoProfileCPU and without storing _instance; it also
        /// turns on the profiler's _enableObjSample flag when that field exists. _wrapType is not
        /// null here, because _worked is only set once the type was found.
        /// </summary>
        public static void StartAll()
        {
            if (!_worked)
            {
                return;
            }
            UnityEngine.Debug.Log("AST : Start All");
            SampleMode = "ast:all"; 
            StartProfling(true);
            WinProfileCPU(CpuProfileMode.None);
            SetSampleMask(SampleMask, MAX_SAMPLE_ID);
            _analysingStopped = true;
            _enableObj = true;
            var objSample = _wrapType.GetField("_enableObjSample", BindingFlags.Static | BindingFlags.NonPublic);
            if (null != objSample)
            {
                objSample.SetValue(null, true);
            }
            if (null != _record)
            {
                _record.SetValue(null, true);
            }
        }

        /// <summary>
        /// Switches native profiling back to Top3 and masks every sample. It sets _analysingStopped
        /// after StopProfiling has cleared it, so the window stays hidden; recording is turned off
        /// last.
        /// </summary>
        public static void StopAll()
        {
            if (!_worked)
            {
                return;
            }
            UnityEngine.Debug.Log("AST : Stop All");
            SampleMode = "ast:none";
            WinProfileCPU(CpuProfileMode.Top3);
            StopProfiling();
            _analysingStopped = true;
            if (null != _record)
            {
                _record.SetValue(null, false);
            }
        }

        private static Rect _toolWindowRect;

        /// <summary>
        /// Window body for GUI.Window: three buttons that run StartAuto, StartAll and StopAll.
        /// DragWindow at the end makes the whole window a drag handle.
        /// </summary>
        private static void DoAutoSample(int id)
        {
            if (!_worked)
            {
                return;
            }
            GUILayout.BeginVertical();
            {
                GUILayout.Space(30f);
                GUILayout.BeginHorizontal();
                {
                    if (GUILayout.Button("Start\nAuto", CoreUtils.GetSuitableOption(0.12f, 0.5f)))
                    {
                        StartAuto();
                    }
                    if (GUILayout.Button("Start\nAll", CoreUtils.GetSuitableOption(0.12f, 0.5f)))
                    {
                        StartAll();
                    }
                    if (GUILayout.Button("Stop\nAll", CoreUtils.GetSuitableOption(0.12f, 0.5f)))
                    {
                        StopAll();
                    }
                }
                GUILayout.EndHorizontal();
            }
            GUILayout.EndVertical();
            GUI.DragWindow();
        }
    }
}
