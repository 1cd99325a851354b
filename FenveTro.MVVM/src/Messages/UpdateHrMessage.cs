using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    /// <summary>The custom workout's background service reports an averaged heart rate.</summary>
    public class UpdateHrMessage : MvxMessage
    {
        public UpdateHrMessage(object sender, int heartRate)
          : base(sender)
        {
            HeartRate = heartRate;
        }

        public int HeartRate { get; set; }
    }

    /// <summary>The custom workout's background service reports its seconds and calories on stopping.</summary>
    public class UpdateDurationMessage : MvxMessage
    {
        public UpdateDurationMessage(object sender, int duration, double caloriesBurned)
          : base(sender)
        {
            Duration = duration;
            CaloriesBurned = caloriesBurned;
        }

        public int Duration { get; set; }
        public double CaloriesBurned { get; set; }
    }
}
