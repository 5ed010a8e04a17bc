// Stand-in for ILRuntime (see README.md): the bound CLR member a redirection is called for.
namespace ILRuntime.CLR.Method
{
    /// <summary>
    /// The bindings do not read it; the interpreter passes null.
    /// </summary>
    public class CLRMethod
    {
    }
}
