using FenveTro.MVVM.Enums;

namespace FenveTro.MVVM.Models
{
    /// <summary>One dashboard tile; Tile says which one, and only that tile's content member is set.</summary>
    public class DashboardTileModel
    {
        public TileNumbers Tile { get; set; }

        /// <summary>Set on a next-up tile read from the offline cache whose video is downloaded, so it opens without a network.</summary>
        public bool IsOfflineTile { get; set; }

        public IntroVideoModel GetStarted { get; set; }
        public DashboardProgramWeekModel ProgramWeek { get; set; }
        public DashboardLiveWorkoutModel LiveWorkout { get; set; }
        public DashboardVideoModel TV { get; set; }
        public IntroVideoModel PreRequisite { get; set; }
        public DashboardNewsModel News { get; set; }
        public DashboardNutritionModel Nutrition { get; set; }
        public DashboardAlarmModel AlarmVideo { get; set; }
        public DashboardVideoModel Custom { get; set; }
    }

    /// <summary>The program week of the next-up tile.</summary>
    public class DashboardProgramWeekModel
    {
        public DashboardProgramVideoModel NextUpWorkout { get; set; }
    }

    /// <summary>The alarm tile's picture; the companion alarm app does the rest.</summary>
    public class DashboardAlarmModel
    {
        public string ThumbnailURL { get; set; }
    }
}
