/*
 * Makes the interpreter route script calls to OpcodeTypeComponent.GetOpcode(Type) to the
 * GetOpcode_0 stub instead of invoking the method by reflection. Register finds the method by name
 * and its single Type parameter and registers the redirection on the given AppDomain.
 */
using System;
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
    unsafe partial class ETModel_OpcodeTypeComponent_Binding
    {
        static CLRRedirectionDelegate getOpcodeRedirection;
        public ETModel_OpcodeTypeComponent_Binding()
        {
        }

        public static unsafe void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            MethodBase method;
            Type[] args;
            Type type = typeof(ETModel.OpcodeTypeComponent);
            // Only the overload taking one System.Type is matched; DeclaredOnly excludes inherited
            // members.
            args = new Type[]{typeof(System.Type)};
            method = type.GetMethod("GetOpcode", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetOpcode_0);
        }


    }
}
