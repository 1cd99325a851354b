namespace FenveTro.MVVM.Models
{
    /// <summary>One progress picture.</summary>
    public class ProgressPicModel
    {
    }
}
