using System.Collections.ObjectModel;
using FenveTro.MVVM.Models;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>The older nutrition library: its items by category, and the user's favourites.</summary>
    public class NutritionIndexViewModel : BaseViewModel
    {
        public ObservableCollection<TaggedNutritionModel> CategorizedVideos { get; set; } = new ObservableCollection<TaggedNutritionModel>();
        public ObservableCollection<NutritionModel> Favorites { get; set; } = new ObservableCollection<NutritionModel>();
    }
}
