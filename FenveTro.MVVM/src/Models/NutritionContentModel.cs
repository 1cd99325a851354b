using FenveTro.MVVM.Database;
using MvvmCross;

namespace FenveTro.MVVM.Models
{
    /// <summary>
    /// An item of the older nutrition library as its detail screen shows it: a recipe (video,
    /// instructions and facts files), a video, or a PDF (Content; VideoUrl is the local file once
    /// downloaded). NutritionType holds an Enums.NutritionType value.
    /// </summary>
    public class NutritionContentModel : IViewPermissions
    {
        public int Id { get; set; }
        public int NutritionType { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string ImageUrl { get; set; }
        public string VideoUrl { get; set; }
        public string InstructionsUrl { get; set; }
        public string NutritionUrl { get; set; }
        public byte[] Content { get; set; }
        public bool FavoriteForUser { get; set; }

        public bool ExpCanSee { get; set; }
        public bool ExpCanWatch { get; set; }
        public bool SubsCanSee { get; set; }
        public bool SubsCanWatch { get; set; }
        public bool MilitaryCanSee { get; set; }
        public bool MilitaryCanWatch { get; set; }
        public bool TrialCanSee { get; set; }
        public bool TrialCanWatch { get; set; }

        /// <summary>Keeps a downloaded video or PDF (fileUrl) and its thumbnail as this item's row; nutrition items have no preview.</summary>
        public void StoreInternally(string previewUrl, string fileUrl, string thumbnailUrl)
        {
            Store(fileUrl, thumbnailUrl, null, null);
        }

        /// <summary>Keeps a downloaded recipe's files as this item's row.</summary>
        public void StoreInternally(string instructionsUrl, string videoUrl, string thumbnailUrl, string factsUrl)
        {
            Store(videoUrl, thumbnailUrl, instructionsUrl, factsUrl);
        }

        private void Store(string videoUrl, string imageUrl, string instructionsUrl, string nutritionUrl)
        {
            var db = Mvx.IoCProvider.Resolve<IDatabaseService>();
            var id = Id;
            var row = db.GetItem<NutritionDownloadedContent>(c => c.RemoteId == id) ?? new NutritionDownloadedContent();
            row.RemoteId = Id;
            row.NutritionType = NutritionType;
            row.Title = Title;
            row.FavoriteForUser = FavoriteForUser;
            row.ImageUrl = imageUrl;
            row.VideoUrl = videoUrl;
            row.InstructionsUrl = instructionsUrl;
            row.NutritionUrl = nutritionUrl;
            row.SubsCanSee = SubsCanSee;
            row.SubsCanWatch = SubsCanWatch;
            row.TrialCanWatch = TrialCanWatch;
            row.ExpCanSee = ExpCanSee;
            row.ExpCanWatch = ExpCanWatch;
            row.MilitaryCanSee = MilitaryCanSee;
            row.MilitaryCanWatch = MilitaryCanWatch;
            db.InsertUpdateItem(row);
        }
    }
}
