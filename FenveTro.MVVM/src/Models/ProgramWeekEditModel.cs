using System.Collections.Generic;

namespace FenveTro.MVVM.Models
{
    /// <summary>
    /// Response of api/userprograms/alterprogramweeklatest: the saved week (Id) with all its
    /// workouts, and those the save added or deleted (a workout moved to another day is in both).
    /// </summary>
    public class ProgramWeekEditModel
    {
        public int Id { get; set; }
        public List<ProgramAlterWeekVideoModel> VideoList { get; set; } = new List<ProgramAlterWeekVideoModel>();
        public List<ProgramAlterWeekVideoModel> AddedVideoList { get; set; } = new List<ProgramAlterWeekVideoModel>();
        public List<ProgramAlterWeekVideoModel> DeletedVideoList { get; set; } = new List<ProgramAlterWeekVideoModel>();
    }
}
