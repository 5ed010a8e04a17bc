using System.Collections.Generic;
using System.IO;

namespace DalvaVik
{
    /// <summary>
    /// Lines of a tracker's data file, appended to the file each bufferSize lines and at Flush.
    /// </summary>
    internal class TrackWriter
    {
        private readonly string _path;
        private readonly int _bufferSize;
        private readonly List<string> _buffer = new List<string>();

        public TrackWriter(string path, int bufferSize)
        {
            _path = path;
            _bufferSize = bufferSize;
        }

        public void WriteToBuffer(string line)
        {
            _buffer.Add(line);
            if (_buffer.Count >= _bufferSize)
            {
                Flush();
            }
        }

        public void Flush()
        {
            if (_buffer.Count > 0)
            {
                File.AppendAllLines(_path, _buffer);
                _buffer.Clear();
            }
        }
    }
}
