/*
 * Routes script calls of GetAwaiter on a Task of the protobuf message adaptor to a CLR handler, so
 * an await in interpreted code receives a real TaskAwaiter. Register maps the reflected method to
 * GetAwaiter_0. The handler converts the task from the top stack slot, frees that slot and pushes
 * the awaiter into it.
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
    internal unsafe class System_Threading_Tasks_Task_1_Google_Protobuf_Adapt_IMessage_Binding_Adaptor_Binding
    {
        public static void Register(AppDomain app)
        {
            BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public;
            System.Type type = typeof(Task<Google.Protobuf.Adapt_IMessage.Adaptor>);

            MethodBase method = type.GetMethod("GetAwaiter", flags, null, new System.Type[0], null);
            app.RegisterCLRMethodRedirection(method, GetAwaiter_0);
        }

        private static StackObject* GetAwaiter_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            AppDomain domain = __intp.AppDomain;
            // The task is the only operand, so for a stack [task] the awaiter replaces it at esp-1
            // and the stack depth stays the same.
            StackObject* ret = ILIntepreter.Minus(__esp, 1);

            StackObject* thisPtr = ILIntepreter.Minus(__esp, 1);
            Task<Google.Protobuf.Adapt_IMessage.Adaptor> task = (Task<Google.Protobuf.Adapt_IMessage.Adaptor>)typeof(Task<Google.Protobuf.Adapt_IMessage.Adaptor>).CheckCLRTypes(StackObject.ToObject(thisPtr, domain, __mStack));
            __intp.Free(thisPtr);

            TaskAwaiter<Google.Protobuf.Adapt_IMessage.Adaptor> awaiter = task.GetAwaiter();
            return ILIntepreter.PushObject(ret, __mStack, awaiter, false);
        }
    }
}
