using Android.Content.PM;
using Android.OS;
using Android.Views;
using FenveTro.Android.Support;
using FenveTro.MVVM;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.ViewModels;

namespace FenveTro.Android.Views
{
    /// <summary>
    /// One TV show or weekly guide (PriverenDetailsViewModel): its title, length and description; Watch plays it here
    /// when the user's role may watch it, else offers the upgrade; Download keeps it in the app's files (within the
    /// download limit, which the user may raise) for offline use.
    /// </summary>
    [Activity(Label = "DDP TV", ScreenOrientation = ScreenOrientation.SensorLandscape)]
    public class PriverenDetailsView : BaseOActivity
    {
        private PriverenDetailsViewModel viewModel;
        private Button btnWatch;
        private ImageButton ibDownload;
        private VideoView videoView;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
            {
                AppRestartHelper.RestartApp(this);
                return;
            }

            SetContentView(Resource.Layout.PriverenDetailsView);
            analyticsService.LogScreen("PRIVERENDetails");
            viewModel = (PriverenDetailsViewModel)ViewModel;
            btnWatch = FindViewById<Button>(Resource.Id.btnWatch);
            videoView = FindViewById<VideoView>(Resource.Id.videoView);
            ibDownload = FindViewById<ImageButton>(Resource.Id.ibDownload);
            if (viewModel.TvDetails?.IsDownloaded == true)
                ibDownload.SetImageResource(Resource.Drawable.ic_delete_primary);

            // Navigation loaded the show before this screen was created.
            if (viewModel.HasException)
                ErrorHandling.ShowErrorMessage("DDP TV", this);
        }

        /// <summary>Back returns to the list instead of asking to log out.</summary>
        public override void OnBackPressed()
        {
            Finish();
        }

        protected override void OnResume()
        {
            base.OnResume();
            btnWatch.Click += BtnWatch_Click;
            ibDownload.Click += IbDownload_Click;
        }

        protected override void OnPause()
        {
            base.OnPause();
            btnWatch.Click -= BtnWatch_Click;
            ibDownload.Click -= IbDownload_Click;
            videoView.StopPlayback();
        }

        private void BtnWatch_Click(object sender, EventArgs e)
        {
            if (viewModel.TvDetails == null)
                return;
            if (!viewModel.CanWatch)
            {
                ShowUpgrade();
                return;
            }
            analyticsService.LogClick("PRIVERENWatchButton", viewModel.TvDetails.Title);
            videoView.SetVideoURI(global::Android.Net.Uri.Parse(viewModel.TvDetails.MobileVideoUrl));
            videoView.Start();
        }

        /// <summary>
        /// Asks before downloading the show's files (their size; past the download limit, whether to raise it to fit),
        /// then the download fragment fetches them. A downloaded show asks before its row and files are deleted.
        /// </summary>
        private async void IbDownload_Click(object sender, EventArgs e)
        {
            var show = viewModel.TvDetails;
            if (show == null)
                return;
            if (show.IsDownloaded)
            {
                PopupHelper.ShowAlertDialog(this, "", "Are you sure?", "Yes", (s, de) =>
                {
                    var row = databaseService.GetItem<DownloadedContent>(d => d.IsWorkoutVideo == false && d.RemoteId == show.Id);
                    databaseService.DeleteItem(row);
                    foreach (var file in new[] { row.ImageUrl, row.VideoUrl, row.VideoPreviewUrl }.Where(f => !string.IsNullOrEmpty(f)))
                        File.Delete(Path.Combine(SessionContext.DownloadedContentBasePath, file));
                    show.IsDownloaded = false;
                    ibDownload.SetImageResource(Resource.Drawable.menu_downloads_on);
                }, "Cancel");
                return;
            }
            if (!viewModel.CanWatch)
            {
                ShowUpgrade();
                return;
            }
            var sizes = await Task.WhenAll(new[] { show.DownloadUrl, show.ImageUrl, show.DownloadPreviewUrl }
                .Where(url => !string.IsNullOrWhiteSpace(url)).Select(DownloadSupport.CreateRemoteFileSizeTask));
            var size = sizes.Sum();
            var used = DownloadHelper.GetCurrentStorageUsage(databaseService);
            var limit = databaseService.GetItem<DownloadLimit>();
            var overLimit = used + size > limit.Limit;
            var message = overLimit ? string.Format(GetString(Resource.String.limit_exceed), DownloadHelper.SizeSuffix(limit.Limit))
                : string.Format(GetString(Resource.String.download_quiz_alert), DownloadHelper.SizeSuffix(size));
            PopupHelper.ShowAlertDialog(this, "", message, "OK", (s, de) =>
            {
                if (overLimit)
                {
                    limit.Limit = used + size;
                    databaseService.InsertUpdateItem(limit);
                }
                analyticsService.LogClick("PRIVERENDownloadButton", show.Title);
                new DownloadingFragment(this, SessionContext.DownloadedContentBasePath, viewModel, ibDownload)
                    .Show(SupportFragmentManager.BeginTransaction(), "download_dialog_fragment");
            }, "Cancel");
        }

        /// <summary>The user's role may not watch the show: offers the subscription's tiers, as the list does.</summary>
        private void ShowUpgrade()
        {
            PopupHelper.ShowAlertDialog(this, "", string.Format(GetString(Resource.String.do_not_have_permission_to_view_the_content_message), SecurityContext.UserRoleType?.ToLower()), GetString(Resource.String.ok_button), delegate
            {
                SessionContext.RedirectToSubscriptionTier = true;
                viewModel.ShowSubscriptionCommand.Execute(null);
            }, GetString(Resource.String.cancel_button));
        }
    }
}
