/*
 * Gives interpreted script code read and write access to the static float field PingComponent.Ping
 * without reflection. Register finds the field and registers a getter and a setter delegate for it
 * with the AppDomain.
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
    unsafe class ETModel_PingComponent_Binding
    {
        static CLRFieldGetterDelegate pingGetter;
        static CLRFieldSetterDelegate pingSetter;


        public ETModel_PingComponent_Binding()
        {
        }

        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            // Static is among the flags, which is what lets GetField find the static Ping field.
            BindingFlags flag = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            FieldInfo field;
            Type[] args;
            Type type = typeof(ETModel.PingComponent);

            field = type.GetField("Ping", flag);
            app.RegisterCLRFieldGetter(field, get_Ping_0);
            app.RegisterCLRFieldSetter(field, set_Ping_0);
        }

        /// <summary>
        /// Ping is static, so the instance passed in o is ignored and the value is read from the
        /// class itself.
        /// </summary>
        static object get_Ping_0(ref object o)
        {
            return ETModel.PingComponent.Ping;
        }
        /// <summary>
        /// v must be a boxed float; any other boxed numeric type fails the unboxing cast.
        /// </summary>
        static void set_Ping_0(ref object o, object v)
        {
            ETModel.PingComponent.Ping = (System.Single)v;
        }
    }
}
