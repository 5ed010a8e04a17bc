// Stand-in for the Unity engine (see README.md): Skybox, a camera's sky material (kept, not drawn).
namespace UnityEngine
{
    public sealed class Skybox : Behaviour
    {
        public Material material { get; set; }
    }
}
