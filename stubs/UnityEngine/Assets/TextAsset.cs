// Stand-in for the Unity engine (see README.md): TextAsset, a text or binary file (.txt .xml .json .bytes ...).
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] bytes__;
        private string text__;

        public TextAsset() : this(string.Empty)
        {
        }

        public TextAsset(string text)
        {
            text__ = text ?? string.Empty;
            bytes__ = Encoding.UTF8.GetBytes(text__);
        }

        internal TextAsset(byte[] bytes)
        {
            bytes__ = bytes ?? new byte[0];
        }

        /// <summary>
        /// The bytes as UTF-8 (a byte order mark is dropped).
        /// </summary>
        public string text
        {
            get
            {
                if (text__ == null)
                {
                    int skip = bytes__.Length >= 3 && bytes__[0] == 0xEF && bytes__[1] == 0xBB && bytes__[2] == 0xBF ? 3 : 0;
                    text__ = Encoding.UTF8.GetString(bytes__, skip, bytes__.Length - skip);
                }
                return text__;
            }
        }

        public byte[] bytes
        {
            get { return bytes__; }
        }

        public override string ToString()
        {
            return text;
        }
    }
}
