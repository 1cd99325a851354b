/*
 * Carries a recipe id, its liked state and its total like count.
 */
namespace FenveTro.MVVM.Models
{
    public class ToggleLikeNutritionModel
    {
        public int RecipeId { get; set; }
        public bool MarkedAsLiked { get; set; }
        public int TotalLikes { get; set; }
    }
}
