using Android.Content.PM;

namespace FenveTro.Android.Views
{
    /// <summary>
    /// An eating plan's own screen, which ExoMediaController names among the screens that play video inline. Nothing
    /// opens it: a plan is started from the plan selection's list.
    /// </summary>
    [Activity(Label = "Nutrition", ScreenOrientation = ScreenOrientation.SensorLandscape)]
    public class NutritionPlanDetailView : BaseMvxActivity
    {
    }
}
