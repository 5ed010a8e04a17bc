/*
 * Lets interpreted code set and read MainPlayer state and call its movement and skill methods.
 * Each handler reads its arguments from the top of the evaluation stack downward, so the last
 * declared argument comes first and the receiver last. It frees every slot it reads and then makes
 * the call. For a void call it returns the lowest consumed slot; otherwise it pushes the result
 * into that slot.
 */
using System;
using System.Collections.Generic;
using ILRuntime.CLR.Method;
using ILRuntime.CLR.Utils;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;

namespace ILRuntime.Runtime.Generated
{
    unsafe partial class ETModel_MainPlayer_Binding
    {
        static StackObject* set_MoveEnable_1(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // The receiver and one argument are consumed, so after the call the stack starts at
            // esp minus two; returning that pointer with nothing pushed drops both slots.
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            // The value argument was pushed last, so it sits on top at esp minus one, with the
            // receiver below it at esp minus two.
            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.Boolean @value = (System.Boolean)typeof(System.Boolean).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            ETModel.MainPlayer instance_of_this_method = (ETModel.MainPlayer)typeof(ETModel.MainPlayer).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            // The assignment comes after both slots are freed; the receiver and the value are
            // already in locals.
            instance_of_this_method.MoveEnable = @value;

            return __ret;
        }

        static StackObject* EnableMoveDelay_2(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.Single @delay = (System.Single)typeof(System.Single).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            ETModel.MainPlayer instance_of_this_method = (ETModel.MainPlayer)typeof(ETModel.MainPlayer).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            // The receiver and delay are already off the stack when the call runs; the method
            // returns nothing, so __ret is handed back as is.
            instance_of_this_method.EnableMoveDelay(@delay);

            return __ret;
        }

        static StackObject* get_MsgSpeed_6(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // For a getter only the receiver is consumed, so the result lands at esp minus one.
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            ETModel.MainPlayer instance_of_this_method = (ETModel.MainPlayer)typeof(ETModel.MainPlayer).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.MsgSpeed;

            // PushObject stores the property value in the receiver's old slot and returns the
            // pointer just above it, which becomes the new stack top.
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        static StackObject* get_MsgState_7(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            ETModel.MainPlayer instance_of_this_method = (ETModel.MainPlayer)typeof(ETModel.MainPlayer).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.MsgState;

            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        static StackObject* UseSpeedUpSkill_8(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            // speed is an Int32 on the top slot and is read before the receiver at esp minus two.
            System.Int32 @speed = (System.Int32)typeof(System.Int32).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            ETModel.MainPlayer instance_of_this_method = (ETModel.MainPlayer)typeof(ETModel.MainPlayer).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            instance_of_this_method.UseSpeedUpSkill(@speed);

            return __ret;
        }

        static StackObject* FindPath_9(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // Three slots are consumed: the receiver at esp minus three, endPos at esp minus two
            // and npcRadius at esp minus one. Returning esp minus three drops all of them.
            StackObject* __ret = ILIntepreter.Minus(__esp, 3);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.Single @npcRadius = (System.Single)typeof(System.Single).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            // endPos is a Vector3 read out of its slot as an object and cast; its slot is then
            // freed like any other.
            UnityEngine.Vector3 @endPos = (UnityEngine.Vector3)typeof(UnityEngine.Vector3).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 3);
            ETModel.MainPlayer instance_of_this_method = (ETModel.MainPlayer)typeof(ETModel.MainPlayer).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            // The arguments are passed in declared order, endPos then npcRadius, which is the
            // reverse of the order they were read.
            instance_of_this_method.FindPath(@endPos, @npcRadius);

            return __ret;
        }
    }
}
