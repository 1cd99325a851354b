using SQLite;

namespace FenveTro.MVVM.Database
{
    /// <summary>A category of content downloaded for offline use; cleared with the downloads.</summary>
    public class DownloadedTag : IDatabaseModel
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int RemoteId { get; set; }
        public string Name { get; set; }
    }
}
