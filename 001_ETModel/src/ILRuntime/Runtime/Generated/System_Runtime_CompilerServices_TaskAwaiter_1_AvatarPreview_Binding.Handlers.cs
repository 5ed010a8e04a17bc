/*
 * Gives interpreted code the IsCompleted flag of a TaskAwaiter over AvatarPreview. The handler
 * follows the receiver slot to the stored awaiter struct, reads the flag on a local copy, and
 * stores the copy back into the managed-object stack. It then pushes the flag where the receiver
 * was, so the stack depth stays the same.
 */
using System;
using System.Collections.Generic;
using ILRuntime.CLR.Method;
using ILRuntime.CLR.Utils;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;

namespace ILRuntime.Runtime.Generated
{
    unsafe partial class System_Runtime_CompilerServices_TaskAwaiter_1_AvatarPreview_Binding
    {
        static StackObject* get_IsCompleted_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            // Resolving follows a reference slot to the awaiter's own slot; without it the
            // write-back would use the wrong index.
            ptr_of_this_method = ILIntepreter.GetObjectAndResolveReference(ptr_of_this_method);
            System.Runtime.CompilerServices.TaskAwaiter<ETModel.AvatarPreview> instance_of_this_method = (System.Runtime.CompilerServices.TaskAwaiter<ETModel.AvatarPreview>)typeof(System.Runtime.CompilerServices.TaskAwaiter<ETModel.AvatarPreview>).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));

            var result_of_this_method = instance_of_this_method.IsCompleted;

            WriteBackInstance(__domain, ptr_of_this_method, __mStack, ref instance_of_this_method);

            // Only the receiver was consumed, so the bool takes over esp minus one and the
            // returned pointer is the new top.
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// Stores the value, as the call left it, back into the slot it was read from.
        /// </summary>
        static void WriteBackInstance(ILRuntime.Runtime.Enviorment.AppDomain __domain, StackObject* ptr_of_this_method, IList<object> __mStack, ref System.Runtime.CompilerServices.TaskAwaiter<ETModel.AvatarPreview> instance_of_this_method)
        {
            __mStack[ptr_of_this_method->Value] = instance_of_this_method;
        }
    }
}
