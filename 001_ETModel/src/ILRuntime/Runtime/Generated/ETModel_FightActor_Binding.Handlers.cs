/*
 * Call handlers that let interpreted hot-update code read and write FightActor members and call
 * its methods without reflection. Each handler finds its arguments on the interpreter stack: the
 * instance is deepest and the last argument is on top at __esp minus 1. It converts each slot with
 * CheckCLRTypes and frees it, then makes the real call. Getters push their result into the slot
 * where the instance sat and return the new top. Setters and void methods return that slot itself,
 * so the caller's stack shrinks by the instance plus its arguments. CLRBindings.Initialize reaches
 * these handlers through this class's Register.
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
    unsafe partial class ETModel_FightActor_Binding
    {
        /// <summary>
        /// Handler for reading Pos. It uses a single stack slot, the FightActor itself, so __ret
        /// and the instance slot are both __esp minus 1.
        /// </summary>
        static StackObject* get_Pos_1(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            // StackObject.ToObject needs the domain to turn a stack slot back into the object it
            // refers to.
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // The result will overwrite the instance slot, so the read leaves one value on the
            // stack where there was one argument.
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            ETModel.FightActor instance_of_this_method = (ETModel.FightActor)typeof(ETModel.FightActor).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            // The slot is freed as soon as its value is read, before the call, so the result can
            // take its place.
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.Pos;

            // PushObject stores the value at __ret and returns the slot just past it, which the
            // interpreter takes as its new top.
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// Reads OpenStatistics with the same one-slot layout as get_Pos_1.
        /// </summary>
        static StackObject* get_OpenStatistics_2(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            // The cast throws InvalidCastException if the slot holds something other than a
            // FightActor. A null instance passes the cast and throws NullReferenceException at the
            // member access.
            ETModel.FightActor instance_of_this_method = (ETModel.FightActor)typeof(ETModel.FightActor).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.OpenStatistics;

            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// Handler for the void method UpdateShield(int). It uses two slots: the instance at __esp
        /// minus 2 and shield on top at __esp minus 1.
        /// </summary>
        static StackObject* UpdateShield_3(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // __ret is the instance slot. Returning it unchanged drops both slots and leaves
            // nothing behind, since the method has no result.
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            // For an interpreted call actor.UpdateShield(30), this top slot holds 30.
            System.Int32 @shield = (System.Int32)typeof(System.Int32).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            // The instance is read after the argument because the caller pushed it first, so it
            // sits deeper.
            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            ETModel.FightActor instance_of_this_method = (ETModel.FightActor)typeof(ETModel.FightActor).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            instance_of_this_method.UpdateShield(@shield);

            return __ret;
        }

        /// <summary>
        /// Handler for UpdateTp(int), laid out like UpdateShield_3: tp on top, the instance
        /// beneath, nothing pushed back.
        /// </summary>
        static StackObject* UpdateTp_4(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.Int32 @tp = (System.Int32)typeof(System.Int32).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            ETModel.FightActor instance_of_this_method = (ETModel.FightActor)typeof(ETModel.FightActor).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            // By this point both slots are freed, and only the converted locals are used.
            instance_of_this_method.UpdateTp(@tp);

            return __ret;
        }

        /// <summary>
        /// Reads IsBoss. PushObject writes the value into the instance's slot, so the property read
        /// leaves exactly one stack entry.
        /// </summary>
        static StackObject* get_IsBoss_5(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            ETModel.FightActor instance_of_this_method = (ETModel.FightActor)typeof(ETModel.FightActor).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.IsBoss;

            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// Reads Tp with the one-slot layout, in which the instance slot becomes the result slot.
        /// </summary>
        static StackObject* get_Tp_6(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            ETModel.FightActor instance_of_this_method = (ETModel.FightActor)typeof(ETModel.FightActor).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.Tp;

            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// Handler for assigning Pos. The new int value is on top, and the instance is beneath it
        /// at __esp minus 2.
        /// </summary>
        static StackObject* set_Pos_9(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // Returning __ret removes both the value and the instance, since an assignment leaves
            // nothing on the stack.
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.Int32 @value = (System.Int32)typeof(System.Int32).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            ETModel.FightActor instance_of_this_method = (ETModel.FightActor)typeof(ETModel.FightActor).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            // For example, interpreted actor.Pos = 3 pushes actor and then 3. The slot at __esp
            // minus 1 gives 3, and the instance comes from __esp minus 2.
            instance_of_this_method.Pos = @value;

            return __ret;
        }

        /// <summary>
        /// Reads Index with the same stack use as get_Pos_1.
        /// </summary>
        static StackObject* get_Index_10(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            ETModel.FightActor instance_of_this_method = (ETModel.FightActor)typeof(ETModel.FightActor).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.Index;

            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// Assigns Index, laid out like set_Pos_9: value at __esp minus 1, instance at __esp minus
        /// 2, nothing returned.
        /// </summary>
        static StackObject* set_Index_11(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.Int32 @value = (System.Int32)typeof(System.Int32).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            ETModel.FightActor instance_of_this_method = (ETModel.FightActor)typeof(ETModel.FightActor).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            instance_of_this_method.Index = @value;

            return __ret;
        }

        /// <summary>
        /// Handler for Repel, whose parameters are t, distance and des, in that order.
        /// </summary>
        static StackObject* Repel_13(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // It uses four slots, the instance plus three arguments, and all are dropped because
            // Repel returns nothing.
            StackObject* __ret = ILIntepreter.Minus(__esp, 4);

            // Arguments come off in reverse. The last parameter, des, is on top, so the reads go
            // des, distance, t, and then the instance at __esp minus 4.
            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            // The Vector3 comes out of the slot as an object and is unboxed by the cast.
            UnityEngine.Vector3 @des = (UnityEngine.Vector3)typeof(UnityEngine.Vector3).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            System.Single @distance = (System.Single)typeof(System.Single).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 3);
            System.Single @t = (System.Single)typeof(System.Single).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 4);
            ETModel.FightActor instance_of_this_method = (ETModel.FightActor)typeof(ETModel.FightActor).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            // Here the locals go back into declaration order. t and distance are both float, so if
            // they were swapped, no type error would show it.
            instance_of_this_method.Repel(@t, @distance, @des);

            return __ret;
        }

        /// <summary>
        /// Handler for Frozen(t, strColor). It uses three slots: strColor on top, t beneath it, and
        /// the instance at __esp minus 3.
        /// </summary>
        static StackObject* Frozen_14(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 3);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            // A null string passes the cast as null and reaches Frozen unchanged.
            System.String @strColor = (System.String)typeof(System.String).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            System.Single @t = (System.Single)typeof(System.Single).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 3);
            ETModel.FightActor instance_of_this_method = (ETModel.FightActor)typeof(ETModel.FightActor).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            instance_of_this_method.Frozen(@t, @strColor);

            return __ret;
        }

        /// <summary>
        /// Handler for Immortal(time, size, strColor). Its four slots are read from the top down as
        /// strColor, size, time, and then the instance.
        /// </summary>
        static StackObject* Immortal_15(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 4);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.String @strColor = (System.String)typeof(System.String).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            System.Single @size = (System.Single)typeof(System.Single).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 3);
            System.Single @time = (System.Single)typeof(System.Single).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 4);
            ETModel.FightActor instance_of_this_method = (ETModel.FightActor)typeof(ETModel.FightActor).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            // time and size are both float, so only slot order keeps them apart: time comes from
            // __esp minus 3 and size from __esp minus 2.
            instance_of_this_method.Immortal(@time, @size, @strColor);

            return __ret;
        }

        /// <summary>
        /// Reads TPGrowth with the one-slot layout, in which the instance slot becomes the result.
        /// </summary>
        static StackObject* get_TPGrowth_16(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            ETModel.FightActor instance_of_this_method = (ETModel.FightActor)typeof(ETModel.FightActor).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.TPGrowth;

            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// Reads MaxTp. Like the other reads, it frees the instance slot before the call and then
        /// reuses it for the value.
        /// </summary>
        static StackObject* get_MaxTp_17(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            ETModel.FightActor instance_of_this_method = (ETModel.FightActor)typeof(ETModel.FightActor).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.MaxTp;

            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// Reads IsSummon with the same one-slot layout.
        /// </summary>
        static StackObject* get_IsSummon_18(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            ETModel.FightActor instance_of_this_method = (ETModel.FightActor)typeof(ETModel.FightActor).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.IsSummon;

            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// Assigns OffestPos, spelled as FightActor declares it. The int value is on top and the
        /// instance is below it.
        /// </summary>
        static StackObject* set_OffestPos_21(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.Int32 @value = (System.Int32)typeof(System.Int32).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            ETModel.FightActor instance_of_this_method = (ETModel.FightActor)typeof(ETModel.FightActor).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            instance_of_this_method.OffestPos = @value;

            return __ret;
        }

        /// <summary>
        /// Assigns MaxTp with two slots: the value at __esp minus 1 and the instance at __esp minus
        /// 2.
        /// </summary>
        static StackObject* set_MaxTp_25(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.Int32 @value = (System.Int32)typeof(System.Int32).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            ETModel.FightActor instance_of_this_method = (ETModel.FightActor)typeof(ETModel.FightActor).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            instance_of_this_method.MaxTp = @value;

            return __ret;
        }

        /// <summary>
        /// Assigns Tp directly, by the same two-slot pattern.
        /// </summary>
        static StackObject* set_Tp_26(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.Int32 @value = (System.Int32)typeof(System.Int32).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            ETModel.FightActor instance_of_this_method = (ETModel.FightActor)typeof(ETModel.FightActor).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            instance_of_this_method.Tp = @value;

            return __ret;
        }

        /// <summary>
        /// Assigns TPGrowth, laid out like the other int setters.
        /// </summary>
        static StackObject* set_TPGrowth_27(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.Int32 @value = (System.Int32)typeof(System.Int32).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            ETModel.FightActor instance_of_this_method = (ETModel.FightActor)typeof(ETModel.FightActor).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            instance_of_this_method.TPGrowth = @value;

            // Like every assignment handler here, it returns __ret, leaving the caller's stack two
            // slots shorter.
            return __ret;
        }
    }
}
