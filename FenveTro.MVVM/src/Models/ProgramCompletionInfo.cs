using System.Collections.Generic;

namespace FenveTro.MVVM.Models
{
    /// <summary>
    /// The summary of a finished program that the dashboard hands to the change-program screen
    /// (SessionContext.ProgramComletionData), with the programs to go on with.
    /// </summary>
    public class ProgramCompletionInfo
    {
        public bool IsProgramCompleted { get; set; }
        public bool ShowCongrats { get; set; }
        public string ProgramName { get; set; }
        public int TotalPoints { get; set; }
        public int CaloriesBurned { get; set; }
        public int CompletedWorkouts { get; set; }
        public int TotalWorkouts { get; set; }
        public int SelectedProgramId { get; set; }
        public int CurrentProgramId { get; set; }
        public int CurrentWeekId { get; set; }
        public List<DefaultWorkoutProgramModel> ProgramList { get; set; }
    }
}
