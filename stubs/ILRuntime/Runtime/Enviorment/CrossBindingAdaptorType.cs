// Stand-in for ILRuntime (see README.md): a CLR object that wraps an object of the interpreted code.
using ILRuntime.Runtime.Intepreter;

namespace ILRuntime.Runtime.Enviorment
{
    public interface CrossBindingAdaptorType
    {
        /// <summary>
        /// The wrapped object of the interpreted code.
        /// </summary>
        ILTypeInstance ILInstance { get; }
    }
}
