using System.IO;

namespace ETModel
{
    public class DatParser
    {
        public static T ReadDat<T>(string path)
        {
            // A missing file is created empty and then parsed from zero bytes.
            var file = new FileStream(path, FileMode.OpenOrCreate);
            var buffer = new byte[file.Length];
            file.Read(buffer, 0, buffer.Length);
            file.Close();
            return (T)ProtobufHelper.FromBytes(typeof(T), buffer, 0, buffer.Length);
        }
    }
}
