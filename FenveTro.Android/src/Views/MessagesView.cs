/*
 * Shows a list of messages next to a preview panel that plays the selected message's video.
 * OnCreate builds and styles the views, subscribes to ItemSelectedMessage, and, when a network is
 * present, loads messages on a background task before running the version and error checks.
 * OnResume attaches the click, completion and refresh handlers and OnPause detaches them, so they
 * are only live while the activity is in the foreground. Selecting a message resets the video view
 * to that message's mobile URL. The play button opens VideoPlayer full screen, which can send a
 * position back through VideoPlayer.MessageHandler.
 */
using Android.App;
using Android.Media;
using Android.Views;
using MvvmCross.Plugin.Messenger;
using Android.Widget;
using FenveTro.Android.Support;
using FenveTro.MVVM.ViewModels;
using MvvmCross;
using AndroidX.RecyclerView.Widget;
using Android.Content;
using FenveTro.Android.Adapters;
using FenveTro.MVVM.Messages;
using Android.Graphics;
using Android.Graphics.Drawables;
using FenveTro.MVVM;
using Android.Net;
using Android.OS;
using Android.Content.PM;

namespace FenveTro.Android.Views
{
    /// <summary>
    /// Messages view.
    /// </summary>
    [Activity(Label = "Messages", ScreenOrientation = ScreenOrientation.SensorLandscape)]
    public class MessagesView : BaseOActivity
    {
        /// <summary>
        /// Cast from the base ViewModel in OnCreate. It stays null when OnCreate takes the restart
        /// path, which is why OnDestroy checks it first.
        /// </summary>
        private MessagesViewModel viewModel;
        /// <summary>
        /// Resolved in the field initializer, so the IoC container must already be set up when the
        /// activity instance is constructed.
        /// </summary>
        private readonly IMvxMessenger messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
        /// <summary>
        /// Returned by the ItemSelectedMessage subscription and kept so OnDestroy can unsubscribe
        /// with it.
        /// </summary>
        private MvxSubscriptionToken token;
        private static Handler MessageHandler { get; set; }
        // Add this field to track playback state
        private bool wasPlayingVideo = false;
        // Alle Views als Membervariablen deklarieren
        VideoView videoView;
        /// <summary>
        /// These views are looked up in OnCreate. OnPause and OnResume return early while videoView
        /// is null, which is the case when OnCreate restarted the app before SetContentView.
        /// </summary>
        View btnPlayButton;
        View btnDelete;
        ImageView ivThumbnail;
        RelativeLayout rlMsg;
        CorrectMvxRecyclerView messageList;
        /// <summary>
        /// Called when the message is view is created
        /// </summary>
        /// <param name="bundle">Bundle.</param>
        protected override async void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // If the application has not finished initializing, the app is restarted and nothing
            // else is set up. The IsFinishing check skips this for an activity that is already
            // closing.
            if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
            {
                AppRestartHelper.RestartApp(this);
                return;
            }

            SetContentView(Resource.Layout.fragment_messages);

            analyticsService.LogScreen("Messages");
            Session.SetupMessageImages(this);

            // Stores Messages as the selected side-menu entry in the static
            // CustomAdapter.SelectedMenu.
            CustomAdapter.SelectedMenu = (int)SideMenuItem.Messages;

            // Alle FindViewById-Aufrufe in OnCreate starten
            TextView tvHeader = this.FindViewById<TextView>(Resource.Id.messages_header);
            TextView tvNoMsg = this.FindViewById<TextView>(Resource.Id.messages_tvNoMsg);
            TextView tvDate = this.FindViewById<TextView>(Resource.Id.messages_date);
            TextView tvSign = this.FindViewById<TextView>(Resource.Id.messages_sign);
            TextView tvSubject = this.FindViewById<TextView>(Resource.Id.messages_subject);
            TextView tvTapOn = this.FindViewById<TextView>(Resource.Id.messages_taponvideo);
            ImageView ivMsgTop = this.FindViewById<ImageView>(Resource.Id.message_ivTop);
            ivThumbnail = this.FindViewById<ImageView>(Resource.Id.messages_thumbnail);
            tvHeader.SetTextColor(Color.Black);
            tvNoMsg.SetTextColor(Color.Black);
            rlMsg = this.FindViewById<RelativeLayout>(Resource.Id.messages_rlMsg);
            btnPlayButton = FindViewById<View>(Resource.Id.messages_play);
            btnDelete = FindViewById(Resource.Id.btnDelete);
            videoView = this.FindViewById<VideoView>(Resource.Id.messages_videoView);
            messageList = this.FindViewById<CorrectMvxRecyclerView>(Resource.Id.messages_rvMessageList);
            // The message list uses a vertical layout. Passing false to SetScrollContainer keeps
            // the window from resizing the list when a soft input panel opens.
            messageList.SetLayoutManager(new LinearLayoutManager(this) { Orientation = LinearLayoutManager.Vertical });
            messageList.SetScrollContainer(false);

            var blue = Color.ParseColor("#2ba9e0");

            tvHeader.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            tvNoMsg.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            tvDate.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            tvSubject.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
            tvTapOn.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);

            tvNoMsg.Visibility = ViewStates.Invisible;
            tvSubject.SetTextColor(blue);
            tvSign.SetTextColor(blue);

            // The web view allows pinch zoom without on-screen zoom buttons, runs JavaScript and
            // loads mixed HTTP/HTTPS content. Setting a plain WebViewClient keeps link navigation
            // inside the view instead of handing it to a browser.
            FenveTro.Android.Support.BindableWebView webView = this.FindViewById<FenveTro.Android.Support.BindableWebView>(Resource.Id.messages_meditation);
            webView.Settings.BuiltInZoomControls = true;
            webView.Settings.DisplayZoomControls = false;
            webView.SetWebViewClient(new global::Android.Webkit.WebViewClient());
            webView.Settings.JavaScriptEnabled = true;
            webView.Settings.MixedContentMode = global::Android.Webkit.MixedContentHandling.AlwaysAllow;
            viewModel = (MessagesViewModel)this.ViewModel;
            // The handler is called on the main thread, because SelectedItemChange touches the
            // VideoView and other views.
            token = messenger.SubscribeOnMainThread<ItemSelectedMessage>(SelectedItemChange);

            // InSampleSize 1 and InScaled false decode both drawables at full resolution, without
            // density scaling; the same options serve the header image and the rlMsg background.
            var opts = new BitmapFactory.Options() { InSampleSize = 1, InScaled = false };
            using (var bitmap = BitmapFactory.DecodeResource(this.Resources, Resource.Drawable.nav_bar_right_ft, opts))
            {
                using (var dr = new BitmapDrawable(this.Resources, bitmap))
                {
                    ivMsgTop.SetImageDrawable(dr);
                }
            }

            using (var bitmap = BitmapFactory.DecodeResource(this.Resources, Resource.Drawable.bg_chart, opts))
            {
                using (var dr = new BitmapDrawable(this.Resources, bitmap))
                {
                    this.rlMsg.Background = dr;
                }
            }

            // When offline, any loaded messages and the selection are cleared and Count is reset
            // to 0. A connection alert is then shown, and the method returns before loading or
            // running the version checks.
            if (!DownloadSupport.IsNetworkAvailable(this))
            {
                if (viewModel.Messages != null)
                {
                    viewModel.Messages.AllMessages.Clear();
                    viewModel.SelectedMessage = null;
                    viewModel.Count = 0;
                }

                PopupHelper.ShowAlertDialog(this, "", this.GetString(Resource.String.internet_connection_check), "OK");
                tvNoMsg.Visibility = ViewStates.Invisible;
                return;
            }

            // GetMessages runs on a thread-pool task so the UI thread stays responsive behind the
            // loading dialog. The await then resumes on the UI thread, where the dialog is
            // dismissed and the views are touched.
            PopupHelper.ShowLoadingDialog(this, "Loading");

            // GetMessages in einem Hintergrundthread ausführen
            await System.Threading.Tasks.Task.Run(() => viewModel.GetMessages());

            PopupHelper.DismissLoadingDialog(this);

            // Zuerst Version prüfen
            if (!SessionContext.IsAppVersionSupported)
            {
                // An unsupported version logs out and closes this view. OnResume repeats the same
                // check on every return to the activity.
                TriggerLogout();
                Finish(); // Zusätzlich hier die View schließen
                return;
            }

            if (!SessionContext.IsVersionAlreadyChecked)
            {
                // When the version has not been checked yet, a dialog recommends updating, and
                // loading still continues.
                PopupHelper.ShowRecommendVersionDialog(this);
            }

            if (viewModel.HasException)
            {
                // On failure, the no-message label stays hidden. An expired session additionally
                // logs out, clears the security context and finishes the activity. The error
                // message is shown in both cases.
                tvNoMsg.Visibility = ViewStates.Invisible;
                //Handle Session Details Expiration
                if (SessionContext.HasExpectationFailed)
                {
                    await viewModel.Logout();
                    SecurityContext.Clear();
                    Finish();
                }

                ErrorHandling.ShowErrorMessage("Messages", this, true);
                return;
            }
        }

        /// <summary>
        /// Called when the message view is paused
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            // A null videoView means OnCreate returned before SetContentView, so no handlers were
            // attached.
            if (videoView == null)
                return;
            // Detaching the handlers attached in OnResume keeps them from firing while paused and
            // from being added twice on the next resume.
            btnPlayButton.Click -= BtnPlay_Click;
            videoView.Completion -= Video_Completion;
            btnDelete.Click -= BtnDelete_Click;
            // Whether playback was running at pause time is recorded in wasPlayingVideo for
            // OnResume.
            ErrorHandling.Refresh -= ErrorHandling_Refresh;
            // Check if video was playing before pausing
            if (videoView.IsPlaying)
                wasPlayingVideo = true;
        }

        /// <summary>
        /// Called when the message view resumes
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            if (videoView == null)
                return;
            // Same version checks as OnCreate, repeated whenever the activity comes back to the
            // foreground.
            if (!SessionContext.IsAppVersionSupported)
            {
                TriggerLogout();
                Finish(); // Zusätzlich hier die View schließen
                return;
            }

            if (!SessionContext.IsVersionAlreadyChecked)
            {
                PopupHelper.ShowRecommendVersionDialog(this);
            }

            // Handlers are attached here and detached in OnPause, so each one is attached only
            // once at a time.
            btnPlayButton.Click += BtnPlay_Click;
            videoView.Completion += Video_Completion;
            btnDelete.Click += BtnDelete_Click;
            ErrorHandling.Refresh += ErrorHandling_Refresh;

            // Restore video position when returning from fullscreen
            VideoPlayer.MessageHandler = new Handler((message) =>
            {
                // VideoPlayer sends the playback position in milliseconds as the message object,
                // and the inline view seeks to it. A new handler is installed on each resume and
                // cleared in OnDestroy.
                int currentPosition = (int)message.Obj;
                videoView.SeekTo(currentPosition);
            });

            if (wasPlayingVideo)
            {
                // Restarts inline playback if the video was playing when the activity paused.
                videoView.Start();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Cleanup Handler
            MessageHandler?.Dispose();

            // Cleanup VideoView
            if (videoView != null)
            {
                // Stops playback so the VideoView does not keep its media resources after the
                // activity is gone.
                if (videoView.IsPlaying)
                {
                    videoView.StopPlayback();
                }
            }
     

            // Cleanup Background
            if (rlMsg != null && rlMsg.Background != null)
            {
                // The background drawable assigned in OnCreate is disposed and detached from the
                // layout.
                rlMsg.Background.Dispose();
                rlMsg.Background = null;
            }

            // Cleanup ViewModel
            if (viewModel != null && viewModel.SelectedMessage != null)
            {
                viewModel.SelectedMessage = null;
            }

            // Cleanup Messenger
            if (messenger != null && token != null)
            {
                // Removes the ItemSelectedMessage subscription made in OnCreate, so
                // SelectedItemChange is no longer called on this destroyed instance.
                messenger.Unsubscribe<ItemSelectedMessage>(token);
            }

            // Clears the static handler so VideoPlayer no longer reaches this activity's
            // videoView.
            VideoPlayer.MessageHandler = null;
        }

        private void BtnFull_Click()
        {
            // Requires a selected message. The intent carries its subject, video URL, thumbnail,
            // mobile URL ("fileRes") and the inline view's current position ("pos"), so
            // full-screen playback starts where the preview stopped.
            var intent = new Intent(this, typeof(VideoPlayer));

            var fileName = viewModel.SelectedMessage.MobileVideoUrl;

            intent.PutExtra("title", viewModel.SelectedMessage.Subject);
            intent.PutExtra("cast", viewModel.SelectedMessage.VideoUrl);
            intent.PutExtra("img", viewModel.SelectedMessage.ThumbnailUrl);
            intent.PutExtra("fileRes", fileName);
            intent.PutExtra("pos", videoView.CurrentPosition);

            this.StartActivity(intent);
        }

        private void BtnPlay_Click(object sender, System.EventArgs e)
        {
            // Without a network, an alert using the message_deletedvideos string is shown instead
            // of opening the player.
            if (!DownloadSupport.IsNetworkAvailable(this))
            {
                PopupHelper.ShowAlertDialog(this, "", GetString(FenveTro.Android.Resource.String.message_deletedvideos), "OK");
                return;
            }

            BtnFull_Click();
        }

        private void Video_Completion(object sender, System.EventArgs e)
        {
            // When the video ends, the thumbnail and play button reappear and the video rewinds to
            // the start.
            ivThumbnail.Visibility = btnPlayButton.Visibility = ViewStates.Visible;
            videoView.SeekTo(0);
        }
        private async void ErrorHandling_Refresh(object sender, bool e)
        {
            // Opens a fresh MessagesView through the view model and finishes this instance, so the
            // new one reloads messages.
            await NavigateTo<MessagesViewModel>(true);
            Finish();
        }

        private void BtnDelete_Click(object sender, System.EventArgs e)
        {
            // Yes calls BtnDeleteDialogYes_Click; no handler is passed for the other choice.
            PopupHelper.ShowDeleteMessageDialog(this, BtnDeleteDialogYes_Click, null);
        }

        private async void BtnDeleteDialogYes_Click(object sender, System.EventArgs e)
        {
            PopupHelper.ShowLoadingDialog(this, "Deleting Message");
            // Running the selected message through SelectedItemChange stops and rewinds any
            // playback before the delete. The boolean returned by DoDeleteAsync then chooses the
            // toast.
            SelectedItemChange(new ItemSelectedMessage(this, viewModel.SelectedMessage));
            bool result = await viewModel.DoDeleteAsync();
            PopupHelper.DismissLoadingDialog(this);

            if (result)
            {
                Toast.MakeText(this, "Message Deleted", ToastLength.Long).Show();
            }
            else
            {
                Toast.MakeText(this, "An error occured while deleting the message. Please try again later.", ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Stops and rewinds playback and shows the thumbnail. A message with a non-blank
        /// MobileVideoUrl loads that URI and shows the play button, and a blank URL hides the
        /// button. A null VideoToAdd leaves the URI and button as they were.
        /// </summary>
        private void SelectedItemChange(ItemSelectedMessage obj) 
        {
            // stop video if its playing.
            if (videoView.IsPlaying)
            {
                videoView.SeekTo(0);
                videoView.StopPlayback();
            }

            ivThumbnail.Visibility = ViewStates.Visible;
            if (obj.VideoToAdd != null)
            {
                if (!string.IsNullOrWhiteSpace(obj.VideoToAdd.MobileVideoUrl))
                {
                    var fileUri = global::Android.Net.Uri.Parse(obj.VideoToAdd.MobileVideoUrl);
                    this.videoView.SetVideoURI(fileUri);
                    btnPlayButton.Visibility = ViewStates.Visible;
                }
                else
                {
                    btnPlayButton.Visibility = ViewStates.Invisible;
                }
            }
        }
    }
}
