using System.Collections.Generic;

namespace FenveTro.MVVM.Models
{
    /// <summary>
    /// The state of the user's program. IsProgramCompleted once its weeks have passed or all its
    /// workouts are done (ShowCongrats: all done); SelectedProgramId is the program suggested next,
    /// ProgramList the programs to choose from.
    /// </summary>
    public class ProgramCompletionInfo
    {
        public bool IsProgramCompleted { get; set; }
        public bool ShowCongrats { get; set; }
        public int CurrentProgramId { get; set; }
        public int CurrentWeekId { get; set; }
        public int SelectedProgramId { get; set; }
        public string ProgramName { get; set; }
        public int TotalWorkouts { get; set; }
        public int CompletedWorkouts { get; set; }
        public int TotalPoints { get; set; }
        public int CaloriesBurned { get; set; }
        public List<ProgramListModel> ProgramList { get; set; }
    }
}
