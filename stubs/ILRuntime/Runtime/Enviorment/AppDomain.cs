// Stand-in for ILRuntime (see README.md): the domain loads the hot-update assembly with System.Reflection and calls into it, and keeps the CLR bindings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace ILRuntime.Runtime.Enviorment
{
    /// <summary>
    /// The interpreter is not rebuilt: loaded assemblies run as ordinary .NET code.
    /// </summary>
    public class AppDomain
    {
        private readonly List<Assembly> assemblies = new List<Assembly>();

        // What the CLR bindings registered, by member; the interpreter's calls look them up here.
        public readonly Dictionary<MethodBase, CLRRedirectionDelegate> RedirectMap = new Dictionary<MethodBase, CLRRedirectionDelegate>();
        public readonly Dictionary<FieldInfo, CLRFieldGetterDelegate> FieldGetterMap = new Dictionary<FieldInfo, CLRFieldGetterDelegate>();
        public readonly Dictionary<FieldInfo, CLRFieldSetterDelegate> FieldSetterMap = new Dictionary<FieldInfo, CLRFieldSetterDelegate>();
        public readonly Dictionary<Type, CLRCreateDefaultInstanceDelegate> CreateDefaultInstanceMap = new Dictionary<Type, CLRCreateDefaultInstanceDelegate>();

        public AppDomain()
        {
        }

        /// <summary>
        /// Loads the assembly image (and its symbols, if given, for line numbers in stack traces).
        /// The symbol reader is accepted and not needed.
        /// </summary>
        public void LoadAssembly(Stream stream, Stream symbol, object symbolReader)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            byte[] image = ReadAll(stream);
            byte[] symbols = symbol == null ? null : ReadAll(symbol);
            this.assemblies.Add(Assembly.Load(image, symbols));
        }

        /// <summary>
        /// Calls method of type (full name, searched in the loaded assemblies) on instance, or as a
        /// static method when instance is null; the overload is picked by the arguments.
        /// </summary>
        public object Invoke(string type, string method, object instance, params object[] p)
        {
            object[] args = p ?? new object[0];
            Type t = this.FindType(type);
            if (t == null)
            {
                throw new TypeLoadException("Type not found in the loaded assemblies: " + type);
            }
            MethodInfo target = FindMethod(t, method, instance == null, args);
            if (target == null)
            {
                throw new MissingMethodException(type, method);
            }
            try
            {
                return target.Invoke(target.IsStatic ? null : instance, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>
        /// A null member (a binding whose lookup found nothing) is left out; a second registration
        /// replaces the first. The same holds for the three below.
        /// </summary>
        public void RegisterCLRMethodRedirection(MethodBase mi, CLRRedirectionDelegate func)
        {
            if (mi != null)
            {
                this.RedirectMap[mi] = func;
            }
        }

        public void RegisterCLRFieldGetter(FieldInfo f, CLRFieldGetterDelegate getter)
        {
            if (f != null)
            {
                this.FieldGetterMap[f] = getter;
            }
        }

        public void RegisterCLRFieldSetter(FieldInfo f, CLRFieldSetterDelegate setter)
        {
            if (f != null)
            {
                this.FieldSetterMap[f] = setter;
            }
        }

        public void RegisterCLRCreateDefaultInstance(Type t, CLRCreateDefaultInstanceDelegate createDefaultInstance)
        {
            if (t != null)
            {
                this.CreateDefaultInstanceMap[t] = createDefaultInstance;
            }
        }

        private Type FindType(string fullName)
        {
            for (int i = this.assemblies.Count - 1; i >= 0; --i)
            {
                Type t = this.assemblies[i].GetType(fullName, false);
                if (t != null)
                {
                    return t;
                }
            }
            return null;
        }

        private static MethodInfo FindMethod(Type type, string name, bool isStatic, object[] args)
        {
            BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && Accepts(m.GetParameters(), args))
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        private static bool Accepts(ParameterInfo[] parameters, object[] args)
        {
            if (parameters.Length != args.Length)
            {
                return false;
            }
            for (int i = 0; i < args.Length; ++i)
            {
                Type pt = parameters[i].ParameterType;
                if (args[i] == null)
                {
                    if (pt.IsValueType && Nullable.GetUnderlyingType(pt) == null)
                    {
                        return false;
                    }
                }
                else if (!pt.IsInstanceOfType(args[i]))
                {
                    return false;
                }
            }
            return true;
        }

        private static byte[] ReadAll(Stream stream)
        {
            MemoryStream copy = new MemoryStream();
            stream.CopyTo(copy);
            return copy.ToArray();
        }
    }
}
