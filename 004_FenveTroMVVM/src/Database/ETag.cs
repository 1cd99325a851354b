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
    }
}
