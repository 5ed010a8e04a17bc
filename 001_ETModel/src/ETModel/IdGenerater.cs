using System.Threading;

namespace ETModel
{
    /// <summary>
    /// Ids unique for the whole process, from 1 upwards; they keep counting across sessions.
    /// </summary>
    public static class IdGenerater
    {
        private static long value;

        public static long GenerateId()
        {
            return Interlocked.Increment(ref value);
        }
    }
}
