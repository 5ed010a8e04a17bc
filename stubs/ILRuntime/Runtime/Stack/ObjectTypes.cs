// Stand-in for ILRuntime (see README.md): what a slot of the interpreter's stack holds.
namespace ILRuntime.Runtime.Stack
{
    public enum ObjectTypes
    {
        Null,
        /// <summary>
        /// The value is in the managed stack at the slot's Value.
        /// </summary>
        Object,
        /// <summary>
        /// The slot points at another slot (a value type's this, passed by reference).
        /// </summary>
        StackObjectReference,
    }
}
