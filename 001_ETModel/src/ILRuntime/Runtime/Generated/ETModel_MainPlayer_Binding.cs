/*
 * Lets interpreted script code reach ETModel.MainPlayer through direct stack-based handlers
 * instead of reflection. Register looks up each accessor and method by name and parameter types
 * and maps it to a handler. It also maps four delegate fields to getter and setter pairs. Each
 * method handler reads its instance and arguments off the interpreter stack from the top down and
 * frees those slots. It then calls the native member and writes any result into the lowest
 * consumed slot. Register has to run on the AppDomain before script code calls these members for
 * the redirections to apply.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ILRuntime.CLR.Method;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;
using ILRuntime.Reflection;
using ILRuntime.CLR.TypeSystem;
using ILRuntime.CLR.Utils;

namespace ILRuntime.Runtime.Generated
{
    unsafe partial class ETModel_MainPlayer_Binding
    {
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            // Public, static and instance members are all searched, so one flag set serves both
            // static members such as Instance and instance members such as MsgPos, while
            // DeclaredOnly leaves out inherited ones.
            BindingFlags flag = BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            MethodBase method;
            FieldInfo field;
            Type[] args;
            Type type = typeof(ETModel.MainPlayer);
            args = new Type[]{};
            method = type.GetMethod("get_Instance", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_Instance_0);
            // The args array picks the overload by exact parameter types in declared order, for
            // example set_MoveEnable(bool) here and FindPath(Vector3, float) below.
            args = new Type[]{typeof(System.Boolean)};
            method = type.GetMethod("set_MoveEnable", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_MoveEnable_1);
            args = new Type[]{typeof(System.Single)};
            method = type.GetMethod("EnableMoveDelay", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, EnableMoveDelay_2);
            args = new Type[]{};
            method = type.GetMethod("get_MsgPos", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_MsgPos_3);
            args = new Type[]{};
            method = type.GetMethod("get_MsgDir", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_MsgDir_4);
            args = new Type[]{};
            method = type.GetMethod("get_MsgLookAt", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_MsgLookAt_5);
            args = new Type[]{};
            method = type.GetMethod("get_MsgSpeed", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_MsgSpeed_6);
            args = new Type[]{};
            method = type.GetMethod("get_MsgState", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_MsgState_7);
            args = new Type[]{typeof(System.Int32)};
            method = type.GetMethod("UseSpeedUpSkill", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, UseSpeedUpSkill_8);
            args = new Type[]{typeof(UnityEngine.Vector3), typeof(System.Single)};
            method = type.GetMethod("FindPath", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, FindPath_9);
            args = new Type[]{typeof(System.String)};
            method = type.GetMethod("InitPath", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, InitPath_10);

            // Each field gets a getter and a setter delegate, which are used when script code
            // reads or assigns it. The same flags let the static ActionCreateEnd and the instance
            // fields both be found.
            field = type.GetField("ActionCreateEnd", flag);
            app.RegisterCLRFieldGetter(field, get_ActionCreateEnd_0);
            app.RegisterCLRFieldSetter(field, set_ActionCreateEnd_0);
            field = type.GetField("ActionFight", flag);
            app.RegisterCLRFieldGetter(field, get_ActionFight_1);
            app.RegisterCLRFieldSetter(field, set_ActionFight_1);
            field = type.GetField("ActionTrigger", flag);
            app.RegisterCLRFieldGetter(field, get_ActionTrigger_2);
            app.RegisterCLRFieldSetter(field, set_ActionTrigger_2);
            field = type.GetField("ActionSendMove", flag);
            app.RegisterCLRFieldGetter(field, get_ActionSendMove_3);
            app.RegisterCLRFieldSetter(field, set_ActionSendMove_3);


        }


        /// <summary>
        /// Static getter with no arguments and no instance, so nothing is consumed: __ret equals
        /// __esp and the Instance value is pushed onto a new top slot.
        /// </summary>
        static StackObject* get_Instance_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 0);

            var result_of_this_method = ETModel.MainPlayer.Instance;

            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// Instance getter: the single consumed slot holds the MainPlayer, so __ret is esp minus 1
        /// and the result overwrites that slot, leaving the stack height unchanged. get_MsgDir_4
        /// and get_MsgLookAt_5 follow the same pattern.
        /// </summary>
        static StackObject* get_MsgPos_3(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            var instance_of_this_method = (ETModel.MainPlayer)typeof(ETModel.MainPlayer).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            // The slot is freed after the object has been read and before the result is pushed,
            // because the result reuses that same slot.
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.MsgPos;

            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        static StackObject* get_MsgDir_4(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            var instance_of_this_method = (ETModel.MainPlayer)typeof(ETModel.MainPlayer).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.MsgDir;

            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        static StackObject* get_MsgLookAt_5(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            var instance_of_this_method = (ETModel.MainPlayer)typeof(ETModel.MainPlayer).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.MsgLookAt;

            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// Instance method with one string argument: two slots are consumed, with the argument on
        /// top (esp minus 1) and the MainPlayer beneath it (esp minus 2), so arguments are read
        /// from the last one backwards.
        /// </summary>
        static StackObject* InitPath_10(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.String @configId = (System.String)typeof(System.String).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            ETModel.MainPlayer instance_of_this_method = (ETModel.MainPlayer)typeof(ETModel.MainPlayer).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            instance_of_this_method.InitPath(@configId);

            // InitPath returns nothing, so no value is pushed and the stack simply shrinks to
            // __ret, dropping both consumed slots.
            return __ret;
        }



        /// <summary>
        /// Static field accessor: o is ignored because ActionCreateEnd belongs to the type, not to
        /// an instance.
        /// </summary>
        static object get_ActionCreateEnd_0(ref object o)
        {
            return ETModel.MainPlayer.ActionCreateEnd;
        }

        static void set_ActionCreateEnd_0(ref object o, object v)
        {
            // The cast throws InvalidCastException if v is not a System.Action; a null v stores
            // null.
            ETModel.MainPlayer.ActionCreateEnd = (System.Action)v;
        }

        /// <summary>
        /// Instance field accessors cast o to MainPlayer. The same pattern serves ActionTrigger and
        /// ActionSendMove, with ActionFight and ActionTrigger typed as Action&lt;long&gt; and
        /// ActionSendMove as Action.
        /// </summary>
        static object get_ActionFight_1(ref object o)
        {
            return ((ETModel.MainPlayer)o).ActionFight;
        }

        static void set_ActionFight_1(ref object o, object v)
        {
            ((ETModel.MainPlayer)o).ActionFight = (System.Action<System.Int64>)v;
        }

        static object get_ActionTrigger_2(ref object o)
        {
            return ((ETModel.MainPlayer)o).ActionTrigger;
        }

        static void set_ActionTrigger_2(ref object o, object v)
        {
            ((ETModel.MainPlayer)o).ActionTrigger = (System.Action<System.Int64>)v;
        }

        static object get_ActionSendMove_3(ref object o)
        {
            return ((ETModel.MainPlayer)o).ActionSendMove;
        }

        static void set_ActionSendMove_3(ref object o, object v)
        {
            ((ETModel.MainPlayer)o).ActionSendMove = (System.Action)v;
        }


    }
}
