/*
 * Gives interpreted scripts direct access to the host UnitCreateInfo type: its Dispose method and
 * the fields named in Register. Register finds each field by name and installs a getter and setter
 * pair. Script reads and writes of those fields then run these small static delegates instead of
 * reflection. Getters hand back the field as object, boxing numeric, bool and Vector3 values;
 * setters cast the incoming object straight to the field's declared type. Dispose goes through a
 * stack stub that pulls the instance off the interpreter stack, frees its slot and calls the real
 * method.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.CLR.Method;
using ILRuntime.Runtime.Stack;
using ILRuntime.Runtime.Reflection;
using ILRuntime.CLR.Utils;
namespace ILRuntime.Runtime.Generated
{
    unsafe class ETModel_UnitCreateInfo_Binding
    {
        /// <summary>
        /// Must be called on the AppDomain before scripts touch these members; each name and
        /// signature is resolved once here and the resulting delegates are handed to the domain.
        /// </summary>
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            // Static is included alongside Instance, so a field of either kind with the given name
            // would be found; DeclaredOnly excludes members inherited from base types.
            BindingFlags flag = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            MethodBase method;
            FieldInfo field;
            Type[] args;
            Type type = typeof(global::ETModel.UnitCreateInfo);
            args = new Type[]{};
            // An empty argument array selects the parameterless overload of Dispose specifically.
            method = type.GetMethod("Dispose", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Dispose_0);

            // Getter and setter are registered against the same FieldInfo, so each pair always
            // targets one member; the numeric suffix only keeps the delegate names distinct.
            field = type.GetField("ModelName", flag);
            app.RegisterCLRFieldGetter(field, get_ModelName_0);
            app.RegisterCLRFieldSetter(field, set_ModelName_0);
            field = type.GetField("Name", flag);
            app.RegisterCLRFieldGetter(field, get_Name_1);
            app.RegisterCLRFieldSetter(field, set_Name_1);
            field = type.GetField("Level", flag);
            app.RegisterCLRFieldGetter(field, get_Level_2);
            app.RegisterCLRFieldSetter(field, set_Level_2);
            field = type.GetField("Star", flag);
            app.RegisterCLRFieldGetter(field, get_Star_3);
            app.RegisterCLRFieldSetter(field, set_Star_3);
            field = type.GetField("Hp", flag);
            app.RegisterCLRFieldGetter(field, get_Hp_4);
            app.RegisterCLRFieldSetter(field, set_Hp_4);
            field = type.GetField("MaxHp", flag);
            app.RegisterCLRFieldGetter(field, get_MaxHp_5);
            app.RegisterCLRFieldSetter(field, set_MaxHp_5);
            field = type.GetField("Pos", flag);
            app.RegisterCLRFieldGetter(field, get_Pos_6);
            app.RegisterCLRFieldSetter(field, set_Pos_6);
            field = type.GetField("Dir", flag);
            app.RegisterCLRFieldGetter(field, get_Dir_7);
            app.RegisterCLRFieldSetter(field, set_Dir_7);
            field = type.GetField("Title", flag);
            app.RegisterCLRFieldGetter(field, get_Title_8);
            app.RegisterCLRFieldSetter(field, set_Title_8);
            field = type.GetField("TemplateId", flag);
            app.RegisterCLRFieldGetter(field, get_TemplateId_9);
            app.RegisterCLRFieldSetter(field, set_TemplateId_9);
            field = type.GetField("Target", flag);
            app.RegisterCLRFieldGetter(field, get_Target_10);
            app.RegisterCLRFieldSetter(field, set_Target_10);
            field = type.GetField("TeamId", flag);
            app.RegisterCLRFieldGetter(field, get_TeamId_11);
            app.RegisterCLRFieldSetter(field, set_TeamId_11);
            field = type.GetField("Speed", flag);
            app.RegisterCLRFieldGetter(field, get_Speed_12);
            app.RegisterCLRFieldSetter(field, set_Speed_12);
            field = type.GetField("Owner", flag);
            app.RegisterCLRFieldGetter(field, get_Owner_13);
            app.RegisterCLRFieldSetter(field, set_Owner_13);
            field = type.GetField("IsReady", flag);
            app.RegisterCLRFieldGetter(field, get_IsReady_14);
            app.RegisterCLRFieldSetter(field, set_IsReady_14);
            field = type.GetField("DeathVoice", flag);
            app.RegisterCLRFieldGetter(field, get_DeathVoice_15);
            app.RegisterCLRFieldSetter(field, set_DeathVoice_15);
            field = type.GetField("SkillVoice", flag);
            app.RegisterCLRFieldGetter(field, get_SkillVoice_16);
            app.RegisterCLRFieldSetter(field, set_SkillVoice_16);
            field = type.GetField("Size", flag);
            app.RegisterCLRFieldGetter(field, get_Size_17);
            app.RegisterCLRFieldSetter(field, set_Size_17);
            field = type.GetField("DisposeDelayTime", flag);
            app.RegisterCLRFieldGetter(field, get_DisposeDelayTime_18);
            app.RegisterCLRFieldSetter(field, set_DisposeDelayTime_18);
            field = type.GetField("HeightOffest", flag);
            app.RegisterCLRFieldGetter(field, get_HeightOffest_19);
            app.RegisterCLRFieldSetter(field, set_HeightOffest_19);
            field = type.GetField("OffestPos", flag);
            app.RegisterCLRFieldGetter(field, get_OffestPos_20);
            app.RegisterCLRFieldSetter(field, set_OffestPos_20);
            field = type.GetField("Camp", flag);
            app.RegisterCLRFieldGetter(field, get_Camp_21);
            app.RegisterCLRFieldSetter(field, set_Camp_21);


        }


        /// <summary>
        /// Stub for the instance Dispose call: it reads the object from the single argument slot,
        /// frees that slot, invokes Dispose on the host object and returns with nothing pushed.
        /// </summary>
        static StackObject* Dispose_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // With __esp at slot 7, the instance is in slot 6 and the stub returns slot 6 as the
            // new top, leaving the stack one lower than on entry.
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            global::ETModel.UnitCreateInfo instance_of_this_method = (global::ETModel.UnitCreateInfo)typeof(global::ETModel.UnitCreateInfo).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            instance_of_this_method.Dispose();

            return __ret;
        }


        /// <summary>
        /// Getters receive the target by reference as object and return the field's value; for
        /// value-type fields this is a new boxed copy, so changing that box does not change the
        /// field.
        /// </summary>
        static object get_ModelName_0(ref object o)
        {
            return ((global::ETModel.UnitCreateInfo)o).ModelName;
        }

        /// <summary>
        /// Setters cast v directly to the field type, so v must already be a string or null here;
        /// any other type throws InvalidCastException.
        /// </summary>
        static void set_ModelName_0(ref object o, object v)
        {
            ((global::ETModel.UnitCreateInfo)o).ModelName = (System.String)v;
        }

        static object get_Name_1(ref object o)
        {
            return ((global::ETModel.UnitCreateInfo)o).Name;
        }

        static void set_Name_1(ref object o, object v)
        {
            ((global::ETModel.UnitCreateInfo)o).Name = (System.String)v;
        }

        /// <summary>
        /// Level comes back as a boxed Int32, so script code reading it gets an int-typed object,
        /// the same form the setter below expects.
        /// </summary>
        static object get_Level_2(ref object o)
        {
            return ((global::ETModel.UnitCreateInfo)o).Level;
        }

        /// <summary>
        /// Unboxing requires the exact type: a boxed Int32 works, but a boxed long or short throws
        /// InvalidCastException and a null v throws NullReferenceException, so the caller must
        /// convert first.
        /// </summary>
        static void set_Level_2(ref object o, object v)
        {
            ((global::ETModel.UnitCreateInfo)o).Level = (System.Int32)v;
        }

        static object get_Star_3(ref object o)
        {
            return ((global::ETModel.UnitCreateInfo)o).Star;
        }

        static void set_Star_3(ref object o, object v)
        {
            ((global::ETModel.UnitCreateInfo)o).Star = (System.Int32)v;
        }

        static object get_Hp_4(ref object o)
        {
            return ((global::ETModel.UnitCreateInfo)o).Hp;
        }

        static void set_Hp_4(ref object o, object v)
        {
            ((global::ETModel.UnitCreateInfo)o).Hp = (System.Int32)v;
        }

        static object get_MaxHp_5(ref object o)
        {
            return ((global::ETModel.UnitCreateInfo)o).MaxHp;
        }

        static void set_MaxHp_5(ref object o, object v)
        {
            ((global::ETModel.UnitCreateInfo)o).MaxHp = (System.Int32)v;
        }

        /// <summary>
        /// Vector3 is a struct, so the returned object is a boxed copy of Pos at the time of the
        /// read.
        /// </summary>
        static object get_Pos_6(ref object o)
        {
            return ((global::ETModel.UnitCreateInfo)o).Pos;
        }

        /// <summary>
        /// The whole Vector3 is replaced in one assignment; this setter cannot change only one
        /// component in place.
        /// </summary>
        static void set_Pos_6(ref object o, object v)
        {
            ((global::ETModel.UnitCreateInfo)o).Pos = (UnityEngine.Vector3)v;
        }

        static object get_Dir_7(ref object o)
        {
            return ((global::ETModel.UnitCreateInfo)o).Dir;
        }

        static void set_Dir_7(ref object o, object v)
        {
            ((global::ETModel.UnitCreateInfo)o).Dir = (UnityEngine.Vector3)v;
        }

        static object get_Title_8(ref object o)
        {
            return ((global::ETModel.UnitCreateInfo)o).Title;
        }

        static void set_Title_8(ref object o, object v)
        {
            ((global::ETModel.UnitCreateInfo)o).Title = (System.String)v;
        }

        static object get_TemplateId_9(ref object o)
        {
            return ((global::ETModel.UnitCreateInfo)o).TemplateId;
        }

        static void set_TemplateId_9(ref object o, object v)
        {
            ((global::ETModel.UnitCreateInfo)o).TemplateId = (System.Int32)v;
        }

        static object get_Target_10(ref object o)
        {
            return ((global::ETModel.UnitCreateInfo)o).Target;
        }

        /// <summary>
        /// Target is Int64, so an Int32 boxed by a script, such as 5 boxed as int, fails this
        /// unboxing cast rather than widening to 5L.
        /// </summary>
        static void set_Target_10(ref object o, object v)
        {
            ((global::ETModel.UnitCreateInfo)o).Target = (System.Int64)v;
        }

        static object get_TeamId_11(ref object o)
        {
            return ((global::ETModel.UnitCreateInfo)o).TeamId;
        }

        static void set_TeamId_11(ref object o, object v)
        {
            ((global::ETModel.UnitCreateInfo)o).TeamId = (System.Int64)v;
        }

        static object get_Speed_12(ref object o)
        {
            return ((global::ETModel.UnitCreateInfo)o).Speed;
        }

        /// <summary>
        /// Speed is Single; a boxed double such as 1.5 is not accepted by this unboxing cast, only
        /// a boxed float such as 1.5f.
        /// </summary>
        static void set_Speed_12(ref object o, object v)
        {
            ((global::ETModel.UnitCreateInfo)o).Speed = (System.Single)v;
        }

        static object get_Owner_13(ref object o)
        {
            return ((global::ETModel.UnitCreateInfo)o).Owner;
        }

        static void set_Owner_13(ref object o, object v)
        {
            ((global::ETModel.UnitCreateInfo)o).Owner = (System.Int64)v;
        }

        static object get_IsReady_14(ref object o)
        {
            return ((global::ETModel.UnitCreateInfo)o).IsReady;
        }

        /// <summary>
        /// A null v cannot be unboxed to Boolean and throws here instead of storing false.
        /// </summary>
        static void set_IsReady_14(ref object o, object v)
        {
            ((global::ETModel.UnitCreateInfo)o).IsReady = (System.Boolean)v;
        }

        static object get_DeathVoice_15(ref object o)
        {
            return ((global::ETModel.UnitCreateInfo)o).DeathVoice;
        }

        static void set_DeathVoice_15(ref object o, object v)
        {
            ((global::ETModel.UnitCreateInfo)o).DeathVoice = (System.String)v;
        }

        static object get_SkillVoice_16(ref object o)
        {
            return ((global::ETModel.UnitCreateInfo)o).SkillVoice;
        }

        static void set_SkillVoice_16(ref object o, object v)
        {
            ((global::ETModel.UnitCreateInfo)o).SkillVoice = (System.String)v;
        }

        static object get_Size_17(ref object o)
        {
            return ((global::ETModel.UnitCreateInfo)o).Size;
        }

        static void set_Size_17(ref object o, object v)
        {
            ((global::ETModel.UnitCreateInfo)o).Size = (System.Single)v;
        }

        static object get_DisposeDelayTime_18(ref object o)
        {
            return ((global::ETModel.UnitCreateInfo)o).DisposeDelayTime;
        }

        /// <summary>
        /// Same Single rule as Speed, Size and HeightOffest; the value is stored unchanged with no
        /// range check, so negative values pass through.
        /// </summary>
        static void set_DisposeDelayTime_18(ref object o, object v)
        {
            ((global::ETModel.UnitCreateInfo)o).DisposeDelayTime = (System.Single)v;
        }

        static object get_HeightOffest_19(ref object o)
        {
            return ((global::ETModel.UnitCreateInfo)o).HeightOffest;
        }

        static void set_HeightOffest_19(ref object o, object v)
        {
            ((global::ETModel.UnitCreateInfo)o).HeightOffest = (System.Single)v;
        }

        static object get_OffestPos_20(ref object o)
        {
            return ((global::ETModel.UnitCreateInfo)o).OffestPos;
        }

        /// <summary>
        /// OffestPos is cast to Int32, not Vector3 as Pos is, so a boxed int is required.
        /// </summary>
        static void set_OffestPos_20(ref object o, object v)
        {
            ((global::ETModel.UnitCreateInfo)o).OffestPos = (System.Int32)v;
        }

        static object get_Camp_21(ref object o)
        {
            return ((global::ETModel.UnitCreateInfo)o).Camp;
        }

        /// <summary>
        /// Camp shares the Int64 unboxing rule of Target, TeamId and Owner: only a boxed long is
        /// accepted.
        /// </summary>
        static void set_Camp_21(ref object o, object v)
        {
            ((global::ETModel.UnitCreateInfo)o).Camp = (System.Int64)v;
        }
    }
}
