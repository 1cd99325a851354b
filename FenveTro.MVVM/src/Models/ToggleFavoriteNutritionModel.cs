/*
 * Pairs a nutrition item id with whether it is marked as a favorite.
 */
namespace FenveTro.MVVM.Models
{
    public class ToggleFavoriteNutritionModel
    {
        public int NutritionId { get; set; }
        public bool MarkedAsFavorite { get; set; }
    }
}
