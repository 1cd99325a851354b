/*
 * Messenger message that carries video, week and day ids for subscribers; the workout id is
 * optional and stays null when the caller leaves it out.
 */
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
	public class DeleteConfirmMessage : MvxMessage
	{
		public DeleteConfirmMessage(object sender, int videoId, int weekId, int day, int? workoutId = null)
		  : base(sender)
		{
			this.VideoId = videoId;
			this.WeekId = weekId;
			this.Day = day;
			this.WorkoutId = workoutId;
		}
		
		public int VideoId { get; set; }

		public int WeekId { get; set; }

		public int Day { get; set; }

		public int? WorkoutId { get; set; }
	}
}
