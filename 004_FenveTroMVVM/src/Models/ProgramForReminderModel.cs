namespace FenveTro.MVVM.Models
{
    /// <summary>The user's program as the calendar reminders need it.</summary>
    public class ProgramForReminderModel
    {
    }
}
