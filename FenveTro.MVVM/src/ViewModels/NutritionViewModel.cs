using System.Collections.Generic;
using System.Net.Http;
using System.Windows.Input;
using FenveTro.MVVM.Models;
using MvvmCross.Commands;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>
    /// The older nutrition library: its items by category, the search, and the detail screens of
    /// the item NutritionId names (the deep link's content). The calls block.
    /// </summary>
    public class NutritionViewModel : BaseViewModel
    {
        /// <summary>The loaded library; null until GetNutritionContents succeeds.</summary>
        public NutritionIndexViewModel nutritionContents;
        private List<NutritionModel> searchNutritions = new List<NutritionModel>();

        public NutritionViewModel()
        {
            SearchNutritionCommand = new MvxCommand(SearchNutrition);
            ShowNutritionRecipe = new MvxCommand(() => NavigationService.Navigate<NutritionDetailsViewModel, object>(new { Id = NutritionId }));
            ShowNutritionVideo = new MvxCommand(() => NavigationService.Navigate<NutritionVideoDetailsViewModel, object>(new { Id = NutritionId }));
            ShowNutritionPdf = new MvxCommand(() => NavigationService.Navigate<NutritionPdfDetailsViewModel, object>(new { NutritionId }));
        }

        public NutritionIndexViewModel NutritionContents
        {
            get => nutritionContents;
            set => SetProperty(ref nutritionContents, value);
        }

        public int NutritionId { get; set; }

        /// <summary>The text SearchNutritionCommand looks for in the items' titles.</summary>
        public string SearchText { get; set; }

        public List<NutritionModel> SearchNutritions
        {
            get => searchNutritions;
            set => SetProperty(ref searchNutritions, value);
        }

        /// <summary>Fills SearchNutritions with the items whose title holds SearchText; HasException when it failed.</summary>
        public ICommand SearchNutritionCommand { get; }

        public ICommand ShowNutritionRecipe { get; }
        public ICommand ShowNutritionVideo { get; }
        public ICommand ShowNutritionPdf { get; }

        /// <summary>Loads the library into NutritionContents; HasException when it failed.</summary>
        public void GetNutritionContents()
        {
            var contents = NutritionRequest<NutritionIndexViewModel>(HttpMethod.Get, "api/Nutrition/GetIndex").Result;
            if (contents != null)
                NutritionContents = contents;
        }

        private void SearchNutrition()
        {
            var found = NutritionRequest<List<NutritionModel>>(HttpMethod.Get, "api/Nutrition/Search?text=" + System.Uri.EscapeDataString(SearchText?.Trim() ?? string.Empty)).Result;
            SearchNutritions = found ?? new List<NutritionModel>();
        }
    }
}
