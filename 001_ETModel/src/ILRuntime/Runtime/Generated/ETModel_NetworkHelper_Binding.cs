/*
 * Gives interpreted script code a direct stub for the static NetworkHelper.ToIPEndPoint(GateIP),
 * so the call skips reflection. Register binds the method, found by name and its single GateIP
 * parameter, to ToIPEndPoint_0. The stub reads the GateIP from the one argument slot, converts it
 * and frees the slot. It then calls the helper and pushes the returned endpoint back into that
 * slot.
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
    unsafe class ETModel_NetworkHelper_Binding
    {
        static CLRRedirectionDelegate toIPEndPointRedirection;
        public ETModel_NetworkHelper_Binding()
        {
        }

        public static unsafe void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            MethodBase method;
            Type[] args;
            Type type = typeof(ETModel.NetworkHelper);
            // Only the overload taking exactly one GateIP is matched; DeclaredOnly keeps inherited
            // members out of the lookup.
            args = new Type[]{typeof(ETModel.GateIP)};
            method = type.GetMethod("ToIPEndPoint", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, ToIPEndPoint_0);
        }

        static StackObject* ToIPEndPoint_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // A static call with one argument uses one slot, so the result replaces the GateIP
            // argument.
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            ETModel.GateIP host = (ETModel.GateIP)typeof(ETModel.GateIP).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = global::ETModel.NetworkHelper.ToIPEndPoint(host);

            object obj_result_of_this_method = result_of_this_method;
            // An adaptor result is unwrapped to its ILInstance so script code sees the script-side
            // object, not the CLR wrapper.
            if(obj_result_of_this_method is CrossBindingAdaptorType)
            {    
                return ILIntepreter.PushObject(__ret, __mStack, ((CrossBindingAdaptorType)obj_result_of_this_method).ILInstance);
            }
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }


    }
}
