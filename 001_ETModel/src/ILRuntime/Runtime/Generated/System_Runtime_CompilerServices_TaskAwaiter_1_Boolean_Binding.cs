/*
 * Registers native redirections for the IsCompleted getter and GetResult of TaskAwaiter<bool>,
 * plus a default-value factory, so interpreted code awaiting a bool task calls get_IsCompleted_0
 * and GetResult_1 directly.
 */
namespace ILRuntime.Runtime.Generated
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Reflection;

    unsafe partial class System_Runtime_CompilerServices_TaskAwaiter_1_Boolean_Binding
    {
        public static void Register(global::ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            // DeclaredOnly restricts the search to members declared on TaskAwaiter<bool> itself.
            var binding_flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            Type __type = typeof(global::System.Runtime.CompilerServices.TaskAwaiter<System.Boolean>);
            MethodBase __method;

            __method = __type.GetMethod("get_IsCompleted", binding_flags, null, new Type[] { }, null);
            app.RegisterCLRMethodRedirection(__method, get_IsCompleted_0);

            __method = __type.GetMethod("GetResult", binding_flags, null, new Type[] { }, null);
            app.RegisterCLRMethodRedirection(__method, GetResult_1);

            // Gives the interpreter default(TaskAwaiter<bool>) when it needs a zero value of the
            // struct.
            app.RegisterCLRCreateDefaultInstance(__type, () => { return default(global::System.Runtime.CompilerServices.TaskAwaiter<System.Boolean>); });
        }
    }
}
