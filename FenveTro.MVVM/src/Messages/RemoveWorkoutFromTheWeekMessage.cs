using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    /// <summary>The user asked to take a workout off a day of a week; VideoId is -1 for a workout without a video.</summary>
    public class RemoveWorkoutFromTheWeekMessage : MvxMessage
    {
        public RemoveWorkoutFromTheWeekMessage(object sender, int videoId, int weekId, int day, int isCompleted)
            : base(sender)
        {
            VideoId = videoId;
            WeekId = weekId;
            Day = day;
            IsCompleted = isCompleted;
        }

        public int VideoId { get; set; }
        public int WeekId { get; set; }
        public int Day { get; set; }
        public int IsCompleted { get; set; }
    }
}
