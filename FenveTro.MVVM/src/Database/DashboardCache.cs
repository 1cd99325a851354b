using SQLite;

namespace FenveTro.MVVM.Database
{
    /// <summary>The last dashboard answer of a user as the service sent it, for the offline dashboard.</summary>
    public class DashboardCache : IDatabaseModel
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [Indexed]
        public int UserId { get; set; }
        public string Json { get; set; }
    }
}
