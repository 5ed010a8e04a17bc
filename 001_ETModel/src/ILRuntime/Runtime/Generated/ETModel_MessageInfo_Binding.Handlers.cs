/*
 * Reads Opcode from MessageInfo values and constructs them for interpreted code. The getter
 * resolves the receiver slot, reads Opcode, writes the value back through WriteBackInstance and
 * pushes the result. The constructor reads opcode and message and builds a MessageInfo. For a
 * newobj it pushes the result; otherwise it stores it into the local that the slot below its
 * arguments refers to.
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
    unsafe partial class ETModel_MessageInfo_Binding
    {
        static StackObject* get_Opcode_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            // The receiver slot may be a reference to where the MessageInfo lives; resolving it
            // gives the slot whose Value indexes the managed-object stack for the write-back.
            ptr_of_this_method = ILIntepreter.GetObjectAndResolveReference(ptr_of_this_method);
            ETModel.MessageInfo instance_of_this_method = (ETModel.MessageInfo)typeof(ETModel.MessageInfo).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));

            var result_of_this_method = instance_of_this_method.Opcode;

            // The write-back stores the local copy, as it stands after the getter ran, into the
            // slot it came from.
            WriteBackInstance(__domain, ptr_of_this_method, __mStack, ref instance_of_this_method);

            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        static StackObject* Ctor_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // Two arguments are consumed, opcode at esp minus two and message at esp minus one; a
            // newobj result goes at esp minus two.
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.Object @message = (System.Object)typeof(System.Object).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            System.UInt16 @opcode = (System.UInt16)typeof(System.UInt16).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = new ETModel.MessageInfo(@opcode, @message);
            // A constructor called on a local (not by newobj) fills the local that the slot below
            // the arguments refers to, and leaves nothing on the stack.
            if (!isNewObj)
            {
                // With the arguments at esp minus one and esp minus two, this moves __ret to esp
                // minus three, the slot that refers to the local being initialised.
                __ret--;
                WriteBackInstance(__domain, ILIntepreter.GetObjectAndResolveReference(__ret), __mStack, ref result_of_this_method);
                return __ret;
            }

            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// Stores the value, as the call left it, back into the slot it was read from.
        /// </summary>
        static void WriteBackInstance(ILRuntime.Runtime.Enviorment.AppDomain __domain, StackObject* ptr_of_this_method, IList<object> __mStack, ref ETModel.MessageInfo instance_of_this_method)
        {
            // The resolved slot's Value is an index into the managed-object stack, so the struct
            // is replaced there rather than in the unmanaged slot.
            __mStack[ptr_of_this_method->Value] = instance_of_this_method;
        }
    }
}
