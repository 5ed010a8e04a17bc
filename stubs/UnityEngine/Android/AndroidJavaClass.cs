// Stand-in for the Unity engine (see README.md): AndroidJavaClass, a Java class's static side (see AndroidJavaObject).
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return (T)Invoke(className__ + "." + methodName, args);
        }
    }
}
