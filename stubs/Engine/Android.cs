// Stand-in for the engine's Android bridge (AndroidJavaClass, AndroidJavaObject): calls are
// printed, and an argument that the bridge can't hand to Java (other than a primitive, a string, a
// Java object or an array of them) throws, as the engine does; static fields are read from a
// table, where android.os.Build.MANUFACTURER has a plain value.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>Static Java fields, by "class.FIELD".</summary>
        public static readonly Dictionary<string, object> StaticFields = new Dictionary<string, object>
        {
            { "android.os.Build.MANUFACTURER", "Generic" },
        };

        protected readonly string m_ClassName;

        protected AndroidJavaObject(string className, bool isClass) { m_ClassName = className; }

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
            Engine.Log("[android] new " + className + "(" + Format(args) + ")");
        }

        public void Call(string methodName, params object[] args) { Engine.Log("[android] " + m_ClassName + "#" + methodName + "(" + Format(args) + ")"); }
        public T Call<T>(string methodName, params object[] args) { Call(methodName, args); return default(T); }
        public void CallStatic(string methodName, params object[] args) { Engine.Log("[android] " + m_ClassName + "." + methodName + "(" + Format(args) + ")"); }

        public T GetStatic<T>(string fieldName)
        {
            object value;
            StaticFields.TryGetValue(m_ClassName + "." + fieldName, out value);
            Engine.Log("[android] " + m_ClassName + "." + fieldName + " = " + value);
            return value is T ? (T)value : default(T);
        }

        static string Format(object[] args)
        {
            List<string> parts = new List<string>();
            foreach (object a in args ?? new object[0])
            {
                System.Type type = a == null ? null : a.GetType().IsArray ? a.GetType().GetElementType() : a.GetType();
                if (type != null && !type.IsPrimitive && type != typeof(string) && !typeof(AndroidJavaObject).IsAssignableFrom(type))
                    throw new System.Exception("JNI: Unknown argument type '" + type + "'");
                parts.Add(a == null ? "null" : a.ToString());
            }
            return string.Join(", ", parts);
        }

        public override string ToString() { return m_ClassName; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { }
    }
}
