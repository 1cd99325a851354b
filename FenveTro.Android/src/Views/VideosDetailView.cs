using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using FenveTro.Android.Support;
using FenveTro.MVVM;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.ViewModels;
using MvvmCross;
using MvvmCross.Plugin.Messenger;

namespace FenveTro.Android.Views
{
    /// <summary>
    /// A workout video's detail (VideosDetailViewModel): title, duration and description, play, download,
    /// favourite and add to my program. Play checks the role (a locked video shows the upgrade
    /// prompt) and opens the VideoPlayer; when the video ends the workout is finished and rated.
    /// Ticking favourite reloads the workouts list (the view model's AlertMessage).
    /// </summary>
    [Activity(Label = "Workout", ScreenOrientation = ScreenOrientation.SensorLandscape, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.KeyboardHidden)]
    public class VideosDetailView : BaseOActivity
    {
        private VideosDetailViewModel vm;
        private ImageButton ibDownload;
        private TextView txtDownloaded;
        private MvxSubscriptionToken closeToken;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
            {
                AppRestartHelper.RestartApp(this);
                return;
            }
            SetContentView(Resource.Layout.videos_detail);
            analyticsService.LogScreen("WorkoutDetails");
            vm = (VideosDetailViewModel)ViewModel;
            ibDownload = FindViewById<ImageButton>(Resource.Id.ibDownload);
            txtDownloaded = FindViewById<TextView>(Resource.Id.txtDownloaded);
            FindViewById(Resource.Id.btnPlay).Click += BtnPlay_Click;
            ibDownload.Click += IbDownload_Click;
            // The favourite call blocks on the network, so it runs off the UI thread.
            FindViewById(Resource.Id.chkFavorite).Click += async (s, e) => await Task.Run(() => vm.ToggleFavoriteCommand.Execute(null));
            closeToken = Mvx.IoCProvider.Resolve<IMvxMessenger>().SubscribeOnMainThread<CloseSessionMessage>(m =>
            {
                if (m.UserRoleType == UserRoleType.Viewer)
                    Finish();
            });
            ShowDownloaded();
            if (vm.HasException)
                ErrorHandling.ShowErrorMessage("Workout", this);
        }

        /// <summary>Back returns to the screen the detail was opened from.</summary>
        public override void OnBackPressed() => Finish();

        protected override void OnDestroy()
        {
            base.OnDestroy();
            closeToken?.Dispose();
        }

        private void ShowDownloaded()
        {
            var downloaded = vm.VideoDetails?.IsDownloaded == true;
            ibDownload.Visibility = downloaded || string.IsNullOrEmpty(vm.VideoDetails?.DownloadUrl) ? ViewStates.Gone : ViewStates.Visible;
            txtDownloaded.Visibility = downloaded ? ViewStates.Visible : ViewStates.Gone;
        }

        private void BtnPlay_Click(object sender, EventArgs e)
        {
            if (vm.VideoDetails != null && !vm.CanWatch)
            {
                // The list screens show the upgrade prompt over themselves; this screen is in front, so it tells why here.
                PopupHelper.ShowAlertDialog(this, "", string.Format(GetString(Resource.String.updatesubscription), SecurityContext.UserRoleType?.ToLower()), GetString(Resource.String.upgrade), (s, de) =>
                {
                    SessionContext.RedirectToSubscriptionTier = true;
                    vm.ShowSubscriptionCommand.Execute(null);
                }, GetString(Resource.String.notnow));
                return;
            }
            if (vm.VideoDetails == null || !vm.StartWorkout())
                return;
            var details = vm.VideoDetails;
            var file = details.MobileVideoUrl;
            // Offline, a downloaded video plays from the device.
            if (details.IsDownloaded && !DownloadSupport.IsNetworkAvailable(this))
                file = System.IO.Path.Combine(SessionContext.DownloadedContentBasePath, databaseService.GetItem<DownloadedContent>(d => d.IsWorkoutVideo && d.RemoteId == details.Id).MobileVideoUrl);
            VideoPlayer.MessageHandler = new Handler(message =>
            {
                if (message.What != VideoPlayer.EndedMessage)
                    return;
                VideoPlayer.MessageHandler = null;
                vm.FinishWorkout(message.Data.GetInt("playedDuration"));
            });
            var intent = new Intent(this, typeof(VideoPlayer));
            intent.PutExtra("title", details.Title);
            intent.PutExtra("cast", details.VideoUrl);
            intent.PutExtra("img", details.ImageUrl);
            intent.PutExtra("fileRes", file);
            intent.PutExtra("pos", 0);
            StartActivity(intent);
        }

        private void IbDownload_Click(object sender, EventArgs e)
        {
            new DownloadingFragment(this, SessionContext.DownloadedContentBasePath, ibDownload, null).Show(SupportFragmentManager, "download");
        }
    }
}
