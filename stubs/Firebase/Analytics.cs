// Stand-in for Firebase Analytics (Firebase.Analytics): each event is written to the log; not the real service.
using System.Linq;

namespace Firebase.Analytics
{
    public class Parameter
    {
        readonly string text;
        public Parameter(string name, string value) { text = name + "=" + value; }
        public Parameter(string name, long value) { text = name + "=" + value; }
        public override string ToString() => text;
    }

    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, params Parameter[] parameters) =>
            UnityEngine.Debug.Log("[Analytics] " + name + " " + string.Join(", ", parameters.Select(p => p.ToString())));
    }
}
