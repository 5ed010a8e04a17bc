/*
 * Lets scripts running in the ILRuntime interpreter read the static GameNoticeConfig.Instance
 * property by calling the real getter directly rather than through reflection. Register binds that
 * getter to get_Instance_0, which the interpreter then calls with its evaluation stack whenever
 * script code reads Instance.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ILRuntime.Runtime.Generated
{
    unsafe class ETModel_GameNoticeConfig_Binding
    {
        public unsafe static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            System.Reflection.MethodBase method;
            Type[] args;
            Type type = typeof(ETModel.GameNoticeConfig);
            args = new Type[]{};
            // get_Instance is the getter method behind the Instance property, and the empty args
            // array selects the overload that takes no parameters.
            method = type.GetMethod("get_Instance", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_Instance_0);
        }

        static ILRuntime.Runtime.Stack.StackObject* get_Instance_0(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            // The getter takes no arguments, so Minus(__esp, 0) is the current stack top and the
            // result is written there.
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 0);

            var result_of_this_method = ETModel.GameNoticeConfig.Instance;

            object obj_result_of_this_method = result_of_this_method;
            // An adaptor wraps an object defined in script code, so pushing its ILInstance gives
            // the script its own instance rather than the wrapper.
            if(obj_result_of_this_method is ILRuntime.Runtime.Enviorment.CrossBindingAdaptorType)
            {    
                return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, ((ILRuntime.Runtime.Enviorment.CrossBindingAdaptorType)obj_result_of_this_method).ILInstance);
            }
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }
    }
}
