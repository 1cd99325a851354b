namespace FenveTro.MVVM.Models
{
    /// <summary>One week of the user's program.</summary>
    public class UserProgramWeeks
    {
    }
}
