/*
 * Redirects MessageDispatherComponent.RegisterHandler to the RegisterHandler_0 stack handler so
 * script code does not invoke it through reflection.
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
    unsafe partial class ETModel_MessageDispatherComponent_Binding
    {
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            MethodBase method;
            Type[] args;
            Type type = typeof(ETModel.MessageDispatherComponent);
            // Only the overload taking a ushort followed by an IMHandler is matched, and the order
            // of types in args must match the declared parameter order.
            args = new Type[]{typeof(System.UInt16), typeof(ETModel.IMHandler)};
            method = type.GetMethod("RegisterHandler", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, RegisterHandler_0);

        }
    }
}
