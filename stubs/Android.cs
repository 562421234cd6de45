// Stand-in for Unity's Java bridge, with the phone's Java side stood in for: each static call
// prints its class, method and arguments; nothing loads an ad. The SDK's start call is answered on
// a later frame through its listener's onFinish, as the SDK does once its request is done; with
// the environment variable NO_NETWORK set, as on a phone without network, it never answers; a
// test may set answerAtOnce to have it answered during the call itself.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected string className;

        public AndroidJavaObject(string className) { this.className = className; }

        public override string ToString() => className;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public static bool answerAtOnce;

        public AndroidJavaClass(string className) : base(className) { }

        /// <summary>"currentActivity" gives an object that stands for the activity.</summary>
        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject(fieldName);

        public void CallStatic(string methodName, params object[] args) { CallStatic<object>(methodName, args); }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Console.WriteLine(className + "." + methodName + "(" + string.Join(", ", args) + ")");
            if (className == "a.a.B" && methodName == "a" && Environment.GetEnvironmentVariable("NO_NETWORK") == null)
                foreach (var listener in args.OfType<AndroidJavaProxy>())
                {
                    Action answer = () => listener.Invoke("onFinish", new object[] { 1, "" });
                    if (answerAtOnce) answer(); else Engine.Later(answer);
                }
            return default;
        }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterface;

        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }

        /// <summary>Calls the proxy's method by name, as the Java side does.</summary>
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, args);
            return null;
        }

        public override string ToString() => javaInterface;
    }
}
