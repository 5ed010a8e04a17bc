/*
 * Counts widget rebuild events per panel each frame and writes them to the tracker's buffer. The
 * constructor finds a callback holder type in a separately loaded assembly. StartTrack stores
 * Make2Tag's MethodInfo and an enabled flag there, and StopTrack clears both. Each Make2Tag call
 * names the panel and widget by parent and own name, maps those names to numeric ids and bumps the
 * add or remove counts; DoUpdateAtEnd writes the frame's counts and clears them. All data is
 * static and reached through _instance, which is set only when the callback fields were found.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace DalvaVik
{
    internal class NguiRebuildTrackManager : BaseTrackerManager
    {
        /// <summary>
        /// Per-widget counters for one frame: AddNum counts flag "F" and RemoveNum counts flag "R".
        /// </summary>
        private class RebuildData
        {
            public int AddNum;
            public int RemoveNum;
        }

        /// <summary>
        /// Maps panel id to widget id to counts for the current frame; emptied in DoUpdateAtEnd.
        /// </summary>
        private static readonly Dictionary<int, Dictionary<int, RebuildData>> PanelWidgetRebuildData =
            new Dictionary<int, Dictionary<int, RebuildData>>();

        private static readonly Dictionary<int, int> PanelRebuildCount =
            new Dictionary<int, int>();

        private static readonly Dictionary<string, int> PanelNameMap =
            new Dictionary<string, int>();

        private static readonly Dictionary<string, int> WidgetNameMap =
            new Dictionary<string, int>();

        /// <summary>
        /// Next ids to hand out. Panels start at 200000 and widgets at 400000, so the two ranges
        /// stay apart while fewer than 200000 panel names appear.
        /// </summary>
        private static int PanelNameHashId = 200000;
        private static int WidgetNameHashId = 400000;

        /// <summary>
        /// Maps instance id to display name, shared by panels and widgets, so each object's name is
        /// built only once; a name is not rebuilt if the object is later renamed or reparented.
        /// </summary>
        private static readonly Dictionary<int, string> IdNameCache =
            new Dictionary<int, string>();

        /// <summary>
        /// Returns a stable sequential id per distinct name rather than a hash: the first new panel
        /// name gets 200000 and the next gets 200001. Each new name is appended as "id,name" to
        /// ngui_id_map.txt, so the numeric ids in the track output can be mapped back to names.
        /// </summary>
        private static int GetNameHash(string name, bool panel)
        {
            int res;
            var dict = panel ? PanelNameMap : WidgetNameMap;
            if (dict.TryGetValue(name, out res))
            {
                return res;
            }
            res = panel ? PanelNameHashId++ : WidgetNameHashId++;
            dict.Add(name, res);
            var sw = new StreamWriter(CoreUtils.FinalDataPath + "/ngui_id_map.txt", true);
            sw.WriteLine(res + "," + name);
            sw.Close();
            return res;
        }

        /// <summary>
        /// Entry point that StartTrack stores into the callback holder. It does nothing unless an
        /// enabled tracker instance exists. It also returns early when either argument is not a
        /// Unity object or has been destroyed, since the Unity == operator treats destroyed objects
        /// as null. Flag "F" counts an add and "R" counts a remove; any other flag only raises the
        /// panel total.
        /// </summary>
        public static void Make2Tag(object panel, object widget, string flag)
        {
            if (_instance != null && _instance.Enabled)
            {
                var p = panel as UnityEngine.Object;
                var w = widget as UnityEngine.Object;

                if (null == p || null == w)
                {
                    return;
                }

                string panelName = null;
                string widgetName = null;

                {
                    if (!IdNameCache.TryGetValue(p.GetInstanceID(), out panelName))
                    {
                        var mb = panel as MonoBehaviour;
                        if (mb!= null)
                        {
                            // Names take the form Parent/Child, using Root when there is no
                            // parent, and then pass through CoreUtils.StringReplace; for example,
                            // widget Label under Button becomes Button/Label before the
                            // replacement.
                            var parent = mb.transform.parent;
                            panelName = CoreUtils.StringReplace(((null == parent)
                                ? "Root" : parent.name) + "/" + p.name);
                        }
                        else
                        {
                            panelName = CoreUtils.StringReplace(p.name);
                        }
                        IdNameCache.Add(p.GetInstanceID(), panelName);
                    }

                    if (!IdNameCache.TryGetValue(w.GetInstanceID(), out widgetName))
                    {
                        var mb = widget as MonoBehaviour;
                        if (mb != null)
                        {
                            var parent = mb.transform.parent;
                            widgetName = CoreUtils.StringReplace(((null == parent)
                                ? "Root" : parent.name) + "/" + w.name);
                        }
                        else
                        {
                            widgetName = CoreUtils.StringReplace(w.name);
                        }
                        IdNameCache.Add(w.GetInstanceID(), widgetName);
                    }
                }

                Dictionary<int, RebuildData> widgetData = null;

                var panelHash = GetNameHash(panelName, true);

                if (!PanelWidgetRebuildData.TryGetValue(panelHash, out widgetData))
                {
                    widgetData = new Dictionary<int, RebuildData>();
                    PanelWidgetRebuildData.Add(panelHash, widgetData);
                    // PanelRebuildCount gets its entry together with the widget map, so the
                    // increment at the end always finds the key.
                    PanelRebuildCount.Add(panelHash, 0);
                }

                // PanelName->(WidgetName->Rebuild)
                var widgetHash = GetNameHash(widgetName, false);
                RebuildData data;
                if (!widgetData.TryGetValue(widgetHash, out data))
                {
                    data = new RebuildData();
                    widgetData.Add(widgetHash, data);
                }
                if (flag == "F")
                {
                    data.AddNum++;
                }
                else if (flag == "R")
                {
                    data.RemoveNum++;
                }
                PanelRebuildCount[panelHash]++;
            }
        }

        private static Type _wrapType = null;
        private readonly FieldInfo _callBackMakeTagField;
        private readonly FieldInfo _enabledField;
        private readonly bool _callBackFound;
        private static NguiRebuildTrackManager _instance = null;

        /// <summary>
        /// If the assembly cannot be loaded, the constructor returns early, leaving _callBackFound
        /// false and _instance unset, so the tracker records nothing. The type lookup is cached in
        /// a static field across instances, while the two field lookups are done per instance.
        /// </summary>
        public NguiRebuildTrackManager(string extension) : base(extension, 200)
        {
            if (null == _wrapType)
            {
                try
                {
                    var asm = Assembly.Load("WelvanoCallBack");
                    _wrapType = asm.GetType("WelvanoCallBack.CbLogger");
                }
                catch (Exception)
                {
                    return;
                }
            }
            if (null != _wrapType)
            {
                    _callBackMakeTagField = _wrapType.GetField("Make2TagMethod", BindingFlags.Static | BindingFlags.Public);
                    _enabledField = _wrapType.GetField("Enabled", BindingFlags.Static | BindingFlags.Public);
            }

            if (null == _wrapType || null == _callBackMakeTagField || null == _enabledField)
            {
                return;
            }
            _callBackFound = true;
            _instance = this;
        }

        protected override void InitWithConfig(Dictionary<string, string> config)
        {
            var len = config.Count;
        }

        /// <summary>
        /// The MethodInfo is found by name among public methods of this class, so Make2Tag must
        /// stay public and unique by that name.
        /// </summary>
        public override void StartTrack()
        {
            base.StartTrack();
            if (Enabled && _callBackFound)
            {
                _callBackMakeTagField.SetValue(null, typeof(NguiRebuildTrackManager).GetMethod("Make2Tag"));
                _enabledField.SetValue(null, true);
            }
        }

        /// <summary>
        /// Clears the method and the flag in the holder, undoing what StartTrack set.
        /// </summary>
        public override void StopTrack()
        {
            base.StopTrack();
            if (_callBackFound)
            {
                _callBackMakeTagField.SetValue(null, null);
                _enabledField.SetValue(null, false);
            }
        }

        /// <summary>
        /// Writes "#&lt;frameId&gt;", then for each panel a "1,&lt;panelId&gt;,0,0,0" line followed
        /// by "2,&lt;widgetId&gt;,0,&lt;adds&gt;,&lt;removes&gt;" lines for its widgets. It then
        /// clears the frame data so that counts are per frame; a frame with no events still writes
        /// the "#" line.
        /// </summary>
        protected override void DoUpdateAtEnd()
        {
            if (null == _instance)
            {
                return;
            }
            _instance.TrackWriter.WriteToBuffer("#" + CoreUtils.frameId);
            foreach (var panel in PanelWidgetRebuildData)
            {
                _instance.TrackWriter.WriteToBuffer("1," + panel.Key + ",0,0,0");
                foreach (var widget in panel.Value)
                {
                    _instance.TrackWriter.WriteToBuffer(string.Format("2,{0},{1},{2},{3}",
                        widget.Key, 0, widget.Value.AddNum, widget.Value.RemoveNum));
                }
            }
            PanelWidgetRebuildData.Clear();
            PanelRebuildCount.Clear();
        }
    }
}
