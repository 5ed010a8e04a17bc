// Stand-in for ILRuntime (see README.md): an object of a type defined in the interpreted code.
namespace ILRuntime.Runtime.Intepreter
{
    /// <summary>
    /// The hot-update code runs as compiled code here, so an instance carries nothing of its own.
    /// </summary>
    public class ILTypeInstance
    {
    }
}
