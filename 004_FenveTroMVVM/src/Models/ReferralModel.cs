namespace FenveTro.MVVM.Models
{
    /// <summary>A "how did you hear about us" answer the user can pick.</summary>
    public class ReferralModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
