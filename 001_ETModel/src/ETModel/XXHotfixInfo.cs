/*
 * A lazily created singleton that holds per-session game state: map type, main player and team
 * ids, display and audio values, and distances to nearby chests. Setting MapType also recomputes
 * InMain. Each chest update or removal recomputes the nearest chest distance and passes it to
 * MainPlayer. Dispose resets the ids and drops the singleton, so the next Instance access starts
 * with defaults.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ETModel
{
    /// <summary>
    ///  热更临时数据
    /// </summary>
    public class XXHotfixInfo
    {
        /// <summary>
        /// 实例
        /// </summary>
        private static XXHotfixInfo instance__ = null;
        /// <summary>
        /// 实例
        /// </summary>
        public static XXHotfixInfo Instance
        {
            get
            {
                if (instance__ == null)
                {
                    instance__ = new XXHotfixInfo();
                }

                return instance__;
            }
        }

        /// <summary>
        /// Recomputed by the MapType setter: true only for map types 1 and 2.
        /// </summary>
        public bool InMain { get; private set; } = true;

        private int mapType__ = 1;
        public int MapType
        {
            get
            {
                return mapType__;
            }
            set
            {
                mapType__ = value;
                InMain = MapType == 1 || MapType == 2;
            }
        }

        /// <summary>
        /// Maps each chest id to its last measured distance from the main player.
        /// </summary>
        private Dictionary<long, float> dictChestDis = new Dictionary<long, float>();

        public long MainPlayerId { get; set; } = -1;

        public long MainPlayerTeamId { get; set; } = -1;

        public int ShowCount { get; set; } = 0;

        public Color AmbientColor { get; set; } = Color.white;

        public float Volume = 0;

        public bool IsPause { get; set; } = false;

        /// <summary>
        /// Does nothing until MainPlayer.Instance exists, so chest positions reported before then
        /// are not recorded.
        /// </summary>
        public void UpdateHideChest(long id, Vector3 pos)
        {
            if (MainPlayer.Instance == null)
            {
                return;
            }

            if (dictChestDis.ContainsKey(id))
            {
                dictChestDis[id] = Vector3.Distance(MainPlayer.Instance.Position, pos);
            }
            else
            {
                dictChestDis.Add(id, Vector3.Distance(MainPlayer.Instance.Position, pos));
            }

            check_chest();
        }

        /// <summary>
        /// The chest is removed even when there is no main player, but the tag is refreshed only
        /// when one exists.
        /// </summary>
        public void RemoveChest(long id)
        {
            if (dictChestDis.ContainsKey(id))
            {
                dictChestDis.Remove(id);
            }

            if (MainPlayer.Instance == null)
            {
                return;
            }

            check_chest();
        }

        /// <summary>
        /// Sorts the distances and passes the smallest one. For example, {3: 12.5, 8: 4.2} gives
        /// 4.2, and an empty map gives -1.
        /// </summary>
        private void check_chest()
        {
            if (dictChestDis.Count > 0)
            {
                List<float> list = new List<float>(dictChestDis.Values);
                list.Sort();
                MainPlayer.Instance.SetChestTag(list[0]);
            }
            else
            {
                MainPlayer.Instance.SetChestTag(-1);
            }
        }

        public void Dispose()
        {
            // Going through the MapType setter also resets InMain to true.
            MapType = 1;
            MainPlayerId = -1;
            MainPlayerTeamId = -1;
            instance__ = null;
        }
    }
}
