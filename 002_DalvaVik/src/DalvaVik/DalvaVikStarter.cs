using System.Collections;
using System.Collections.Generic;
using System.IO;
using LuaHook;
using UnityEngine;

namespace DalvaVik
{
    /// <summary>
    /// The profiler's service object "WELVANOService". Created by Get(), it sets up the sampling
    /// tool, starts the trackers (config: key=value lines in the "tracker" config file), draws the
    /// tool window, updates the tool and the trackers every frame and stops them at quit or Stop.
    /// The sample state is loaded at the start and dumped at the stop (the "samplestate" config
    /// file); the Lua call counts go to FinalDataPath/lua_calls.txt.
    /// </summary>
    public class DalvaVikStarter : MonoBehaviour
    {
        private static DalvaVikStarter _service;
        private static readonly List<BaseTrackerManager> Trackers = new List<BaseTrackerManager>();

        public static DalvaVikStarter Get()
        {
            if (_service == null)
            {
                new GameObject("WELVANOService").AddComponent<DalvaVikStarter>();
            }
            return _service;
        }

        private void Awake()
        {
            _service = this;
            if (Trackers.Count > 0)
            {
                StartCoroutine(EndOfFrames());
                return;
            }
            Directory.CreateDirectory(CoreUtils.FinalDataPath);
            CoreUtils.frameId = 0;
            AutoSamplingTool.Setup();
            AutoSamplingTool.LoadSampleState(CoreUtils.GetConfigPath("samplestate"));
            ReflectionHook.SetFile(Path.Combine(CoreUtils.FinalDataPath, "lua_calls.txt"));
            var config = new Dictionary<string, string>();
            string configPath = CoreUtils.GetConfigPath("tracker");
            foreach (string line in File.Exists(configPath) ? File.ReadAllLines(configPath) : new string[0])
            {
                string[] kv = line.Split('=');
                if (kv.Length == 2)
                {
                    config[kv[0].Trim()] = kv[1].Trim();
                }
            }
            Trackers.Add(new NativeScreenTrackManager());
            Trackers.Add(new GltraceTrackManager("gltrace"));
            Trackers.Add(new WindowsHardwareTrackManager());
            Trackers.Add(new NguiRebuildTrackManager("ngui"));
            foreach (BaseTrackerManager tracker in Trackers)
            {
                tracker.Init(config);
                tracker.StartTrack();
            }
            StartCoroutine(EndOfFrames());
        }

        private void Update()
        {
            AutoSamplingTool.Update();
        }

        private void OnGUI()
        {
            AutoSamplingTool.OnGUI();
        }

        private IEnumerator EndOfFrames()
        {
            while (Trackers.Count > 0)
            {
                yield return new WaitForEndOfFrame();
                foreach (BaseTrackerManager tracker in Trackers.ToArray())
                {
                    tracker.UpdateAtEnd();
                }
                ReflectionHook.UpdateStats(CoreUtils.frameId);
                CoreUtils.frameId++;
            }
        }

        /// <summary>
        /// Stops the trackers and writes what is left.
        /// </summary>
        public void Stop()
        {
            foreach (BaseTrackerManager tracker in Trackers)
            {
                tracker.StopTrack();
            }
            Trackers.Clear();
            MonoProfilerOnline.Flush();
            AutoSamplingTool.DumpSampleState(CoreUtils.GetConfigPath("samplestate"));
        }

        private void OnApplicationQuit()
        {
            Stop();
        }
    }
}
