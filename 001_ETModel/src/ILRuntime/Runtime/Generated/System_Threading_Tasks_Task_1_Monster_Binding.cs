/*
 * Lets script code await a Task of Monster by mapping its GetAwaiter to GetAwaiter_0 in the given
 * AppDomain. The handler converts the top stack slot to the CLR task, frees the slot and pushes
 * task.GetAwaiter() into it. The stack therefore keeps its height across the call.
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
    internal unsafe class System_Threading_Tasks_Task_1_Monster_Binding
    {
        public static void Register(AppDomain app)
        {
            BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public;
            System.Type type = typeof(Task<ETModel.Monster>);

            MethodBase method = type.GetMethod("GetAwaiter", flags, null, new System.Type[0], null);
            app.RegisterCLRMethodRedirection(method, GetAwaiter_0);
        }

        private static StackObject* GetAwaiter_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            AppDomain domain = __intp.AppDomain;
            // For a stack [task], esp-1 holds the task; the same slot is reused for the result, so
            // ret and thisPtr coincide.
            StackObject* ret = ILIntepreter.Minus(__esp, 1);

            StackObject* thisPtr = ILIntepreter.Minus(__esp, 1);
            Task<ETModel.Monster> task = (Task<ETModel.Monster>)typeof(Task<ETModel.Monster>).CheckCLRTypes(StackObject.ToObject(thisPtr, domain, __mStack));
            __intp.Free(thisPtr);

            TaskAwaiter<ETModel.Monster> awaiter = task.GetAwaiter();
            return ILIntepreter.PushObject(ret, __mStack, awaiter, false);
        }
    }
}
