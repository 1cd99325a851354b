using System;
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    /// <summary>The week editor's workout list was opened (IsOpen) or closed for a day of a week.</summary>
    public class PopupOpenedMessage : MvxMessage
    {
        public PopupOpenedMessage(object sender, bool isOpen, int day, int weekId, DateTime programCreatedOn, int weekNumber = 0)
            : base(sender)
        {
            IsOpen = isOpen;
            Day = day;
            WeekId = weekId;
            ProgramCreatedOn = programCreatedOn;
            WeekNumber = weekNumber;
        }

        public bool IsOpen { get; set; }
        public int Day { get; set; }
        public int WeekId { get; set; }
        public DateTime ProgramCreatedOn { get; set; }
        public int WeekNumber { get; set; }
    }
}
