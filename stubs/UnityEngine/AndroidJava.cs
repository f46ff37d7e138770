// Stand-in for the engine's Android Java bridge: calls go to Host.Log, static fields come from a table.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>Static field values by field name, filled by the host; GetStatic reads them.</summary>
        public static readonly Dictionary<string, object> statics = new Dictionary<string, object>();

        private readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Host.Log.Add("AndroidCall " + className + "." + methodName);
        }

        public T GetStatic<T>(string fieldName)
        {
            object value;
            if (statics.TryGetValue(fieldName, out value))
            {
                return (T)value;
            }
            return default(T);
        }

        internal static void Reset()
        {
            statics.Clear();
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
