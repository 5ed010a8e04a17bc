/*
 * Extension helpers for parsing colours, comparing vectors with a tolerance, checking strings for
 * the invalid marker, and converting between 3D positions and 2D points on the x-z ground plane.
 */
using UnityEngine;

namespace ETModel
{
    public static class XXDataConvert
    {
        /// <summary>
        /// 转换Color
        /// </summary>
        /// <param name="self">自身</param>
        /// <param name="defaultColor">缺省颜色</param>
        /// <returns></returns>
        public static Color ToColor(this string self, Color defaultColor)
        {
            Color color;
            // ColorUtility.TryParseHtmlString accepts forms such as "#RRGGBB", "#RRGGBBAA" or a
            // colour name; anything it cannot parse gives back defaultColor.
            if (ColorUtility.TryParseHtmlString(self, out color))
            {
                return color;
            }

            return defaultColor;
        }

        /// <summary>
        /// 判断两Vect3是否为不大于0.0001
        /// </summary>
        /// <param name="a">向量1</param>
        /// <param name="b">向量2</param>
        /// <param name="ignoreY">无视Y</param>
        /// <returns></returns>
        public static bool Equal(this Vector3 a, Vector3 b, bool ignoreY = false)
        {
            // Each component must differ by less than VectorEpsilon. For example, (1, 0, 2) and
            // (1.00005, 5, 2) with ignoreY set count as equal.
            if (Mathf.Abs(a.x - b.x) >= XXCommonDefine.VectorEpsilon ||
                Mathf.Abs(a.z - b.z) >= XXCommonDefine.VectorEpsilon ||
                (!ignoreY && Mathf.Abs(a.y - b.y) >= XXCommonDefine.VectorEpsilon))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 判断数据是否无效
        /// </summary>
        /// <param name="content">自身</param>
        /// <returns></returns>
        public static bool IsInvalid(this string content)
        {
            // Passes INVALID_ID as the text "-1" to the two-argument IsInvalid overload.
            return content.IsInvalid($"{XXCommonDefine.INVALID_ID}");
        }

        /// <summary>
        /// 将Vector3转为Vector2
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static Vector2 ToVector2(this Vector3 self)
        {
            // Keeps x and z and drops the height, so (3, 7, 5) becomes (3, 5).
            return new Vector2(self.x, self.z);
        }

        /// <summary>
        /// 将Vector2转为Vector3
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static Vector3 ToVector3(this Vector2 self)
        {
            // Puts y back into z with a height of 0, so a round trip through ToVector2 loses the
            // original height.
            return new Vector3(self.x, 0, self.y);
        }
    }
}
