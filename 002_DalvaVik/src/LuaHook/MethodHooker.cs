/*
 * Install gives the proxy a copy of the source's body through a reverse patch and records the
 * replacement. It then patches the source with CallReplacement, a transpiler that throws the body
 * away and forwards the arguments to the replacement.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using HarmonyLib;

namespace LuaHook
{
    /// <summary>
    /// Hooks a method (with Harmony): the source then runs the replacement, and the proxy runs the
    /// source's original code.
    /// </summary>
    public static class MethodHooker
    {
        private static readonly Harmony Patcher = new Harmony("LuaHook.MethodHooker");
        private static readonly Dictionary<MethodBase, MethodInfo> Replacements = new Dictionary<MethodBase, MethodInfo>();

        public static void Install(MethodInfo source, MethodInfo replacement, MethodInfo proxy)
        {
            Patcher.CreateReversePatcher(source, new HarmonyMethod(proxy)).Patch();
            // Stored before Patch, which runs the transpiler that looks the replacement up; a
            // missing entry would throw KeyNotFoundException.
            Replacements[source] = replacement;
            Patcher.Patch(source, transpiler: new HarmonyMethod(typeof(MethodHooker).GetMethod("CallReplacement", BindingFlags.Static | BindingFlags.NonPublic)));
        }

        private static IEnumerable<CodeInstruction> CallReplacement(IEnumerable<CodeInstruction> instructions, MethodBase original)
        {
            for (int i = 0; i < original.GetParameters().Length; i++)
            {
                yield return new CodeInstruction(OpCodes.Ldarg, i);
            }
            // The replacement's return value is left on the evaluation stack for ret, e.g.
            // Find(IntPtr L) becomes ldarg 0, call replacement, ret.
            yield return new CodeInstruction(OpCodes.Call, Replacements[original]);
            yield return new CodeInstruction(OpCodes.Ret);
        }
    }
}
