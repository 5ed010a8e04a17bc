/*
 * Gives interpreted scripts direct read and write access to eight public static fields of
 * ETModel.GlobalConfig, six of type float and two of type int. Register fetches each field by name
 * and binds a getter and setter pair to it. Because the fields are static, every accessor ignores
 * the object passed in o and reads or writes GlobalConfig directly.
 */
using System;
using System.Reflection;

namespace ILRuntime.Runtime.Generated
{
    class ETModel_GlobalConfig_Binding
    {
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            // Static is included in the flags because every field looked up here is static.
            // DeclaredOnly keeps the lookup to fields declared on GlobalConfig itself.
            BindingFlags flag = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            System.Reflection.FieldInfo field;
            Type[] args;
            Type type = typeof(ETModel.GlobalConfig);
            field = type.GetField("Correction", flag);
            app.RegisterCLRFieldGetter(field, get_Correction_0);
            app.RegisterCLRFieldSetter(field, set_Correction_0);
            field = type.GetField("CAVBase", flag);
            app.RegisterCLRFieldGetter(field, get_CAVBase_1);
            app.RegisterCLRFieldSetter(field, set_CAVBase_1);
            field = type.GetField("CAVLvparm", flag);
            app.RegisterCLRFieldGetter(field, get_CAVLvparm_2);
            app.RegisterCLRFieldSetter(field, set_CAVLvparm_2);
            field = type.GetField("StarCorrection", flag);
            app.RegisterCLRFieldGetter(field, get_StarCorrection_3);
            app.RegisterCLRFieldSetter(field, set_StarCorrection_3);
            field = type.GetField("PVPPoisonMax", flag);
            app.RegisterCLRFieldGetter(field, get_PVPPoisonMax_4);
            app.RegisterCLRFieldSetter(field, set_PVPPoisonMax_4);
            field = type.GetField("MulDamegeInterval", flag);
            app.RegisterCLRFieldGetter(field, get_MulDamegeInterval_5);
            app.RegisterCLRFieldSetter(field, set_MulDamegeInterval_5);
            field = type.GetField("BoxTipsShowDistance", flag);
            app.RegisterCLRFieldGetter(field, get_BoxTipsShowDistance_6);
            app.RegisterCLRFieldSetter(field, set_BoxTipsShowDistance_6);
            field = type.GetField("BattleGridMaxNum", flag);
            app.RegisterCLRFieldGetter(field, get_BattleGridMaxNum_7);
            app.RegisterCLRFieldSetter(field, set_BattleGridMaxNum_7);
        }


        /// <summary>
        /// The float comes back boxed as an object; o is not read because no instance is involved.
        /// </summary>
        static object get_Correction_0(ref object o)
        {
            return ETModel.GlobalConfig.Correction;
        }

        /// <summary>
        /// Unboxing to System.Single needs v to be a boxed float exactly: a boxed double such as
        /// 1.5 or a boxed int such as 3 throws InvalidCastException, and null throws
        /// NullReferenceException.
        /// </summary>
        static void set_Correction_0(ref object o, object v)
        {
            ETModel.GlobalConfig.Correction = (System.Single)v;
        }

        static object get_CAVBase_1(ref object o)
        {
            return ETModel.GlobalConfig.CAVBase;
        }

        static void set_CAVBase_1(ref object o, object v)
        {
            ETModel.GlobalConfig.CAVBase = (System.Single)v;
        }

        static object get_CAVLvparm_2(ref object o)
        {
            return ETModel.GlobalConfig.CAVLvparm;
        }

        static void set_CAVLvparm_2(ref object o, object v)
        {
            ETModel.GlobalConfig.CAVLvparm = (System.Single)v;
        }

        static object get_StarCorrection_3(ref object o)
        {
            return ETModel.GlobalConfig.StarCorrection;
        }

        static void set_StarCorrection_3(ref object o, object v)
        {
            ETModel.GlobalConfig.StarCorrection = (System.Single)v;
        }

        static object get_PVPPoisonMax_4(ref object o)
        {
            return ETModel.GlobalConfig.PVPPoisonMax;
        }

        /// <summary>
        /// PVPPoisonMax is an int, so v must be a boxed int; a boxed float such as 2f throws
        /// InvalidCastException rather than being truncated to 2.
        /// </summary>
        static void set_PVPPoisonMax_4(ref object o, object v)
        {
            ETModel.GlobalConfig.PVPPoisonMax = (System.Int32)v;
        }

        static object get_MulDamegeInterval_5(ref object o)
        {
            return ETModel.GlobalConfig.MulDamegeInterval;
        }

        static void set_MulDamegeInterval_5(ref object o, object v)
        {
            ETModel.GlobalConfig.MulDamegeInterval = (System.Single)v;
        }

        static object get_BoxTipsShowDistance_6(ref object o)
        {
            return ETModel.GlobalConfig.BoxTipsShowDistance;
        }

        /// <summary>
        /// A write is seen at once by every reader of GlobalConfig, because the value lives in a
        /// single static field.
        /// </summary>
        static void set_BoxTipsShowDistance_6(ref object o, object v)
        {
            ETModel.GlobalConfig.BoxTipsShowDistance = (System.Single)v;
        }

        static object get_BattleGridMaxNum_7(ref object o)
        {
            return ETModel.GlobalConfig.BattleGridMaxNum;
        }

        /// <summary>
        /// Like PVPPoisonMax, BattleGridMaxNum accepts only a boxed int, for example 10 but not
        /// 10f.
        /// </summary>
        static void set_BattleGridMaxNum_7(ref object o, object v)
        {
            ETModel.GlobalConfig.BattleGridMaxNum = (System.Int32)v;
        }
    }
}
