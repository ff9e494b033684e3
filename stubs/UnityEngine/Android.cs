// Stand-in for the Unity engine (UnityEngine): AndroidJavaClass and AndroidJavaObject, which reach the Java SDK stand-ins
// of stubs/AndroidSdk: the C# class whose full name is the Java name, its static members called by name.
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal readonly Type type;
        internal readonly object instance;

        internal AndroidJavaObject(object instance) { this.instance = instance; type = instance.GetType(); }
        protected AndroidJavaObject(string className) { type = FindClass(className); }

        static Type FindClass(string name)
        {
            string sdk = Path.Combine(AppContext.BaseDirectory, "AndroidSdk.dll");
            if (File.Exists(sdk) && !AppDomain.CurrentDomain.GetAssemblies().Any(a => a.GetName().Name == "AndroidSdk"))
                Assembly.LoadFrom(sdk);
            Type t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(x => x != null);
            if (t == null) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + name);
            return t;
        }

        static object Unwrap(object a) { return a is AndroidJavaObject j ? j.instance : a; }
        static T Wrap<T>(object v)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return v == null ? default(T) : (T)(object)new AndroidJavaObject(v);
            return v == null ? default(T) : (T)Convert.ChangeType(v, typeof(T));
        }

        object Invoke(string methodName, object target, object[] args)
        {
            var flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
            // Picks the first public method with that name and argument count, ignoring argument
            // types, whereas Unity matches a JNI signature built from the arguments.
            MethodInfo m = type.GetMethods(flags).FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
            if (m == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: " + methodName);
            try { return m.Invoke(target, args.Select(Unwrap).ToArray()); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        public void CallStatic(string methodName, params object[] args) { Invoke(methodName, null, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return Wrap<T>(Invoke(methodName, null, args)); }
        public T GetStatic<T>(string fieldName)
        {
            FieldInfo f = type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
            PropertyInfo p = type.GetProperty(fieldName, BindingFlags.Public | BindingFlags.Static);
            if (f == null && p == null) throw new AndroidJavaException("java.lang.NoSuchFieldError: " + fieldName);
            return Wrap<T>(f != null ? f.GetValue(null) : p.GetValue(null));
        }
        /// <summary>
        /// Does nothing in this stub; Unity's Dispose releases the reference to the Java object.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
