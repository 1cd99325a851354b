// Stand-in for Mono.Android's Android.App notifications (Notification and its builders, NotificationChannel,
// NotificationManager, PendingIntent): nothing is shown; builders keep nothing.
using System;
using Android.Content;

namespace Android.App
{
    public class Notification : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            public Builder(Context context)
            {
            }

            public Builder(Context context, string channelId)
            {
            }

            public Builder SetContentTitle(string title) => this;

            public Builder SetContentText(string text) => this;

            public Builder SetSmallIcon(int icon) => this;

            public Builder SetContentIntent(PendingIntent intent) => this;

            public Builder SetOngoing(bool ongoing) => this;

            public Builder AddAction(Action action) => this;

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

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
        }

        public string Description { get; set; }

        public int LightColor { get; set; }

        public NotificationVisibility LockscreenVisibility { get; set; }

        /// <summary>
        /// EnableLights and SetSound keep nothing in this stub, while on Android the channel stores
        /// its light and sound settings.
        /// </summary>
        public void EnableLights(bool lights)
        {
        }

        public void SetSound(Android.Net.Uri sound, Android.Media.AudioAttributes audioAttributes)
        {
        }
    }

    public class NotificationManager : Java.Lang.Object
    {
        /// <summary>
        /// This manager does nothing here: on Android, CreateNotificationChannel registers the
        /// channel, and Cancel or CancelAll remove posted notifications.
        /// </summary>
        public void CreateNotificationChannel(NotificationChannel channel)
        {
        }

        public void Cancel(int id)
        {
        }

        public void CancelAll()
        {
        }
    }

    public sealed class PendingIntent : Java.Lang.Object
    {
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent();

        public static PendingIntent GetService(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent();
    }

    [Flags]
    public enum PendingIntentFlags
    {
        UpdateCurrent = 134217728,
        Immutable = 67108864,
    }

    public enum NotificationImportance
    {
        Default = 3,
        High = 4,
    }

    public enum NotificationVisibility
    {
        Public = 1,
    }
}
