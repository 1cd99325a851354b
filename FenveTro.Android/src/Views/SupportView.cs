/*
 * Shows the support layout, sets the menu adapter's selection and makes the contact button open,
 * as an ACTION_VIEW intent, the URI Session.GetSupportUri returns.
 */
using Android.Content;
using Android.Content.PM;
using FenveTro.Android.Adapters;

namespace FenveTro.Android.Views
{
    /// <summary>The settings' support screen (SupportViewModel): contacting support opens the help page.</summary>
    [Activity(Label = "Support", ScreenOrientation = ScreenOrientation.SensorLandscape)]
    public class SupportView : BaseOActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.SupportView);
            // SelectedMenu is static, so the value outlasts this screen.
            CustomAdapter.SelectedMenu = 9;
            FindViewById<Button>(Resource.Id.btnContactSupport).Click += (sender, e) => StartActivity(new Intent(Intent.ActionView, Session.GetSupportUri(this)));
        }
    }
}
