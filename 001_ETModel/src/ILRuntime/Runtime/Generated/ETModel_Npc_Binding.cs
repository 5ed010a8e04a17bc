/*
 * Exposes ETModel.Npc to interpreted script code without reflection: three methods through stack
 * stubs and five fields through getter and setter delegates. Register looks up SetHint(int) and
 * both accessors of ShowSelectEffect by name and parameter list. It then looks up NpcRadius,
 * HeadIcon, ActionMainPlayerNearNpc, animTime and animName by name and registers a handler pair
 * for each with the AppDomain. The field handlers receive the Npc as a plain object and cast it,
 * so they only work when handed an Npc.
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
    unsafe partial class ETModel_Npc_Binding
    {
        static CLRRedirectionDelegate setHintRedirection;
        static CLRRedirectionDelegate setShowSelectEffectRedirection;
        static CLRRedirectionDelegate getShowSelectEffectRedirection;
        static CLRFieldGetterDelegate npcRadiusGetter;
        static CLRFieldSetterDelegate npcRadiusSetter;
        static CLRFieldGetterDelegate headIconGetter;
        static CLRFieldSetterDelegate headIconSetter;
        static CLRFieldGetterDelegate actionMainPlayerNearNpcGetter;
        static CLRFieldSetterDelegate actionMainPlayerNearNpcSetter;
        static CLRFieldGetterDelegate animTimeGetter;
        static CLRFieldSetterDelegate animTimeSetter;
        static CLRFieldGetterDelegate animNameGetter;
        static CLRFieldSetterDelegate animNameSetter;


        public ETModel_Npc_Binding()
        {
        }

        public static unsafe void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            MethodBase method;
            FieldInfo field;
            Type[] args;
            Type type = typeof(ETModel.Npc);
            // SetHint is matched on a single int parameter, so an overload with other parameters
            // is not bound.
            args = new Type[]{typeof(System.Int32)};
            method = type.GetMethod("SetHint", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetHint_0);
            args = new Type[]{typeof(System.Boolean)};
            // Property accessors are looked up by their compiled names, set_ for the writer with
            // one bool and get_ for the reader with none.
            method = type.GetMethod("set_ShowSelectEffect", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, set_ShowSelectEffect_1);
            args = new Type[]{};
            method = type.GetMethod("get_ShowSelectEffect", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_ShowSelectEffect_2);

            // GetField without IgnoreCase is case-sensitive, so the lower-case animTime and
            // animName must match the declared field names exactly.
            field = type.GetField("NpcRadius", flag);
            // Each field gets both a getter and a setter, so script code can both read and write
            // it.
            app.RegisterCLRFieldGetter(field, get_NpcRadius_0);
            app.RegisterCLRFieldSetter(field, set_NpcRadius_0);
            field = type.GetField("HeadIcon", flag);
            app.RegisterCLRFieldGetter(field, get_HeadIcon_1);
            app.RegisterCLRFieldSetter(field, set_HeadIcon_1);
            field = type.GetField("ActionMainPlayerNearNpc", flag);
            app.RegisterCLRFieldGetter(field, get_ActionMainPlayerNearNpc_2);
            app.RegisterCLRFieldSetter(field, set_ActionMainPlayerNearNpc_2);
            field = type.GetField("animTime", flag);
            app.RegisterCLRFieldGetter(field, get_animTime_3);
            app.RegisterCLRFieldSetter(field, set_animTime_3);
            field = type.GetField("animName", flag);
            app.RegisterCLRFieldGetter(field, get_animName_4);
            app.RegisterCLRFieldSetter(field, set_animName_4);


        }



        /// <summary>
        /// The int comes back boxed as object, which is the form the getter delegate returns to the
        /// interpreter.
        /// </summary>
        static object get_NpcRadius_0(ref object o)
        {
            return ((ETModel.Npc)o).NpcRadius;
        }
        /// <summary>
        /// The unboxing cast needs v to be exactly a boxed int; a boxed long or short would throw
        /// InvalidCastException.
        /// </summary>
        static void set_NpcRadius_0(ref object o, object v)
        {
            ((ETModel.Npc)o).NpcRadius = (System.Int32)v;
        }
        static object get_HeadIcon_1(ref object o)
        {
            return ((ETModel.Npc)o).HeadIcon;
        }
        static void set_HeadIcon_1(ref object o, object v)
        {
            ((ETModel.Npc)o).HeadIcon = (System.String)v;
        }
        static object get_ActionMainPlayerNearNpc_2(ref object o)
        {
            return ((ETModel.Npc)o).ActionMainPlayerNearNpc;
        }
        /// <summary>
        /// The value must be an Action&lt;Unit, bool&gt; or null; a delegate of any other type
        /// makes the cast throw.
        /// </summary>
        static void set_ActionMainPlayerNearNpc_2(ref object o, object v)
        {
            ((ETModel.Npc)o).ActionMainPlayerNearNpc = (System.Action<ETModel.Unit,System.Boolean>)v;
        }
        static object get_animTime_3(ref object o)
        {
            return ((ETModel.Npc)o).animTime;
        }
        /// <summary>
        /// v must be a boxed float; a boxed double such as 1.0 written without the f suffix fails
        /// the unboxing cast.
        /// </summary>
        static void set_animTime_3(ref object o, object v)
        {
            ((ETModel.Npc)o).animTime = (System.Single)v;
        }
        static object get_animName_4(ref object o)
        {
            return ((ETModel.Npc)o).animName;
        }
        /// <summary>
        /// The list is stored by reference, so later changes made through either side show up in
        /// the Npc.
        /// </summary>
        static void set_animName_4(ref object o, object v)
        {
            ((ETModel.Npc)o).animName = (System.Collections.Generic.List<System.String>)v;
        }
    }
}
