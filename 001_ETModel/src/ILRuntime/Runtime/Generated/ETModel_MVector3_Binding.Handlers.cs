/*
 * Exposes the X, Y and Z getters of MVector3 to interpreted code. Each handler takes the receiver
 * from the top slot, frees that slot, reads one component and pushes it where the receiver was, so
 * the call leaves the stack depth unchanged.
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
    unsafe partial class ETModel_MVector3_Binding
    {
        static StackObject* get_X_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // One slot (the receiver) is consumed and one value is returned, so the result is
            // written at esp minus one and overwrites the receiver.
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            ETModel.MVector3 instance_of_this_method = (ETModel.MVector3)typeof(ETModel.MVector3).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            // The object is already held in a local, so freeing the slot here does not affect the
            // read below.
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.X;

            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        static StackObject* get_Y_1(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            ETModel.MVector3 instance_of_this_method = (ETModel.MVector3)typeof(ETModel.MVector3).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            // Same order as in get_X_0: read the receiver, free its slot, then read the component.
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.Y;

            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        static StackObject* get_Z_2(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            ETModel.MVector3 instance_of_this_method = (ETModel.MVector3)typeof(ETModel.MVector3).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.Z;

            // The pushed value replaces the receiver, so the caller sees one slot on the stack,
            // holding Z.
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }
    }
}
