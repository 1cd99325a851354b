namespace FenveTro.MVVM.Models.MyProgram
{
    /// <summary>
    /// One workout of a program day (DayNumber) in the week UserProgramWeekId; VideoId is null
    /// for a workout without a video.
    /// </summary>
    public class UserProgramVideos : ViewModelWithOrdinal
    {
        public int Id { get; set; }
        public int? VideoId { get; set; }
        public int? WorkoutId { get; set; }
        public int UserProgramWeekId { get; set; }
        public int DayNumber { get; set; }
        public string VideoName { get; set; }
        public int? VideoDifficulty { get; set; }
        public bool IsWeeklyGuide { get; set; }
    }
}
