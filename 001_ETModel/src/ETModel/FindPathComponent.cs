/*
 * Finds routes over a waypoint graph loaded from a data file and returns the points to walk
 * through. SetInfo must run first: it reads the map file, scales each waypoint's X and Z into a 2D
 * position and stores its neighbor ids. The public FindPath snaps the start and end to their
 * nearest waypoints and runs an A*-style search between them. It then wraps the waypoint positions
 * with the raw start and end points. The search keeps its open list, closed list and current node
 * in fields that are reused between calls and reset by Dispose.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ETModel
{
    public class FindPathComponent : Component
    {
        /// <summary>
        /// Keyed by waypoint id. WayPoint is a value type, so a changed Parent or Distance only
        /// sticks when the copy is written back into this dictionary.
        /// </summary>
        private Dictionary<int, WayPoint> dictWayPointPoints = new Dictionary<int, WayPoint>();
        /// <summary>
        /// Maps each waypoint id to its ranking cost: the distance travelled so far plus the
        /// straight-line distance to the end.
        /// </summary>
        private Dictionary<int, float> openList = new Dictionary<int, float>();
        private List<int> closeList = new List<int>();
        private WayPoint current;
        private int currentKey = -1;
        private bool first = true;
        private float distance = 0;
        private WayPoint tempWayPoint;
        private float distanceToEnd = 0;
        private int neighbor = 0;

        public void SetInfo(string mapWay)
        {
            string path = PathHelper.AppHotfixResPath + string.Format("/{0}", mapWay);
            var wayMapData = DatParser.ReadDat<WayMapData>(path);
            dictWayPointPoints.Clear();
            foreach (var wayPointData in wayMapData.WayPointList)
            {
                // When ids repeat in the file, the first entry is kept and later ones are ignored.
                if (!dictWayPointPoints.ContainsKey(wayPointData.WayPointId))
                {
                    WayPoint way_point;
                    way_point.ID = wayPointData.WayPointId;
                    // The data's X and Z become the 2D X and Y, and both are multiplied by
                    // GlobalConfig.Correction.
                    way_point.Position = new Vector2((float)wayPointData.WayPointPos.X, (float)wayPointData.WayPointPos.Z) * GlobalConfig.Correction;
                    way_point.Neighbors = new List<int>();
                    way_point.Distance = 0.0f;
                    way_point.Parent = -1;
                    foreach (var wayid in wayPointData.WayPointIdList)
                    {
                        way_point.Neighbors.Add(wayid);
                    }
                    dictWayPointPoints.Add(way_point.ID, way_point);
                }
            }
        }

        public Queue<Vector2> FindPath(Vector3 s, Vector3 e)
        {
            Queue<Vector2> way = new Queue<Vector2>();
            List<WayPoint> list = FindPath(s.ToVector2(), e.ToVector2());
            if (null != list)
            {
                // The queue holds the start position, every waypoint from the start node to the
                // end node, and then the end position. It stays empty when no nearest pair is
                // found.
                way.Enqueue(s.ToVector2());
                foreach (WayPoint w in list)
                {
                    way.Enqueue(w.Position);
                }
                way.Enqueue(e.ToVector2());
            }
            return way;
        }

        private List<WayPoint> FindPath(int startId, int endId)
        {
            if (null == dictWayPointPoints)
            {
                return null;
            }

            WayPoint s, e;
            if (false == dictWayPointPoints.TryGetValue(startId, out s) || false == dictWayPointPoints.TryGetValue(endId, out e))
            {
                return null;
            }

            List<WayPoint> way = new List<WayPoint>();
            openList.Clear();
            closeList.Clear();

            s.Distance = 0.0f;
            openList.Add(s.ID, 0.0f);

            while (openList.Count > 0)
            {
                first = true;
                // A linear scan finds the lowest cost. The first key enumerated seeds the choice,
                // and because the comparison is strict, ties keep the earlier key.
                foreach (int k in openList.Keys)
                {
                    if (first)
                    {
                        currentKey = k;
                        first = false;
                        continue;
                    }

                    if (openList[currentKey] > openList[k])
                    {
                        currentKey = k;
                    }
                }

                current = dictWayPointPoints[currentKey];
                openList.Remove(currentKey);
                distance = current.Distance;
                closeList.Add(current.ID);

                if (current.ID == e.ID)
                {
                    break;
                }

                for (int i = 0; i < current.Neighbors.Count; i++)
                {
                    neighbor = current.Neighbors[i];
                    // A neighbor gets its parent and cost only when first reached, and an id
                    // already open or closed is not updated again.
                    if (closeList.Contains(neighbor) || (openList.ContainsKey(neighbor)))
                    {
                        continue;
                    }

                    tempWayPoint = dictWayPointPoints[neighbor];
                    tempWayPoint.Parent = current.ID;
                    // Example: with 2 travelled to current, a neighbor 3 away that is 4 from the
                    // end is stored with Distance 5 and ranked 9.
                    tempWayPoint.Distance = distance + (tempWayPoint.Position - current.Position).magnitude;
                    distanceToEnd = (tempWayPoint.Position - e.Position).magnitude;
                    dictWayPointPoints[neighbor] = tempWayPoint;
                    openList.Add(neighbor, tempWayPoint.Distance + distanceToEnd);
                }
            }

            // Parents are followed back from the end to the start id, then the start is added and
            // the list reversed, so it runs from start to end inclusive.
            if (current.ID == e.ID)
            {
                while (current.ID != startId)
                {
                    way.Add(current);
                    current = dictWayPointPoints[current.Parent];
                }
                way.Add(s);
            }
            way.Reverse();
            return way;
        }

        private List<WayPoint> FindPath(Vector2 startPos, Vector2 endPos)
        {
            int s, e;
            if (!GetClosestID(startPos, endPos, out s, out e))
            {
                return null;
            }

            return FindPath(s, e);
        }

        private bool GetClosestID(Vector2 startPos, Vector2 endPos, out int startId, out int endId)
        {
            startId = -1;
            endId = -1;

            float startMinDis = float.MaxValue;
            float endMinDis = float.MaxValue;

            if (null == dictWayPointPoints)
            {
                return false;
            }

            foreach (WayPoint wp in dictWayPointPoints.Values)
            {
                float disStart = Vector2.Distance(wp.Position, startPos);
                if (disStart < startMinDis)
                {
                    startMinDis = disStart;
                    startId = wp.ID;
                }
                float disEnd = Vector2.Distance(wp.Position, endPos);
                if (disEnd < endMinDis)
                {
                    endMinDis = disEnd;
                    endId = wp.ID;
                }
            }

            // This fails when the graph is empty or both points snap to the same waypoint, in
            // which case the public FindPath returns an empty queue.
            if (startId != -1 && endId != -1 && startId != endId)
            {
                return true;
            }

            return false;
        }

        public override void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }
            base.Dispose();
            // Clears the graph and resets every search field, so SetInfo is needed again before
            // any further search.
            this.current = new WayPoint();
            dictWayPointPoints.Clear();
            openList.Clear();
            closeList.Clear();
            this.currentKey = -1;
            first = true;
            distance = 0.0f;
            tempWayPoint = new WayPoint();
            distanceToEnd = 0.0f;
            neighbor = 0;
        }
    }
}
