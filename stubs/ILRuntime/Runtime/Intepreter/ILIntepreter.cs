// Stand-in for ILRuntime (see README.md): the interpreter's stack and its call of a bound CLR member.
using System;
using System.Collections.Generic;
using System.Reflection;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Stack;

namespace ILRuntime.Runtime.Intepreter
{
    /// <summary>
    /// A stack of slots with a managed stack beside it (slot i keeps its value at index i). The
    /// interpreted code runs compiled here, so the stack serves the calls of registered
    /// redirections.
    /// </summary>
    public unsafe class ILIntepreter
    {
        private readonly StackObject[] stack = new StackObject[64];
        private readonly object[] mStack = new object[64];

        public ILIntepreter(ILRuntime.Runtime.Enviorment.AppDomain domain)
        {
            this.AppDomain = domain;
        }

        public ILRuntime.Runtime.Enviorment.AppDomain AppDomain { get; }

        public static StackObject* Minus(StackObject* a, int b)
        {
            return a - b;
        }

        /// <summary>
        /// Stores obj in the slot (the value stays boxed either way) and gives back the slot
        /// above it.
        /// </summary>
        public static StackObject* PushObject(StackObject* esp, IList<object> mStack, object obj, bool isBox = false)
        {
            esp->ObjectType = obj == null ? ObjectTypes.Null : ObjectTypes.Object;
            mStack[esp->Value] = obj;
            return esp + 1;
        }

        /// <summary>
        /// The slot that a reference slot points at; any other slot itself.
        /// </summary>
        public static StackObject* GetObjectAndResolveReference(StackObject* esp)
        {
            return esp->ObjectType == ObjectTypes.StackObjectReference ? esp->Reference : esp;
        }

        /// <summary>
        /// Empties the slot, so the stack keeps no reference to its value.
        /// </summary>
        public void Free(StackObject* esp)
        {
            if (esp->ObjectType == ObjectTypes.Object)
            {
                this.mStack[esp->Value] = null;
            }
            esp->ObjectType = ObjectTypes.Null;
        }

        /// <summary>
        /// A call of a bound CLR member as interpreted code makes it: the instance (a value type in
        /// a local, passed by reference to it) and the arguments are pushed, the member's
        /// redirection runs, and the result is read from the slot where the instance or first
        /// argument was. Throws when the redirection leaves the stack anywhere else. A constructor
        /// given an instance fills that value type in place (not newobj); a call that returns
        /// nothing on a value type gives back the local as the call left it.
        /// </summary>
        public object Call(MethodBase method, object instance, params object[] args)
        {
            CLRRedirectionDelegate redirection = this.AppDomain.RedirectMap[method];
            Array.Clear(this.mStack);
            fixed (StackObject* bottom = this.stack)
            {
                for (int i = 0; i < this.stack.Length; i++)
                {
                    bottom[i] = new StackObject { ObjectType = ObjectTypes.Null, Value = i };
                }
                StackObject* esp = bottom;
                StackObject* frame = esp;
                bool isNewObj = method.IsConstructor && instance == null;
                if (!method.IsStatic && !isNewObj)
                {
                    if (method.DeclaringType.IsValueType)
                    {
                        StackObject* local = esp;
                        esp = frame = PushObject(esp, this.mStack, instance);
                        esp->ObjectType = ObjectTypes.StackObjectReference;
                        esp->Reference = local;
                        esp++;
                    }
                    else
                    {
                        esp = PushObject(esp, this.mStack, instance);
                    }
                }
                foreach (object arg in args)
                {
                    esp = PushObject(esp, this.mStack, arg);
                }

                StackObject* top = redirection(this, esp, this.mStack, null, isNewObj);
                bool returns = isNewObj || (!method.IsConstructor && ((MethodInfo)method).ReturnType != typeof(void));
                if (top != frame + (returns ? 1 : 0))
                {
                    throw new InvalidOperationException($"the redirection of {method.DeclaringType.Name}.{method.Name} left the stack at slot {top - bottom}, the call expects {frame - bottom + (returns ? 1 : 0)}");
                }
                if (returns)
                {
                    return StackObject.ToObject(frame, this.AppDomain, this.mStack);
                }
                return method.DeclaringType.IsValueType && !method.IsStatic ? this.mStack[0] : null;
            }
        }
    }
}
