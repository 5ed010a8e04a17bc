/*
 * Lets interpreted ILRuntime script code call members of ETModel.FightActor directly instead of
 * through reflection. Register looks up each FightActor method and field by name and exact
 * parameter types, then ties it to a static handler in this class. Every method handler follows
 * the same stack protocol. Arguments are read from the top of the interpreter stack downwards
 * (last argument at esp-1, the instance beneath them), and each slot is freed after it is read.
 * The handler then invokes the real member and either writes the result into the instance's old
 * slot or returns that slot as the new stack top. Field access goes through small getter and
 * setter functions that cast a boxed object.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using ILRuntime.CLR.Method;
using ILRuntime.CLR.Utils;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;

namespace ILRuntime.Runtime.Generated
{
    unsafe partial class ETModel_FightActor_Binding
    {
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate methodRedirection0;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate methodRedirection1;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate methodRedirection2;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate methodRedirection3;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate methodRedirection4;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate methodRedirection5;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate methodRedirection6;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate methodRedirection7;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate methodRedirection8;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate methodRedirection9;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate methodRedirection10;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate methodRedirection11;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate methodRedirection12;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate methodRedirection13;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate methodRedirection14;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate methodRedirection15;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate methodRedirection16;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate methodRedirection17;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate methodRedirection18;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate methodRedirection19;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate methodRedirection20;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate methodRedirection21;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate methodRedirection22;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate methodRedirection23;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate methodRedirection24;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate methodRedirection25;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate methodRedirection26;
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate methodRedirection27;
        static ILRuntime.Runtime.Enviorment.CLRFieldGetterDelegate fieldGetter0;
        static ILRuntime.Runtime.Enviorment.CLRFieldSetterDelegate fieldSetter0;
        static ILRuntime.Runtime.Enviorment.CLRFieldGetterDelegate fieldGetter1;
        static ILRuntime.Runtime.Enviorment.CLRFieldSetterDelegate fieldSetter1;


        /// <summary>
        /// Runs once per AppDomain and pairs each reflected member with its handler. Each lookup
        /// must name the compiler-generated accessor (get_X, set_X) for properties, because a
        /// property is reached through those methods and not through its own name.
        /// </summary>
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            // DeclaredOnly limits the search to members declared on FightActor itself, so
            // inherited members are not found here. Public excludes non-public members. Instance
            // and Static are both needed because a flag set without either matches nothing.
            BindingFlags flag = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            System.Reflection.MethodBase method;
            System.Reflection.FieldInfo field;
            System.Type[] args;
            Type type = typeof(ETModel.FightActor);

            // An empty argument list selects the parameterless overload. Getters and
            // PlayWhiteLighting are matched this way.
            args = new Type[]{};
            method = type.GetMethod("get_ActorType", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_ActorType_0);

            args = new Type[]{};
            method = type.GetMethod("get_Pos", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_Pos_1);

            args = new Type[]{};
            method = type.GetMethod("get_OpenStatistics", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_OpenStatistics_2);

            // GetMethod matches parameter types exactly, so UpdateShield is found only with a
            // single Int32 parameter. A long or float overload would not match.
            args = new Type[]{typeof(System.Int32)};
            method = type.GetMethod("UpdateShield", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, UpdateShield_3);

            args = new Type[]{typeof(System.Int32)};
            method = type.GetMethod("UpdateTp", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, UpdateTp_4);

            args = new Type[]{};
            method = type.GetMethod("get_IsBoss", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_IsBoss_5);

            args = new Type[]{};
            method = type.GetMethod("get_Tp", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_Tp_6);

            args = new Type[]{typeof(System.String)};
            method = type.GetMethod("AddBuffTag", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, AddBuffTag_7);

            // The closed generic type must match the parameter exactly. A Dictionary with other
            // key or value types, or an IDictionary parameter, would not be selected.
            args = new Type[]{typeof(System.Collections.Generic.Dictionary<System.Int32, ETModel.BuffInfo>)};
            method = type.GetMethod("UpdateBuff", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, UpdateBuff_8);

            args = new Type[]{typeof(System.Int32)};
            method = type.GetMethod("set_Pos", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_Pos_9);

            args = new Type[]{};
            method = type.GetMethod("get_Index", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_Index_10);

            args = new Type[]{typeof(System.Int32)};
            method = type.GetMethod("set_Index", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_Index_11);

            args = new Type[]{};
            method = type.GetMethod("PlayWhiteLighting", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, PlayWhiteLighting_12);

            // The argument types must be listed in declaration order. (float, float, Vector3)
            // picks a different overload than (Vector3, float, float) would.
            args = new Type[]{typeof(System.Single), typeof(System.Single), typeof(UnityEngine.Vector3)};
            method = type.GetMethod("Repel", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Repel_13);

            args = new Type[]{typeof(System.Single), typeof(System.String)};
            method = type.GetMethod("Frozen", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Frozen_14);

            args = new Type[]{typeof(System.Single), typeof(System.Single), typeof(System.String)};
            method = type.GetMethod("Immortal", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Immortal_15);

            args = new Type[]{};
            method = type.GetMethod("get_TPGrowth", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_TPGrowth_16);

            args = new Type[]{};
            method = type.GetMethod("get_MaxTp", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_MaxTp_17);

            args = new Type[]{};
            method = type.GetMethod("get_IsSummon", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_IsSummon_18);

            args = new Type[]{};
            method = type.GetMethod("get_HeadIcon", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_HeadIcon_19);

            args = new Type[]{};
            method = type.GetMethod("get_HeadIconBg", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_HeadIconBg_20);

            args = new Type[]{typeof(System.Int32)};
            method = type.GetMethod("set_OffestPos", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_OffestPos_21);

            // The setter for ActorType takes the enum type itself, so the lookup uses
            // E_MonsterType and not its underlying integer type.
            args = new Type[]{typeof(ETModel.E_MonsterType)};
            method = type.GetMethod("set_ActorType", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_ActorType_22);

            args = new Type[]{typeof(System.String)};
            method = type.GetMethod("set_HeadIcon", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_HeadIcon_23);

            args = new Type[]{typeof(System.String)};
            method = type.GetMethod("set_HeadIconBg", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_HeadIconBg_24);

            args = new Type[]{typeof(System.Int32)};
            method = type.GetMethod("set_MaxTp", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_MaxTp_25);

            args = new Type[]{typeof(System.Int32)};
            method = type.GetMethod("set_Tp", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_Tp_26);

            args = new Type[]{typeof(System.Int32)};
            method = type.GetMethod("set_TPGrowth", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_TPGrowth_27);


            // Fields use the same flag set, so Depth and FightCamera must be public fields
            // declared on FightActor. Both a getter and a setter are registered so script reads
            // and writes are each handled by the functions at the end of this class.
            field = type.GetField("Depth", flag);
            app.RegisterCLRFieldGetter(field, get_Depth_0);
            app.RegisterCLRFieldSetter(field, set_Depth_0);
            field = type.GetField("FightCamera", flag);
            app.RegisterCLRFieldGetter(field, get_FightCamera_1);
            app.RegisterCLRFieldSetter(field, set_FightCamera_1);


        }


        /// <summary>
        /// Getter handler: it consumes one slot (the instance) and produces one value. The result
        /// therefore lands where the instance was, and the stack depth is unchanged overall.
        /// </summary>
        static StackObject* get_ActorType_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // The return slot is the same as the instance slot at esp-1. For example, with esp at
            // slot 10, the instance is read from slot 9 and the result is written back into slot
            // 9.
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            // ToObject turns the stack entry into a CLR object, and CheckCLRTypes adapts it to
            // FightActor. The explicit cast throws InvalidCastException for a different type. A
            // null instance passes the cast but fails with NullReferenceException at the property
            // access below.
            ETModel.FightActor instance_of_this_method = (ETModel.FightActor)typeof(ETModel.FightActor).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            // The slot is freed before the result is pushed, so the same slot can be reused for
            // the return value.
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.ActorType;

            // PushObject stores the result in __ret and returns the new stack top just above it.
            // The property value reaches it through an object parameter.
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// Two-slot void call: the string argument sits on top at esp-1 and the instance at esp-2.
        /// Both are consumed and nothing is pushed, so __ret is esp-2. With esp at 10, the tag is
        /// read from 9, the instance from 8, and the returned top is 8.
        /// </summary>
        static StackObject* AddBuffTag_7(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            // Arguments are read from the top down, the reverse of the order in which the script
            // pushed them, so the last parameter is always taken first.
            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.String _tag = (System.String)typeof(System.String).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            ETModel.FightActor instance_of_this_method = (ETModel.FightActor)typeof(ETModel.FightActor).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            // A null tag is passed through unchanged. Whatever AddBuffTag does with it happens
            // inside FightActor.
            instance_of_this_method.AddBuffTag(_tag);

            // Returning __ret without pushing anything drops both consumed slots, which matches a
            // method returning void.
            return __ret;
        }

        /// <summary>
        /// Same two-slot layout as AddBuffTag: the dictionary is at esp-1 and the instance at
        /// esp-2. The returned top removes both.
        /// </summary>
        static StackObject* UpdateBuff_8(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            // The cast requires the object to be exactly this Dictionary type or null. A
            // dictionary with different type arguments throws InvalidCastException here, before
            // UpdateBuff runs.
            System.Collections.Generic.Dictionary<System.Int32, ETModel.BuffInfo> _buffInfos = (System.Collections.Generic.Dictionary<System.Int32, ETModel.BuffInfo>)typeof(System.Collections.Generic.Dictionary<System.Int32, ETModel.BuffInfo>).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            ETModel.FightActor instance_of_this_method = (ETModel.FightActor)typeof(ETModel.FightActor).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            instance_of_this_method.UpdateBuff(_buffInfos);

            return __ret;
        }

        /// <summary>
        /// Parameterless void call: only the instance slot is consumed. Returning esp-1 pops it and
        /// leaves nothing behind.
        /// </summary>
        static StackObject* PlayWhiteLighting_12(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            ETModel.FightActor instance_of_this_method = (ETModel.FightActor)typeof(ETModel.FightActor).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            instance_of_this_method.PlayWhiteLighting();

            return __ret;
        }

        /// <summary>
        /// Same getter protocol as get_ActorType: read and free the instance at esp-1, then push
        /// the string into that slot.
        /// </summary>
        static StackObject* get_HeadIcon_19(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            ETModel.FightActor instance_of_this_method = (ETModel.FightActor)typeof(ETModel.FightActor).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.HeadIcon;

            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// Identical in shape to get_HeadIcon, reading HeadIconBg instead.
        /// </summary>
        static StackObject* get_HeadIconBg_20(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            ETModel.FightActor instance_of_this_method = (ETModel.FightActor)typeof(ETModel.FightActor).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.HeadIconBg;

            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// Property setters behave like two-slot void methods: the new value is on top, the
        /// instance is below it, and both are popped.
        /// </summary>
        static StackObject* set_ActorType_22(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            // The enum value arrives as an object from ToObject, and the explicit cast unboxes it
            // to E_MonsterType. That cast throws if the boxed value is not of that enum type.
            ETModel.E_MonsterType value = (ETModel.E_MonsterType)typeof(ETModel.E_MonsterType).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            ETModel.FightActor instance_of_this_method = (ETModel.FightActor)typeof(ETModel.FightActor).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            // The assignment goes through the property setter, so any logic inside FightActor's
            // set_ActorType runs here.
            instance_of_this_method.ActorType = value;

            return __ret;
        }

        /// <summary>
        /// Same setter layout as set_ActorType: the string value is at esp-1 and the instance at
        /// esp-2. A null string is accepted by the reference cast and assigned as is.
        /// </summary>
        static StackObject* set_HeadIcon_23(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.String value = (System.String)typeof(System.String).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            ETModel.FightActor instance_of_this_method = (ETModel.FightActor)typeof(ETModel.FightActor).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            instance_of_this_method.HeadIcon = value;

            return __ret;
        }

        /// <summary>
        /// Mirrors set_HeadIcon for HeadIconBg, with the same two-slot pop and no pushed result.
        /// </summary>
        static StackObject* set_HeadIconBg_24(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.String value = (System.String)typeof(System.String).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            ETModel.FightActor instance_of_this_method = (ETModel.FightActor)typeof(ETModel.FightActor).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            instance_of_this_method.HeadIconBg = value;

            return __ret;
        }



        /// <summary>
        /// Field getter: the owning object arrives by reference as object and is cast to
        /// FightActor. The Int32 field is returned boxed. A null owner throws
        /// NullReferenceException on the field access.
        /// </summary>
        static object get_Depth_0(ref object o)
        {
            return ((ETModel.FightActor)o).Depth;
        }
        /// <summary>
        /// Unboxing requires the boxed value to be exactly Int32. A boxed long or float in v throws
        /// InvalidCastException, and a null v throws NullReferenceException.
        /// </summary>
        static void set_Depth_0(ref object o, object v)
        {
            ((ETModel.FightActor)o).Depth = (System.Int32)v;
        }
        /// <summary>
        /// Returns the Camera reference stored in FightCamera, which may be null if it was never
        /// set.
        /// </summary>
        static object get_FightCamera_1(ref object o)
        {
            return ((ETModel.FightActor)o).FightCamera;
        }
        /// <summary>
        /// The reference cast accepts null, so scripts can clear FightCamera. Any non-Camera object
        /// throws InvalidCastException before the field is written.
        /// </summary>
        static void set_FightCamera_1(ref object o, object v)
        {
            ((ETModel.FightActor)o).FightCamera = (UnityEngine.Camera)v;
        }


    }
}
