// Stand-in for the engine's Java bridge: a Java class name resolves to the C# class of the same full name (stubs/AndroidSdk) and its members are reached by name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message, Exception inner = null) : base(message, inner) { }
    }

    public class AndroidJavaObject
    {
        const BindingFlags All = BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance;
        static readonly Dictionary<string, Type> classes = new Dictionary<string, Type>();
        static bool sdkLoaded;

        readonly Type type;
        readonly object instance;

        public AndroidJavaObject(string className, params object[] args)
        {
            type = FindClass(className);
            args = Unwrap(args);
            foreach (var c in type.GetConstructors())
                if (TryBind(c.GetParameters(), args, out var bound))
                {
                    instance = Guard(() => c.Invoke(bound));
                    return;
                }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: <init> of " + className);
        }

        internal AndroidJavaObject(Type type, object instance) { this.type = type; this.instance = instance; }

        internal static Type FindClass(string name)
        {
            name = name.Replace('/', '.');
            if (classes.TryGetValue(name, out var t)) return t;
            t = Search(name);
            if (t == null && !sdkLoaded)
            {
                sdkLoaded = true;
                try { Assembly.Load("AndroidSdk"); } catch (Exception) { }
                t = Search(name);
            }
            if (t == null) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + name);
            return classes[name] = t;
        }

        static Type Search(string name)
        {
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                var t = a.GetType(name);
                if (t != null) return t;
            }
            return null;
        }

        public void Call(string methodName, params object[] args) => Invoke(methodName, args);
        public T Call<T>(string methodName, params object[] args) => Result<T>(Invoke(methodName, args));
        /// <summary>
        /// CallStatic goes through the same lookup as Call, so it also reaches instance methods
        /// when an instance is held; Unity's CallStatic finds only static Java methods.
        /// </summary>
        public T CallStatic<T>(string methodName, params object[] args) => Result<T>(Invoke(methodName, args));

        /// <summary>
        /// Instance fields and properties are read here too, whereas Unity's GetStatic reads only
        /// static Java fields.
        /// </summary>
        public T GetStatic<T>(string fieldName)
        {
            var f = type.GetField(fieldName, All);
            if (f != null) return Result<T>(Guard(() => f.GetValue(f.IsStatic ? null : Target(fieldName))));
            var p = type.GetProperty(fieldName, All);
            if (p != null && p.GetMethod != null)
                return Result<T>(Guard(() => p.GetValue(p.GetMethod.IsStatic ? null : Target(fieldName))));
            throw new AndroidJavaException("java.lang.NoSuchFieldError: " + type.FullName + "." + fieldName);
        }

        object Invoke(string name, object[] args)
        {
            args = Unwrap(args);
            foreach (var m in type.GetMethods(All))
                if (m.Name == name && TryBind(m.GetParameters(), args, out var bound))
                    return Guard(() => m.Invoke(m.IsStatic ? null : Target(name), bound));
            throw new AndroidJavaException("java.lang.NoSuchMethodError: " + type.FullName + "." + name);
        }

        object Target(string member) =>
            instance ?? throw new AndroidJavaException("java.lang.NullPointerException: " + type.FullName + "." + member + " needs an instance");

        static object Guard(Func<object> f)
        {
            try { return f(); }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                if (e.InnerException is AndroidJavaException j) throw j;
                throw new AndroidJavaException(e.InnerException.GetType().FullName + ": " + e.InnerException.Message, e.InnerException);
            }
        }

        static object[] Unwrap(object[] args)
        {
            args = args == null ? new object[] { null } : (object[])args.Clone();
            for (int i = 0; i < args.Length; i++)
                if (args[i] is AndroidJavaObject o) args[i] = o.instance;
            return args;
        }

        static bool TryBind(ParameterInfo[] ps, object[] args, out object[] bound)
        {
            bound = null;
            if (ps.Length != args.Length) return false;
            var r = new object[args.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                Type pt = ps[i].ParameterType;
                object a = args[i];
                if (a == null) { if (pt.IsValueType) return false; }
                else if (pt.IsInstanceOfType(a)) r[i] = a;
                else if (pt.IsPrimitive && a.GetType().IsPrimitive)
                {
                    // A primitive argument is converted to the parameter's primitive type, so an
                    // int can reach a long parameter; Unity builds the Java signature from the
                    // argument types, so such a call finds no method there.
                    try { r[i] = Convert.ChangeType(a, pt); } catch (Exception) { return false; }
                }
                else return false;
            }
            bound = r;
            return true;
        }

        static T Result<T>(object v)
        {
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
                return v == null ? default : v is T same ? same : (T)(object)new AndroidJavaObject(v.GetType(), v);
            if (v == null) return default;
            if (v is T t) return t;
            return (T)Convert.ChangeType(v, typeof(T));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(FindClass(className), null) { }
    }
}
