// Stand-in for ILRuntime (see README.md): namespaces that the bindings import and use nothing from.
namespace ILRuntime.Reflection
{
    internal static class Namespace
    {
    }
}

namespace ILRuntime.CLR.TypeSystem
{
    internal static class Namespace
    {
    }
}

namespace ILRuntime.Runtime.Other
{
    internal static class Namespace
    {
    }
}

namespace ILRuntime.Runtime.Reflection
{
    internal static class Namespace
    {
    }
}
