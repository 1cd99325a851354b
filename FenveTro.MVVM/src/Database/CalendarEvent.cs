using System;
using SQLite;

namespace FenveTro.MVVM.Database
{
    /// <summary>A device calendar event made for a program workout (week, day, user program video).</summary>
    public class CalendarEvent : IDatabaseModel
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string EventId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime TimeStamp { get; set; }
        public int UserProgramVideoId { get; set; }
        public int WeekId { get; set; }
        public int Day { get; set; }
    }
}
