using System;
using System.Collections.Generic;
using System.Globalization;

namespace ETModel
{
    /// <summary>
    /// Parsing helpers for config values.
    /// </summary>
    public static class XXBaseFunction
    {
        /// <summary>
        /// Array field types, which one XML attribute cannot fill; XXBaseConfig skips them (other
        /// class-typed fields it skips on its own).
        /// </summary>
        public static readonly List<Type> ListIgnoreType = new List<Type> { typeof(int[]), typeof(float[]), typeof(string[]) };

        /// <summary>
        /// "1" and "true" (any case) are true; anything else, null included, is false.
        /// </summary>
        public static bool ToBoolean(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }
            value = value.Trim();
            return value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Comma-separated numbers, read with the invariant culture: "1,0.5" gives [1, 0.5].
        /// </summary>
        public static List<float> ParseSingle(string value)
        {
            List<float> list = new List<float>();
            foreach (string item in value.Split(','))
            {
                list.Add(float.Parse(item, CultureInfo.InvariantCulture));
            }
            return list;
        }

        /// <summary>
        /// A null or empty string, or the marker, counts as invalid.
        /// </summary>
        public static bool IsInvalid(this string content, string invalid)
        {
            return string.IsNullOrEmpty(content) || content == invalid;
        }
    }
}
