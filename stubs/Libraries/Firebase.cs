// Stand-in for Firebase Analytics: there is no analytics service here, so each event is written
// as a log line.
namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            UnityEngine.Debug.Log("Firebase event " + name + ": " + parameterName + " = " + parameterValue);
        }
    }
}
