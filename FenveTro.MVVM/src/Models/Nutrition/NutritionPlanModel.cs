namespace FenveTro.MVVM.Models.Nutrition
{
    /// <summary>An eating plan the user may choose.</summary>
    public class NutritionPlanModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int NumberOfWeeks { get; set; }
    }
}
