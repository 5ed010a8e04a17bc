// Stand-in for the Unity engine (see README.md): Animator (kept parameters, triggers and the state asked for; nothing animates) and its controller types.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType
    {
        Float = 1,
        Int = 3,
        Bool = 4,
        Trigger = 9
    }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }

        public AnimatorControllerParameterType type { get; set; }
    }

    /// <summary>
    /// Read from a ".controller" file: one parameter a line, "name" (a trigger) or "name:Trigger",
    /// "name:Bool", "name:Float", "name:Int".
    /// </summary>
    public class RuntimeAnimatorController : Object
    {
        internal readonly List<AnimatorControllerParameter> parameters__ = new List<AnimatorControllerParameter>();
        internal readonly List<AnimationClip> clips__ = new List<AnimationClip>();

        internal RuntimeAnimatorController()
        {
        }

        /// <summary>
        /// The clips the host gave it (Host.CreateAnimatorController); none for one read from a file.
        /// </summary>
        public AnimationClip[] animationClips
        {
            get { return clips__.ToArray(); }
        }

        internal static RuntimeAnimatorController Read(string text)
        {
            RuntimeAnimatorController controller = new RuntimeAnimatorController();
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                AnimatorControllerParameter parameter = new AnimatorControllerParameter();
                parameter.type = AnimatorControllerParameterType.Trigger;
                int colon = line.IndexOf(':');
                if (colon >= 0)
                {
                    string typeName = line.Substring(colon + 1).Trim();
                    line = line.Substring(0, colon).Trim();
                    switch (typeName.ToLowerInvariant())
                    {
                        case "bool":
                            parameter.type = AnimatorControllerParameterType.Bool;
                            break;
                        case "float":
                            parameter.type = AnimatorControllerParameterType.Float;
                            break;
                        case "int":
                        case "integer":
                            parameter.type = AnimatorControllerParameterType.Int;
                            break;
                    }
                }
                parameter.name = line;
                controller.parameters__.Add(parameter);
            }
            return controller;
        }
    }

    /// <summary>
    /// Triggers stay set until ResetTrigger (no state machine consumes them); GetBool reads a
    /// trigger too, as in Unity. Play records the state name for GetCurrentAnimatorStateInfo.
    /// </summary>
    public class Animator : Behaviour
    {
        private RuntimeAnimatorController controller__;
        private float speed__ = 1f;
        private readonly Dictionary<string, bool> bools__ = new Dictionary<string, bool>();

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller__; }
            set { controller__ = value; }
        }

        /// <summary>
        /// The controller's parameters (none without a controller).
        /// </summary>
        public AnimatorControllerParameter[] parameters
        {
            get
            {
                if (controller__ == null)
                {
                    return new AnimatorControllerParameter[0];
                }
                return controller__.parameters__.ToArray();
            }
        }

        public float speed
        {
            get { return speed__; }
            set { speed__ = value; }
        }

        public void SetTrigger(string name)
        {
            bools__[name] = true;
        }

        public void ResetTrigger(string name)
        {
            bools__[name] = false;
        }

        public bool GetBool(string name)
        {
            bool value;
            return bools__.TryGetValue(name, out value) && value;
        }
    }
}
