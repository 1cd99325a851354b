using System;

namespace FenveTro.MVVM.Models
{
    /// <summary>A workout of a program week as the week edit and the reminder data give it; StartedOn is its day.</summary>
    public class ProgramAlterWeekVideoModel
    {
        public int Id { get; set; }
        public int? VideoId { get; set; }
        public int WeekId { get; set; }
        public int Day { get; set; }
        public int Ordinal { get; set; }
        public string VideoName { get; set; }
        public DateTime StartedOn { get; set; }
    }
}
