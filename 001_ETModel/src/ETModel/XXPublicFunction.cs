/*
 * Static scene helpers: snapping a position onto terrain, setting a layer on a whole hierarchy,
 * and searching a hierarchy by name. XXAnimName lists the animation state names as constants.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ETModel
{
    /// <summary>
    /// UI公共方法
    /// </summary>
    public class XXCommonFunction
    {
        /// <summary>
        /// Every other member is static, so no instance is needed.
        /// </summary>
        public XXCommonFunction()
        {
        }

        /// <summary>
        /// 获得准确的落脚点
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public static Vector3 GetPos(Vector3 pos)
        {
            // Casts down from y = 100 for up to 1000 units, hitting only the "Terrain" layer.
            // Terrain above y = 100 is therefore never found.
            if (Physics.Raycast(new Vector3(pos.x, 100, pos.z), Vector3.down, out RaycastHit hit, 1000, 1 <<
                                                                                                         UnityEngine
                                                                                                             .LayerMask.
                                                                                                             NameToLayer
                                                                                                             ("Terrain")))
            {
                // Only the height changes: for example, (5, 0, 8) over terrain at height 2.3
                // becomes (5, 2.3, 8). On a miss, the input comes back unchanged.
                return new Vector3(pos.x, hit.point.y, pos.z);
            }

            return pos;
        }

        /// <summary>
        /// 设置Layer
        /// </summary>
        /// <param name="go"></param>
        /// <param name="layer"></param>
        /// <param name="ignore"></param>
        public static void SetLayer(Transform go, int layer, int ignore)
        {
            // A node that is already on the ignore layer stops the recursion, so neither it nor
            // any of its children is changed.
            if (go.gameObject.layer == ignore)
            {
                return;
            }

            go.gameObject.layer = layer;
            foreach (Transform child in go.transform)
            {
                SetLayer(child, layer, ignore);
            }
        }

        /// <summary>
        /// 设置Layer
        /// </summary>
        /// <param name="go"></param>
        /// <param name="layer"></param>
        public static void SetLayer(Transform go, int layer)
        {
            // Sets the layer on this node and then, recursively, on every descendant, with no
            // exceptions.
            go.gameObject.layer = layer;
            foreach (Transform child in go.transform)
            {
                SetLayer(child, layer);
            }
        }


        /// <summary>
        /// 查找子组件
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="transform_name"></param>
        /// <returns></returns>
        public static Transform FindTransform(Transform trans, string transform_name)
        {
            // A depth-first search that checks each child before going into that child's children,
            // and returns the first match. The starting transform itself is never compared. It
            // returns null when no descendant has the name.
            foreach (Transform transform in trans)
            {
                if (transform.name == transform_name)
                {
                    return transform;
                }
                else
                {
                    if (transform.childCount > 0)
                    {
                        Transform find_transform = FindTransform(transform, transform_name);
                        if (find_transform != null)
                        {
                            return find_transform;
                        }
                    }
                }
            }
            return null;
        }
    }
    /// <summary>
    /// Animation state names kept as constants so callers share the same spelling.
    /// </summary>
    public class XXAnimName
    {
        public const string Ready = "Ready";
        public const string Show = "Show";
        public const string Win = "Win";
        public const string Attack = "Attack";
        public const string Skill = "Skill";
        public const string Hit = "Hit";
        public const string Die = "Die";
        public const string Walk = "Walk";
        public const string Run = "Run";
        public const string Stand = "Stand";
        public const string Reborn = "Reborn";
    }
}
