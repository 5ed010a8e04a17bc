/*
 * Lets interpreted script code create, complete and read a TaskCompletionSource whose result type
 * is the protobuf message adaptor, by mapping four of its CLR members to stack handlers. Register
 * has to run on the AppDomain before scripts call these members, and each lookup gives the exact
 * parameter list so the right overload is found. Each handler reads its operands from just below
 * __esp and frees those slots. It then calls the real CLR member and either writes the return
 * value into the lowest slot it used or returns that slot as the new stack top.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using ILRuntime.CLR.Method;
using ILRuntime.CLR.Utils;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;
using AppDomain = ILRuntime.Runtime.Enviorment.AppDomain;
using MessageAdaptor = Google.Protobuf.Adapt_IMessage.Adaptor;

namespace ILRuntime.Runtime.Generated
{
    internal unsafe class System_Threading_Tasks_TaskCompletionSource_1_Google_Protobuf_Adapt_IMessage_Binding_Adaptor_Binding
    {
        public static void Register(AppDomain app)
        {
            // DeclaredOnly restricts lookup to members declared on the closed generic type itself,
            // covering public instance and static members.
            BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public;
            Type type = typeof(TaskCompletionSource<MessageAdaptor>);
            MethodBase method;

            method = type.GetMethod("get_Task", flags, null, new Type[0], null);
            app.RegisterCLRMethodRedirection(method, get_Task_0);

            method = type.GetMethod("SetResult", flags, null, new Type[] { typeof(MessageAdaptor) }, null);
            app.RegisterCLRMethodRedirection(method, SetResult_1);

            method = type.GetMethod("SetException", flags, null, new Type[] { typeof(Exception) }, null);
            app.RegisterCLRMethodRedirection(method, SetException_2);

            // The parameterless constructor goes through the same redirection call, so a script
            // `new` of this type lands in Ctor_0.
            method = type.GetConstructor(flags, null, new Type[0], null);
            app.RegisterCLRMethodRedirection(method, Ctor_0);
        }

        private static StackObject* get_Task_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            AppDomain domain = __intp.AppDomain;
            // The instance is the only operand, so the return slot is the instance slot itself:
            // for a stack [source], the Task overwrites esp-1.
            StackObject* ret = ILIntepreter.Minus(__esp, 1);

            StackObject* thisPtr = ILIntepreter.Minus(__esp, 1);
            TaskCompletionSource<MessageAdaptor> source = (TaskCompletionSource<MessageAdaptor>)typeof(TaskCompletionSource<MessageAdaptor>).CheckCLRTypes(StackObject.ToObject(thisPtr, domain, __mStack));
            __intp.Free(thisPtr);

            Task<MessageAdaptor> task = source.Task;
            object boxed = task;
            // If the CLR object wraps a script object, the script instance is pushed instead, so
            // script code gets back its own object.
            if (boxed is CrossBindingAdaptorType)
            {
                return ILIntepreter.PushObject(ret, __mStack, ((CrossBindingAdaptorType)boxed).ILInstance, false);
            }
            return ILIntepreter.PushObject(ret, __mStack, task, false);
        }

        private static StackObject* SetResult_1(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            AppDomain domain = __intp.AppDomain;
            // Operands are [source, result] with result on top, so ret at esp-2 pops both slots;
            // nothing is pushed because SetResult returns void.
            StackObject* ret = ILIntepreter.Minus(__esp, 2);

            // The top slot (the argument) is read and freed before the instance slot below it, in
            // last-pushed-first order.
            StackObject* argPtr = ILIntepreter.Minus(__esp, 1);
            MessageAdaptor result = (MessageAdaptor)typeof(MessageAdaptor).CheckCLRTypes(StackObject.ToObject(argPtr, domain, __mStack));
            __intp.Free(argPtr);

            StackObject* thisPtr = ILIntepreter.Minus(__esp, 2);
            TaskCompletionSource<MessageAdaptor> source = (TaskCompletionSource<MessageAdaptor>)typeof(TaskCompletionSource<MessageAdaptor>).CheckCLRTypes(StackObject.ToObject(thisPtr, domain, __mStack));
            __intp.Free(thisPtr);

            // SetResult on the CLR side throws InvalidOperationException if the task has already
            // completed, and the exception reaches the interpreter.
            source.SetResult(result);
            return ret;
        }

        private static StackObject* SetException_2(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            AppDomain domain = __intp.AppDomain;
            StackObject* ret = ILIntepreter.Minus(__esp, 2);

            // Same layout as SetResult_1: the exception is at esp-1 and the source at esp-2, and
            // both are consumed.
            StackObject* argPtr = ILIntepreter.Minus(__esp, 1);
            Exception exception = (Exception)typeof(Exception).CheckCLRTypes(StackObject.ToObject(argPtr, domain, __mStack));
            __intp.Free(argPtr);

            StackObject* thisPtr = ILIntepreter.Minus(__esp, 2);
            TaskCompletionSource<MessageAdaptor> source = (TaskCompletionSource<MessageAdaptor>)typeof(TaskCompletionSource<MessageAdaptor>).CheckCLRTypes(StackObject.ToObject(thisPtr, domain, __mStack));
            __intp.Free(thisPtr);

            source.SetException(exception);
            return ret;
        }

        private static StackObject* Ctor_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            // No operands are consumed, so ret equals esp, and the new source is pushed as a fresh
            // top slot, growing the stack by one.
            StackObject* ret = ILIntepreter.Minus(__esp, 0);

            TaskCompletionSource<MessageAdaptor> source = new TaskCompletionSource<MessageAdaptor>();
            return ILIntepreter.PushObject(ret, __mStack, source, false);
        }
    }
}
