using Android.Content.PM;
using Android.OS;

namespace FenveTro.Android.Views
{
    /// <summary>The user's eating plan is completed (NutritionPlanEndViewModel): its name, and the choice of a new plan.</summary>
    [Activity(Label = "Nutrition", ScreenOrientation = ScreenOrientation.SensorLandscape)]
    public class NutritionPlanEndView : BaseMvxActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.NutritionPlanEndView);
        }
    }
}
