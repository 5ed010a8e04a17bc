/*
 * Hands frame capture and screenshots to the native "welvano" library. Prepare probes plugin
 * features, registers render event ids, makes sure a NativeRender component exists, configures the
 * native side with screen size and data path, and then initialises it. Initialisation goes either
 * through GL.IssuePluginEvent or by a direct call, and BeginDrawScene and EndDrawScene, called
 * each frame by NativeRender, take the same route. When that component is destroyed,
 * ServiceDeleted makes DoUpdateAtEnd add a new one.
 */
namespace DalvaVik
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Collections.Generic;

    using UnityEngine;

    internal class NativeScreenTrackManager : ScreenTrackManager
    {
        /// <summary>Track Mode</summary>
        public enum ETrackMode
        {
            Image = 0,
            Video = 1
        }

        const string DllName = "welvano";

        /// <summary>
        /// Stays false when the plugin lacks the EventId feature or the probe throws; the fallback
        /// ids 0, 1 and 2 are then issued instead of the RenderEvent values.
        /// </summary>
        static bool _eventIdSupported;

        public static ETrackMode TrackMode = ETrackMode.Image;

		string _screenshotFileName;
        const string ScreenTrackGoName = "WELVANOService";
        /// <summary>
        /// Set once in Prepare from the Unity version; decides whether draw calls go through
        /// IssuePluginEvent or straight to the native functions.
        /// </summary>
        bool _issuePluginEventSupported;

        NativeRender _nativeRenader;

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        static extern void Setups(int w, int h, int fc_default_1, int frameToCopy, int frameToWrite, string path);

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        static extern void NativeInit();

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        static extern void BeginDraw();

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        static extern void EndDraw();

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        static extern void Screenshot(string fileName);

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        static extern bool ScreenshotSuccess(string fileName);

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool SupportFeature(string feature);

        [DllImport(DllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern void SetEventId(int event1, int event2, int event3, int event4, int event5);

        /// <summary>
        /// Ids registered with the plugin through SetEventId when it supports them, so
        /// IssuePluginEvent can send these instead of 0, 1 and 2.
        /// </summary>
        enum RenderEvent
        {
            NativeInit = 110,
            BeginDraw = 111,
            EndDraw = 112,
            UseResolve = 113,
            ForceES2 = 114
        }

        protected override void InitWithConfig(Dictionary<string, string> config)
        {
        }

        protected override void Prepare()
		{
            // A plugin without the SupportFeature entry point makes the call throw; the exception
            // is caught and logged so Prepare continues with event ids unsupported.
            try
            {
                SupportFeature("ScreenshotSuccess");
                _eventIdSupported = SupportFeature("EventId");
            }
            catch (Exception)
            {
                Debug.Log("old native plugin");
            }

            if (_eventIdSupported)
            {
                SetEventId((int) RenderEvent.NativeInit, (int) RenderEvent.BeginDraw, (int) RenderEvent.EndDraw, (int) RenderEvent.UseResolve, (int) RenderEvent.ForceES2);
            }

            CheckAndNewNativeService();

            Setups(Screen.width, Screen.height, 1, 16, 16, CoreUtils.FinalDataPath);

            _issuePluginEventSupported = InitIssuePluginEventSupported();

            if (_issuePluginEventSupported)
            {
                GL.IssuePluginEvent(_eventIdSupported ? (int) RenderEvent.NativeInit : 0);
            }
            else
            {
                NativeInit();
            }
        }

        static void output(string str)
        {
            Debug.Log(str);
        }

        protected override string GetTargetLogName()
        {
            return "/" + CoreUtils.frameId;
        }

        /// <summary>
        /// Reads as empty when tracking is disabled or no name was set. Setting it while enabled
        /// stores the name and requests a native screenshot unless the name is empty; while
        /// disabled the value is dropped.
        /// </summary>
        protected override string LogFile
        {
            get { return !Enabled || _screenshotFileName == null ? "" : _screenshotFileName; }
            set
            {
                if (Enabled)
                {
                    _screenshotFileName = value;
                    if (!_screenshotFileName.Equals(""))
                    {
                        Screenshot(_screenshotFileName);
                    }
                }
            }
        }

        /// <summary>
        /// Starts at -50 so a Shot at frame 0 already captures, since 0 - (-50) = 50 &gt; 25.
        /// </summary>
        int _lastframe = -50;

        /// <summary>
        /// Throttles captures: after a shot at frame 100, frames 101 to 125 are skipped and frame
        /// 126 captures (26 &gt; 25). Only the file name without directory or extension is sent,
        /// prefixed with '/'. Returns true whether or not a shot was taken.
        /// </summary>
        public override bool Shot(string path)
        {
            if (CoreUtils.frameId - _lastframe > 25)
            {
                _lastframe = CoreUtils.frameId;
                Screenshot("/" + Path.GetFileNameWithoutExtension(path));
            }

            return true;
        }

        /// <summary>
        /// Recreates the NativeRender component after it was destroyed so the per-frame draw hooks
        /// resume.
        /// </summary>
        protected override void DoUpdateAtEnd()
        {
            if (ServiceDeleted)
            {
                CheckAndNewNativeService();
                ServiceDeleted = false;
            }
        }

        public bool ServiceDeleted { get; set; }

        public void BeginDrawScene()
        {
            if (_issuePluginEventSupported)
            {
                GL.IssuePluginEvent(_eventIdSupported ? (int) RenderEvent.BeginDraw : 1);
            }
            else
            {
                BeginDraw();
            }
        }

        public void EndDrawScene()
        {
            if (_issuePluginEventSupported)
            {
                GL.IssuePluginEvent(_eventIdSupported ? (int) RenderEvent.EndDraw : 2);
            }
            else
            {
                EndDraw();
            }
        }

        /// <summary>
        /// Adds NativeRender to the starter's game object only when none is present, so repeated
        /// calls do not duplicate the per-frame hooks.
        /// </summary>
        void CheckAndNewNativeService()
        {
            var welvanoService = DalvaVikStarter.Get().gameObject;
            if (welvanoService.GetComponent<NativeRender>() == null)
            {
                _nativeRenader = welvanoService.AddComponent<NativeRender>();
                _nativeRenader.NativeScreenTrackManager = this;
            }
        }

        /// <summary>
        /// True for Unity 4.5 and later: "4.3.1f1" gives 4 and 3, so false; "5.0.0f1" gives true. A
        /// version string without a second part or with a non-numeric major or minor part gives
        /// false.
        /// </summary>
        bool InitIssuePluginEventSupported()
        {
            string[] unityVersionParts = Application.unityVersion.Split('.');
            if (unityVersionParts.Length < 2)
            {
                return false;
            }
            int majorVer = 0;
            int minorVer = 0;
            if(!int.TryParse(unityVersionParts[0], out majorVer))
            {
                return false;
            }
            if (!int.TryParse(unityVersionParts[1], out minorVer))
            {
                return false;
            }
            if (majorVer < 4)
                return false;
            if (majorVer == 4 && minorVer < 5)
            {
                return false;
            }
            return true;
        }
    }
}
