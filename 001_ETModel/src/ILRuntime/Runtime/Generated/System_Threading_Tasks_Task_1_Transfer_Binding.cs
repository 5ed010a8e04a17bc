/*
 * Redirects GetAwaiter on a Task of Transfer to GetAwaiter_0 so an await in interpreted code works
 * on a CLR TaskAwaiter. Register must run on the AppDomain before use. The handler turns the top
 * stack slot into the CLR task, frees the slot and pushes the awaiter back at that position.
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
    internal unsafe class System_Threading_Tasks_Task_1_Transfer_Binding
    {
        public static void Register(AppDomain app)
        {
            BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public;
            System.Type type = typeof(Task<ETModel.Transfer>);

            MethodBase method = type.GetMethod("GetAwaiter", flags, null, new System.Type[0], null);
            app.RegisterCLRMethodRedirection(method, GetAwaiter_0);
        }

        private static StackObject* GetAwaiter_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            AppDomain domain = __intp.AppDomain;
            // The task is the only operand at esp-1, and the awaiter overwrites that same slot, so
            // one value goes in and one comes out.
            StackObject* ret = ILIntepreter.Minus(__esp, 1);

            StackObject* thisPtr = ILIntepreter.Minus(__esp, 1);
            Task<ETModel.Transfer> task = (Task<ETModel.Transfer>)typeof(Task<ETModel.Transfer>).CheckCLRTypes(StackObject.ToObject(thisPtr, domain, __mStack));
            __intp.Free(thisPtr);

            TaskAwaiter<ETModel.Transfer> awaiter = task.GetAwaiter();
            return ILIntepreter.PushObject(ret, __mStack, awaiter, false);
        }
    }
}
