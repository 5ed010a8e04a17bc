/*
 * Lets interpreted script code call two members of ETModel.NetworkComponent, the MessagePacker
 * getter and Create(IPEndPoint), through direct stubs instead of reflection. Register looks each
 * method up by name and exact parameter types and hands it to the AppDomain together with its
 * stub. When script code then calls the member, the stub reads the arguments off the interpreter
 * stack and frees those slots. It then calls the real member and pushes the result where the
 * lowest argument was. The stubs only take effect once Register has been called on the AppDomain.
 */
using System;
using System.Collections.Generic;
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
    unsafe class ETModel_NetworkComponent_Binding
    {
        static CLRRedirectionDelegate getMessagePackerRedirection;
        static CLRRedirectionDelegate createRedirection;
        public ETModel_NetworkComponent_Binding()
        {
        }

        public static unsafe void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            // DeclaredOnly limits the lookup to members declared on NetworkComponent itself, so an
            // inherited member with the same name is not matched; public and non-public, static
            // and instance members are all searched.
            BindingFlags flag = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            MethodBase method;
            Type[] args;
            Type type = typeof(ETModel.NetworkComponent);
            args = new Type[]{};
            method = type.GetMethod("get_MessagePacker", flag, null, args, null);
            // The getter is looked up by its compiled accessor name with an empty parameter list.
            app.RegisterCLRMethodRedirection(method, get_MessagePacker_0);
            // Matching on this exact parameter array picks the Create overload that takes one
            // IPEndPoint.
            args = new Type[]{typeof(System.Net.IPEndPoint)};
            method = type.GetMethod("Create", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Create_1);
        }

        static StackObject* get_MessagePacker_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // The getter uses one stack slot, the instance, so the result is written back into
            // that same slot just below the stack top.
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            // CheckCLRTypes turns the stored stack value into the CLR NetworkComponent before the
            // cast.
            ETModel.NetworkComponent instance_of_this_method = (ETModel.NetworkComponent)typeof(ETModel.NetworkComponent).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            // The slot is freed once its object has been read, so __ret can reuse it for the
            // result.
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.MessagePacker;

            object obj_result_of_this_method = result_of_this_method;
            // If the packer is an adaptor wrapping a script-side object, the wrapped ILInstance is
            // pushed, so script code gets its own object back rather than the adaptor.
            if(obj_result_of_this_method is CrossBindingAdaptorType)
            {    
                return ILIntepreter.PushObject(__ret, __mStack, ((CrossBindingAdaptorType)obj_result_of_this_method).ILInstance);
            }
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        static StackObject* Create_1(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // Two slots are in use, the instance at __esp-2 and the address at __esp-1, and the
            // result goes into the lower one, the instance slot.
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            // Arguments are read from the top down, so the last argument, the address, is taken
            // first.
            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.Net.IPEndPoint address = (System.Net.IPEndPoint)typeof(System.Net.IPEndPoint).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            ETModel.NetworkComponent instance_of_this_method = (ETModel.NetworkComponent)typeof(ETModel.NetworkComponent).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.Create(address);

            // No adaptor check is made here; the returned object is pushed as it is.
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }


    }
}
