namespace FenveTro.MVVM.Models
{
    /// <summary>A recipe tag; Selected is the user's choice in the recipes filter.</summary>
    public class NutritionTagModel
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public bool Selected { get; set; }
    }
}
