// Stand-in for ILRuntime (see README.md): the conversion of stack values to the CLR parameter types.
using System;

namespace ILRuntime.CLR.Utils
{
    public static class Extensions
    {
        /// <summary>
        /// The interpreter keeps enums and integers narrower than int (bool, char, byte, short,
        /// ushort...) as int, so such a value is converted to the declared type pt; any other
        /// value is returned as it is.
        /// </summary>
        public static object CheckCLRTypes(this Type pt, object obj)
        {
            if (obj == null || pt.IsInstanceOfType(obj))
            {
                return obj;
            }
            if (pt.IsEnum)
            {
                return Enum.ToObject(pt, obj);
            }
            if (pt == typeof(bool))
            {
                return Convert.ToInt64(obj) != 0;
            }
            if (pt.IsPrimitive)
            {
                return Convert.ChangeType(obj, pt);
            }
            return obj;
        }
    }
}
