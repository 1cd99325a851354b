namespace FenveTro.MVVM.Models
{
    /// <summary>A program the user can switch to.</summary>
    public class DefaultWorkoutProgramModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
