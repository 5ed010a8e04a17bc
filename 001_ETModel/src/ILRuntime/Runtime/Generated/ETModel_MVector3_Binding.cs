/*
 * Registers interpreter redirections for the X, Y and Z property getters of ETModel.MVector3, so
 * script calls to them run the named native handlers instead of going through reflection. Each
 * getter is found by its accessor name with an empty parameter list.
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
    unsafe partial class ETModel_MVector3_Binding
    {
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            // DeclaredOnly limits lookups to members declared on the type itself, so an inherited
            // getter with the same name would not be found.
            BindingFlags flag = BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            MethodBase method;
            Type[] args;
            Type type = typeof(ETModel.MVector3);
            args = new Type[]{};
            method = type.GetMethod("get_X", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_X_0);
            args = new Type[]{};
            method = type.GetMethod("get_Y", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_Y_1);
            args = new Type[]{};
            method = type.GetMethod("get_Z", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_Z_2);

        }
    }
}
