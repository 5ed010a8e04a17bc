/*
 * Builds profiling wrappers at run time for int(IntPtr) static methods of registration classes in
 * a given assembly and installs them through MethodHooker. InjectHook collects the targets, emits
 * one proxy and one replacement method for each in a dynamic assembly, then passes source,
 * replacement and proxy to MethodHooker.Install. Each replacement adds a named marker through
 * FuncCallback2 before calling its proxy. A separate counting path keeps call totals per name in
 * ShuttleTimes, which UpdateStats writes to the file opened by SetFile and then empties.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;

namespace LuaHook
{
    public static class ReflectionHook
    {
        static Stopwatch stopWatch = null;
        /// <summary>
        /// Everything known about one hooked method, filled in stages by InjectHook: T and
        /// SourceMethod when collected, the proxy name and method once the proxy type is built, and
        /// the replacement name and method once the replacement type is built.
        /// </summary>
        class WrapInfo
        {
            public Type T;
            public MethodInfo SourceMethod;
            public string ProxyName;
            public MethodInfo ProxyMethod;
            public string ReplName; 
            public MethodInfo ReplMethod;
        }
        static List<WrapInfo> hookWraps = new List<WrapInfo>();

        static StreamWriter sw = null;
        /// <summary>
        /// Call totals per name since the last UpdateStats. It must stay public, because
        /// GenerateNewMethod looks it up with GetField by name, which finds public fields only.
        /// </summary>
        public static Dictionary<string, int> ShuttleTimes = new Dictionary<string, int>();

        /// <summary>
        /// Adds one to the count for func, starting a new name at 1.
        /// </summary>
        public static void FuncCallback(string func)
        {
            if (!ShuttleTimes.ContainsKey(func))
            {
                ShuttleTimes.Add(func, 1);
            }
            else
            {
                ShuttleTimes[func]++;
            }
        }

        /// <summary>
        /// Hook compiled into every replacement method: each call adds a marker named
        /// "&lt;Type&gt;_&lt;Method&gt;" to MonoProfilerOnline.
        /// </summary>
        public static void FuncCallback2(string func)
        {
            DalvaVik.MonoProfilerOnline.AddMarker(func);
        }

        /// <summary>
        /// Closes any previous writer and opens fileName, overwriting it; it must run before
        /// UpdateStats, which writes through this writer.
        /// </summary>
        public static void SetFile(string fileName)
        {
            if (sw != null)
            {
                sw.Close();
            }
            sw = new StreamWriter(fileName);
        }

        /// <summary>
        /// Writes one "frameId,name,count" line per counted name and flushes so the data reaches
        /// disk each frame. It then resets the counts so the next frame starts at zero.
        /// </summary>
        public static void UpdateStats(int frameId)
        {
            foreach (var count in ShuttleTimes)
            {
                sw.WriteLine(frameId + "," + count.Key + "," + count.Value);
            }
            sw.Flush();
            ShuttleTimes.Clear();
        }

        /// <summary>
        /// Emits a body that counts calls in ShuttleTimes under the method's own runtime name, like
        /// FuncCallback(MethodBase.GetCurrentMethod().Name), then forwards argument 0 to the proxy
        /// and returns its result. Locals 0 to 2 are declared first so that the later return-type
        /// local gets index 3, which Stloc_3 and Ldloc_3 depend on.
        /// </summary>
        private static void GenerateNewMethod(ref ILGenerator newil, MethodInfo hookMethod, WrapInfo wrap)
        {
            Label labelCtn = newil.DefineLabel();
            Label labelOK = newil.DefineLabel();
            Label labelRet = newil.DefineLabel();

            newil.DeclareLocal(typeof(string) /* 0 */);
            newil.DeclareLocal(typeof(Dictionary<string, int>) /* 1 */);
            newil.DeclareLocal(typeof(string) /* 2 */);
            
            newil.Emit(OpCodes.Nop);
            newil.Emit(OpCodes.Call, typeof(System.Reflection.MethodBase).GetMethod("GetCurrentMethod"));
            newil.Emit(OpCodes.Callvirt, typeof(MemberInfo).GetMethod("get_Name"));
            newil.Emit(OpCodes.Stloc_0);
            newil.Emit(OpCodes.Ldsfld, typeof(ReflectionHook).GetField("ShuttleTimes"));
            newil.Emit(OpCodes.Ldloc_0);
            newil.Emit(OpCodes.Callvirt, typeof(Dictionary<string, int>).GetMethod("ContainsKey"));
            // A new name jumps to the Add branch; otherwise the dup and store sequence below
            // computes ShuttleTimes[name] = ShuttleTimes[name] + 1.
            newil.Emit(OpCodes.Brfalse, labelCtn);
            newil.Emit(OpCodes.Ldsfld, typeof(ReflectionHook).GetField("ShuttleTimes"));
            newil.Emit(OpCodes.Dup);
            newil.Emit(OpCodes.Stloc_1);
            newil.Emit(OpCodes.Ldloc_0);
            newil.Emit(OpCodes.Dup);
            newil.Emit(OpCodes.Stloc_2);
            newil.Emit(OpCodes.Ldloc_1);
            newil.Emit(OpCodes.Ldloc_2);
            newil.Emit(OpCodes.Callvirt, typeof(Dictionary<string, int>).GetMethod("get_Item"));
            newil.Emit(OpCodes.Ldc_I4_1);
            newil.Emit(OpCodes.Add);
            newil.Emit(OpCodes.Callvirt, typeof(Dictionary<string, int>).GetMethod("set_Item"));
            newil.Emit(OpCodes.Br, labelOK);
            newil.MarkLabel(labelCtn);
            newil.Emit(OpCodes.Ldsfld, typeof(ReflectionHook).GetField("ShuttleTimes"));
            newil.Emit(OpCodes.Ldloc_0);
            newil.Emit(OpCodes.Ldc_I4_1);
            newil.Emit(OpCodes.Callvirt, typeof(Dictionary<string, int>).GetMethod("Add"));
            newil.MarkLabel(labelOK);
            newil.Emit(OpCodes.Ldarg_0);
            newil.Emit(OpCodes.Call, wrap.ProxyMethod);

            newil.DeclareLocal(wrap.SourceMethod.ReturnType);
            newil.Emit(OpCodes.Stloc_3);
            newil.Emit(OpCodes.Br, labelRet);
            newil.MarkLabel(labelRet);
            newil.Emit(OpCodes.Ldloc_3);
            newil.Emit(OpCodes.Ret);
        }

        /// <summary>
        /// Emits hookMethod("&lt;Type.Name&gt;_&lt;Method&gt;") followed by return proxy(arg0). The
        /// string is fixed at build time and uses the short type name, so type Foo with method Bar
        /// gives Foo_Bar. The proxy's return value stays on the stack and is returned directly,
        /// giving the replacement the same int(IntPtr) shape as the source.
        /// </summary>
        private static void GenerateNewMethod2(ref ILGenerator newil, MethodInfo hookMethod, WrapInfo wrap)
        {
            newil.Emit(OpCodes.Nop);
            newil.Emit(OpCodes.Ldstr, wrap.T.Name + "_" + wrap.SourceMethod.Name);
            newil.Emit(OpCodes.Call, hookMethod);
            newil.Emit(OpCodes.Ldarg_0);
            newil.Emit(OpCodes.Call, wrap.ProxyMethod);
            newil.Emit(OpCodes.Ret);
        }

        /// <summary>
        /// Runs in four phases, each logged with its elapsed milliseconds. The proxy type must be
        /// created before the replacement IL is emitted, since each replacement calls a MethodInfo
        /// taken from the finished proxy type.
        /// </summary>
        public static void InjectHook(Assembly mAssembly)
        {
            hookWraps.Clear();
            stopWatch = new Stopwatch();
            stopWatch.Start();
            AssemblyName assemblyName = new AssemblyName("Test");
            var asmBuild = AssemblyBuilder.DefineDynamicAssembly(assemblyName, AssemblyBuilderAccess.Run);
            var modBuild = asmBuild.DefineDynamicModule("Main");
            
            // A type counts as a registration class when it has a public static method named
            // Register, reg or __Register. From such types, every static method, public or not,
            // that takes one IntPtr and returns Int32 is collected.
            for (var idx = 0; idx < mAssembly.GetTypes().Length; idx++)
            {
                var type = mAssembly.GetTypes()[idx];
                var found = false;
                foreach (var mInfo in type.GetMethods(BindingFlags.Static | BindingFlags.Public))
                {
                    if (mInfo.Name.Equals("Register") || mInfo.Name.Equals("reg") || mInfo.Name.Equals("__Register"))
                    {
                        found = true;
                        break;
                    }
                }
                if (found)
                {
                    foreach (var mInfo in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (mInfo.GetParameters().Length == 1 && mInfo.GetParameters()[0].ParameterType == typeof(IntPtr)
                            && mInfo.ReturnType == typeof(Int32))
                        {
                            hookWraps.Add(new WrapInfo
                            {
                                T = type,
                                SourceMethod = mInfo,
                            });
                        }
                    }
                }
            }
            UnityEngine.Debug.Log("Collect wrap : " + stopWatch.ElapsedMilliseconds);
            stopWatch.Reset();
            stopWatch.Start();
            var typeBuilderProxy = modBuild.DefineType("ProxyFunction", TypeAttributes.Public);
            foreach (var wrap in hookWraps)
            {
                // Each proxy gets a body that only stores 1 and returns it; it is handed to
                // MethodHooker.Install as the third argument.
                wrap.ProxyName = wrap.T.FullName + "_" + wrap.SourceMethod.Name;
                MethodBuilder mBuilder = typeBuilderProxy.DefineMethod(wrap.ProxyName,
                    MethodAttributes.Public | MethodAttributes.Static, wrap.SourceMethod.ReturnType, new Type[] {typeof (IntPtr)});

                ILGenerator newil = mBuilder.GetILGenerator();
                newil.DeclareLocal(typeof(int));
                Label labelRet = newil.DefineLabel();
                newil.Emit(OpCodes.Nop);
                newil.Emit(OpCodes.Ldc_I4_1);
                newil.Emit(OpCodes.Stloc_0);
                newil.Emit(OpCodes.Br, labelRet);
                newil.MarkLabel(labelRet);
                newil.Emit(OpCodes.Ldloc_0);
                newil.Emit(OpCodes.Ret);
            }
            var proxyType = typeBuilderProxy.CreateType();
            UnityEngine.Debug.Log("Create proxy : " + stopWatch.ElapsedMilliseconds);
            stopWatch.Reset();
            stopWatch.Start();
            var typeBuilderRepl = modBuild.DefineType("RepFunction", TypeAttributes.Public);
            // FuncCallback2 is the hook that goes into every replacement; it is looked up as a
            // public static method.
            var methodInfo = typeof(ReflectionHook).GetMethod("FuncCallback2", BindingFlags.Static | BindingFlags.Public);
            foreach (var wrap in hookWraps)
            {
                wrap.ProxyMethod = proxyType.GetMethod(wrap.ProxyName, BindingFlags.Static | BindingFlags.Public);
                // Replacement names use the same full-name pattern with a Welvano_ prefix and are
                // looked up again by this name after CreateType.
                wrap.ReplName = "Welvano_" + wrap.T.FullName + "_" + wrap.SourceMethod.Name;

                MethodBuilder mBuilder = typeBuilderRepl.DefineMethod(wrap.ReplName,
                    MethodAttributes.Public | MethodAttributes.Static, wrap.SourceMethod.ReturnType, new Type[] { typeof(IntPtr) });

                ILGenerator newil = mBuilder.GetILGenerator();
                GenerateNewMethod2(ref newil, methodInfo, wrap);
            }
            var replType = typeBuilderRepl.CreateType();
            UnityEngine.Debug.Log("Create repl : " + stopWatch.ElapsedMilliseconds);
            stopWatch.Reset();
            stopWatch.Start();
            foreach (var wrap in hookWraps)
            {
                wrap.ReplMethod = replType.GetMethod(wrap.ReplName, BindingFlags.Static | BindingFlags.Public);
                // The source method, its replacement and its proxy are passed to
                // MethodHooker.Install in that order.
                MethodHooker.Install(wrap.SourceMethod, wrap.ReplMethod, wrap.ProxyMethod);
            }
            UnityEngine.Debug.Log("install hook : " + stopWatch.ElapsedMilliseconds);
        }
    }
}
