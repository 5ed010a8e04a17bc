// Stand-in for the WelvanoCallBack assembly (see README.md): CbLogger, the hook of the instrumented UI rebuild.
using System.Reflection;

namespace WelvanoCallBack
{
    public static class CbLogger
    {
        public static MethodInfo Make2TagMethod;
        public static bool Enabled;

        /// <summary>
        /// A widget of a panel was filled in ("F") or removed ("R") in a rebuild.
        /// </summary>
        public static void Log(object panel, object widget, string flag)
        {
            if (Enabled && Make2TagMethod != null)
            {
                Make2TagMethod.Invoke(null, new[] { panel, widget, flag });
            }
        }
    }
}
