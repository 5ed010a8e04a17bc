/*
 * Binds ETModel.Monster for the interpreter by redirecting the MonsterType setter to a stack
 * handler and giving the HeadIcon and HeadIconBg string fields getter and setter delegates. The
 * setter handler pops the value and then the instance, assigns the property and pushes nothing.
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
    unsafe class ETModel_Monster_Binding
    {
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            MethodBase method;
            FieldInfo field;
            Type[] args;
            Type type = typeof(ETModel.Monster);
            args = new Type[]{typeof(ETModel.E_MonsterType)};
            method = type.GetMethod("set_MonsterType", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_MonsterType_0);

            // Each field is looked up with the same flags as the method, so only public fields
            // declared on Monster itself are found.
            field = type.GetField("HeadIcon", flag);
            app.RegisterCLRFieldGetter(field, get_HeadIcon_0);
            app.RegisterCLRFieldSetter(field, set_HeadIcon_0);
            field = type.GetField("HeadIconBg", flag);
            app.RegisterCLRFieldGetter(field, get_HeadIconBg_1);
            app.RegisterCLRFieldSetter(field, set_HeadIconBg_1);


        }


        /// <summary>
        /// Property setter taking an E_MonsterType: the value sits on top (esp minus 1) and the
        /// Monster beneath it (esp minus 2), so two slots are consumed.
        /// </summary>
        static StackObject* set_MonsterType_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            ETModel.E_MonsterType value = (ETModel.E_MonsterType)typeof(ETModel.E_MonsterType).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            ETModel.Monster instance_of_this_method = (ETModel.Monster)typeof(ETModel.Monster).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            instance_of_this_method.MonsterType = value;

            // The setter returns void, so __ret is returned without a push and both slots are
            // dropped from the stack.
            return __ret;
        }



        /// <summary>
        /// Field accessors cast o to Monster, which throws InvalidCastException for any other type,
        /// and the setters likewise require v to be a string or null.
        /// </summary>
        static object get_HeadIcon_0(ref object o)
        {
            return ((ETModel.Monster)o).HeadIcon;
        }

        static void set_HeadIcon_0(ref object o, object v)
        {
            ((ETModel.Monster)o).HeadIcon = (System.String)v;
        }

        static object get_HeadIconBg_1(ref object o)
        {
            return ((ETModel.Monster)o).HeadIconBg;
        }

        static void set_HeadIconBg_1(ref object o, object v)
        {
            ((ETModel.Monster)o).HeadIconBg = (System.String)v;
        }


    }
}
