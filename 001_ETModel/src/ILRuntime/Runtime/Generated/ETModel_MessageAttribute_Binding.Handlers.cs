/*
 * Reads Opcode from a MessageAttribute instance for interpreted code and puts the value into the
 * receiver's slot on the stack.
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
    unsafe partial class ETModel_MessageAttribute_Binding
    {
        static StackObject* get_Opcode_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            ETModel.MessageAttribute instance_of_this_method = (ETModel.MessageAttribute)typeof(ETModel.MessageAttribute).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            // The receiver slot is freed once the object is held in a local, and is then reused
            // for the result.
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.Opcode;

            // PushObject writes Opcode at esp minus one and returns the slot above it as the new
            // top.
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }
    }
}
