// Stand-in for the Firebase Analytics SDK: events go to Host.Log.
using System.Text;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string name;
        internal readonly string value;

        public Parameter(string name, string value)
        {
            this.name = name;
            this.value = value;
        }

        public Parameter(string name, long value)
        {
            this.name = name;
            this.value = value.ToString();
        }
    }

    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name)
        {
            LogEvent(name, new Parameter[0]);
        }

        /// <summary>Logs "Analytics name p1=v1 p2=v2".</summary>
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            // This stub logs any name, whereas Firebase drops event names longer than 40
            // characters or using characters other than letters, digits and underscores.
            StringBuilder line = new StringBuilder("Analytics " + name);
            foreach (Parameter parameter in parameters)
            {
                line.Append(" " + parameter.name + "=" + parameter.value);
            }
            Host.Log.Add(line.ToString());
        }
    }
}
