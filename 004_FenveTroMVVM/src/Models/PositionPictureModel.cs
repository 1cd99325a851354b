namespace FenveTro.MVVM.Models
{
    /// <summary>The progress pictures of one body position.</summary>
    public class PositionPictureModel
    {
    }
}
