using System.Collections.Generic;
using UnityEngine;

namespace ETModel
{
    /// <summary>
    /// A node of the waypoint graph. A value type: a changed copy must be written back.
    /// </summary>
    public struct WayPoint
    {
        public int ID;
        public Vector2 Position;
        public List<int> Neighbors;
        public float Distance;
        public int Parent;
    }
}
