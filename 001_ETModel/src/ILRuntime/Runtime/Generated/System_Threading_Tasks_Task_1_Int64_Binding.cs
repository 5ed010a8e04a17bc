/*
 * Gives interpreted code a real TaskAwaiter for a Task of long by redirecting GetAwaiter to
 * GetAwaiter_0. Register needs the AppDomain before scripts call it. The handler reads the task
 * from the top slot, frees it and pushes the awaiter back into that slot.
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
    internal unsafe class System_Threading_Tasks_Task_1_Int64_Binding
    {
        public static void Register(AppDomain app)
        {
            BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public;
            System.Type type = typeof(Task<long>);

            MethodBase method = type.GetMethod("GetAwaiter", flags, null, new System.Type[0], null);
            app.RegisterCLRMethodRedirection(method, GetAwaiter_0);
        }

        private static StackObject* GetAwaiter_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            AppDomain domain = __intp.AppDomain;
            // With one operand, ret and the instance pointer are both esp-1, so the awaiter takes
            // the task's place and the stack depth is unchanged.
            StackObject* ret = ILIntepreter.Minus(__esp, 1);

            StackObject* thisPtr = ILIntepreter.Minus(__esp, 1);
            Task<long> task = (Task<long>)typeof(Task<long>).CheckCLRTypes(StackObject.ToObject(thisPtr, domain, __mStack));
            __intp.Free(thisPtr);

            TaskAwaiter<long> awaiter = task.GetAwaiter();
            return ILIntepreter.PushObject(ret, __mStack, awaiter, false);
        }
    }
}
