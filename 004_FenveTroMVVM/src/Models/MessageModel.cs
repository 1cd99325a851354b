namespace FenveTro.MVVM.Models
{
    /// <summary>A message in the user's inbox.</summary>
    public class MessageModel
    {
    }
}
