// Stand-in for the Unity engine (see README.md): ColorUtility, HTML colour strings.
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// This stub only parses colour strings; Unity's ColorUtility also turns colours back into hex
    /// strings through ToHtmlStringRGB and ToHtmlStringRGBA.
    /// </summary>
    public class ColorUtility
    {
        /// <summary>
        /// "#RGB", "#RGBA", "#RRGGBB", "#RRGGBBAA" or one of Unity's colour names (red, cyan, blue,
        /// darkblue, lightblue, purple, yellow, lime, fuchsia, white, silver, grey, black, orange,
        /// brown, maroon, green, olive, navy, teal, aqua, magenta).
        /// </summary>
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = new Color(0f, 0f, 0f, 1f);
            if (string.IsNullOrEmpty(htmlString))
            {
                return false;
            }
            if (htmlString[0] != '#')
            {
                return TryNamed(htmlString.ToLowerInvariant(), out color);
            }
            string hex = htmlString.Substring(1);
            if (hex.Length == 3 || hex.Length == 4)
            {
                string expanded = string.Empty;
                foreach (char c in hex)
                {
                    expanded += new string(c, 2);
                }
                hex = expanded;
            }
            if (hex.Length != 6 && hex.Length != 8)
            {
                return false;
            }
            uint value;
            if (!uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
            {
                return false;
            }
            if (hex.Length == 6)
            {
                value = (value << 8) | 0xFF;
            }
            color = new Color(((value >> 24) & 0xFF) / 255f, ((value >> 16) & 0xFF) / 255f, ((value >> 8) & 0xFF) / 255f, (value & 0xFF) / 255f);
            return true;
        }

        private static bool TryNamed(string name, out Color color)
        {
            string hex;
            switch (name)
            {
                case "red": hex = "#FF0000"; break;
                case "cyan": hex = "#00FFFF"; break;
                case "blue": hex = "#0000FF"; break;
                case "darkblue": hex = "#0000A0"; break;
                case "lightblue": hex = "#ADD8E6"; break;
                case "purple": hex = "#800080"; break;
                case "yellow": hex = "#FFFF00"; break;
                case "lime": hex = "#00FF00"; break;
                case "fuchsia": hex = "#FF00FF"; break;
                case "white": hex = "#FFFFFF"; break;
                case "silver": hex = "#C0C0C0"; break;
                case "grey": hex = "#808080"; break;
                case "black": hex = "#000000"; break;
                case "orange": hex = "#FFA500"; break;
                case "brown": hex = "#A52A2A"; break;
                case "maroon": hex = "#800000"; break;
                case "green": hex = "#008000"; break;
                case "olive": hex = "#808000"; break;
                case "navy": hex = "#000080"; break;
                case "teal": hex = "#008080"; break;
                case "aqua": hex = "#00FFFF"; break;
                case "magenta": hex = "#FF00FF"; break;
                default:
                    color = new Color(0f, 0f, 0f, 1f);
                    return false;
            }
            return TryParseHtmlString(hex, out color);
        }
    }
}
