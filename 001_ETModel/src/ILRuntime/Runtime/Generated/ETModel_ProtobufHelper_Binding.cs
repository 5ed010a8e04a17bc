/*
 * Redirects script calls to the static ProtobufHelper.FromBytes(Type, byte[], int, int) and
 * ToBytes(object) to the stubs FromBytes_0 and ToBytes_1. Register finds each method by name and
 * exact parameter list and registers it with the AppDomain. ToBytes_1 reads the message from the
 * one argument slot, converts it and frees the slot. It then calls the helper and pushes the
 * resulting bytes back into that slot.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ILRuntime.Reflection;
using ILRuntime.CLR.TypeSystem;
using ILRuntime.CLR.Method;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;
using ILRuntime.Runtime.Other;
using ILRuntime.Runtime;
using ILRuntime.CLR.Utils;

namespace ILRuntime.Runtime.Generated
{
    unsafe partial class ETModel_ProtobufHelper_Binding
    {
        static CLRRedirectionDelegate fromBytesRedirection;
        static CLRRedirectionDelegate toBytesRedirection;
        public ETModel_ProtobufHelper_Binding()
        {
        }

        public static unsafe void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            MethodBase method;
            Type[] args;
            Type type = typeof(ETModel.ProtobufHelper);
            // The four-type array selects the FromBytes overload that takes a Type, a byte array
            // and two ints.
            args = new Type[]{typeof(System.Type), typeof(System.Byte[]), typeof(System.Int32), typeof(System.Int32)};
            method = type.GetMethod("FromBytes", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, FromBytes_0);
            args = new Type[]{typeof(System.Object)};
            method = type.GetMethod("ToBytes", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, ToBytes_1);
        }

        static StackObject* ToBytes_1(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // A static call with one argument uses one slot, so the result overwrites the message
            // argument.
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            // The target type is object, so any stored value is accepted as the message.
            System.Object message = (System.Object)typeof(System.Object).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            // Unlike the getter stubs, no adaptor check is made on the result; it is pushed as
            // returned.
            var result_of_this_method = global::ETModel.ProtobufHelper.ToBytes(message);

            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }


    }
}
