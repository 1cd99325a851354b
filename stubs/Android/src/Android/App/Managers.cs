// Stand-in for Mono.Android's Android.App.DownloadManager, UiModeManager, ActionBar and the old Android.App
// FragmentManager: system services that do nothing here (downloads are queued and never complete; the UI mode is a
// phone's).
using System;
using Android.Database;

namespace Android.App
{
    public class DownloadManager : Java.Lang.Object
    {
        public const string ColumnId = "_id";
        public const string ColumnLocalUri = "local_uri";
        public const string ColumnStatus = "status";
        public const string ExtraDownloadId = "extra_download_id";

        long lastId;

        /// <summary>Queues a download and answers its id; nothing is downloaded here.</summary>
        public long Enqueue(Request request) => ++lastId;

        public ICursor InvokeQuery(Query query) => new RowCursor();

        public int Remove(params long[] ids) => ids?.Length ?? 0;

        public class Request : Java.Lang.Object
        {
            public Request(Android.Net.Uri uri)
            {
            }

            public Request SetTitle(string title) => this;

            public Request SetDescription(string description) => this;

            public Request SetNotificationVisibility(DownloadVisibility visibility) => this;

            public Request SetDestinationInExternalFilesDir(Android.Content.Context context, string dirType, string subPath) => this;
        }

        public class Query : Java.Lang.Object
        {
            public Query SetFilterById(params long[] ids) => this;
        }
    }

    [Flags]
    public enum DownloadStatus
    {
        Successful = 8,
    }

    public enum DownloadVisibility
    {
        Visible = 0,
        Hidden = 2,
    }

    public class UiModeManager : Java.Lang.Object
    {
        public Android.Content.Res.UiMode CurrentModeType => Android.Content.Res.UiMode.TypeNormal;
    }

    public class ActionBar : Java.Lang.Object
    {
    }

    public class FragmentManager : Java.Lang.Object
    {
    }
}
