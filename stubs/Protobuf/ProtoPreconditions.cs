// Stand-in for Google.Protobuf (see README.md): the argument check the generated setters call.
using System;

namespace Google.Protobuf
{
    public static class ProtoPreconditions
    {
        public static T CheckNotNull<T>(T value, string name) where T : class
        {
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }
            return value;
        }
    }
}
