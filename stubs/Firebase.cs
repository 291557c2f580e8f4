// Stand-in for the Firebase Analytics SDK (Firebase.Analytics) and for the Telmevio namespace that
// GameCell imports and uses nothing from: an event is printed, not sent.
using System;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            Console.WriteLine("[analytics] " + name + " " + parameterName + "=" + parameterValue);
        }

        public static void LogEvent(string name, string parameterName, double parameterValue)
        {
            LogEvent(name, parameterName, parameterValue.ToString());
        }
    }
}

namespace Telmevio
{
    internal static class Namespace
    {
    }
}
