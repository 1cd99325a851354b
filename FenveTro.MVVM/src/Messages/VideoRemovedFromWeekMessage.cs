using System;
using FenveTro.MVVM.Models;
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    /// <summary>
    /// A workout was taken off a day of a week. When ShouldSaved is set, the week is saved and
    /// PostProcess gets the saved week (null when saving failed).
    /// </summary>
    public class VideoRemovedFromWeekMessage : MvxMessage
    {
        public VideoRemovedFromWeekMessage(object sender, int? videoId, int weekId, int day, int isCompleted)
            : base(sender)
        {
            VideoId = videoId;
            WeekId = weekId;
            Day = day;
            IsCompleted = isCompleted;
        }

        public int? VideoId { get; set; }
        public int WeekId { get; set; }
        public int Day { get; set; }
        public int IsCompleted { get; set; }
        public bool ShouldSaved { get; set; }
        public Action<ProgramWeekEditModel> PostProcess { get; set; }
    }
}
