/*
 * Binds the ip and port property getters of ETModel.GateIP to direct delegates for interpreted
 * scripts. It also registers a factory that returns default(GateIP) when the interpreter needs a
 * default instance of the type. get_ip_0 reads the instance from the stack, takes its ip, writes
 * the instance back through WriteBackInstance and then pushes the result.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ILRuntime.CLR.Utils;

namespace ILRuntime.Runtime.Generated
{
    unsafe partial class ETModel_GateIP_Binding
    {
        public unsafe static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            System.Reflection.MethodBase method;
            Type[] args;
            Type type = typeof(ETModel.GateIP);
            args = new Type[]{};
            method = type.GetMethod("get_ip", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_ip_0);
            args = new Type[]{};
            method = type.GetMethod("get_port", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_port_1);

            app.RegisterCLRCreateDefaultInstance(type, new ILRuntime.Runtime.Enviorment.CLRCreateDefaultInstanceDelegate(() =>
            {
                return default(ETModel.GateIP);
            }));
        }

        static ILRuntime.Runtime.Stack.StackObject* get_ip_0(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            // The getter's only stack argument is the instance itself, so the result replaces it
            // at __esp - 1.
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            // The slot may hold a reference to another location rather than the object itself, so
            // it is resolved first to make the read use the actual instance.
            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.GetObjectAndResolveReference(ptr_of_this_method);
            ETModel.GateIP instance_of_this_method = (ETModel.GateIP)typeof(ETModel.GateIP).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));

            var result_of_this_method = instance_of_this_method.ip;
            WriteBackInstance(__domain, ptr_of_this_method, __mStack, ref instance_of_this_method);

            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }
    }
}
