using SQLite;

namespace FenveTro.MVVM.Database
{
    /// <summary>The most bytes that downloads for offline use may take; one row.</summary>
    public class DownloadLimit : IDatabaseModel
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public long Limit { get; set; }
    }
}
