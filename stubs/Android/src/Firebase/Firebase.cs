// Stand-in for Firebase Analytics and Crashlytics (Firebase.Analytics, Firebase.Crashlytics): calls are recorded
// (events, user properties, user id) for the host to print, and go nowhere else.
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;

namespace Firebase.Analytics
{
    public sealed class FirebaseAnalytics : Java.Lang.Object
    {
        static readonly FirebaseAnalytics instance = new FirebaseAnalytics();
        readonly List<string> loggedEvents = new List<string>();

        FirebaseAnalytics()
        {
        }

        public static FirebaseAnalytics GetInstance(Context context) => instance;

        /// <summary>The events logged so far, each as "name key=value ...".</summary>
        public IReadOnlyList<string> LoggedEvents
        {
            get
            {
                lock (loggedEvents)
                    return loggedEvents.ToArray();
            }
        }

        /// <summary>The user properties set now (a null value removes one).</summary>
        public Dictionary<string, string> UserProperties { get; } = new Dictionary<string, string>();

        public void LogEvent(string name, Bundle parameters)
        {
            var values = parameters?.KeySet().Select(key => " " + key + "=" + parameters.Get(key)) ?? Enumerable.Empty<string>();
            lock (loggedEvents)
                loggedEvents.Add(name + string.Concat(values));
        }

        public void SetUserProperty(string name, string value)
        {
            lock (UserProperties)
            {
                if (value == null)
                    UserProperties.Remove(name);
                else
                    UserProperties[name] = value;
            }
        }
    }
}

namespace Firebase.Crashlytics
{
    public sealed class FirebaseCrashlytics : Java.Lang.Object
    {
        FirebaseCrashlytics()
        {
        }

        public static FirebaseCrashlytics Instance { get; } = new FirebaseCrashlytics();

        /// <summary>The user id crash reports would carry.</summary>
        public string UserId { get; private set; }

        public void SetUserId(string identifier) => UserId = identifier;
    }
}
