/*
 * Routes two members of the non-generic Task, the static Factory getter and GetAwaiter, to stack
 * handlers, so script code can reach the shared TaskFactory and await plain tasks. Register must
 * run on the AppDomain first. The two handlers differ in stack use. The static getter takes no
 * operands and pushes one value. GetAwaiter consumes the task slot and writes the awaiter back
 * into it.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ILRuntime.CLR.Method;
using ILRuntime.CLR.Utils;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;
using AppDomain = ILRuntime.Runtime.Enviorment.AppDomain;

namespace ILRuntime.Runtime.Generated
{
    internal unsafe class System_Threading_Tasks_Task_Binding
    {
        public static void Register(AppDomain app)
        {
            BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public;
            System.Type type = typeof(Task);
            MethodBase method;

            method = type.GetMethod("get_Factory", flags, null, new System.Type[0], null);
            app.RegisterCLRMethodRedirection(method, get_Factory_0);

            method = type.GetMethod("GetAwaiter", flags, null, new System.Type[0], null);
            app.RegisterCLRMethodRedirection(method, GetAwaiter_1);
        }

        private static StackObject* get_Factory_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            // get_Factory is static and has no operands, so ret equals esp and the factory is
            // pushed as a new top slot, raising the depth by one.
            StackObject* ret = ILIntepreter.Minus(__esp, 0);

            TaskFactory factory = Task.Factory;
            object boxed = factory;
            // A result that wraps a script object is unwrapped to its script instance before being
            // pushed, so scripts see their own type.
            if (boxed is CrossBindingAdaptorType)
            {
                return ILIntepreter.PushObject(ret, __mStack, ((CrossBindingAdaptorType)boxed).ILInstance, false);
            }
            return ILIntepreter.PushObject(ret, __mStack, factory, false);
        }

        private static StackObject* GetAwaiter_1(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            AppDomain domain = __intp.AppDomain;
            // The task is the only operand at esp-1; the result-less TaskAwaiter is written into
            // that slot, leaving the depth unchanged.
            StackObject* ret = ILIntepreter.Minus(__esp, 1);

            StackObject* thisPtr = ILIntepreter.Minus(__esp, 1);
            Task task = (Task)typeof(Task).CheckCLRTypes(StackObject.ToObject(thisPtr, domain, __mStack));
            __intp.Free(thisPtr);

            TaskAwaiter awaiter = task.GetAwaiter();
            return ILIntepreter.PushObject(ret, __mStack, awaiter, false);
        }
    }
}
