// Stand-in for Mono.Android's Android.Content.ContentResolver and ContentValues: the media store and picked files.
// A content:// or file:// URI maps to a file in the device folder ("media/<path>" for content URIs).
using System.Collections.Generic;
using System.IO;
using Android.Runtime;

namespace Android.Content
{
    public class ContentResolver : Java.Lang.Object
    {
        /// <summary>The local file a URI stands for.</summary>
        public static string FilePath(Android.Net.Uri uri) =>
            uri.Scheme == "file" ? uri.Path : Path.Combine(AndroidDevice.Folder("media").AbsolutePath, uri.Host + uri.Path);

        public Stream OpenInputStream(Android.Net.Uri uri) => File.OpenRead(FilePath(uri));

        public Stream OpenOutputStream(Android.Net.Uri uri)
        {
            var path = FilePath(uri);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            return File.Create(path);
        }

        /// <summary>A new media item: a fresh URI under the collection, named after the display name.</summary>
        public Android.Net.Uri Insert(Android.Net.Uri url, ContentValues values) =>
            Android.Net.Uri.Parse(url + "/" + System.Guid.NewGuid().ToString("N") + "_" + values.GetAsString("_display_name"));

        public int Delete(Android.Net.Uri url, string where, string[] selectionArgs)
        {
            var path = FilePath(url);
            if (!File.Exists(path))
                return 0;
            File.Delete(path);
            return 1;
        }

        /// <summary>Answers the "_data" column (the file path) of one row.</summary>
        public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) =>
            new Android.Database.RowCursor(new Dictionary<string, object> { ["_data"] = FilePath(uri) });
    }

    public sealed class ContentValues : Java.Lang.Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void Put(string key, string value) => values[key] = value;

        public void Put(string key, int value) => values[key] = value;

        public void Put(string key, long value) => values[key] = value;

        public void Put(string key, bool value) => values[key] = value;

        public string GetAsString(string key) => values.TryGetValue(key, out var value) ? value?.ToString() : null;
    }
}
