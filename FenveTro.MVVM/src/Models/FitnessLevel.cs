namespace FenveTro.MVVM.Models
{
    /// <summary>A fitness level the profile offers.</summary>
    public class FitnessLevel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
