namespace FenveTro.MVVM.Models
{
    /// <summary>
    /// A workout of the user's program as the dashboard shows it. Id is the program entry
    /// (userProgramVideoId), Day the day of week it is planned for, IsCompleted 0 while not done.
    /// </summary>
    public class DashboardProgramVideoModel
    {
        public int Id { get; set; }
        public int VideoId { get; set; }
        public int Day { get; set; }
        public int IsCompleted { get; set; }
        public string Name { get; set; }
        public string Duration { get; set; }
        public int? VideoDifficulty { get; set; }
        public string ThumbnailImageUrl { get; set; }

        public bool SubsCanWatch { get; set; }
        public bool TrialCanWatch { get; set; }
        public bool ExpCanWatch { get; set; }
        public bool MilitaryCanWatch { get; set; }

        /// <summary>Whether the signed-in user's role may open the workout; unknown roles may not.</summary>
        public bool CanWatch => ViewModels.BaseViewModel.RoleCanWatch(SubsCanWatch, TrialCanWatch, ExpCanWatch, MilitaryCanWatch);

        public string FormattedName => Name?.ToUpper() ?? string.Empty;
        public string FormattedDuration => DashboardVideoModel.FormatDuration(Duration);
    }
}
