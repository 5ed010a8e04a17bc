/*
 * Registers a getter and a setter for the ID field of XXUnitBind with the ILRuntime app domain, so
 * interpreted code can reach the field through these delegates rather than through reflection.
 */
using System;
using System.Reflection;
using ILRuntime.Runtime.Enviorment;
namespace ILRuntime.Runtime.Generated
{
    unsafe class XXUnitBind_Binding
    {
        static ILRuntime.Runtime.Enviorment.CLRFieldGetterDelegate idGetter;
        static ILRuntime.Runtime.Enviorment.CLRFieldSetterDelegate idSetter;
        public XXUnitBind_Binding()
        {
        }

        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            FieldInfo field;
            Type[] args;
            Type type = typeof(global::XXUnitBind);
            // DeclaredOnly means ID has to be declared on XXUnitBind itself; an inherited field
            // would not be found.
            field = type.GetField("ID", flag);
            app.RegisterCLRFieldGetter(field, get_ID_0);
            app.RegisterCLRFieldSetter(field, set_ID_0);
        }

        static object get_ID_0(ref object o)
        {
            return ((XXUnitBind)o).ID;
        }
        /// <summary>
        /// The boxed value has to be exactly a long; a boxed int makes the unboxing cast throw
        /// InvalidCastException.
        /// </summary>
        static void set_ID_0(ref object o, object v)
        {
            ((XXUnitBind)o).ID = (System.Int64)v;
        }

    }
}
