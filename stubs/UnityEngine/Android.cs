// Stand-in for Unity's bridge to the Android activity (AndroidJavaClass, AndroidJavaObject): there is no
// device here, so each call is printed.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string path;

        public AndroidJavaObject(string path)
        {
            this.path = path;
        }

        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject(path + "." + fieldName);

        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine("Android: " + path + "." + methodName + "(" + string.Join(", ", args) + ")");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
