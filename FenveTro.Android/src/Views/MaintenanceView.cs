using Android.Content.PM;
using Android.OS;
using FenveTro.MVVM.ViewModels;

namespace FenveTro.Android.Views
{
    /// <summary>
    /// Shown while the service is under maintenance (CustomHttpClientHandler opens it on a 503): the message and "Try
    /// again", which goes to the login screen once the service answers. Not a BaseOActivity, whose version check
    /// closes the screen in maintenance.
    /// </summary>
    [Activity(Label = "DORVEFEN YOGA", Theme = "@style/Theme.MyAppTheme.FullScreen", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class MaintenanceView : BaseMvxActivity
    {
        private MaintenanceViewModel viewModel;
        private Button btnTryAgain;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.MaintenanceView);
            viewModel = (MaintenanceViewModel)ViewModel;
            FindViewById<TextView>(Resource.Id.tvMaintenanceMessage).Text = viewModel.Message;
            btnTryAgain = FindViewById<Button>(Resource.Id.btnTryAgain);
            btnTryAgain.Click += (sender, e) => viewModel.TryAgainCommand.Execute();
        }
    }
}
