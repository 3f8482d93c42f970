// Stand-in for the Unity engine: the bridge to Android's Java classes (used by the ad network).
// There is no Java here; each call is printed to stderr.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private readonly string m_className;

        internal AndroidJavaObject(string pClassName)
        {
            m_className = pClassName;
        }

        public void CallStatic(string pMethodName, params object[] pArgs)
        {
            string[] args = new string[pArgs == null ? 0 : pArgs.Length];
            for (int i = 0; i < args.Length; ++i)
            {
                args[i] = pArgs[i] == null ? "null" : pArgs[i].ToString();
            }
            Console.Error.WriteLine(GetType().Name + " " + m_className + "." + pMethodName + "(" + string.Join(", ", args) + ")");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string pClassName) : base(pClassName)
        {
        }
    }
}
