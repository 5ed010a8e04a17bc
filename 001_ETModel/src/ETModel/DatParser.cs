using System.IO;

namespace ETModel
{
    public class DatParser
    {
        public static T ReadDat<T>(string path)
        {
            // A missing file is created empty and then parsed from zero bytes. Read access is
            // enough, so a read-only file loads too.
            var file = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Read);
            var buffer = new byte[file.Length];
            file.Read(buffer, 0, buffer.Length);
            file.Close();
            return (T)ProtobufHelper.FromBytes(typeof(T), buffer, 0, buffer.Length);
        }
    }
}
