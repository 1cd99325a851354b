/*
 * Shows the days of the eating plan's weeks as one flat list, and tapping a day runs the view
 * model's day command.
 */
using System.Linq;
using Android.Content.PM;
using Android.OS;
using FenveTro.MVVM.ViewModels;

namespace FenveTro.Android.Views
{
    /// <summary>The days of the user's eating plan, week after week (NutritionPlanWeeksViewModel); a day opens its meals.</summary>
    [Activity(Label = "Nutrition", ScreenOrientation = ScreenOrientation.SensorLandscape)]
    public class NutritionPlanWeeksView : BaseOActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.NutritionPlanWeeksView);
            var viewModel = (NutritionPlanWeeksViewModel)ViewModel;
            var days = FindViewById<CorrectMvxRecyclerView>(Resource.Id.days);
            // Flattens the weeks into one list of their days, in order, so two weeks of seven days
            // give fourteen items and no week entries.
            days.ItemsSource = viewModel.Weeks.SelectMany(w => w.Days).ToList();
            days.ItemClick = viewModel.ShowDayCommand;
        }
    }
}
