using SQLite;

namespace FenveTro.MVVM.Database
{
    /// <summary>
    /// A nutrition item downloaded for offline use; the URLs are local file paths (relative to
    /// SessionContext.DownloadedContentBasePath) and RemoteId is the service's id. NutritionType
    /// holds an Enums.NutritionType value.
    /// </summary>
    public class NutritionDownloadedContent : IDatabaseModel
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int RemoteId { get; set; }
        public int NutritionType { get; set; }
        public string Title { get; set; }
        public bool FavoriteForUser { get; set; }
        public string ImageUrl { get; set; }
        public string VideoUrl { get; set; }
        public string InstructionsUrl { get; set; }
        public string NutritionUrl { get; set; }
        public bool SubsCanSee { get; set; }
        public bool SubsCanWatch { get; set; }
        public bool TrialCanWatch { get; set; }
        public bool ExpCanSee { get; set; }
        public bool ExpCanWatch { get; set; }
        public bool MilitaryCanSee { get; set; }
        public bool MilitaryCanWatch { get; set; }
    }
}
