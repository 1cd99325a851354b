using System;

namespace FenveTro.MVVM.Models
{
    /// <summary>A device calendar event the app made for a program workout.</summary>
    public class CalendarEventModel
    {
        public string EventId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime TimeStamp { get; set; }
    }
}
