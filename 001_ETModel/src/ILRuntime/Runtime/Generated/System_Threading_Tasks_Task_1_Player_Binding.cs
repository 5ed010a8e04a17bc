/*
 * Binds GetAwaiter of a Task of Player to a handler, letting script code await it through the CLR
 * TaskAwaiter. Register looks up the parameterless overload and registers GetAwaiter_0 with the
 * AppDomain. The handler reads and frees the top slot holding the task, then pushes the awaiter in
 * its place.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ILRuntime.CLR.Method;
using ILRuntime.CLR.Utils;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;
using AppDomain = ILRuntime.Runtime.Enviorment.AppDomain;

namespace ILRuntime.Runtime.Generated
{
    internal unsafe class System_Threading_Tasks_Task_1_Player_Binding
    {
        public static void Register(AppDomain app)
        {
            BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public;
            System.Type type = typeof(Task<ETModel.Player>);

            MethodBase method = type.GetMethod("GetAwaiter", flags, null, new System.Type[0], null);
            app.RegisterCLRMethodRedirection(method, GetAwaiter_0);
        }

        private static StackObject* GetAwaiter_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            AppDomain domain = __intp.AppDomain;
            // The single operand sits at esp-1; the return value goes into that slot, so stack
            // depth does not change.
            StackObject* ret = ILIntepreter.Minus(__esp, 1);

            StackObject* thisPtr = ILIntepreter.Minus(__esp, 1);
            Task<ETModel.Player> task = (Task<ETModel.Player>)typeof(Task<ETModel.Player>).CheckCLRTypes(StackObject.ToObject(thisPtr, domain, __mStack));
            __intp.Free(thisPtr);

            TaskAwaiter<ETModel.Player> awaiter = task.GetAwaiter();
            return ILIntepreter.PushObject(ret, __mStack, awaiter, false);
        }
    }
}
