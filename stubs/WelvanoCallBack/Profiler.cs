// Stand-in for the WelvanoCallBack assembly (see README.md): Profiler, the state the instrumentation hooks read.
using System.Collections.Generic;
using DalvaVik;

namespace WelvanoCallBack
{
    public static class Profiler
    {
        internal static IUWASample _inst;
        internal static int _mainThreadId;
        internal static bool _record;
        internal static bool _useGot;
        internal static bool _enableObjSample;

        /// <summary>
        /// The sample ids recorded, in order.
        /// </summary>
        public static readonly List<int> Recorded = new List<int>();

        /// <summary>
        /// An instrumented method with this sample id was entered: recorded while recording is on
        /// and the sampler (in auto mode) keeps the id.
        /// </summary>
        public static bool Sample(int sampleId)
        {
            if (!_record || (_inst != null && !_inst.RecordId(sampleId)))
            {
                return false;
            }
            Recorded.Add(sampleId);
            return true;
        }
    }
}
