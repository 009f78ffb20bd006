// Stand-in for UnityEngine.AndroidJavaObject/AndroidJavaClass: calls go to a stand-in registered per Java class name (stubs/AndroidSdk).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public interface IAndroidJavaStandIn
    {
        object Call(string method, object[] args);
        object GetStatic(string field);
    }

    public sealed class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal static readonly Dictionary<string, IAndroidJavaStandIn> standIns = new Dictionary<string, IAndroidJavaStandIn>();
        readonly string javaClassName;
        readonly IAndroidJavaStandIn standIn;

        // A stand-in may return an AndroidJavaObject, or just a Java class name where one is expected (e.g. "currentActivity").
        internal AndroidJavaObject(string javaClassName, IAndroidJavaStandIn standIn)
        {
            this.javaClassName = javaClassName;
            this.standIn = standIn;
        }

        internal static IAndroidJavaStandIn Find(string name)
        {
            if (name != null && standIns.TryGetValue(name, out IAndroidJavaStandIn s)) return s;
            throw new AndroidJavaException("java.lang.ClassNotFoundException: " + name);
        }

        IAndroidJavaStandIn Target => standIn ?? Find(javaClassName);

        static T To<T>(object v)
        {
            if (v == null) return default;
            if (v is T t) return t;
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(v.ToString(), null);
            return (T)Convert.ChangeType(v, typeof(T), CultureInfo.InvariantCulture);
        }

        public void Call(string methodName, params object[] args) { Target.Call(methodName, args); }
        public T Call<T>(string methodName, params object[] args) => To<T>(Target.Call(methodName, args));
        public void CallStatic(string methodName, params object[] args) { Target.Call(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) => To<T>(Target.Call(methodName, args));
        /// <summary>
        /// Get goes through GetStatic just as GetStatic&lt;T&gt; does, whereas Unity's Get reads an
        /// instance field of the object.
        /// </summary>
        public T Get<T>(string fieldName) => To<T>(Target.GetStatic(fieldName));
        public T GetStatic<T>(string fieldName) => To<T>(Target.GetStatic(fieldName));
        public override string ToString() => javaClassName;

        // No Java reference to release here.
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        // Throws like Unity off-device when no stand-in is registered for the class.
        public AndroidJavaClass(string className) : base(className, Find(className)) { }

        public static void Register(string javaClassName, IAndroidJavaStandIn standIn) { standIns[javaClassName] = standIn; }
        public static void ClearRegistrations() { standIns.Clear(); }
    }
}
