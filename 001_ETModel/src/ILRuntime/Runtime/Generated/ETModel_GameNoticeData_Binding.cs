/*
 * Exposes GameNoticeData's seven public fields and its parameterless constructor to interpreted
 * script code through direct delegates. Register looks up each field by name and binds a getter
 * and setter pair to it, then binds the constructor to Ctor_0. The interpreter calls these instead
 * of reflection when scripts read, write or create a GameNoticeData. Getters box the field value
 * into an object, and setters cast the incoming object back to the field's type before storing it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ILRuntime.Runtime.Generated
{
    unsafe class ETModel_GameNoticeData_Binding
    {
        public unsafe static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            // DeclaredOnly limits lookups to members declared on GameNoticeData itself, so these
            // GetField calls do not find a field inherited from a base type.
            BindingFlags flag = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            System.Reflection.MethodBase method;
            System.Reflection.FieldInfo field;
            Type[] args;
            Type type = typeof(ETModel.GameNoticeData);
            // The numeric suffix pairs each getter and setter with one field, running from 0 for
            // NoticeId to 6 for NoticePageSign.
            field = type.GetField("NoticeId", flag);
            app.RegisterCLRFieldGetter(field, get_NoticeId_0);
            app.RegisterCLRFieldSetter(field, set_NoticeId_0);
            field = type.GetField("NoticePageSignTime", flag);
            app.RegisterCLRFieldGetter(field, get_NoticePageSignTime_1);
            app.RegisterCLRFieldSetter(field, set_NoticePageSignTime_1);
            field = type.GetField("IsRead", flag);
            app.RegisterCLRFieldGetter(field, get_IsRead_2);
            app.RegisterCLRFieldSetter(field, set_IsRead_2);
            field = type.GetField("NoticePicture", flag);
            app.RegisterCLRFieldGetter(field, get_NoticePicture_3);
            app.RegisterCLRFieldSetter(field, set_NoticePicture_3);
            field = type.GetField("NoticeName", flag);
            app.RegisterCLRFieldGetter(field, get_NoticeName_4);
            app.RegisterCLRFieldSetter(field, set_NoticeName_4);
            field = type.GetField("NoticeContent", flag);
            app.RegisterCLRFieldGetter(field, get_NoticeContent_5);
            app.RegisterCLRFieldSetter(field, set_NoticeContent_5);
            field = type.GetField("NoticePageSign", flag);
            app.RegisterCLRFieldGetter(field, get_NoticePageSign_6);
            app.RegisterCLRFieldSetter(field, set_NoticePageSign_6);


            args = new Type[]{};
            // An empty args array selects the constructor with no parameters, which is the one
            // Ctor_0 calls.
            method = type.GetConstructor(flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Ctor_0);
        }


        /// <summary>
        /// o holds the target object; the cast throws InvalidCastException if o is not a
        /// GameNoticeData, and the int field comes back boxed.
        /// </summary>
        static object get_NoticeId_0(ref object o)
        {
            return ((ETModel.GameNoticeData)o).NoticeId;
        }
        /// <summary>
        /// Unboxing with (System.Int32) needs v to be a boxed int exactly: a boxed long or short
        /// throws InvalidCastException, and a null v throws NullReferenceException.
        /// </summary>
        static void set_NoticeId_0(ref object o, object v)
        {
            ((ETModel.GameNoticeData)o).NoticeId = (System.Int32)v;
        }
        static object get_NoticePageSignTime_1(ref object o)
        {
            return ((ETModel.GameNoticeData)o).NoticePageSignTime;
        }
        /// <summary>
        /// String fields accept a null v, because casting null to System.String succeeds and stores
        /// null.
        /// </summary>
        static void set_NoticePageSignTime_1(ref object o, object v)
        {
            ((ETModel.GameNoticeData)o).NoticePageSignTime = (System.String)v;
        }
        static object get_IsRead_2(ref object o)
        {
            return ((ETModel.GameNoticeData)o).IsRead;
        }
        /// <summary>
        /// As with NoticeId, v must be a boxed bool; null or any other boxed type throws.
        /// </summary>
        static void set_IsRead_2(ref object o, object v)
        {
            ((ETModel.GameNoticeData)o).IsRead = (System.Boolean)v;
        }
        static object get_NoticePicture_3(ref object o)
        {
            return ((ETModel.GameNoticeData)o).NoticePicture;
        }
        static void set_NoticePicture_3(ref object o, object v)
        {
            ((ETModel.GameNoticeData)o).NoticePicture = (System.String)v;
        }
        static object get_NoticeName_4(ref object o)
        {
            return ((ETModel.GameNoticeData)o).NoticeName;
        }
        static void set_NoticeName_4(ref object o, object v)
        {
            ((ETModel.GameNoticeData)o).NoticeName = (System.String)v;
        }
        static object get_NoticeContent_5(ref object o)
        {
            return ((ETModel.GameNoticeData)o).NoticeContent;
        }
        static void set_NoticeContent_5(ref object o, object v)
        {
            ((ETModel.GameNoticeData)o).NoticeContent = (System.String)v;
        }
        static object get_NoticePageSign_6(ref object o)
        {
            return ((ETModel.GameNoticeData)o).NoticePageSign;
        }
        static void set_NoticePageSign_6(ref object o, object v)
        {
            ((ETModel.GameNoticeData)o).NoticePageSign = (System.String)v;
        }

        static ILRuntime.Runtime.Stack.StackObject* Ctor_0(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            // The constructor takes no arguments, so nothing is popped and the new object is
            // pushed at the current stack top.
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 0);

            var result_of_this_method = new ETModel.GameNoticeData();
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

    }
}
