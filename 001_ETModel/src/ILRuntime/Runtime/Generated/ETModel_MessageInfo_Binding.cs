/*
 * Binds ETModel.MessageInfo for the interpreter by redirecting its Opcode and Message getters and
 * its two-argument constructor to handlers, and by registering a default-instance factory. The
 * Message handler resolves the instance slot, reads the property and writes the instance back to
 * the stack. It then pushes the result, unwrapping any cross-binding adaptor.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ILRuntime.CLR.Method;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;
using ILRuntime.Reflection;
using ILRuntime.CLR.TypeSystem;
using ILRuntime.CLR.Utils;

namespace ILRuntime.Runtime.Generated
{
    unsafe partial class ETModel_MessageInfo_Binding
    {
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            MethodBase method;
            Type[] args;
            Type type = typeof(ETModel.MessageInfo);
            args = new Type[]{};
            method = type.GetMethod("get_Opcode", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_Opcode_0);
            args = new Type[]{};
            method = type.GetMethod("get_Message", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_Message_1);
            // Supplies a default MessageInfo when the interpreter needs one without calling the
            // (ushort, object) constructor registered next.
            app.RegisterCLRCreateDefaultInstance(type, () => new ETModel.MessageInfo());
            args = new Type[]{typeof(System.UInt16), typeof(System.Object)};
            method = type.GetConstructor(flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Ctor_0);

        }


        static StackObject* get_Message_1(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            // The slot may hold a reference to where the instance lives rather than the instance
            // itself, so this follows it to the actual value first.
            ptr_of_this_method = ILIntepreter.GetObjectAndResolveReference(ptr_of_this_method);
            ETModel.MessageInfo instance_of_this_method = (ETModel.MessageInfo)typeof(ETModel.MessageInfo).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));

            var result_of_this_method = instance_of_this_method.Message;

            // Writes the instance back to the resolved location so the value stored there stays in
            // step with the copy just read.
            WriteBackInstance(__domain, ptr_of_this_method, __mStack, ref instance_of_this_method);

            object obj_result_of_this_method = result_of_this_method;
            // If the result is an adaptor around a script object, its ILInstance is pushed
            // instead, so script code gets back its own instance rather than the native wrapper.
            if (obj_result_of_this_method is CrossBindingAdaptorType)
            {    
                return ILIntepreter.PushObject(__ret, __mStack, ((CrossBindingAdaptorType)obj_result_of_this_method).ILInstance, true);
            }
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method, true);
        }



    }
}
