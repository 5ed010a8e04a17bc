// Stand-in for ILRuntime (see README.md): one slot of the interpreter's stack.
using System.Collections.Generic;

namespace ILRuntime.Runtime.Stack
{
    /// <summary>
    /// Every value lives in the managed stack (boxed, for value types); Value is the slot's index
    /// there and never changes. A reference slot keeps the slot it points at in Reference.
    /// </summary>
    public unsafe struct StackObject
    {
        public ObjectTypes ObjectType;
        public int Value;
        public StackObject* Reference;

        /// <summary>
        /// The value of the slot, or of the slot it refers to.
        /// </summary>
        public static object ToObject(StackObject* esp, ILRuntime.Runtime.Enviorment.AppDomain appdomain, IList<object> mStack)
        {
            while (esp->ObjectType == ObjectTypes.StackObjectReference)
            {
                esp = esp->Reference;
            }
            return esp->ObjectType == ObjectTypes.Null ? null : mStack[esp->Value];
        }
    }
}
