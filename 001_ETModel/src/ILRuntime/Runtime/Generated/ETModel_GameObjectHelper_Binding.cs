/*
 * Lets interpreted scripts call GameObjectHelper.Get closed over UnityEngine.GameObject without
 * going through reflection. Register gathers the type's generic method definitions by name, picks
 * the two-parameter Get, closes it with GameObject and binds it to Get_0. Get_0 takes the parent
 * object and the name from the interpreter stack, calls Get<GameObject>(parent, name) and pushes
 * the result in place of the arguments.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ILRuntime.CLR.Utils;

namespace ILRuntime.Runtime.Generated
{
    unsafe class ETModel_GameObjectHelper_Binding
    {
        public unsafe static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            System.Reflection.MethodBase method;
            Type[] args;
            System.Type type = typeof(ETModel.GameObjectHelper);
            Dictionary<string, List<MethodInfo>> genericMethods = new Dictionary<string, List<MethodInfo>>();
            List<MethodInfo> lst = null;                    
            // GetMethods with no flags returns the public instance and static methods. Only
            // generic definitions are kept, grouped so that overloads sharing a name sit in one
            // list.
            foreach(var m in type.GetMethods())
            {
                if(m.IsGenericMethodDefinition)
                {
                    if (!genericMethods.TryGetValue(m.Name, out lst))
                    {
                        lst = new List<MethodInfo>();
                        genericMethods[m.Name] = lst;
                    }
                    lst.Add(m);
                }
            }
            args = new Type[]{typeof(UnityEngine.GameObject)};
            if(genericMethods.TryGetValue("Get", out lst))
            {
                foreach(var m in lst)
                {
                    // Only the first Get overload with two parameters is closed and registered,
                    // and break stops a later two-parameter overload from replacing it. If no
                    // overload matches, no redirection is added.
                    if(m.GetParameters().Length == 2)
                    {
                        method = m.MakeGenericMethod(args);
                        app.RegisterCLRMethodRedirection(method, Get_0);
                        break;
                    }
                }
            }
        }

        static ILRuntime.Runtime.Stack.StackObject* Get_0(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, ILRuntime.Runtime.Stack.StackObject* __esp, IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            // Arguments sit on the stack in call order, so the last one, name, is at __esp - 1 and
            // parent is at __esp - 2. The result overwrites parent's slot.
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            System.String @name = (System.String)typeof(System.String).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            UnityEngine.GameObject parent = (UnityEngine.GameObject)typeof(UnityEngine.GameObject).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);


            var result_of_this_method = ETModel.GameObjectHelper.Get<UnityEngine.GameObject>(parent, name);

            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

    }
}
