/*
 * Lets interpreted script code call TaskAwaiter<MainPlayer> members through native stack handlers
 * instead of reflection. Register binds the IsCompleted getter and GetResult to get_IsCompleted_0
 * and GetResult_1 and registers a default-value factory. GetResult_1 reads the awaiter from the
 * top slot, calls GetResult, returns the struct copy through WriteBackInstance, and pushes the
 * MainPlayer result where the receiver was.
 */
namespace ILRuntime.Runtime.Generated
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Reflection;
    using global::ILRuntime.CLR.Method;
    using global::ILRuntime.CLR.Utils;
    using global::ILRuntime.Runtime.Intepreter;
    using global::ILRuntime.Runtime.Stack;

    unsafe partial class System_Runtime_CompilerServices_TaskAwaiter_1_MainPlayer_Binding
    {
        public static void Register(global::ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            // Only members declared directly on TaskAwaiter<MainPlayer> are searched, whether
            // public static or instance.
            var binding_flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            Type __type = typeof(global::System.Runtime.CompilerServices.TaskAwaiter<global::ETModel.MainPlayer>);
            MethodBase __method;

            __method = __type.GetMethod("get_IsCompleted", binding_flags, null, new Type[] { }, null);
            app.RegisterCLRMethodRedirection(__method, get_IsCompleted_0);

            // The empty Type array matches the GetResult overload without parameters.
            __method = __type.GetMethod("GetResult", binding_flags, null, new Type[] { }, null);
            app.RegisterCLRMethodRedirection(__method, GetResult_1);

            // The interpreter uses this factory when it needs a zero value of the awaiter struct.
            app.RegisterCLRCreateDefaultInstance(__type, () => { return default(global::System.Runtime.CompilerServices.TaskAwaiter<global::ETModel.MainPlayer>); });
        }

        static unsafe StackObject* GetResult_1(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            global::ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // The receiver is the only stack input, so its slot, one below esp, also takes the
            // result.
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);
            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            // The slot can hold a reference to the awaiter, so it is resolved before conversion.
            ptr_of_this_method = ILIntepreter.GetObjectAndResolveReference(ptr_of_this_method);
            global::System.Runtime.CompilerServices.TaskAwaiter<global::ETModel.MainPlayer> instance_of_this_method = (global::System.Runtime.CompilerServices.TaskAwaiter<global::ETModel.MainPlayer>)typeof(global::System.Runtime.CompilerServices.TaskAwaiter<global::ETModel.MainPlayer>).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));

            // A faulted or canceled task makes this call throw rather than return a MainPlayer.
            var result_of_this_method = instance_of_this_method.GetResult();

            // The value-type awaiter goes back by ref with the slot it came from, before that slot
            // is overwritten.
            WriteBackInstance(__domain, ptr_of_this_method, __mStack, ref instance_of_this_method);

            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }
    }
}
