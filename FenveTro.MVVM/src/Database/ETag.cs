using SQLite;

namespace FenveTro.MVVM.Database
{
    /// <summary>ETags of cached service responses (one row).</summary>
    public class ETag : IDatabaseModel
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        /// <summary>ETag of the last api/videos/gettaggedvideos response, without quotes.</summary>
        public string WorkoutTag { get; set; }

        /// <summary>ETag of the reminder data the device calendar holds; empty once the calendar was cleared.</summary>
        public string CalendarEventTag { get; set; }
    }
}
