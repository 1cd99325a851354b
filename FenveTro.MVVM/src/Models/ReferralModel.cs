namespace FenveTro.MVVM.Models
{
    /// <summary>A way the user may have heard of the app.</summary>
    public class ReferralModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
