// Stand-in for AndroidX.Core.App (Xamarin.AndroidX.Core): ActivityCompat, NotificationCompat and
// NotificationManagerCompat. Notifications are built and dropped: nothing shows them here.
using Android.App;
using Android.Content;

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        public static void FinishAffinity(Android.App.Activity activity) => activity.FinishAffinity();
    }

    public static class NotificationCompat
    {
        public const int ForegroundServiceBehaviorImmediate = 1;

        public class Builder : Java.Lang.Object
        {
            public Builder(Context context, string channelId)
            {
            }

            public Builder AddAction(Action action) => this;

            public Builder SetAutoCancel(bool autoCancel) => this;

            public Builder SetContentIntent(PendingIntent intent) => this;

            public Builder SetContentText(string text) => this;

            public Builder SetContentTitle(string title) => this;

            public Builder SetOngoing(bool ongoing) => this;

            public Builder SetSmallIcon(int icon) => this;

            public Builder SetSound(Android.Net.Uri sound) => this;

            public Builder SetForegroundServiceBehavior(int behavior) => this;

            /// <summary>
            /// Every builder setter above ignores its argument, so this stub's Build gives a blank
            /// Notification; AndroidX builds one from those settings.
            /// </summary>
            public Notification Build() => new Notification();
        }

        public class Action : Java.Lang.Object
        {
            public class Builder : Java.Lang.Object
            {
                public Builder(int icon, string title, PendingIntent intent)
                {
                }

                public Action Build() => new Action();
            }
        }
    }

    public class NotificationManagerCompat : Java.Lang.Object
    {
        public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat();

        public void Notify(int id, Notification notification)
        {
        }

        public void CancelAll()
        {
        }
    }
}
