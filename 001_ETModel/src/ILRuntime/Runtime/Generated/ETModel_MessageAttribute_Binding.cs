/*
 * Registers a redirection for the Opcode getter of ETModel.MessageAttribute, so interpreted code
 * reading that property calls the get_Opcode_0 handler. The getter is matched by its accessor name
 * with no parameters, and DeclaredOnly keeps inherited getters out of the lookup.
 */
using System;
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
    unsafe partial class ETModel_MessageAttribute_Binding
    {
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            MethodBase method;
            Type[] args;
            Type type = typeof(ETModel.MessageAttribute);
            args = new Type[]{};
            method = type.GetMethod("get_Opcode", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_Opcode_0);

        }
    }
}
