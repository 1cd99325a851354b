// Stand-in for Mono.Android's Android.Icu.Util.Calendar and Android.Icu.Text.SimpleDateFormat: a point in time and
// its formatting with a Java date pattern.
using System;

namespace Android.Icu.Util
{
    public class Calendar : Java.Lang.Object
    {
        public static Calendar Instance => new Calendar { TimeInMillis = DateTimeOffset.Now.ToUnixTimeMilliseconds() };

        public long TimeInMillis { get; set; }

        public Java.Util.Date Time => new Java.Util.Date(TimeInMillis);
    }
}

namespace Android.Icu.Text
{
    public class SimpleDateFormat : Java.Lang.Object
    {
        readonly string pattern;

        public SimpleDateFormat(string pattern)
        {
            this.pattern = pattern;
        }

        /// <summary>Formats in local time; the Java pattern letters used (d M y h H m s a) map to .NET's.</summary>
        public string Format(Java.Util.Date date) =>
            DateTimeOffset.FromUnixTimeMilliseconds(date.Time).LocalDateTime.ToString(pattern.Replace("a", "tt"), System.Globalization.CultureInfo.InvariantCulture);
    }
}

namespace Java.Util
{
    public class Date : Java.Lang.Object
    {
        public Date(long milliseconds)
        {
            Time = milliseconds;
        }

        /// <summary>Milliseconds since 1970-01-01 UTC.</summary>
        public long Time { get; }
    }
}
